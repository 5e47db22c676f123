/*
 * Read-only description of a condition: name, side, comparison operation and property, and two
 * point names.
 */
using Profiler.Enums;

namespace Profiler.Condition
{
    internal interface IConditionData
    {
        string Name { get;}
        DisplaySide Side { get;}
        Operations Operation { get;}
        ComparingProperties Properties { get;}
        string FirstPoint { get;}
        string SecondPoint { get;}
    }
}
