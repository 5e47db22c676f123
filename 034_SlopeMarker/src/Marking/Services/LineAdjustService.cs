/*
 * Collects lines that need their end points moved and places them evenly along _pl2 when the next
 * valid line arrives, then passes them to the LineManager. Lines added before the first valid line
 * are ignored. When the even step would be shorter than StepLimit, a group of six or more lines is
 * thinned first. Lines still waiting in CurrentGroup are erased on Dispose.
 */
using CadPlugin.Common;
using SlopeMarker.Marking.Models;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SlopeMarker.Marking.Services;

internal class LineAdjustService : IDisposable
{
    public static string LayerAdjusted = "123_Lines_adjusted";
    public static string LayerCreatedAdjusted = "123_Lines_adjusted_created";

    private LineWrapper? _validLine;
    private LineManager? _lineManager;

    public List<LineWrapper> CurrentGroup { get; } = new();
    public double StepLimit { get; set; }

    private Curve _pl1 { get; }
    private Curve _pl2 { get; }
    private TransactionWrapper _tw { get; }

    public LineAdjustService(LineManager lineManager, TransactionWrapper tw, Curve pl1, Curve pl2)
    {
        _pl1 = pl1;
        _pl2 = pl2;
        _tw = tw;

        _lineManager = lineManager;

        CADLayerHelper.AddLayerIfDoesntExist(tw.Db, LayerAdjusted);
        CADLayerHelper.AddLayerIfDoesntExist(tw.Db, LayerCreatedAdjusted);
    }

    public void SetValidLine(LineWrapper l)
    {
        // Adjustment runs before _validLine is replaced, because the old valid line gives the
        // start of the span.
        AdjustLines(l);

        _validLine = l;
        _lineManager!.Add(l);
        // The group is cleared even if AdjustLines returned early, so each group belongs to
        // exactly one pair of valid lines.
        CurrentGroup.Clear();
    }

    public void AddLineForAdjusting(LineWrapper l)
    {
        if (_validLine == null)
            return;

        l.Line.Layer = LayerAdjusted;
        CurrentGroup.Add(l);
    }

    public void AddNoEndPoint(Point3d p, int pointIndex)
    {
        if (_validLine == null)
            return;

        // The line is created with only a start point; its end is set later by AdjustLines on
        // _pl2.
        var line = _tw.CreateEntity<Line>(LayerCreatedAdjusted);
        line.StartPoint = p;
        var wrapper = new LineWrapper(line, pointIndex);
        wrapper.StartMessages.Add("No IP found");
        CurrentGroup.Add(wrapper);
    }

    private void AdjustLines(LineWrapper newValidLine)
    {
        if (_validLine == null)
            return;

        if (CurrentGroup.Any() is false)
            return;

        var startDistance1 = _pl1.GetDistAtPoint(_validLine.Line.StartPoint);
        var startDistance2 = _pl1.GetDistAtPoint(newValidLine.Line.StartPoint);
        var endDistance1 = _pl2.GetDistAtPoint(_validLine.Line.EndPoint);
        var endDistance2 = _pl2.GetDistAtPoint(newValidLine.Line.EndPoint);

        var distance = endDistance2 - endDistance1;

        var step = distance / (CurrentGroup.Count + 1);
        // Thinning lowers the count, and the step is then recomputed with the smaller count.
        if (step < StepLimit)
        {
            ReduceLines(startDistance1, startDistance2, endDistance1, endDistance2, step);
            step = distance / (CurrentGroup.Count + 1);
        }

        var current = endDistance1 + step;

        for (int i = 0; i < CurrentGroup.Count; i++)
        {
            var line = CurrentGroup[i];
            line.Line.EndPoint = _pl2.GetPointAtDist(current);
            current += step;
        }

        _lineManager!.Add(CurrentGroup.ToArray());
    }

    /// <summary>
    /// With the argument order used by the caller, distance1 is the span between the two valid
    /// start points on _pl1, and distance2 is the span between their end points on _pl2.
    /// </summary>
    private void ReduceLines(double startDistance1, double endDistance1, double startDistance2, double endDistance2, double step)
    {
        if (step > StepLimit)
            return;

        if (CurrentGroup.Count < 6)
            return;

        var distance1 = endDistance1 - startDistance1;
        var distance2 = endDistance2 - startDistance2;

        // The kept count is floor(distance2 / StepLimit) - 2, but never less than half the group.
        // For example, 10 lines with distance2 12 and StepLimit 2 give 6 - 2 = 4, which is raised
        // to 5. Because step is below StepLimit at the call, floor(distance2 / StepLimit) is at
        // most the group size, so the kept count never exceeds it.
        var minSecondCount = (int)Math.Floor(CurrentGroup.Count * .5);
        var secondCount = (int)Math.Floor(distance2 / StepLimit) - 2;
        if (secondCount < minSecondCount)
            secondCount = minSecondCount;

        var step2 = distance1 / (secondCount + 1);
        var current = startDistance1;
        int i = 0;

        // The start points of the kept lines are respaced along _pl1 at distance1 / (kept + 1), so
        // they sit strictly between the two valid starts.
        for (; i < secondCount; i++)
        {
            current += step2;
            CurrentGroup[i].Line.StartPoint = _pl1.GetPointAtDist(current);
        }


        // The index is not advanced, because RemoveAt shifts the next line into position i.
        for (; i < CurrentGroup.Count;)
        {
            CurrentGroup[i].Line.Erase();
            CurrentGroup.RemoveAt(i);
        }
    }

    public void Dispose()
    {
        // Only lines queued after the last SetValidLine are still here; earlier groups have
        // already been handed to the LineManager.
        foreach (var line in CurrentGroup)
            line.Line.Erase();
    }
}
