/*
 * Represents an immutable 2D point stored in a WPF Point, with distance, offset, rotation and
 * conversion to 3D. Equality compares coordinates within a tolerance instead of exactly. Vectors
 * are produced through GetVectorTo and applied through Add or the + and - operators, and Rotate
 * combines the two.
 */
using System;
using System.Windows;

namespace MyUtilities.Geometry
{
    public struct Point2d
    {
        /// <summary>
        /// Held in a struct field, so every operation returns a new Point2d and never changes this
        /// one.
        /// </summary>
        private Point source;

        public double X => source.X;
        public double Y => source.Y;

        public Point2d(double x, double y)
        {
            this.source = new Point(x, y);
        }

        private Point2d(Point v)
        {
            this.source = v;
        }

        /// <summary>
        /// Example: from (0,0) to (3,4) the distance is 5.
        /// </summary>
        public double GetDistanceTo(Point2d p)
        {
            double dx = this.X - p.X;
            double dy = this.Y - p.Y;
            double result = Math.Sqrt(dx * dx + dy * dy);
            return result;
        }

        public Point2d Add(Vector2d v)
        {
            return new Point2d(Point.Add(this.source,
                new System.Windows.Vector(v.X, v.Y)));
        }

        /// <summary>
        /// Subtracts this point from p, so the vector points from this point toward p. Example:
        /// (1,2) to (4,6) gives (3,4).
        /// </summary>
        public Vector2d GetVectorTo(Point2d p)
        {
            Vector2d v1 = this.GetAsVector();
            Vector2d v2 = p.GetAsVector();
            v1 = v1.Negate();
            return v1 + v2;
        }

        public Vector2d GetAsVector()
        {
            Vector2d result = new Vector2d(this.X, this.Y);
            return result;
        }

        public Point3d GetAsPoint3d()
        {
            return this.GetWithHeight(0d);
        }

        public Point3d GetWithHeight(double z)
        {
            return new Point3d(this.X, this.Y, z);
        }

        /// <summary>
        /// Rotates the offset from center and adds it back, so the center itself stays fixed.
        /// </summary>
        public Point2d Rotate(double angleDeg, Point2d center)
        {
            var v = center.GetVectorTo(this);
            var r = v.Rotate(angleDeg);
            return center.Add(r);
        }

        public override string ToString()
        {
            // Formats with four decimals in the current culture, so the decimal separator follows
            // the user's settings.
            return "X = " + X.ToString("0.0000") + " , Y = " + Y.ToString("0.0000");
        }

        /// <summary>
        /// Each coordinate must differ by less than 1e-6. Example: (1,1) equals (1.0000005,1), but
        /// not (1.000002,1).
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj is not Point2d)
                return false;

            Point2d p = (Point2d)obj;
            double tol = 0.000001d;
            bool result = this.X.AreEqual(p.X, tol) && this.Y.AreEqual(p.Y, tol);
            return result;
        }

        public static Point2d operator +(Point2d p, Vector2d v) => p.Add(v);
        /// <summary>
        /// Subtraction adds the negated vector, so p - v + v returns p up to rounding.
        /// </summary>
        public static Point2d operator -(Point2d p, Vector2d v) => p.Add(v.Negate());

        /// <summary>
        /// Object.Equals boxes both values and calls the tolerant Equals override, so == uses the
        /// same 1e-6 test.
        /// </summary>
        public static bool operator ==(Point2d p1, Point2d p2)
        {
            return Object.Equals(p1, p2);
        }

        public static bool operator !=(Point2d p1, Point2d p2)
        {
            return !(p1 == p2);
        }
        public override int GetHashCode()
        {
            return this.source.GetHashCode();
        }
    }
}
