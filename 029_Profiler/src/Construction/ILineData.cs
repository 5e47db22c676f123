/*
 * Read-only data of a line object: name, side, start and end point names, length, slope, drawing
 * and label flags, and its ID.
 */
using Profiler.Enums;

namespace Profiler.Construction
{
    public interface ILineData : IActionData
    {
        string Name { get; }
        DisplaySide Side { get; }
        string StartPoint { get; }
        
        string EndPoint { get; }
        double Lenght { get; }
        Angle LineSlope { get; }
        bool Drawed { get; }
        bool Label { get; }
        ID MyId { get; }
    }
}
