/*
 * Abstract base for segment kinds, holding a start and an end point that the constructor sets and
 * callers may reassign later.
 */
using MyUtilities.Geometry;

namespace _draviTix.Models.NAS.Models.Geometry
{
    public abstract class PolylineSegment
    {
        public PolylineSegment(Point3d start, Point3d end)
        {
            Start = start;
            End = end;
        }

        public Point3d Start { get; set; }
        public Point3d End { get; set; }
    }
}
