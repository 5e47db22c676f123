using Profiler.Construction;
using Profiler.Enums;

namespace Profiler.Condition
{
    /// <summary>
    /// Holds all data needed for creation or changing of a condition.
    /// </summary>
    public class ConditionData : IActionData
    {
        /// <summary>
        /// Name and Side together identify a condition. Side must be LEFT or RIGHT.
        /// </summary>
        public string Name;
        public DisplaySide Side;
        public Operations Operation;
        public ComparingProperties Properties;
        public string FirstPoint;
        public string SecondPoint;
    }
}
