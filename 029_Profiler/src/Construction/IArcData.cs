/*
 * Read-only data of an arc object: name and prefix, side, start point name, point count, parameter
 * array, drawing and label flags, its ID and length.
 */
using Profiler.Enums;

namespace Profiler.Construction
{
    public interface IArcData : IActionData
    {
        string Name { get; }
        string Prefix { get; }

        int NumberOfPoints { get; }
        DisplaySide Side { get; }
        string StartPoint { get; }
        double[] Parameters { get; }
        bool Drawed { get; }
        bool Label { get; }
        ID MyId { get; }
        double Lenght { get; }
    }
}
