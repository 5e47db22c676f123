/*
 * Splits two curves into paired sections at the points where they cross as seen in the XY plane,
 * so each pair covers the stretch between consecutive crossings. CreateSections orders the
 * crossings by distance along pl1 and uses AdjustStartAndEnd to drop crossings at either curve's
 * start or end. It then walks the crossings, building one section of type T on each curve per
 * stretch and carrying each end point forward as the next start. T is created by reflection, so it
 * needs a constructor taking the transaction wrapper, curve id, start point, end point and index.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace SlopeMarker.Marking.Models.Builders;

internal class SectionBuilder : ISectionBuilder
{
	public List<SlopeSection> CreateSections<T>(TransactionWrapper tw, Curve pl1, Curve pl2)
		where T : Marking.Models.PlSections.Core.PlSection
	{
		List<SlopeSection> sections = new();
		var collection = new Point3dCollection();
		//Polyline itself is a plane, but Z is important.
		var plane = new Plane(new Point3d(), Vector3d.ZAxis);
		pl1.IntersectWith(pl2, Intersect.OnBothOperands, plane, collection, default, default);

		// Sorting by distance along pl1 makes the stretches run from pl1's start to its end, and
		// pl2 reuses the same points in this order.
		var intersectionPoints = collection.Cast<Point3d>()
			.OrderBy(p => pl1.GetDistAtPoint(p)).ToList();
		AdjustStartAndEnd(pl1, pl2, intersectionPoints);
		//Add a fake point at the end, which is replaced by the end points of the polylines.
		intersectionPoints.Add(new Point3d());
		//Now iterate and get the sections.
		Point3d pl1Start = pl1.StartPoint, pl2Start = pl2.StartPoint;
		for (int i = 0; i < intersectionPoints.Count; i++)
		{
			var intersection1 = intersectionPoints[i];
			var intersection2 = intersectionPoints[i];
			//The last one can passed the ends!
			if ((i + 1) == intersectionPoints.Count)
			{
				intersection1 = pl1.EndPoint;
				intersection2 = pl2.EndPoint;
			}
			var section1 = (T)System.Activator.CreateInstance(
				typeof(T),
				args: [tw, pl1.Id, pl1Start, intersection1, sections.Count]);
			var section2 = (T)System.Activator.CreateInstance(
				typeof(T),
				args: [tw, pl2.Id, pl2Start, intersection2, sections.Count]);
			var section = new SlopeSection { Higher = section1, Lower = section2 };
			sections.Add(section);
			pl1Start = intersection1;
			pl2Start = intersection2;
		}

		return sections;
	}

	/// <summary>
	/// Removes at most one point at each end: the first point if it lies within 0.01 of either
	/// curve's start, and the last point if it lies within 0.01 of either curve's end.
	/// </summary>
	private static void AdjustStartAndEnd(Curve pl1, Curve pl2, List<Point3d> intersectionPoints)
	{
		var eps = 0.01;
		if (intersectionPoints.Any())
		{
			var start = intersectionPoints.First();
			if (pl1.GetDistAtPoint(start) < eps || pl2.GetDistAtPoint(start) < eps)
			{
				intersectionPoints.RemoveAt(0);
			}
		}
		if (intersectionPoints.Any())
		{
			var end = intersectionPoints.Last();
			if ((-pl1.GetDistAtPoint(end) + pl1.GetDistanceAtParameter(pl1.EndParam) < eps) ||
				(-pl2.GetDistAtPoint(end) + pl2.GetDistanceAtParameter(pl2.EndParam) < eps))
			{
				intersectionPoints.RemoveAt(intersectionPoints.Count - 1);
			}
		}
	}
}
