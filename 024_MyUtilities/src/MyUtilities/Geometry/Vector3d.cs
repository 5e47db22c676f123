/*
 * A 3D vector wrapped around the WPF Vector3D struct. Arithmetic, cross product and dot product
 * call the Vector3D statics and wrap the result in a new Vector3d, and the operators forward to
 * these methods. Planar angles drop Z and reuse the signed Vector2d angle, slope is delegated to
 * Calculations.GetSlope, and equality and zero-length checks use a 1E-07 tolerance.
 */
using MyUtilities.Helpers;
using System.Windows.Media.Media3D;
using System;

namespace MyUtilities.Geometry
{
    public struct Vector3d
    {
        private Vector3D source;
        public double Length { get { return source.Length; } }
        public double LengthSquared { get { return source.LengthSquared; } }
        public double X { get { return source.X; } }
        public double Y { get { return source.Y; } }
        public double Z { get { return source.Z; } }


        public Vector3d(double x, double y, double z)
        {
            this.source = new Vector3D(x, y, z);
        }
        private Vector3d(Vector3D v)
        {
            this.source = v;
        }
        public Vector3d Add(Vector3d v)
        {
            return new Vector3d(Vector3D.Add(this.source, v.source));
        }
        public Vector3d Subtract(Vector3d v)
        {
            return new Vector3d(Vector3D.Subtract(this.source, v.source));
        }
        public Vector3d Negate()
        {
            return new Vector3d(Vector3D.Multiply(-1, this.source));
        }
        public Vector3d Multiply(double scalar)
        {
            return new Vector3d(Vector3D.Multiply(this.source, scalar));
        }
        /// <summary>
        /// Rotates about the given axis by an angle in degrees, through a matrix built by
        /// Matrix3d.CreateRotation, and returns a new vector.
        /// </summary>
        public Vector3d Rotate(Vector3d axis, double angleDeg)
        {
            Matrix3d m = Matrix3d.CreateRotation(axis, angleDeg);
            Vector3d res = m.Transform(this);
            return res;
        }
        public Vector3d GetUnitVector()
        {
            // Normalize acts on this local struct copy, which leaves the current vector unchanged.
            Vector3D v = this.source;
            v.Normalize();
            return new Vector3d(v);
        }
        public Point3d GetAsPoint()
        {
            return new Point3d(this.X, this.Y, this.Z);
        }
        public double GetAngleDegXY(Vector3d endVector)
        {
            // Z is discarded from both vectors first, so (1, 0, 5) against (0, 1, -3) gives 90
            // degrees, counterclockwise positive.
            double angleDeg = this.GetAs2d().GetAngleDeg(endVector.GetAs2d());
            return angleDeg;
        }
        public double GetAngleRadXY(Vector3d endVector)
        {
            double angleRad = this.GetAs2d().GetAngleRad(endVector.GetAs2d());
            return angleRad;
        }

        /// <summary>
        /// Slope as in Calculations.GetSlope: positive for a downward vector.
        /// </summary>
        public double GetSlope()
        {
            return Calculations.GetSlope(this);
        }

        public Vector2d GetAs2d()
        {
            return new Vector2d(this.X, this.Y);
        }


        /// <summary>
        /// Keeps X and Y and replaces Z, which defaults to 0, so the default call flattens the
        /// vector onto the XY plane.
        /// </summary>
        public Vector3d GetWithZ(double z = 0)
        {
            return new Vector3d(this.X, this.Y, z);

        }


        public Vector3d CrossProduct(Vector3d v)
        {
            // Example: XAxis.CrossProduct(YAxis) gives ZAxis, and swapping the operands gives the
            // negated result.
            Vector3D res = Vector3D.CrossProduct(this.source, v.source);
            return new Vector3d(res);
        }
        public double DotProduct(Vector3d v)
        {
            // Example: (1, 2, 3) dot (4, 5, 6) gives 4 + 10 + 18 = 32.
            double res = Vector3D.DotProduct(this.source, v.source);
            return res;
        }

        public bool IsZeroLength()
        {
            return this.Length < 1E-07;
        }

        public override string ToString()
        {
            // Prints each component with four decimals using the current culture, for example "X =
            // 1.0000 , Y = 2.5000 , Z = 0.0000".
            return "X = " + this.X.ToString("0.0000") + " , Y = " + this.Y.ToString("0.0000") + " , Z = " + this.Z.ToString("0.0000");

        }


        #region Overloaded method implementations for required equality implementations.
        public static Vector3d operator +(Vector3d v1, Vector3d v2)
        {
            return v1.Add(v2);
        }
        public static Vector3d operator -(Vector3d v1, Vector3d v2)
        {
            return v1.Subtract(v2);
        }
        public static Vector3d operator *(Vector3d v1, double scalar)
        {
            return v1.Multiply(scalar);
        }
        public static Vector3d operator /(Vector3d v1, double scalar)
        {
            // Multiplies by 1 / scalar, so v / 2 halves each component.
            return v1.Multiply(1 / scalar);
        }
        public override bool Equals(object obj)
        {
            // X, Y and Z must each agree within 1E-07 through AreEqual. Objects of other types
            // return false.
            if (!(obj is Vector3d))
                return false;
            Vector3d vector = (Vector3d)obj;
            double epsilon = 1E-07;
            bool x = this.X.AreEqual(vector.X, epsilon);
            bool y = this.Y.AreEqual(vector.Y, epsilon);
            bool z = this.Z.AreEqual(vector.Z, epsilon);
            bool r = x && y && z;
            return r;
        }
        public static bool operator ==(Vector3d p1, Vector3d p2)
        {
            // object.Equals boxes both values and calls the overridden Equals, so == is the
            // tolerant comparison.
            return object.Equals(p1, p2);
        }
        public static bool operator !=(Vector3d p1, Vector3d p2)
        {
            return !(p1 == p2);
        }
        public override int GetHashCode()
        {
            return this.source.GetHashCode();
        }


        #endregion
        public static Vector3d XAxis { get; } = new Vector3d(1, 0, 0);
        public static Vector3d YAxis { get; } = new Vector3d(0, 1, 0);
        public static Vector3d ZAxis { get; } = new Vector3d(0, 0, 1);
    }
}
