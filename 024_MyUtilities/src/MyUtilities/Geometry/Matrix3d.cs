/*
 * Wraps a WPF Matrix3D to transform Point3d and Vector3d values and to build, invert and combine
 * affine transforms. WPF uses row vectors, so a point is multiplied as a row by the matrix, and
 * the last row holds the translation. Each factory method writes a new Matrix3D into a new
 * wrapper, and no method changes the matrix that an existing wrapper holds. A typical path builds
 * a coordinate-system matrix with Create, takes its inverse with CreateInverted and chains steps
 * with Multiply.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace MyUtilities.Geometry
{
        /// <summary>
        /// Used to transform points and vector. It usually end with the multiplication of matrixes.
        /// You can create a matrix with the current cordinate system than multiply it by the object you want to transform.
        /// </summary>
        public struct Matrix3d : IMatrix3d
        {
            /// <summary>
            /// The WPF matrix is exposed only through IMatrix3d, as a copy for WPF views.
            /// </summary>
            System.Windows.Media.Media3D.Matrix3D IMatrix3d.Source => new System.Windows.Media.Media3D.Matrix3D(source.M11, source.M12, source.M13, source.M14, source.M21, source.M22, source.M23, source.M24, source.M31, source.M32, source.M33, source.M34, source.OffsetX, source.OffsetY, source.OffsetZ, source.M44);
            /// <summary>
            /// The only state; each factory method and each constructor call stores a freshly built
            /// matrix here.
            /// </summary>
            private Matrix3D source;

            private Matrix3d(Matrix3D m)
            {
                this.source = m;
            }

            /// <summary>
            /// The translation row is applied to points, so a point moves with the matrix offset.
            /// </summary>
            public Point3d Transform(Point3d p)
            {
                Point3D w = source.Transform(new Point3D(p.X, p.Y, p.Z));
                return new Point3d(w.X, w.Y, w.Z);
            }

            /// <summary>
            /// WPF ignores the translation when it transforms a vector, so only rotation, scale and
            /// shear act on directions.
            /// </summary>
            public Vector3d Transform(Vector3d p)
            {
                Vector3D w = source.Transform(new Vector3D(p.X, p.Y, p.Z));
                return new Vector3d(w.X, w.Y, w.Z);
            }

            /// <summary>
            /// Builds a copy and inverts it, leaving this instance untouched; WPF throws
            /// InvalidOperationException when the matrix cannot be inverted, for example when two
            /// axes are parallel.
            /// </summary>
            public Matrix3d CreateInverted()
            {
                Matrix3D source = this.source;
                var m = new Matrix3D(source.M11, source.M12, source.M13, source.M14, source.M21, source.M22, source.M23, source.M24, source.M31, source.M32, source.M33, source.M34, source.OffsetX, source.OffsetY, source.OffsetZ, source.M44);
                m.Invert();
                return new Matrix3d(m);
            }

            /// <summary>
            /// Creates a half-copy of matrix. It copy points calculated by Transform() and Invert() methods.
            /// </summary>
            public Matrix3d Clone()
            {
                Matrix3D source = this.source;
                var m = new Matrix3D(source.M11, source.M12, source.M13, source.M14, source.M21, source.M22, source.M23, source.M24, source.M31, source.M32, source.M33, source.M34, source.OffsetX, source.OffsetY, source.OffsetZ, source.M44);
                return new Matrix3d(m);
            }

            /// <summary>
            /// In this signature m44 comes before offsetX, offsetY and offsetZ, while Matrix3D
            /// takes it last, so the call below reorders them; callers must follow this signature's
            /// order.
            /// </summary>
            public static Matrix3d Create(double m11, double m12, double m13, double m14, double m21, double m22, double m23, double m24, double m31, double m32, double m33, double m34, double m44, double offsetX, double offsetY, double offsetZ)
            {
                Matrix3D m = new Matrix3D(m11, m12, m13, m14, m21, m22, m23, m24, m31, m32, m33, m34, offsetX, offsetY, offsetZ, m44);
                return new Matrix3d(m);
            }

            /// <summary>
            /// The axes are normalized and written as rows, with the center as the translation row,
            /// so model (x, y, z) maps to center + x·X + y·Y + z·Z. Example: xAxis (2,0,0) becomes
            /// (1,0,0), and with center (10,0,0) the model point (1,0,0) maps to (11,0,0).
            /// </summary>
            public static Matrix3d Create(Vector3d xAxis, Vector3d yAxis, Vector3d zAxis, Point3d center)
            {
                xAxis = xAxis.GetUnitVector();
                yAxis = yAxis.GetUnitVector();
                zAxis = zAxis.GetUnitVector();
                Matrix3D m = new Matrix3D(
                    xAxis.X, xAxis.Y, xAxis.Z, 0d,
                    yAxis.X, yAxis.Y, yAxis.Z, 0d,
                    zAxis.X, zAxis.Y, zAxis.Z, 0d,
                    center.X, center.Y, center.Z, 1d);

                return new Matrix3d(m);
            }

            /// <summary>
            /// With WPF row vectors, the product applies leftMatrix first and rightMatrix second
            /// when the result transforms a point.
            /// </summary>
            public static Matrix3d Multiply(Matrix3d leftMatrix, Matrix3d rightMatrix)
            {
                Matrix3D m = Matrix3D.Multiply(leftMatrix.source, rightMatrix.source);
                return new Matrix3d(m);
            }

            /// <summary>
            /// The angle is in degrees, and the rotation turns about an axis through the origin.
            /// </summary>
            public static Matrix3d CreateRotation(Vector3d axis, double angleDeg)
            {
                Quaternion q = new Quaternion(new Vector3D(axis.X, axis.Y, axis.Z), angleDeg);
                Matrix3D m = new Matrix3D();
                m.Rotate(q);
                return new Matrix3d(m);
            }

            public static Matrix3d CreateTranslation(Vector3d offset)
            {
                // A default WPF Matrix3D is the identity, so the translation is applied to an
                // identity matrix.
                Matrix3D m = new Matrix3D();
                m.Translate(new Vector3D(offset.X, offset.Y, offset.Z));
                return new Matrix3d(m);
            }

            public static Matrix3d CreateScale(Vector3d scaling)
            {
                Matrix3D m = new Matrix3D();
                m.Scale(new Vector3D(scaling.X, scaling.Y, scaling.Z));
                return new Matrix3d(m);
            }
        }
    }
