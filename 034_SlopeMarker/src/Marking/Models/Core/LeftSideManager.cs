/*
 * Filters test points by side of a section at a given distance, judged in the XY plane. It keeps
 * points to the right of the section's direction when the section comes from the stored left
 * curve, and to the left otherwise.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;


namespace SlopeMarker.Marking.Models.Core;

class LeftSideManager : ISideManager
{
	private readonly ObjectId leftPolyline;
	public LeftSideManager(ObjectId leftPolyline)
	{
		this.leftPolyline = leftPolyline;
	}
	public List<Point3d> GetValidPoints(
		Marking.Models.PlSections.Core.IPlSection source,
		Marking.Models.PlSections.Core.IPlSection other,
		double sourceDistance,
		List<Point3d> testPoints
		)
	{
		var nSourceDirection = source.GetDirectionAtDistance(sourceDistance).To3d(0);
		var nSourceDirectionCW = nSourceDirection.RotateBy(-System.Math.PI / 2, Vector3d.ZAxis);
		//If we are not using left polyline, flip the direction.
		if (source.SourceId != leftPolyline)
		{
			nSourceDirectionCW = -nSourceDirectionCW;
		}

		// orientationCW is positive for the unflipped right-hand normal and negative when flipped.
		// A test point is kept when its offset crossed with the direction has the same sign, so
		// points on the direction line itself are never kept.
		var orientationCW = nSourceDirectionCW.CrossProduct(nSourceDirection).Z;
		var actualValidIntersections = new List<Point3d>();
		var actualSourcePoint = source.GetSlopePointAtDistance(sourceDistance).GetOnZ(0);
		foreach (var testPoint in testPoints)
		{
			var direction = actualSourcePoint.GetVectorTo(testPoint).GetWithZ(0);
			var resultingOrientation = direction.CrossProduct(nSourceDirection);
			if ((resultingOrientation.Z > 0 && orientationCW > 0) ||
				(resultingOrientation.Z < 0 && orientationCW < 0))
			{
				actualValidIntersections.Add(testPoint);
			}
		}
		return actualValidIntersections;
	}
}
