/*
 * Positioned node with an optional data text and angle. Each setter also raises its flag, so
 * readers can tell an assigned value from the default even when null or 0 was assigned.
 */
using MyUtilities.Geometry;

namespace _draviTix.Models.NAS.Models.Core
{
    public class NAS_AP_PTO : NASPositionBase
    {
        public bool IsDataSet { get; set; }
        public bool IsAngleSet { get; set; }

        string _data;
        public string Data
        {
            get => _data;
            set
            {
                _data = value;
                IsDataSet = true;
            }
        }

        double _angle;
        public double Angle
        {
            get => _angle;
            set
            {
                _angle = value;
                IsAngleSet = true;
            }
        }

        public string PTOType { get; set; }
    }
}
