using System;
using MyUtilities.Geometry;

namespace SharedUtilities.Geometry
{
    public class TangentPoints
    {
        public Point2d Point1 { get; set; }
        public Point2d Point2 { get; set; }

        public TangentPoints() { }
    }

    /// <summary>
    /// Computes the two points where lines from an outside point touch the circle.
    /// </summary>
    public class TangentIntersection
    {
        /// <summary>
        /// Takes the diameter, not the radius. The radius used below is circleDiameter / 2.
        /// </summary>
        public static TangentPoints TangentPoints(Point2d circleCenter, double circleDiameter, Point2d pointP)
        {
            var distance = circleCenter.GetVectorTo(pointP).Length;
            // The check compares distance against the full diameter. So a point between r and 2r
            // from the center also throws, even though it lies outside the circle.
            if (distance <= circleDiameter)
                throw new NotSupportedException("TangentIntersection requires pointP to be outside of circle. ");

            var vector = circleCenter.GetAsVector();
            // Moves pointP into a frame with the circle at the origin. The results are shifted
            // back by the same vector.
            var tempP = pointP.Add(vector.Negate());

            double h = tempP.X;
            double k = tempP.Y;
            double r = circleDiameter / 2;

            var sqrtTerm = h * h + k * k - r * r;
            // For the tangent slopes m = (-h*k ± r*sqrt(h²+k²-r²)) / (r²-h²). The term under the
            // root is positive because the point lies beyond the radius.
            sqrtTerm = r * Math.Sqrt(sqrtTerm);
            // setup quadratic equation

            var nk1 = (-h * k + sqrtTerm) / (r * r - h * h);
            // When |h| equals r one tangent is vertical and this denominator is zero. The slopes
            // then become infinite or NaN.
            var nk2 = (-h * k - sqrtTerm) / (r * r - h * h);

            // Foot of the perpendicular from the origin onto the tangent line through (h,k) with
            // slope nk, which is the tangent point.
            var xQp1 = nk1 * (nk1 * h - k) / (1 + nk1 * nk1);
            var xQp2 = nk2 * (nk2 * h - k) / (1 + nk2 * nk2);

            var yQp1 = nk1 * (xQp1 - h) + k;
            var yQp2 = nk2 * (xQp2 - h) + k;

            var points = new TangentPoints();

            points.Point1 = new Point2d(xQp1, yQp1).Add(vector);
            points.Point2 = new Point2d(xQp2, yQp2).Add(vector);

            return points;
        }
    }
}
