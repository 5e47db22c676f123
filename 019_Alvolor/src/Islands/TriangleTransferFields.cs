/*
 * Carries the values that TriangleIsland and TriangleFixedIsland copy in their constructors.
 */
using Teigha.Geometry;

namespace Alvolor.Islands
{
	public class TriangleTransferFields
	{
		public CircleInfo bigIslandCircle;

		public Point2d bigIslandBottomPoint;

		public double angleBetweenRoads;

		public double bigRoadBot;
		public double fixedValue;
	}
}
