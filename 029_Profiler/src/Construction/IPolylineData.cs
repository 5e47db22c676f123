/*
 * Read-only data of a polyline: name, level number, the IDs of its objects, drawing and label
 * flags, and its own ID.
 */
using Profiler.Enums;
using System.Collections.Generic;

namespace Profiler.Construction
{
    public interface IPolylineData : IActionData
    {
        
        string Name { get; }
        int Level { get; }
        List<ID> Objects { get; }
        bool Drawed { get; }
        bool Label { get; }
        ID MyId { get; }
    }
}
