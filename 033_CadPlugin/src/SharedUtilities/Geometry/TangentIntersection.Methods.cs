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
            // The check compares distance against the radius, so any point outside the circle
            // is accepted.
            if (distance <= circleDiameter / 2)
                throw new NotSupportedException("TangentIntersection requires pointP to be outside of circle. ");

            var vector = circleCenter.GetAsVector();
            // Moves pointP into a frame with the circle at the origin. The results are shifted
            // back by the same vector.
            var tempP = pointP.Add(vector.Negate());

            double h = tempP.X;
            double k = tempP.Y;
            double r = circleDiameter / 2;

            var sqrtTerm = h * h + k * k - r * r;
            // The term under the root is positive because the point lies beyond the radius.
            sqrtTerm = r * Math.Sqrt(sqrtTerm);

            // Tangent points computed directly from (h,k) without the slopes, so a vertical
            // tangent is handled: T = (r²·P ± r·sqrt(h²+k²-r²)·(-k,h)) / (h²+k²).
            var d2 = h * h + k * k;
            var xQp1 = (r * r * h - sqrtTerm * k) / d2;
            var xQp2 = (r * r * h + sqrtTerm * k) / d2;

            var yQp1 = (r * r * k + sqrtTerm * h) / d2;
            var yQp2 = (r * r * k - sqrtTerm * h) / d2;

            var points = new TangentPoints();

            points.Point1 = new Point2d(xQp1, yQp1).Add(vector);
            points.Point2 = new Point2d(xQp2, yQp2).Add(vector);

            return points;
        }
    }
}
