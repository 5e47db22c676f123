/*
 * Holds a shaft's material, diameter and two points; each point setter recomputes Depth as DMP.Z
 * minus SMP.Z, so SMP Z 100 and DMP Z 97 give -3.
 */
using Teigha.Geometry;

namespace SewageUtilities.PipeLabels
{
    public class ShaftData
    {
        public string Material { get; set; }
        public double Diameter { get; set; }
        public Point3d SMP { get => _smp; set { _smp = value; refresh(); } }
        public Point3d DMP { get => _dmp; set { _dmp = value; refresh(); } }
        public double Depth { get; private set; }
        private Point3d _smp = new Point3d();
        private Point3d _dmp = new Point3d();

        private void refresh()
        {
            Depth = _dmp.Z - _smp.Z;
        }
    }
}
