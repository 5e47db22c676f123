/*
 * Spreads out short lines that cross the previously accepted short line. Each line passed to Add
 * is either queued, when it crosses the last accepted line, or accepted. Accepting a line first
 * moves the ends of the queued lines evenly along _pl2, between the old accepted end and the new
 * one. It also puts those queued lines on a marker layer.
 */
using CadPlugin.Common;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SlopeMarker.Marking.Services;

internal class IntersectionFixService
{
    /// <summary>
    /// True when the most recent Add call queued its line instead of accepting it.
    /// </summary>
    public bool IsLastIntersected { get; private set; }
    private static string Layer = "1234_Intersection_fix";
    private Curve _pl1 { get; }
    private Curve _pl2 { get; }
    private LineWrapper? _shortLine = null;
    private readonly List<LineWrapper> _intersectLines = new();
    private Point3dCollection _points3 = new Point3dCollection();

    public IntersectionFixService(TransactionWrapper tw, Curve pl1, Curve pl2)
    {
        _pl1 = pl1;
        _pl2 = pl2;

        CADLayerHelper.AddLayerIfDoesntExist(tw.Db, Layer);
    }

    public void Add(LineWrapper newShortLine)
    {
        // The very first line is always accepted, because there is no earlier accepted line to
        // cross.
        var intersectFirst = DoesIntersectFirst(newShortLine);
        if (intersectFirst)
        {
            _intersectLines.Add(newShortLine);
        }
        else
        {
            FixLines(newShortLine);
            _shortLine = newShortLine;
        }

        IsLastIntersected = intersectFirst;
    }

    private bool DoesIntersectFirst(LineWrapper line)
    {
        if (_shortLine == null)
            return false;

        // Cleared before each test so that points found by an earlier test are not counted.
        _points3.Clear();
        _shortLine.Line.IntersectWith(line, Intersect.OnBothOperands, _points3, IntPtr.Zero, IntPtr.Zero);
        if (_points3.Count == 0)
            return false;

        _points3.Clear();
        return true;
    }

    /// <summary>
    /// _shortLine is non-null whenever lines are queued, because a line is only queued after one
    /// has been accepted.
    /// </summary>
    private void FixLines(Line newShortLine)
    {
        if (_intersectLines.Any() is false)
            return;

        var startDistance1 = _pl1.GetDistAtPoint(_shortLine!.Line.StartPoint);
        var startDistance2 = _pl1.GetDistAtPoint(newShortLine.StartPoint);
        var endDistance1 = _pl2.GetDistAtPoint(_shortLine.Line.EndPoint);
        var endDistance2 = _pl2.GetDistAtPoint(newShortLine.EndPoint);

        // The span runs from the accepted line's end to the new line's end along _pl2; a negative
        // span places the ends backwards along the curve.
        var distance = endDistance2 - endDistance1;
        // Divides by count + 1. With 2 crossing lines over a span of 9, the step is 3 and the ends
        // land at +3 and +6, which leaves equal gaps on both sides.
        var step = distance / (_intersectLines.Count + 1);
        var current = endDistance1 + step;

        for (int i = 0; i < _intersectLines.Count; i++)
        {
            var line = _intersectLines[i];
            // Moves the repositioned lines to a separate layer so they can be told apart from
            // lines that were never adjusted.
            line.Line.Layer = Layer;
            line.Line.EndPoint = _pl2.GetPointAtDist(current);
            current += step;
        }

        _intersectLines.Clear();
    }
}
