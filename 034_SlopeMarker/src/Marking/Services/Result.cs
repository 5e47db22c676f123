using CADAux = Teigha.DatabaseServices;
using CADGeom = Teigha.Geometry;
using MyUtils = MyUtilities.Geometry;

namespace SlopeMarker.Marking.Services;

/// <summary>
/// Represents a point of intersection of two slopes, that aims at a particular distance on first one.
/// </summary>
internal class CalculationPoint
{
    /// <summary>
    /// Point on 3d polyline
    /// </summary>
    public CADGeom.Point3d Point { get; }

    /// <summary>
    /// Distance on second 3d slope, that matches the Point property. It is calculated by 2d distance.
    /// </summary>
    public double Distance { get; }

    /// <summary>
    /// Notes on why a point was used, ignored or flagged; they are not used for drawing.
    /// </summary>
    public List<string> Messages { get; } = new List<string>();

    public CalculationPoint(CADGeom.Point3d point, double distance)
    {
        Point = point;
        Distance = distance;
    }

    public CalculationPoint AddMessage(string msg)
    {
        Messages.Add(msg);
        return this;
    }
}

internal class Result
{
    /// <summary>
    /// If intersection point with other slope was found.
    /// </summary>
    public bool IsPointFound { get; set; }

    /// <summary>
    /// Index of a point of this mark.
    /// </summary>
    public int PointIndex { get; set; }

    /// <summary>
    /// Point on first slope, that should represent a mark point. It could be user-adjusted.
    /// </summary>
    public CalculationPoint SourcePoint { get; set; }

    /// <summary>
    /// Intersection point closest to a source point, that is valid - on valid side of first 2d polyline.
    /// </summary>
    public CalculationPoint IntersectionPoint { get; set; }

    /// <summary>
    /// Usually on extremes (start, end), we are rewriting the top IP, because we are hiding too short marking lines.
    /// </summary>
    public CalculationPoint OriginalIntersectionPoint { get; private set; }

    /// <summary>
    /// The result could have a list of ignored points. For example points too close to the source point
    /// and cannot be intersection point -> could cause inifinity height marking lines.
    /// </summary>
    public IList<CalculationPoint> IgnoredIntersectionPoints { get; } = new List<CalculationPoint>();

    /// <summary>
    /// In real result, we could use multiple points of the both slopes. Sometimes we want draw something behind them.
    /// </summary>
    public IList<CalculationPoint> UsedIntersectionPoints { get; } = new List<CalculationPoint>();

    /// <summary>
    /// This does not make sense if the result is format of json. Only if it is more complex calculator class.
    /// </summary>
    public List<Action<Result, CADAux.Line>> PostDrawAction { get; } = new List<Action<Result, CADAux.Line>>();

    public Result() { }

    /// <summary>
    /// When we want override the intersection point, we must remember the origin one.
    /// </summary>
    /// <param name="point"></param>
    public void OverrideIntersectionPoint(CalculationPoint point)
    {
        // Keeps the replaced point. A second override loses the first original.
        OriginalIntersectionPoint = IntersectionPoint;
        IntersectionPoint = point;
    }

    /// <summary>
    /// If we want to run some code on line drawing
    /// </summary>
    /// <param name="action"></param>
    public void AddPostDrawAction(Action<Result, CADAux.Line> action)
    {
        PostDrawAction.Add(action);
    }
}
