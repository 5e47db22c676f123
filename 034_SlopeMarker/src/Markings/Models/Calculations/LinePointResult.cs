/*
 * Mutable record of one line-end search: whether a point was found, its index, the source and
 * chosen intersection points, candidate intersections split into ignored and used lists, and
 * callbacks that take this result together with a Line.
 */
using Teigha.DatabaseServices;

namespace SlopeMarker.Markings.Models.Calculations;

/// <summary>
/// Holds all needed data for line drawing.
/// </summary>
internal class LinePointResult
{

	public bool IsPointFound { get; set; } = false;
	public int PointIndex { get; set; }
	public CalculationPoint SourcePoint { get; set; }
	public CalculationPoint IntersectionPoint { get; set; }
	public CalculationPoint? OriginalIntersectionPoint { get; private set; }
	public IList<CalculationPoint> IgnoredIntersectionPoints { get; } = new List<CalculationPoint>();
	public IList<CalculationPoint> UsedIntersectionPoints { get; } = new List<CalculationPoint>();


	public List<Action<LinePointResult, Line>> PostDrawAction { get; } = new List<Action<LinePointResult, Line>>();

	public LinePointResult()
	{ }

	/// <summary>
	/// Moves the current IntersectionPoint into OriginalIntersectionPoint before replacing it, so
	/// after two overrides the original holds the first override, not the initial point.
	/// </summary>
	public void OverrideIntersectionPoint(CalculationPoint point)
	{
		this.OriginalIntersectionPoint = this.IntersectionPoint;
		this.IntersectionPoint = point;
	}

	public void AddPostDrawAction(Action<LinePointResult, Line> action)
	{
		this.PostDrawAction.Add(action);
	}
}
