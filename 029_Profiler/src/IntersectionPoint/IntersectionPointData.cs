/*
 * Carries an intersection point's name, side and two line names for the registry's add and edit
 * calls.
 */
using Profiler;
using Profiler.Enums;
using Profiler.Construction;

namespace Profiler.IntersectionPoint
{
    public class IntersectionPointData : IActionData
    {
        public virtual string Name { get; set; }
        public virtual Profiler.Enums.DisplaySide Side { get; set; }
        public virtual string FirstLine { get; set; }
        public virtual string SecondLine { get; set; }
    }
}
