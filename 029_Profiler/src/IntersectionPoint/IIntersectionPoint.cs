/*
 * Read-only data of an intersection point: its name, the two line names, side and ID.
 */
using Profiler.Enums;

namespace Profiler.IntersectionPoint
{
    internal interface IIntersectionPoint
    {
        string Name { get; }
        string FirstLine { get; }
        string SecondLine { get; }

        DisplaySide Side { get; }
        ID MyID { get; }
    }
}
