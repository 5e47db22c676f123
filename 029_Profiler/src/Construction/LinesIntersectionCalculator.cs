/*
 * Declares an empty class that holds no state and no methods.
 */
using Format066Holder;

namespace Profiler.Construction
{
    public class LinesIntersectionCalculator
    {
    }
}
