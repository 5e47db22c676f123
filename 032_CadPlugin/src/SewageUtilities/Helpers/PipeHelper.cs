/*
 * Slope and height arithmetic for pipes. Slopes multiply plan (XY) distances, and a positive slope
 * lowers Z from start to end.
 */
using MyUtilities.Geometry;

using SewageUtilities.Helpers.Geometry;

using System;

namespace SewageUtilities.Helpers;

public class PipeHelper
{
    /// <summary>
    /// Returns only the magnitude, e.g. length 20 with slope -0.01 gives 0.2.
    /// </summary>
    public static double GetHeightForSlope(double length2d, double slopeRatio)
    {
        var heightChange = length2d * slopeRatio;
        return Math.Abs(heightChange);
    }

    public static double GetEndZ(Point3d start, Point3d end, double slopeRatio)
    {
        double height = 0;

        var vector = start.GetAs2d().GetVectorTo(end.GetAs2d());

        // Start Z 100, plan distance 50 and slope 0.02 give 99.
        height = start.Z - vector.Length * slopeRatio;
    
        return height;
    }

    /// <summary>
    /// Both ref points are overwritten whatever their input. Each lands on its shaft rim, half that
    /// shaft's diameter from the centre along the centre-to-centre direction, at the pipe-out or
    /// pipe-in height.
    /// </summary>
    public static void AdjustPipePointsToShafts(
    Point2d startShaftCenter,
    double startShaftDiameter,
    double pipeOutHeight,
    double pipeInHeight,
    ref Point3d startPipe,
    ref Point3d endPipe,
    Point2d endShaftCenter,
    double endShaftDiameter)
    {
        // 1. Richtungsvektor
        var direction = startShaftCenter.GetVectorTo(endShaftCenter);
        var unitDir = direction.GetUnitVector();

        // 2. Startpunkt
        startPipe = startShaftCenter
            .Add(unitDir * startShaftDiameter / 2)
            .GetWithHeight(pipeOutHeight);

        // 3. Endpunkt
        var endPoint = endShaftCenter
            .Add((unitDir * endShaftDiameter / 2).Negate())
            .GetWithHeight(pipeInHeight);

        endPipe = endPoint;
    }

    public static Point3d AdjustPipeEndHeight(Point3d start, Point3d end, double slope)
    {
        var vector = start.GetAs2d().GetVectorTo(end.GetAs2d());
        var heightAdjust = vector.Length * slope;
        // Same rule as GetEndZ, but only Z of end is replaced.
        end = new Point3d(end.X, end.Y, start.Z - heightAdjust);
        return end;
    }

    public static double InterpolateHeight(double startHeight, double endHeight, double total2dLength, double length2d)
    {
        // Linear in plan distance: heights 10 and 8 over a total of 4 give 9.5 at 1. Distances
        // beyond the total extrapolate, and a zero total gives a non-finite result.
        var dh = startHeight - endHeight;
        var slope = (length2d * dh) / total2dLength;
        var height = startHeight - slope;

        return height;
    }
}
