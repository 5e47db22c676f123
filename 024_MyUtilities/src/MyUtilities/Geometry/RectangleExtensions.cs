/*
 * Extension methods return the four corners of double and int rectangles. Each treats (X, Y) as
 * the top-left corner with Y growing upward, so the bottom corners subtract Height instead of
 * adding it.
 */
namespace MyUtilities.Geometry
{
    public static class RectangleExtensions
    {
        public static Point2d GetTopLeft(this Rectangle<double> r) => new Point2d(r.X, r.Y);
        public static Point2d GetTopRight(this Rectangle<double> r) => new Point2d(r.X + r.Width, r.Y);
        /// <summary>
        /// Example: X=1, Y=5, Width=3, Height=2 gives a bottom-right corner of (4, 3).
        /// </summary>
        public static Point2d GetBottomRight(this Rectangle<double> r) => new Point2d(r.X + r.Width, r.Y - r.Height);
        public static Point2d GetBottomLeft(this Rectangle<double> r) => new Point2d(r.X, r.Y - r.Height);
        public static Point2d GetTopLeft(this Rectangle<int> r) => new Point2d(r.X, r.Y);
        public static Point2d GetTopRight(this Rectangle<int> r) => new Point2d(r.X + r.Width, r.Y);
        public static Point2d GetBottomRight(this Rectangle<int> r) => new Point2d(r.X + r.Width, r.Y - r.Height);
        public static Point2d GetBottomLeft(this Rectangle<int> r) => new Point2d(r.X, r.Y - r.Height);


    }
}
