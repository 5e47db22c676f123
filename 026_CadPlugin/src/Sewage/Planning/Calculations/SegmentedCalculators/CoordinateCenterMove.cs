/*
 * Shifts points by the center's vector and back: ConvertToNewSystem adds it and ConvertToUCS
 * subtracts it, so each undoes the other; e.g. center (10,0,0) turns (1,2,3) into (11,2,3) and
 * back.
 */
using MyUtilities.Geometry;

namespace CadPlugin.Sewage.Planning.Calculations.SegmentedCalculators
{
    internal struct CoordinateCenterMove
    {
        public Point3d Center { get; private set; }
        private Vector3d toNewCenter { get; set; }
        private Vector3d fromNewCenter { get; set; }
        public CoordinateCenterMove(Point3d center)
        {
            this.Center = center;
            this.toNewCenter = center.GetAsVector();
            this.fromNewCenter = toNewCenter.Negate();
        }

        public Point3d ConvertToNewSystem(Point3d p)
        {
            var newP = p.Add(toNewCenter);
            return newP;
        }

        public Point3d ConvertToUCS(Point3d p)
        {
            var newP = p.Add(fromNewCenter);
            return newP;
        }
    }
}
