/*
 * Pairs a drawing Line with its starting point index and with message lists for each end. It
 * converts implicitly to Line.
 */
using Teigha.DatabaseServices;

namespace SlopeMarker.Marking.Services;

public class LineWrapper
{
    public int StartPointIndex { get; }
    public Line Line { get; set; }
    public List<string> StartMessages { get; } = new();
    public List<string> EndMessages { get; } = new();

    public LineWrapper(Line line, int startPointIndex)
    {
        Line = line;
        StartPointIndex = startPointIndex;
    }

    public static implicit operator Line(LineWrapper l) => l.Line;
}
