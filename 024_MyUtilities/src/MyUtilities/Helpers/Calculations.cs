/*
 * Collects standalone numeric helpers for angles, heights on planes and triangles, slopes, circle
 * centers through three points and arc bulge values. The helpers are independent of each other and
 * keep no state beyond the fixed degrees-per-radian factor.
 */
using System;
using MyUtilities.Geometry;

namespace MyUtilities.Helpers
{
    public class Calculations
    {
        /// <summary>
        /// Degrees per radian, about 57.2958, shared by both angle conversions.
        /// </summary>
        static double radianDegrees = 180d / Math.PI;

        /// <summary>
        /// The parameter order is x1, x2, y1, y2. Atan limits the result to -π/2..π/2, so opposite
        /// directions give the same angle: (0,0) to (1,1) and to (-1,-1) both give π/4, and any
        /// zero x difference gives π/2.
        /// </summary>
        public static double AngleBetweenPointsRAD(double x1, double x2, double y1, double y2)
        {
            double result = 0d;
            x2 -= x1;
            x1 = 0d;
            y2 -= y1;
            y1 = 0d;
            if (x2 == 0d)
                return Math.PI / 2; //x must be 90? .

            result = Math.Atan(y2 / x2);
            return result;
        }

        public static double DegreesToRadians(double deg)
        {
            return deg / radianDegrees;
        }

        public static double RadiansToDegrees(double rad)
        {
            return rad * radianDegrees;
        }

        /// <summary>
        /// Builds the plane through the three points as Ax + By + Cz = D from their cross-product
        /// normal and solves for z at the given XY; the normal's sign and length cancel out.
        /// Example: (0,0,0), (1,0,0) and (0,1,1) give normal (0,-1,1), so at (2,3) z is 3. A
        /// vertical plane or collinear points make C zero.
        /// </summary>
        public static double PointHeightInPlane(Point3d p1, Point3d p2, Point3d p3, Point2d current)
        {
            Vector3d v1 = p1.GetVectorTo(p2);
            Vector3d v2 = p1.GetVectorTo(p3);
            Vector3d normal = v1.CrossProduct(v2);

            double A = normal.X;
            double B = normal.Y;
            double C = normal.Z;
            double D = A * p1.X + B * p1.Y + C * p1.Z;
            double locationZ = (D - A * current.X - B * current.Y) / C;
            return locationZ;
        }

        /// <summary>
        /// Solves current = p1 + a(p2 - p1) + b(p3 - p1) in XY and applies a and b to the Z
        /// differences. Example: p1 (0,0,0), p2 (1,0,1), p3 (0,1,2) at (0.5,0.5) give a 0.5 and b
        /// 0.5, so the result is 1.5.
        /// </summary>
        public static double PointHeightIn3dTriangle(double p1x, double p1y, double p1z, double p2x, double p2y, double p2z, double p3x, double p3y, double p3z, double currentX, double currentY)
        {
            double result = 0d;
            // Calculation of mesh for external surface
            double xy = p2x - p1x;
            double xz = p2y - p1y;
            double xm = p2z - p1z;

            double yx = p3x - p1x;
            double yz = p3y - p1y;
            double ym = p3z - p1z;

            double ax = currentX;
            double ay = currentY;

            // The division by yz, the Y difference p3 - p1, needs p3y different from p1y, and the
            // next line needs a non-degenerate triangle in XY.
            double m = yx / yz;

            double a = (ax - p1x - (ay - p1y) * m) / (xy - xz * m);
            double b = (ay - p1y - xz * a) / yz;

            result = p1z + a * xm + b * ym;
            return result;
        }

        /// <summary>
        /// Height drop per unit horizontal distance, positive when p1 is higher. Example: (0,0,10)
        /// to (3,4,5) gives 1. Points with equal XY give NaN.
        /// </summary>
        public static double GetSlope(Point3d p1, Point3d p2)
        {
            Vector2d v = new Point2d(p1.X, p1.Y)
                        .GetVectorTo(new Point2d(p2.X, p2.Y));
            double l = v.Length;
            if (l == 0d)
                return double.NaN;

            double r = (p1.Z - p2.Z) / l;
            return r;
        }

        /// <summary>
        /// Uses the same sign as the two-point form, so vector (3,4,-5) gives 1; a vertical vector
        /// divides by 1e-6 instead of zero and gives a very large value.
        /// </summary>
        public static double GetSlope(Vector3d v)
        {
            Vector2d v2d = new Vector2d(v.X, v.Y);
            double l = v2d.Length;
            if (l == 0d)
                l = 1e-6;
            double slope = -v.Z / l;
            return slope;
        }

        public static double GetAngleUserTextAdjustedRad(Vector2d v1)
        {
            double angle = new Vector2d(1d, 0d).GetAngleRad(v1);
            return angle;
        }

        public static Point2d GetArcCenter(Point2d p1, Point2d p2, Point2d p3)
        {
            var r = GetArcCenter(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y);
            return r;
        }

        /// <summary>
        /// Returns the center of the circle through three points. Example: (1,0), (0,1) and (-1,0)
        /// give (0,0).
        /// </summary>
        public static Point2d GetArcCenter(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            double y0 = 0d;
            y0 = ((x1 - x2) * (x1 * x1 - x3 * x3 + y1 * y1 - y3 * y3) - (x1 - x3) * (x1 * x1 - x2 * x2 + y1 * y1 - y2 * y2));
            y0 /= (2 * ((y1 - y3) * (x1 - x2) - (x1 - x3) * (y1 - y2)));
            // x0 comes from whichever of the first and second or first and third points differ in
            // x, so a shared x between p1 and p2 does not divide by zero.
            double x0 = x1 != x2
                ? (x1 * x1 - x2 * x2 + y1 * y1 - y2 * y2 - 2d * y0 * (y1 - y2)) / (2d * (x1 - x2))
                : (x1 * x1 - x3 * x3 + y1 * y1 - y3 * y3 - 2d * y0 * (y1 - y3)) / (2d * (x1 - x3));

            // Collinear points make the denominator of y0 zero, and the resulting infinity or NaN
            // is turned into an ArithmeticException.
            if (double.IsInfinity(y0) || double.IsNaN(y0))
                throw new ArithmeticException("Not possible to create a circle!");
            if (double.IsInfinity(x0) || double.IsNaN(x0))
                throw new ArithmeticException("Not possible to create a circle!");
            return new Point2d(x0, y0);
        }

        /// <summary>
        /// The bulge is tan(angle/4), and the sign of the angle is dropped. Example: a half circle,
        /// π, gives 1.
        /// </summary>
        public static double GetBulge(double deltaAngleRad)
        {
            double bulge = Math.Tan(Math.Abs(deltaAngleRad) / 4.0d);
            return bulge;
        }
    }
}
