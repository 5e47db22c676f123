using Teigha.DatabaseServices;
using Teigha.Geometry;
using SlopeMarker.Markings.Models.Core;
using SlopeMarker.Markings.Extensions;

namespace SlopeMarker.Markings.Models.Core;
internal class PointSideManager(PathSection section, PathSectionSide fromSide) : IPointSideCheckManager
{
	public PathSection Section { get; } = section;
	public PathSectionSide FromSide { get; } = fromSide;

	public List<Point3d> GetValidPoints(double sourceDistance, List<Point3d> testPoints)
	{
		var source = Section.GetSourcePlSection(FromSide);
		// Current direction
		var dir = source.GetDirectionAtDistance(sourceDistance).To3d();
		// Rotated direction by 90 
		var dir90CCW = dir.RotateBy(-Math.PI / 2, Vector3d.ZAxis);

		if (FromSide == PathSectionSide.Right)
			dir90CCW = -dir90CCW;

		// The sign of this cross product sets which turn direction counts as the valid side.
		var refSign = dir90CCW.CrossProduct(dir).Z;

		var intersectPoints = new List<Point3d>();

		var sourcePt = source.GetSlopePointAtDistance(sourceDistance).GetOnZ(0);

		foreach (var pt in testPoints)
		{
			// Z is removed so that only the plan position decides the side.
			var sourceToPt = sourcePt.GetVectorTo(pt).GetWithZ(0);

			var mutSign = sourceToPt.CrossProduct(dir);

			// This condition check that relationship between point and vector to source point and 
			//direction is the same (orientation is same - clockwise or counter-clockwise)
			if ((mutSign.Z > 0 && refSign > 0) || (mutSign.Z < 0 && refSign < 0))
			{
				intersectPoints.Add(pt);
			}
		}

		return intersectPoints;

	}
}
