/*
 * Plain value holder pairing a number string with its subpart string and an optional 3D position,
 * all set by the constructor.
 */
using MyUtilities.Geometry;

namespace _draviTix.Models.NAS.Models.Drawables.Items.Structure
{
    internal struct NumberData
    {
        public string Number;
        public string NumberSubpart;
        public Point3d? Position;

        public NumberData(string number, string subNumber, Point3d? position)
        {
            Number = number;
            NumberSubpart = subNumber;
            Position = position;
        }
    }
}
