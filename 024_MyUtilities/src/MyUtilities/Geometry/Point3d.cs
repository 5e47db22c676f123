/*
 * Represents an immutable 3D point stored in a WPF Point3D, with distance, vector difference,
 * conversion to 2D and replacement of Z. Equality compares each coordinate within 1e-7. The object
 * Equals override, == and != all route to the typed Equals(Point3d), so every equality path uses
 * the same tolerance.
 */
using System;
using System.Windows.Media.Media3D;

namespace MyUtilities.Geometry
{
    public struct Point3d
    {
        private Point3D source;

        public double X => source.X;
        public double Y => source.Y;
        public double Z => source.Z;

        public Point3d(double x, double y, double z)
        {
            this.source = new Point3D(x, y, z);
        }

        private Point3d(Point3D v)
        {
            this.source = v;
        }

        /// <summary>
        /// Example: from (0,0,0) to (1,2,2) the distance is 3.
        /// </summary>
        public double GetDistanceTo(Point3d p)
        { double dx = this.X - p.X;
            double dy = this.Y - p.Y;
            double dz = this.Z - p.Z;
            double result = Math.Sqrt(dx * dx + dy * dy + dz * dz);
            return result;
        }

        public Point3d Add(Vector3d v)
        {
            return new Point3d(Point3D.Add(this.source,
                new Vector3D(v.X, v.Y, v.Z)));
        }

        /// <summary>
        /// The result runs from this point toward p. Example: (1,1,1) to (2,3,4) gives (1,2,3).
        /// </summary>
        public Vector3d GetVectorTo(Point3d p)
        {
            Vector3d v1 = this.GetAsVector();
            Vector3d v2 = p.GetAsVector();
            v1 = v1.Negate();
            return v1 + v2;
        }

        public Vector3d GetAsVector()
        {
            return new Vector3d(this.X, this.Y, this.Z);
        }

        /// <summary>
        /// Drops Z, projecting the point onto the XY plane.
        /// </summary>
        public Point2d GetAs2d()
        {
            return new Point2d(this.X, this.Y);
        }

        /// <summary>
        /// Keeps X and Y and replaces Z, which is 0 when no argument is given.
        /// </summary>
        public Point3d GetOnZ(double z = 0d)
        {
            return new Point3d(this.X, this.Y, z);
        }

        public override string ToString()
        {
            return "X = " + X.ToString("0.0000") + " , Y = " + Y.ToString("0.0000") + " , Z = " + Z.ToString("0.0000");
        }

        /// <summary>
        /// Non-Point3d objects are never equal; a Point3d goes to the typed Equals below.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(!(obj is Point3d))
                return false;
            Point3d p = (Point3d)obj;
            return this.Equals(p);
        }

        public static Point3d operator +(Point3d p, Vector3d v) => p.Add(v);

        public static bool operator ==(Point3d p1, Point3d p2)
        {
            return Object.Equals(p1, p2);
        }

        public static bool operator !=(Point3d p1, Point3d p2)
        {
            return !(p1 == p2);
        }

        public override int GetHashCode()
        {
            return this.source.GetHashCode();
        }

        /// <summary>
        /// This check is stricter than Point2d's 1e-6. Example: Z values 1 and 1.00000005 are equal
        /// here.
        /// </summary>
        public bool Equals(Point3d other)
        {
            double tol = 0.0000001;
            bool result = this.X.AreEqual(other.X, tol) && this.Y.AreEqual(other.Y, tol) && this.Z.AreEqual(other.Z, tol);
            return result;
        }
    }
}
