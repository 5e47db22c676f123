/*
 * Holds up to two nullable intersection points.
 */
namespace SharedUtilities.Geometry
{
    public class CircleLineIntersectionResult 
    {
        public bool HasIntersectionPoints => Point1 != null || Point2 != null;
        /// <summary>
        /// True when only Point1 is set, which is what the one-point constructor produces; the
        /// two-point constructor sets both points.
        /// </summary>
        public bool IsTangent => HasIntersectionPoints && Point2 == null;

        public MyUtilities.Geometry.Point2d? Point1 { get; set; }
        public MyUtilities.Geometry.Point2d? Point2 { get; set; }

        public CircleLineIntersectionResult() { }

        public CircleLineIntersectionResult(MyUtilities.Geometry.Point2d p)
        {
            Point1 = p;
        }
        public CircleLineIntersectionResult(MyUtilities.Geometry.Point2d p1, MyUtilities.Geometry.Point2d p2) : this(p1)
        {
            Point2 = p2;
        }
    }
}
