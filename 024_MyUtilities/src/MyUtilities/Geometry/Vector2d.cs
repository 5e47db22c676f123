/*
 * A 2D vector built on the WPF Vector struct. Every arithmetic method wraps the result of a Vector
 * static call in a new Vector2d, and the operators forward to those methods, so no operation
 * changes the current value. Zero-length, unit-length and per-component equality checks use a
 * 1E-07 tolerance. Angles are signed degrees with counterclockwise positive, and the radian
 * variant converts through Calculations.
 */
using MyUtilities.Helpers;
using System;
using System.Windows;
using System.Windows.Media.Media3D;

namespace MyUtilities.Geometry
{
    public struct Vector2d
    {
        /// <summary>
        /// All state lives in this WPF Vector, and X, Y, Length and LengthSquared read straight
        /// from it.
        /// </summary>
        private Vector source;
        public double Length { get { return source.Length; } }
        public double LengthSquared { get { return source.LengthSquared; } }
        public double X { get { return source.X; } }
        public double Y { get { return source.Y; } }
        public Vector2d(double x, double y)
        {
            this.source = new Vector(x, y);
        }
        /// <summary>
        /// Lets results of the WPF Vector statics be wrapped without splitting them into
        /// components.
        /// </summary>
        private Vector2d(Vector v)
        {
            this.source = v;
        }
        public Vector2d Add(Vector2d v)
        {
            return new Vector2d(Vector.Add(this.source, v.source));
        }
        public Vector2d Subtract(Vector2d v)
        {
            return new Vector2d(Vector.Subtract(this.source, v.source));
        }
        public Vector2d Negate()
        {
            return new Vector2d(Vector.Multiply(-1, this.source));
        }
        public Vector2d Multiply(double scalar)
        {
            return new Vector2d(Vector.Multiply(this.source, scalar));
        }
        /// <summary>
        /// Builds a rotation matrix from the angle in degrees and applies it, returning a new
        /// vector.
        /// </summary>
        public Vector2d Rotate(double angleDeg)
        {
            Matrix2d m2d = Matrix2d.CreateRotation(angleDeg);
            Vector2d res = m2d.Transform(this);
            return res;
        }
        public Vector2d GetUnitVector()
        {
            // Vector is a struct, so Normalize changes only this local copy and the current vector
            // keeps its length.
            Vector v = this.source;
            v.Normalize();
            return new Vector2d(v);
        }
        /// <summary>
        /// A vector of length 5E-08 counts as zero, because it is below the 1E-07 tolerance.
        /// </summary>
        public bool IsZeroLength()
        {
            return this.Length < 1E-07;
        }
        public bool IsUnitVector()
        {
            double delta = Math.Abs(this.Length - 1);
            return delta < 1E-07;
        }
        public double GetAngleDeg(Vector2d endVector)
        {
            // Example: XAxis.GetAngleDeg(YAxis) gives 90 and YAxis.GetAngleDeg(XAxis) gives -90,
            // because the cross term a.X*b.Y - b.X*a.Y sets the sign.
            return angleBetween(this.source, endVector.source);
        }
        public double GetAngleRad(Vector2d endVector)
        {
            // Computes degrees first and converts them with Calculations.DegreesToRadians, so 90
            // becomes about 1.5708.
            double angleDeg = angleBetween(this.source, endVector.source);
            return Calculations.DegreesToRadians(angleDeg);
        }
        // The signed angle of WPF Vector.AngleBetween (-180..180 degrees, counterclockwise positive);
        // Mono's WindowsBase returns the unsigned one.
        private static double angleBetween(Vector a, Vector b) => Math.Atan2(a.X * b.Y - b.X * a.Y, a.X * b.X + a.Y * b.Y) * (180 / Math.PI);
        public Point2d GetAsPoint()
        {
            return new Point2d(this.X, this.Y);
        }
        public Vector3d GetAs3d()
        {
            return GetAs3d(0);
        }
        public Vector3d GetAs3d(double z)
        {
            return new Vector3d(this.X, this.Y, z);
        }
        public override string ToString()
        {
            return "X = " + this.X.ToString("0.0000") + " , Y = " + this.Y.ToString("0.0000");

        }

        #region Overloaded method implementations for required equality implementations.
        public static Vector2d operator +(Vector2d v1, Vector2d v2)
        {
            return v1.Add(v2);
        }
        public static Vector2d operator -(Vector2d v1, Vector2d v2)
        {
            return v1.Subtract(v2);
        }
        public static Vector2d operator *(Vector2d v1, double scalar)
        {
            return v1.Multiply(scalar);
        }
        /// <summary>
        /// Division multiplies by the reciprocal, so v / 4 equals v * 0.25.
        /// </summary>
        public static Vector2d operator /(Vector2d v1, double scalar)
        {
            return v1.Multiply(1 / scalar);
        }
        public override bool Equals(object obj)
        {
            // Compares the components one by one with a 1E-07 tolerance through AreEqual. An
            // object of any other type returns false.
            if (!(obj is Vector2d))
                return false;
            Vector2d vector = (Vector2d)obj;
            double epsilon = 1E-07;
            bool x = this.X.AreEqual(vector.X, epsilon);
            bool y = this.Y.AreEqual(vector.Y, epsilon);
            bool r = x && y;
            return r;
        }
        public static bool operator ==(Vector2d p1, Vector2d p2)
        {
            // object.Equals boxes both values and reaches the overridden Equals, so == also uses
            // the 1E-07 tolerance.
            return object.Equals(p1, p2);
        }
        public static bool operator !=(Vector2d p1, Vector2d p2)
        {
            return !(p1 == p2);
        }
        public override int GetHashCode()
        {
            return this.source.GetHashCode();
        }


        #endregion
        public static Vector2d XAxis { get; } = new Vector2d(1, 0);
        public static Vector2d YAxis { get; } = new Vector2d(0, 1);

    }
}
