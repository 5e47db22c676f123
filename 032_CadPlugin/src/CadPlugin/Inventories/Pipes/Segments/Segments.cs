using MyUtilities.Geometry;

namespace CadPlugin.Inventories.Pipes.Segments
{
    /// <summary>
    /// A segment given by a chain of points; positions are found by running 3D distance along it.
    /// </summary>
    public abstract class PointChainSegment : Segment
    {
        protected List<Point3d> points = new();

        protected PointChainSegment(Point3d start, Point3d end, double startDistance) : base(start, end, startDistance) { }

        protected void SetPoints(List<Point3d> pts)
        {
            points = pts;
            for (int i = 1; i < pts.Count; i++) Length += pts[i - 1].GetDistanceTo(pts[i]);
            EndDistance = StartDistance + Length;
        }

        public override PositionVector? GetPositionAtDistance(double distance)
        {
            if (!DoesBelongToSegment(distance)) return null;
            double d = distance - StartDistance;
            for (int i = 1; i < points.Count; i++)
            {
                var v = points[i - 1].GetVectorTo(points[i]);
                double l = v.Length;
                if (d <= l || i == points.Count - 1)
                {
                    var dir = l > 0 ? v.GetUnitVector() : v;
                    return new PositionVector() { Position = points[i - 1].Add(dir.Multiply(System.Math.Min(d, l))), Direction = dir };
                }
                d -= l;
            }
            return null;
        }

        /// <summary>
        /// The points between both distances (clipped to this segment), ends included; null when
        /// the range misses the segment.
        /// </summary>
        public override IEnumerable<Point3d>? GetPoints(double startDistance, double endDistance)
        {
            double s = System.Math.Max(startDistance, StartDistance), e = System.Math.Min(endDistance, EndDistance);
            if (s > e) return null;
            var result = new List<Point3d> { GetPositionAtDistance(s)!.Value.Position };
            double run = StartDistance;
            for (int i = 1; i < points.Count - 1; i++)
            {
                run += points[i - 1].GetDistanceTo(points[i]);
                if (run > s && run < e) result.Add(points[i]);
            }
            result.Add(GetPositionAtDistance(e)!.Value.Position);
            return result;
        }

        public override IEnumerable<Point3d> GetAllPoints() => points;
    }

    /// <summary>
    /// A straight piece of a pipe.
    /// </summary>
    public class LineSegment : PointChainSegment
    {
        public LineSegment(Point3d start, Point3d end, double startDistance) : base(start, end, startDistance)
        {
            SetPoints(new List<Point3d> { start, end });
        }
    }

    /// <summary>
    /// A pipe bend: the circular arc through start, middle and end in plan, its height interpolated
    /// linearly from start to middle and from middle to end. Approximated by points every 5°.
    /// </summary>
    public class InterpolatedArc : PointChainSegment
    {
        public Pipe Owner { get; }

        public InterpolatedArc(Pipe owner, Teigha.Geometry.Point3d start, Teigha.Geometry.Point3d mid, Teigha.Geometry.Point3d end, double startDistance)
            : base(CADGraphicsConverter.FromCADPoint(start), CADGraphicsConverter.FromCADPoint(end), startDistance)
        {
            Owner = owner;
            SetPoints(CreatePoints(StartPoint, CADGraphicsConverter.FromCADPoint(mid), EndPoint));
        }

        /// <summary>
        /// The point at a running distance; null outside the arc.
        /// </summary>
        public Point3d? GetPointAtDistance(double distance) => GetPositionAtDistance(distance)?.Position;

        /// <summary>
        /// Appends the arc's points to the 3D polyline (which is already in the database).
        /// </summary>
        public void Draw(Teigha.DatabaseServices.Polyline3d pl) => Teigha.DatabaseServices.CADPolylineExtensions.AddPoints(pl, points.Select(p => p.ToCADPoint()));

        /// <summary>
        /// Appends the arc's points between both running distances to the 3D polyline.
        /// </summary>
        public void Draw(double startDistance, double endDistance, Teigha.DatabaseServices.Polyline3d pl) =>
            Teigha.DatabaseServices.CADPolylineExtensions.AddPoints(pl, (GetPoints(startDistance, endDistance) ?? Enumerable.Empty<Point3d>()).Select(p => p.ToCADPoint()));

        private static List<Point3d> CreatePoints(Point3d a, Point3d b, Point3d c)
        {
            double d = 2 * (a.X * (b.Y - c.Y) + b.X * (c.Y - a.Y) + c.X * (a.Y - b.Y));
            // Points on one line: no circle, the path runs straight through the middle point.
            if (System.Math.Abs(d) < 1e-9) return new List<Point3d> { a, b, c };
            double sa = a.X * a.X + a.Y * a.Y, sb = b.X * b.X + b.Y * b.Y, sc = c.X * c.X + c.Y * c.Y;
            double cx = (sa * (b.Y - c.Y) + sb * (c.Y - a.Y) + sc * (a.Y - b.Y)) / d;
            double cy = (sa * (c.X - b.X) + sb * (a.X - c.X) + sc * (b.X - a.X)) / d;
            double r = System.Math.Sqrt((a.X - cx) * (a.X - cx) + (a.Y - cy) * (a.Y - cy));
            double angA = System.Math.Atan2(a.Y - cy, a.X - cx);
            double ccw(Point3d p) { double x = System.Math.Atan2(p.Y - cy, p.X - cx) - angA; while (x < 0) x += 2 * System.Math.PI; return x; }
            double toB = ccw(b), toC = ccw(c);
            // Counter-clockwise when the middle point lies before the end going counter-clockwise.
            double sweep = toB < toC ? toC : toC - 2 * System.Math.PI;
            double midPart = toB < toC ? toB / toC : (toB - 2 * System.Math.PI) / sweep;
            int n = System.Math.Max(2, (int)System.Math.Ceiling(System.Math.Abs(sweep) / (System.Math.PI / 36)));
            var pts = new List<Point3d>();
            for (int i = 0; i <= n; i++)
            {
                double t = (double)i / n;
                double z = t <= midPart ? a.Z + (b.Z - a.Z) * (midPart > 0 ? t / midPart : 0) : b.Z + (c.Z - b.Z) * (t - midPart) / (1 - midPart);
                double ang = angA + sweep * t;
                pts.Add(new Point3d(cx + r * System.Math.Cos(ang), cy + r * System.Math.Sin(ang), z));
            }
            pts[0] = a;
            pts[n] = c;
            return pts;
        }
    }
}
