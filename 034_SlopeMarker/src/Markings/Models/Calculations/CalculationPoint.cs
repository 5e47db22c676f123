/*
 * Holds a 3D point paired with a distance, plus a growing list of text messages; AddMessage
 * returns the same instance, so calls can be chained.
 */
using Teigha.Geometry;

namespace SlopeMarker.Markings.Models.Calculations;

internal class CalculationPoint
{
	public Point3d Point { get; }
	public double Distance { get; }

	public List<string> Messages { get; } = new List<string>();

	public CalculationPoint(Point3d point, double distance)
	{
		Point = point;
		Distance = distance;
	}

	public CalculationPoint AddMessage(string msg)
	{
		Messages.Add(msg);
		return this;
	}
}
