/*
 * Carries data for a short-line action: the point's index and position, an optional end point, and
 * optionally the points that were skipped, each with a reason.
 */
using Teigha.Geometry;

namespace SlopeMarker.Marking.Services;

public class ShortLineDrawParams
{
    public int Index { get; set; }
    public Point3d Point { get; set; }
    public Point3d? EndPoint { get; set; }
    public List<IgnoredPoint>? IgnoredPoints { get; set; }
}

public class IgnoredPoint
{
    public Point3d Point { get; set; }
    public string Reason { get; set; } = null!;
}
