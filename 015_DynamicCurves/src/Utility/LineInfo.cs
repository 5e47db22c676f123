using Teigha.Geometry;

namespace Utility
{
    /// <summary>
    /// A line segment kept as its 3D end points, with the 2D forms the plan geometry works on.
    /// Its vectors point from the end point to the start point (the callers build "P1 - P0" as
    /// new LineInfo(P1, P0)); offsets go along the vector's perpendicular (to its left).
    /// </summary>
    [System.Serializable]
    public class LineInfo
    {
        public LineInfo(Point3d startPoint, Point3d endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
        public Point2d StartPoint2D => new Point2d(StartPoint.X, StartPoint.Y);
        public Point2d EndPoint2D { get => new Point2d(EndPoint.X, EndPoint.Y); set => EndPoint = new Point3d(value.X, value.Y, EndPoint.Z); }

        public Vector2d GetVector2d() => StartPoint2D - EndPoint2D;
        public Vector3d GetVector3d() => StartPoint - EndPoint;
        public Line2d GetLine2d() => new Line2d(StartPoint2D, EndPoint2D);
        public Line3d GetLine3d() => new Line3d(StartPoint, EndPoint);

        public LineInfo GetOffsetLineInfo(double offset)
        {
            Vector2d v = GetVector2d().GetPerpendicularVector().GetNormal() * offset;
            return new LineInfo(StartPoint + new Vector3d(v.X, v.Y, 0), EndPoint + new Vector3d(v.X, v.Y, 0));
        }

        public Line2d GetOffsetLine2d(double offset) => GetOffsetLineInfo(offset).GetLine2d();

        public void SwapPoints()
        {
            Point3d start = StartPoint;
            StartPoint = EndPoint;
            EndPoint = start;
        }
    }

    /// <summary>A 3D line segment (breaklines, triangle edges); the same geometry as <see cref="LineInfo"/>.</summary>
    public class LineInfo3D : LineInfo
    {
        public LineInfo3D(Point3d startPoint, Point3d endPoint) : base(startPoint, endPoint) { }
    }
}
