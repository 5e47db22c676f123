/*
 * Walks the Result objects of one section in order. It keeps lastLine as the most recent valid
 * line and uses currentLine as scratch geometry for the result being tested. A result whose line
 * crosses lastLine, or that has no intersection point, is queued, but only after a valid line has
 * been seen. When the next non-crossing result arrives, AdjustLines rewrites each queued result's
 * intersection point at even slope distances on otherSection. Dispose erases both helper lines.
 */
using SlopeMarker.Marking.Models.PlSections.Core;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SlopeMarker.Marking.Services;

internal class LineAdjust : IDisposable
{
    protected readonly TransactionWrapper tw;
    private Line lastLine;
    private Line currentLine;
    private IPlSection sourceSection;
    private IPlSection otherSection;
    private bool isLastValid = false;
    private List<Result> intersectingGroup = new();
    private readonly Point3dCollection tempPoints = new();
    /// <summary>
    /// The plane makes IntersectWith test the crossing as projected onto the XY plane, so
    /// differences in Z alone do not hide a crossing.
    /// </summary>
    private readonly Plane intersectionPlane = new Plane(Point3d.Origin, Vector3d.ZAxis);

    public LineAdjust(TransactionWrapper tw, IPlSection source, IPlSection other)
    {
        this.tw = tw;
        lastLine = tw.CreateEntity<Line>();
        currentLine = tw.CreateEntity<Line>();

        sourceSection = source;
        otherSection = other;
    }

    public void AddPoint(Result result)
    {
        if (result.IsPointFound)
        {
            // currentLine must hold the new result's geometry before AddValidLine runs, because
            // AdjustLines reads its end point as the far end of the span.
            currentLine.StartPoint = result.SourcePoint.Point;
            currentLine.EndPoint = result.IntersectionPoint.Point;
            tempPoints.Clear();
            // Only lastLine is tested, not the lines already queued, so a run of crossing results
            // is measured against one fixed valid line.
            lastLine.IntersectWith(currentLine, Intersect.OnBothOperands, intersectionPlane, tempPoints, IntPtr.Zero, IntPtr.Zero);
            if (tempPoints.Count > 0)
            {
                AddIntersectionLine(result);
            }
            else
            {
                AddValidLine(result);
            }
        }
        else
        {
            AddNoEndPoint(result);
        }
    }

    protected virtual void AddValidLine(Result result)
    {
        // Queued results are resolved before lastLine is replaced, because AdjustLines needs the
        // old line as the near end of the span.
        if (intersectingGroup.Any())
        {
            AdjustLines(result);
        }
        lastLine.StartPoint = result.SourcePoint.Point;
        lastLine.EndPoint = result.IntersectionPoint.Point;
        isLastValid = true;
    }

    protected virtual void AddIntersectionLine(Result result)
    {
        // Results before the first valid line have no anchor to adjust from and are dropped.
        if (isLastValid is false)
            return;

        intersectingGroup.Add(result);
    }

    protected virtual void AddNoEndPoint(Result result)
    {
        if (isLastValid is false)
            return;

        // The message is added here; AdjustLines later gives the result a point and marks it
        // found.
        result.SourcePoint.Messages.Add("No IP found!");
        intersectingGroup.Add(result);
    }

    private void AdjustLines(Result result)
    {
        if (isLastValid is false)
            return;

        if (intersectingGroup.Any() is false)
            return;

        var startDistance1 = sourceSection.GetSlopeDistanceAtPoint(lastLine!.StartPoint);
        var startDistance2 = sourceSection.GetSlopeDistanceAtPoint(currentLine.StartPoint);
        var endDistance1 = otherSection.GetSlopeDistanceAtPoint(lastLine.EndPoint);
        var endDistance2 = otherSection.GetSlopeDistanceAtPoint(currentLine.EndPoint);

        var distance = endDistance2 - endDistance1;
        // Count + 1 places the adjusted ends at endDistance1 + k*step. For example, 3 points over
        // a distance of 10 land at 2.5, 5 and 7.5.
        var step = distance / (intersectingGroup.Count + 1);
        var current = endDistance1 + step;

        for (int i = 0; i < intersectingGroup.Count; i++)
        {
            var res = intersectingGroup[i];
            var pointAtDist = otherSection.GetSlopePointAtDistance(current);
            var p = new CalculationPoint(pointAtDist, current);
            // Results that had no intersection point get the " (new)" suffix, so adjusted and
            // newly created points can be told apart.
            p.Messages.Add("Adjusted point " + (res.IsPointFound ? "" : " (new)"));
            // The Result object is changed in place, so anything else holding it sees the new
            // point.
            res.OverrideIntersectionPoint(p);
            res.IsPointFound = true;
            current += step;
        }

        intersectingGroup.Clear();
    }

    public void Dispose()
    {
        lastLine.Erase();
        currentLine.Erase();
        lastLine = null!;
        currentLine = null!;
    }
}
