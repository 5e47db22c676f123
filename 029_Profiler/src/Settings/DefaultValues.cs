/*
 * Default L, A and R points lie on the x axis at -3, 0 and 3; AppSettings builds its default crown
 * levelline from them.
 */
using Format066Holder;

namespace Profiler.Settings
{
    public class DefaultValues
    {
        public const double Precision = 0.0001;
        public static Point2D PointL = new Point2D(-3.00, 0.00);
        public static Point2D PointA = new Point2D(0.00, 0.00);
        public static Point2D PointR = new Point2D(3.00, 0.00);
        public static double HumusLineOffset = 0.30;
    }
}
