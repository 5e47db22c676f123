using MyUtilities.Geometry;

namespace CadPlugin.Inventories.Pipes
{
    /// <summary>
    /// A piece of a pipe path placed by running distance. Subclasses set Length and EndDistance, so
    /// that EndDistance is StartDistance plus Length.
    /// </summary>
    public abstract class Segment
    {
        public Point3d StartPoint { get; private set; }
        public Point3d EndPoint { get; private set; }
        public double Length { get; protected set; }
        public double StartDistance { get; private set; }
        public double EndDistance { get; protected set; }

        public Segment(Point3d start, Point3d end, double startDistance)
        {
            StartPoint = start;
            EndPoint = end;
            StartDistance = startDistance;
        }

        public bool DoesBelongToSegment(double distance)
        {
            // Both ends are inclusive, so a joint distance belongs to two adjacent segments.
            return StartDistance <= distance && distance <= EndDistance;
        }

        public bool DoesBelongToSegment(double start, double end)
        {
            // This is true if either end falls inside, or if the range spans the whole segment.
            return (DoesBelongToSegment(start) || (DoesBelongToSegment(end))
                || (start <= StartDistance && EndDistance <= end));
        }

        /// <summary>
        /// Get the position of the point with the given distance
        /// </summary>
        /// <param name="distance">Given distance</param>
        public abstract PositionVector? GetPositionAtDistance(double distance);

        public abstract IEnumerable<Point3d>? GetPoints(double startDistance, double endDistance);
        public abstract IEnumerable<Point3d> GetAllPoints();
    }
}
