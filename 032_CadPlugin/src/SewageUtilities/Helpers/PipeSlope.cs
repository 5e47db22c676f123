using MyUtilities.Geometry;

namespace CadPlugin.SewageHelpers
{
    /// <summary>
    /// Slope of a pipe between two points; positive when it falls from start to end.
    /// </summary>
    public class PipeSlope
    {
        /// <summary>
        /// Height difference over plan length, e.g. 0.5 m over 50 m gives 0.01.
        /// </summary>
        public double SlopeRatio { get; private set; }

        public double SlopePercent => SlopeRatio * 100;

        /// <summary>Angle of the slope to the horizontal, in degrees.</summary>
        public double AngleDeg => System.Math.Atan(SlopeRatio) * 180 / System.Math.PI;

        /// <summary>
        /// Points of a profile view: X along the pipe, Y the height.
        /// </summary>
        public static PipeSlope CreateFromPoints(Point2d start, Point2d end) =>
            new PipeSlope { SlopeRatio = (start.Y - end.Y) / System.Math.Abs(end.X - start.X) };

        public static PipeSlope CreateFromPoints(Point3d start, Point3d end)
        {
            double length2d = System.Math.Sqrt((end.X - start.X) * (end.X - start.X) + (end.Y - start.Y) * (end.Y - start.Y));
            return new PipeSlope { SlopeRatio = (start.Z - end.Z) / length2d };
        }
    }
}
