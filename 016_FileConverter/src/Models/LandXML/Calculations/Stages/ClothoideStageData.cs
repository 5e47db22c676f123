/*
 * Holds a mutable working copy of one spiral section's geometry, which the calculation stages read
 * and rewrite in place. CreateFrom fills it from a LandXML spiral section and turns the start and
 * end radii into start and end lengths along the clothoid, using the parameter A. Invert flips the
 * direction of travel so that a stage can work on the spiral from its other end.
 */
using FileConverter.Axis.Models;
using Teigha.Geometry;

namespace FileConverter.Models.LandXML.Calculations.Stages;

class ClothoideStageData
{
    private Vector3d startDirection;
    public Vector3d StartDirection
    {
        get => startDirection;
        set => startDirection = value;
    }

    private Vector3d endDirection;
    public Vector3d EndDirection
    {
        get => endDirection;
        set => endDirection = value;
    }

    private Point3d startPoint;
    public Point3d StartPoint
    {
        get => startPoint;
        set => startPoint = value;
    }

    private Point3d endPoint;
    public Point3d EndPoint
    {
        get => endPoint;
        set => endPoint = value;
    }

    private double startRadius;
    public double StartRadius
    {
        get => startRadius;
        set => startRadius = value;
    }

    private double endRadius;
    public double EndRadius
    {
        get => endRadius;
        set => endRadius = value;
    }

    private double thetaRad;
    private double startL;
    private double endL;
    private double a;
    private double l;

    public double StartL
    {
        get => startL;
        set => startL = value;
    }

    public double EndL
    {
        get => endL;
        set => endL = value;
    }

    public double A
    {
        get => a;
        set => a = value;
    }

    public double L
    {
        get => l;
        set => l = value;
    }

    public double ThetaRad
    {
        get => thetaRad;
        set => thetaRad = value;
    }

    public static ClothoideStageData CreateFrom(FileConverter.Axis.Models.LandXMLSectionSpiral section)
    {
        var clothParams = section.ClothoideParameters;

        ClothoideStageData data = new ClothoideStageData
        {
            StartDirection = section.StartDirection,
            EndDirection = section.EndDirection,
            StartPoint = section.StartPoint,
            EndPoint = section.EndPoint,
            StartRadius = clothParams.StartRadius,
            EndRadius = clothParams.EndRadius,
            ThetaRad = clothParams.Theta,
            StartL = Clothoide.ClothoideHelper.GetL(clothParams.A, null, clothParams.StartRadius),
            EndL = Clothoide.ClothoideHelper.GetL(clothParams.A, null, clothParams.EndRadius),
            A = clothParams.A,
            L = clothParams.L,
        };

        return data;
    }

    public void Invert()
    {
        // Going backwards, the tangent at each end points the other way, so the swapped directions
        // are also negated. A, L and ThetaRad describe the whole curve and stay unchanged.
        Swap(ref startDirection, ref endDirection);
        startDirection = startDirection.Negate();
        endDirection = endDirection.Negate();

        Swap(ref startPoint, ref endPoint);
        Swap(ref startRadius, ref endRadius);
        Swap(ref startL, ref endL);
    }

    internal static void Swap<T>(ref T first, ref T second)
    {
        T temp = first;
        first = second;
        second = temp;
    }
}
