/*
 * Straight segment that adds no data to the start and end points of its base.
 */
using MyUtilities.Geometry;

namespace _draviTix.Models.NAS.Models.Geometry.PolylineSegments
{
    public class Line : PolylineSegment
    {
        public Line(Point3d start, Point3d end) : base(start, end)
        {

        }
    }
}
