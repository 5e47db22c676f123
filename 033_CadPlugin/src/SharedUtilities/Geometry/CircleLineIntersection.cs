/*
 * Finds where the infinite line through two points meets a circle given by its center and
 * diameter. The points are first shifted so the circle sits at the origin, and steep lines are
 * rotated a quarter turn. The line's slope form is substituted into x² + y² = r², giving a
 * quadratic in x whose discriminant picks zero, one or two points. The results are then rotated
 * back and shifted to the original position, and any exception yields an empty result.
 */
using System;
using MyUtilities.Geometry;
using System.Runtime.CompilerServices;
using MyUtilities.Helpers;

namespace SharedUtilities.Geometry
{
    public class CircleLineIntersection
    {
        public static CircleLineIntersectionResult GetIntersection(Point2d centerCircle, double circleDiameter, Point2d point1, Point2d point2)
        {
            try
            {
                // http://mathworld.wolfram.com/Circle-LineIntersection.html

                var verticalLine = false;

                var vectorToLocalCenter = centerCircle.GetAsVector();

                var p1 = point1.Add(vectorToLocalCenter.Negate());
                var p2 = point2.Add(vectorToLocalCenter.Negate());

                // A vertical or steep line has no usable finite slope, so both points are rotated 90°
                // counterclockwise, (x, y) → (−y, x), making it flat; results are rotated
                // back below.
                if (Math.Abs(p1.X - p2.X) < Math.Abs(p1.Y - p2.Y))
                {
                    verticalLine = true;

                    p1 = new Point2d(-p1.Y, p1.X);
                    p2 = new Point2d(-p2.Y, p2.X);
                }

                var line = new Line2dParameters(p1, p2);

                var k = line.K;

                var x1 = p1.X;
                var y1 = p1.Y;

                var r = circleDiameter / 2;



                // The coefficients come from substituting y = k(x − x1) + y1 into x² + y² = r².
                // Since a = 1 + k² is at least 1, the divisions below are never by zero.
                var a = 1 + (k * k);
                var b = 2 * k * (y1 - (k * x1));
                var c = (k * k * x1 * x1) - (2 * k * x1 * y1) + (y1 * y1) - (r * r);

                var discriminant = (b * b) - (4 * a * c);

                CircleLineIntersectionResult result = null;

                if (discriminant < 0)
                {
                    result = new CircleLineIntersectionResult();
                }

                else if (discriminant < 0.000001)
                {
                    // A discriminant in [0, 0.000001) counts as a tangent and gives a single
                    // point.
                    var xx = -b / (2 * a);
                    var yy = line.GetY(xx);

                    var p = new Point2d(xx, yy);

                    result = new CircleLineIntersectionResult(p);
                }
                else
                {
                    discriminant = Math.Sqrt(discriminant);

                    // Example: a circle of diameter 2 at the origin and the line through (−5, 0)
                    // and (5, 0) give k = 0, a = 1, b = 0, c = −1 and discriminant 4, so x = 1 and
                    // x = −1.
                    var thesex1 = (-b + discriminant) / (2 * a);
                    var thesex2 = (-b - discriminant) / (2 * a);

                    var thesey1 = line.GetY(thesex1);
                    var thesey2 = line.GetY(thesex2);

                    var p1good = new Point2d(thesex1, thesey1);
                    var p2good = new Point2d(thesex2, thesey2);

                    result = new CircleLineIntersectionResult(p1good, p2good);
                }

                var point1Result = result.Point1;
                var point2Result = result.Point2;

                if (verticalLine)
                {
                    // (x, y) → (y, −x) undoes the earlier turn. Example: for the vertical line x =
                    // 1 and a diameter-2 circle at the origin, the rotated line is y = 1, and its
                    // tangent point (0, 1) comes back as (1, 0).
                    if (point1Result != null) point1Result = new Point2d(point1Result.Value.Y, -point1Result.Value.X);
                    if (point2Result != null) point2Result = new Point2d(point2Result.Value.Y, -point2Result.Value.X);
                }

                // The null-conditional operator keeps a missing point null.
                result.Point1 = point1Result?.Add(vectorToLocalCenter);
                result.Point2 = point2Result?.Add(vectorToLocalCenter);

                return result;
            }
            catch (Exception)
            {
                // Any exception is reported the same way as no intersection.
                return new CircleLineIntersectionResult();
            }
        }
    }
}
