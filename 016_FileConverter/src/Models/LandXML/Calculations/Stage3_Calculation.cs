/*
 * Samples points along a clothoid in its own local frame, where the curve starts at the origin.
 * Each coordinate comes from a Fresnel integral, x = ∫cos(s²/2A²) ds and y = ∫sin(s²/2A²) ds from
 * 0 to the arc length, evaluated with SimpsonIntegrator.
 */
using FileConverter.Clothoide;
using FileConverter.Clothoide.Calculations.Stages;
using FileConverter.Models.LandXML.Calculations.Stages;
using Teigha.Geometry;

namespace FileConverter.Models.LandXML.Calculations;

class Stage3_Calculation
{
    public ClothoideResult Apply(ClothoideStageData data, double interval)
    {
        var points = new List<Point3d>();
        double curL = data.StartL;
        // The start length itself is never emitted. The loop stops before the end length comes
        // within half an interval. For example, with StartL 0, EndL 10 and interval 3, it emits 3
        // and 6, and stops at 9 because 9 > 8.5.
        while (true)
        {
            curL += interval;
            if (curL > data.EndL - 0.5 * interval) break;
            var point = GetPointInClothoideSpace(data.A, curL);
            points.Add(point.To3d());
        }

        return new ClothoideResult(points);
    }

    public static Point2d GetPointInClothoideSpace(double A, double length)
    {
        double x = CalculatePositionX(A, length);
        double y = CalculatePositionY(A, length);
        return new Point2d(x, y);
    }

    private static double CalculatePositionX(double A, double length)
    {
        double A2 = A * A;
        double desiredRelativeError = 1E-8;
        double x = SimpsonIntegrator.Integrate(x => Math.Cos((x * x) / (2 * A2)), 0, length, desiredRelativeError);
        return x;
    }

    private static double CalculatePositionY(double A, double length)
    {
        double A2 = A * A;
        double desiredRelativeError = 1E-8;
        double y = SimpsonIntegrator.Integrate(y => Math.Sin((y * y) / (2 * A2)), 0, length, desiredRelativeError);
        return y;
    }
}
