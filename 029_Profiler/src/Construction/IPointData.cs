/*
 * Read-only data of a point object. It holds the point's naming and side, the name of the point it
 * starts from, optional condition settings, a delta with a horizontal flag, and its computed
 * Position. The data also says whether the point belongs to an arc or is an intersection point.
 * DetachCondition is the only member that acts on the point, and it takes a condition name.
 */
using Format066Holder;
using Profiler.Enums;

namespace Profiler.Construction
{
    public interface IPointData : IActionData
    {
        string Name { get; }
        string Prefix { get; }
        DisplaySide Side { get; }
        string FromPoint { get; }
        double LenghtOfCondition { get; }
        double ValueOfCondition { get; }
        bool Drawed { get; }
        bool Label { get; }
        bool UseSlopeLenght { get; }
        bool UseCondition { get; }
        string ConditionName { get; }
        double Delta { get; }
        bool UseDeltaHorizontaly { get; }
        ID MyId { get; }
        /// <summary>
        /// ParameterType selects how ParameterValue and ParameterLenght are read: ONE_N, N_ONE,
        /// DEGREE, PERCENT, SLOPE_POINTS or SLOPE_LINE.
        /// </summary>
        PointParameterType ParameterType { get; }
        double ParameterValue { get; }



        double ParameterLenght { get; }
        double ActualLenght { get; }
        double ActualValue { get; }
        string[] SlopeFrom { get; }
        bool IsArc { get; }
        bool IsIntersectionPoint { get; }
        Point2D Position { get; }
        void DetachCondition(string cond);
    }
}
