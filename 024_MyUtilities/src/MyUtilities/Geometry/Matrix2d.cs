using System.Windows;
using System.Windows.Media;

namespace MyUtilities.Geometry
{
    /// <summary>
    /// Used to transform points and vector. It usually end with the multiplication of matrixes.
    /// You can create a matrix with the current cordinate system than multiply it by the object you want to transform.
    /// </summary>
    public struct Matrix2d
    {
        /// <summary>
        /// WPF Matrix uses row vectors (point × M). Its rows are the images of the axes, and
        /// OffsetX and OffsetY hold the translation.
        /// </summary>
        private Matrix source;

        private Matrix2d(Matrix m)
        {
            this.source = m;
        }

        public Point2d Transform(Point2d p)
        {
            Point w = source.Transform(new Point(p.X, p.Y));
            return new Point2d(w.X, w.Y);
        }

        /// <summary>
        /// Transforming a vector ignores the offset, so only rotation, scale and shear apply.
        /// </summary>
        public Vector2d Transform(Vector2d p)
        {
            Vector w = source.Transform(new Vector(p.X, p.Y));
            return new Vector2d(w.X, w.Y);
        }

        /// <summary>
        /// Matrix.Invert throws InvalidOperationException when the determinant is zero.
        /// </summary>
        public Matrix2d Invert()
        {
            Matrix source = this.source;
            var m = new Matrix(source.M11, source.M12, source.M21, source.M22, source.OffsetX, source.OffsetY);
            m.Invert();
            return new Matrix2d(m);
        }

        /// <summary>
        /// Creates a half-copy of matrix. It copy points calculated by Transform() and Invert() methods.
        /// </summary>
        public Matrix2d Clone()
        {
            Matrix source = this.source;
            var m = new Matrix(source.M11, source.M12, source.M21, source.M22, source.OffsetX, source.OffsetY);
            return new Matrix2d(m);
        }

        public static Matrix2d Create(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
            Matrix m = new Matrix(m11, m12, m21, m22, offsetX, offsetY);
            return new Matrix2d(m);
        }

        /// <summary>
        /// Gives the same result as Invert.
        /// </summary>
        public Matrix2d CreateInverted()
        {
            Matrix source = this.source;
            var m = new Matrix(source.M11, source.M12, source.M21, source.M22, source.OffsetX, source.OffsetY);
            m.Invert();
            return new Matrix2d(m);
        }

        /// <summary>
        /// Axes are used as given, without normalizing, unlike Matrix3d.Create. Model (1,0) maps to
        /// center + xAxis.
        /// </summary>
        public static Matrix2d Create(Vector2d xAxis, Vector2d yAxis, Point2d center)
        {
            Matrix m = new Matrix(
                xAxis.X, xAxis.Y,
                yAxis.X, yAxis.Y,
                center.X, center.Y);

            return new Matrix2d(m);
        }

        /// <summary>
        /// Under the row-vector convention, the result applies leftMatrix first, then rightMatrix.
        /// </summary>
        public static Matrix2d Multiply(Matrix2d leftMatrix, Matrix2d rightMatrix)
        {
            Matrix m = Matrix.Multiply(leftMatrix.source, rightMatrix.source);
            return new Matrix2d(m);
        }

        /// <summary>
        /// The angle is in degrees, not radians.
        /// </summary>
        public static Matrix2d CreateRotation(double angleDeg)
        {
            Matrix m = Matrix.Identity; // the same as new Matrix() on .NET; Mono gives zeros there
            m.Rotate(angleDeg);
            return new Matrix2d(m);
        }

        public static Matrix2d CreateTranslation(Vector2d offset)
        {
            Matrix m = Matrix.Identity; // the same as new Matrix() on .NET; Mono gives zeros there
            m.Translate(offset.X, offset.Y);
            return new Matrix2d(m);
        }

        public static Matrix2d CreateScale(Vector2d scaling)
        {
            Matrix m = Matrix.Identity; // the same as new Matrix() on .NET; Mono gives zeros there
            m.Scale(scaling.X, scaling.Y);
            return new Matrix2d(m);
        }
    }
}
