/*
 * Double-precision point, vector, quaternion and 4x4 matrix value types. A quaternion built from
 * an axis and an angle in degrees becomes a rotation matrix in Matrix3D.Rotate. Rotate, Translate
 * and Scale each multiply the current matrix on the right, so with row vectors the step added last
 * is applied last. Points pass through Transform with a homogeneous divide; vectors skip the
 * offset row. A default Matrix3D holds no array and answers as the identity through a flag.
 */
using System;

namespace MyUtilities.Geometry
{
    // The WPF 3D structs (System.Windows.Media.Media3D in PresentationCore) that Point3d, Vector3d
    // and Matrix3d wrap, with the members they call. PresentationCore does not exist under Mono, so
    // these take their place inside this namespace, where the wrappers find them first. Same
    // conventions as WPF: row vectors (p' = p * M), offsets in the fourth row, angles in degrees.

    internal struct Point3D
    {
        public double X, Y, Z;
        public Point3D(double x, double y, double z) { X = x; Y = y; Z = z; }
        public static Point3D Add(Point3D p, Vector3D v) => new Point3D(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        /// <summary>
        /// XOR of the component hashes, so permuted coordinates such as (1,2,3) and (3,2,1) hash
        /// alike.
        /// </summary>
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
    }

    internal struct Vector3D
    {
        public double X, Y, Z;
        public Vector3D(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double LengthSquared => X * X + Y * Y + Z * Z;
        public double Length => Math.Sqrt(LengthSquared);
        /// <summary>
        /// Divides in place by the length: (3,4,0) has length 5 and becomes (0.6,0.8,0); a zero
        /// vector gives NaN components, since 0/0 is NaN for doubles.
        /// </summary>
        public void Normalize()
        {
            double l = Length;
            X /= l; Y /= l; Z /= l;
        }
        public static Vector3D Add(Vector3D a, Vector3D b) => new Vector3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3D Subtract(Vector3D a, Vector3D b) => new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3D Multiply(Vector3D v, double s) => new Vector3D(v.X * s, v.Y * s, v.Z * s);
        public static Vector3D Multiply(double s, Vector3D v) => Multiply(v, s);
        public static double DotProduct(Vector3D a, Vector3D b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        /// <summary>
        /// Right-handed: (1,0,0) × (0,1,0) gives (0,0,1).
        /// </summary>
        public static Vector3D CrossProduct(Vector3D a, Vector3D b) =>
            new Vector3D(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
    }

    internal struct Quaternion
    {
        public double X, Y, Z, W;
        /// <summary>
        /// Dividing the sine by the axis length normalizes the axis, so any nonzero axis gives a
        /// unit quaternion; 180 degrees about (0,0,2) gives s = 1/2 and so (0,0,1,≈0).
        /// </summary>
        public Quaternion(Vector3D axisOfRotation, double angleInDegrees)
        {
            double l = axisOfRotation.Length;
            if (l == 0)
                throw new InvalidOperationException("The axis of rotation has zero length.");
            // Half the angle, in radians: degrees × π/180 / 2.
            double half = angleInDegrees * Math.PI / 360.0;
            double s = Math.Sin(half) / l;
            X = axisOfRotation.X * s; Y = axisOfRotation.Y * s; Z = axisOfRotation.Z * s;
            W = Math.Cos(half);
        }
    }

    internal struct Matrix3D
    {
        // Row-major 4x4; the default value is the identity, as in WPF.
        private bool isSet;
        private double[,] m;

        /// <summary>
        /// Arguments are in row order, with the fourth row holding the offsets; any constructed
        /// matrix sets isSet, even one equal to the identity.
        /// </summary>
        public Matrix3D(double m11, double m12, double m13, double m14, double m21, double m22, double m23, double m24,
            double m31, double m32, double m33, double m34, double offsetX, double offsetY, double offsetZ, double m44)
        {
            isSet = true;
            m = new double[,] { { m11, m12, m13, m14 }, { m21, m22, m23, m24 }, { m31, m32, m33, m34 }, { offsetX, offsetY, offsetZ, m44 } };
        }

        /// <summary>
        /// Lets a default struct act as the identity without allocating its array.
        /// </summary>
        private double this[int r, int c] => isSet ? m[r, c] : (r == c ? 1d : 0d);

        public double M11 => this[0, 0]; public double M12 => this[0, 1]; public double M13 => this[0, 2]; public double M14 => this[0, 3];
        public double M21 => this[1, 0]; public double M22 => this[1, 1]; public double M23 => this[1, 2]; public double M24 => this[1, 3];
        public double M31 => this[2, 0]; public double M32 => this[2, 1]; public double M33 => this[2, 2]; public double M34 => this[2, 3];
        public double OffsetX => this[3, 0]; public double OffsetY => this[3, 1]; public double OffsetZ => this[3, 2]; public double M44 => this[3, 3];

        /// <summary>
        /// The point counts as (x,y,z,1); the divide by w happens only when w is not exactly 1, and
        /// w = 0 gives infinities or NaN. An offset of (5,0,0) moves (1,2,3) to (6,2,3).
        /// </summary>
        public Point3D Transform(Point3D p)
        {
            double x = p.X * M11 + p.Y * M21 + p.Z * M31 + OffsetX;
            double y = p.X * M12 + p.Y * M22 + p.Z * M32 + OffsetY;
            double z = p.X * M13 + p.Y * M23 + p.Z * M33 + OffsetZ;
            double w = p.X * M14 + p.Y * M24 + p.Z * M34 + M44;
            return w == 1d ? new Point3D(x, y, z) : new Point3D(x / w, y / w, z / w);
        }

        /// <summary>
        /// The fourth row and column are ignored, so translations do not move vectors and there is
        /// no divide.
        /// </summary>
        public Vector3D Transform(Vector3D v) => new Vector3D(
            v.X * M11 + v.Y * M21 + v.Z * M31,
            v.X * M12 + v.Y * M22 + v.Z * M32,
            v.X * M13 + v.Y * M23 + v.Z * M33);

        /// <summary>
        /// Row-major product a·b; for a row vector, p·(a·b) applies a first, then b. Reads go
        /// through the indexer, so default operands count as the identity.
        /// </summary>
        public static Matrix3D Multiply(Matrix3D a, Matrix3D b)
        {
            var r = new double[4, 4];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i, j] += a[i, k] * b[k, j];
            return new Matrix3D { isSet = true, m = r };
        }

        public void Invert()
        {
            // Gauss-Jordan elimination with partial pivoting on [M | I].
            var a = new double[4, 8];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                    a[i, j] = this[i, j];
                a[i, i + 4] = 1d;
            }
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int r = c + 1; r < 4; r++)
                    if (Math.Abs(a[r, c]) > Math.Abs(a[p, c]))
                        p = r;
                // A pivot this small counts as zero; the throw leaves the matrix unchanged,
                // because m is replaced only at the end.
                if (Math.Abs(a[p, c]) < 1e-300)
                    throw new InvalidOperationException("The matrix is not invertible.");
                // Swaps the largest pivot row into place across both halves.
                for (int j = 0; j < 8; j++)
                {
                    double t = a[c, j]; a[c, j] = a[p, j]; a[p, j] = t;
                }
                // Scales the pivot row so that its pivot becomes 1.
                double d = a[c, c];
                for (int j = 0; j < 8; j++)
                    a[c, j] /= d;
                for (int r = 0; r < 4; r++)
                {
                    if (r == c) continue;
                    double f = a[r, c];
                    for (int j = 0; j < 8; j++)
                        a[r, j] -= f * a[c, j];
                }
            }
            var inv = new double[4, 4];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    inv[i, j] = a[i, j + 4];
            isSet = true;
            m = inv;
        }

        /// <summary>
        /// Unit quaternion to rotation matrix in row-vector form, appended after the existing
        /// transform. For 90° about Z, wz = 1 and zz = 1, so the first row is (0,1,0) and X maps to
        /// Y.
        /// </summary>
        public void Rotate(Quaternion q)
        {
            double x2 = q.X + q.X, y2 = q.Y + q.Y, z2 = q.Z + q.Z;
            double xx = q.X * x2, xy = q.X * y2, xz = q.X * z2, yy = q.Y * y2, yz = q.Y * z2, zz = q.Z * z2;
            double wx = q.W * x2, wy = q.W * y2, wz = q.W * z2;
            this = Multiply(this, new Matrix3D(
                1 - (yy + zz), xy + wz, xz - wy, 0,
                xy - wz, 1 - (xx + zz), yz + wx, 0,
                xz + wy, yz - wx, 1 - (xx + yy), 0,
                0, 0, 0, 1));
        }

        /// <summary>
        /// Appended, so the offset is applied after the transforms already in the matrix.
        /// </summary>
        public void Translate(Vector3D offset) =>
            this = Multiply(this, new Matrix3D(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, offset.X, offset.Y, offset.Z, 1));

        /// <summary>
        /// Appended like Translate; the scale acts on the result of the earlier steps.
        /// </summary>
        public void Scale(Vector3D scale) =>
            this = Multiply(this, new Matrix3D(scale.X, 0, 0, 0, 0, scale.Y, 0, 0, 0, 0, scale.Z, 0, 0, 0, 0, 1));
    }
}
