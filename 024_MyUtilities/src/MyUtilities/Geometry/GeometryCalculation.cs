/*
 * Solves circle and line problems in the plane for a circle given by center and radius. Each
 * method first shifts the input so that the circle is centered at the origin, solves there, then
 * adds the center back. GetIntersectionArcLine finds the slope-intercept form with GetLine and
 * uses its ArithmeticException for vertical lines as a control path into a separate solution.
 * GetIntersectionArcPoint builds on it by intersecting the line from the center through a point.
 */
using System;
using System.Linq;
using MyUtilities.Geometry;

namespace MyUtilities.Geometry
{
    public class GeometryCalculation
    {
        /// <summary>
        /// https://www.tangentlines.co.uk/core-mathematics-for-alevel/differentiation/tangent-lines-to-circles/
        /// </summary>
        public static Tuple<Point2d, Point2d> GetTangentPointsWithPoint(Point2d circleCenter, double circleRadius ,Point2d outsidePoint)
        {
            var d = circleCenter.GetVectorTo(outsidePoint);
            double l = d.Length;
            // A point on the circle (within 1e-5) is its own tangent point, so it is returned
            // twice; any point closer than the radius throws System.NotSupportedException.
            if (circleRadius.AreEqual(l, 0.00001))
                return new Tuple<Point2d, Point2d>(outsidePoint, outsidePoint);
            if (l < circleRadius)
                throw new NotSupportedException("OutsidePoint must not be inside circle!");

            // Subtracting the center moves the circle to the origin; the tangent points are
            // shifted back at the end.
            var v = circleCenter.GetAsVector();
            Point2d op = outsidePoint.Add(v.Negate());

            double r = circleRadius;
            double r2 = r * r;
            // k is the squared tangent length. Example: r 1, op (2,0) gives points (0.5, ∓0.866).
            double k = op.X * op.X + op.Y * op.Y - r2;
            // Tangent points from the vector form, which also holds for horizontal or vertical tangents.
            double l2 = op.X * op.X + op.Y * op.Y;
            // Example: for r 1 and op (2,0), k is 3, l2 is 4 and s is sqrt(3)/4, about 0.433.
            double s = r * Math.Sqrt(k) / l2;
            double aInt = r2 * op.X / l2 + s * op.Y;
            double bInt = r2 * op.X / l2 - s * op.Y;
            double cInt = r2 * op.Y / l2 - s * op.X;
            double cInt2 = r2 * op.Y / l2 + s * op.X;

            Point2d p1 = new Point2d(aInt, cInt);
            Point2d p2 = new Point2d(bInt, cInt2);
            p1 = p1.Add(v);
            p2 = p2.Add(v);

            return new Tuple<Point2d, Point2d>(p1, p2);
        }

        /// <summary>
        /// Writes the slope k and intercept n of y = kx + n through both points; x differences
        /// under 0.001 throw, which callers use to detect vertical lines.
        /// </summary>
        public static void GetLine(Point2d p1, Point2d p2, ref double k, ref double n)
        {
            if (Math.Abs(p2.X - p1.X) < 0.001)
                throw new ArithmeticException("Line is vertical! k is infinite.");

            k = (p2.Y - p1.Y) / (p2.X - p1.X);
            n = p1.Y - k * p1.X;
        }

        /// <summary>
        /// Intersects the circle with the line through its center and the point, then returns
        /// whichever intersection is nearer to the point. Example: center (0,0), radius 5, point
        /// (10,0) gives candidates (5,0) and (-5,0), and (5,0) is returned.
        /// </summary>
        public static Point2d GetIntersectionArcPoint(Point2d circleCenter, double radius, Point2d point)
        {
            Point2d c = circleCenter;
            Point2d p = point;
            var result = GetIntersectionArcLine(circleCenter, radius, c, p);
            var p1 = result.Item1;
            var p2 = result.Item2;
            var v1 = p1.GetVectorTo(point);
            var v2 = p2.GetVectorTo(point);
            return v1.Length < v2.Length ? p1 : p2;
        }

        /// <summary>
        /// Returns both crossing points of the circle and the infinite line through the two points,
        /// one point twice for a tangent line, or null when the line misses the circle.
        /// </summary>
        public static Tuple<Point2d, Point2d> GetIntersectionArcLine(Point2d circleCenter, double radius, Point2d linePoint1, Point2d linePoint2)
        {
            var v1 = circleCenter.GetAsVector();

            Point2d p1 = linePoint1.Add(v1.Negate());
            Point2d p2 = linePoint2.Add(v1.Negate());
            double r = radius;
            double r2 = r * r;
            double x = 0d;
            double y = 0d;
            double z = 0d;
            double w = 0d;
            double k = 0d;
            double n = 0d;
            try
            {
                GetLine(p1, p2, ref k, ref n);

                // Substituting y = kx + n into x² + y² = r² gives (1 + k²)x² + 2knx + n² - r² = 0.
                // Example: r 5, line y = 3 gives a 1, b 0, c -16, d 64, so x is 4 and -4, both
                // with y 3.
                double a = 1 + k * k;
                double b = 2 * k * n;
                double c = n * n - r2;
                double d = b * b - 4 * a * c;
                // A discriminant within 1e-5 of zero is treated as a tangent, so both results are
                // the single touching point.
                if (0d.AreEqual(d, 0.00001))
                {
                    x = -b / (2 * a);
                    y = k * x + n;
                    z = x;
                    w = y;
                }
                else if (d < 0d)
                {
                    return null;
                }
                else
                {
                    double sqrtD = Math.Sqrt(d);
                    x = (-b + sqrtD) / (2 * a);
                    z = (-b - sqrtD) / (2 * a);
                    y = k * x + n;
                    w = k * z + n;
                }
            }
            catch (ArithmeticException)
            {
                //Line is vertical!
                if (-radius - 0.0001 < p1.X && p1.X < radius + 0.0001)
                {
                    // A vertical line x = c meets the circle at y = ±sqrt(r² - c²); Math.Max keeps
                    // the root real when c is just past the radius but still inside the 0.0001
                    // tolerance.
                    x = z = p1.X;
                    y = Math.Sqrt(Math.Max(0d, radius * radius - x * x));
                    w = -y;
                }
                else return null;
            }

            // Adding the center back returns the results in the caller's coordinates.
            p1 = new Point2d(x, y).Add(v1);
            p2 = new Point2d(z, w).Add(v1);
            return new Tuple<Point2d, Point2d>(p1, p2);
        }
    }
}
