/*
 * Splits two curves into paired sections at the points where they cross. The crossings are sorted
 * along the left curve, and those too near either end are dropped. Consecutive crossings then
 * bound each section on both curves, and the final section runs to each curve's own end point. The
 * three Execute overloads differ only in the section type that is created by reflection.
 */
using SlopeMarker.Markings.Models;
using SlopeMarker.Markings.Models.Core;
using SlopeMarker.Markings.Models.PlSections;
using SlopeMarker.Markings.Models.PlSections.Core;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;

namespace SlopeMarker.Markings.Services;
internal class SectionBuilderService : ISectionBuilder
{
	public List<PathSection> Execute(TransactionMediator entitiesManager, Polyline2d left, Polyline2d right)
	{
		var sections = CreateSections<PlSection2d<Polyline2d>>(entitiesManager, left, right);
		return sections;
	}

	public List<PathSection> Execute(TransactionMediator entitiesManager, Polyline left, Polyline right)
	{
		var sections = CreateSections<PlSection2d<Polyline>>(entitiesManager, left, right);
		return sections;
	}

	public List<PathSection> Execute(TransactionMediator entitiesManager, Polyline3d left, Polyline3d right)
	{
		var sections = CreateSections<PlSection3dParam>(entitiesManager, left, right);
		return sections;
	}

	private static List<PathSection> CreateSections<T>(TransactionMediator entitiesManager,
		Curve leftPl,
		Curve rightPl) where T : PlSection
	{
		List<PathSection> sections = new List<PathSection>();
		var intersectionPoints = new Point3dCollection();
		// The XY plane is passed as the projection plane, so curves at different heights still
		// cross in plan.
		var plane = new Plane(default(Point3d), Vector3d.ZAxis);
		leftPl.IntersectWith(rightPl, Intersect.OnBothOperands, plane, intersectionPoints, default, default);

		// Sorting by distance along the left curve puts the sections in order along the left
		// curve.
		var intersectionSections = intersectionPoints.Cast<Point3d>()
			.OrderBy(p => leftPl.GetDistAtPoint(p)).ToList();

		// --2023.09.16 8:55 Calc required paths to split the pl section.--

		AdjustStartAndEnd(leftPl, rightPl, intersectionSections);

		// This placeholder only makes the loop run once more for the final section; its value is
		// replaced by the end points. Two kept crossings give three sections, and none gives one
		// section spanning both whole curves.
		intersectionSections.Add(default);

		// --2023.09.16 8:41 Define sections of intersections.--

		Point3d previousEndOfSectionLeft = leftPl.StartPoint;
		Point3d previousEndOfSectionRight = rightPl.StartPoint;
		for (int i = 0; i < intersectionSections.Count; i++)
		{
			var endOfLeft = intersectionSections[i];
			var endOfRight = intersectionSections[i];
			if (i + 1 == intersectionSections.Count)
			{
				// last - add missed last point (probably extended by adjustment)
				endOfLeft = leftPl.EndPoint;
				endOfRight = rightPl.EndPoint;

				// custom fix for pl1
				if(endOfLeft.DistanceTo(previousEndOfSectionLeft) < 0.0001)
				{
					// When the final section would have zero length, for example on a closed curve
					// with no crossings where start equals end, its end is pulled 0.01 back along
					// the curve.
					var distanceTotal1 = leftPl.GetDistanceAtParameter(leftPl.EndParam);
					endOfLeft = leftPl.GetPointAtDist(distanceTotal1 - 0.01);
				}    
				
				if(endOfRight.DistanceTo(previousEndOfSectionRight) < 0.0001)
				{
					var distanceTotal2 = rightPl.GetDistanceAtParameter(rightPl.EndParam);
					endOfRight = rightPl.GetPointAtDist(distanceTotal2 - 0.01);
				}
			}

			// T needs a constructor taking (TransactionMediator, ObjectId, Point3d, Point3d, int),
			// or CreateInstance throws. The last argument, sections.Count, equals i.
			T plLeft = (T)System.Activator.CreateInstance(
				typeof(T),
				new object[] { entitiesManager, leftPl.Id, 
					previousEndOfSectionLeft, endOfLeft, sections.Count });

			T plRight = (T)System.Activator.CreateInstance(typeof(T),
				new object[] { entitiesManager, rightPl.Id, previousEndOfSectionRight, endOfRight, sections.Count });

			PathSection section = new PathSection(i, plLeft, plRight);
			sections.Add(section);

			previousEndOfSectionLeft = endOfLeft;
			previousEndOfSectionRight = endOfRight;
		}

		return sections;
	}

	/// <summary>
	/// Fix for the first and the last intersection point. This needs to be adjusted
	/// because of the isue with tactical width of vertical entities - road curb lines.
	/// The point shouldn't overlap the previous width and must be on its beginning or end.
	/// </summary>
	private static void AdjustStartAndEnd(Curve pl1, Curve pl2, List<Point3d> intersectionPoints)
	{
		// Example: a first crossing 0.005 along either curve is dropped, so the first section
		// starts at the curve start instead of forming a sliver. At most one point is removed at
		// each end.
		double eps = 0.01;
		if (intersectionPoints.Any())
		{
			var first = intersectionPoints.First();
			if (pl1.GetDistAtPoint(first) < eps || pl2.GetDistAtPoint(first) < eps)
				intersectionPoints.RemoveAt(0);
		}

		if (intersectionPoints.Any())
		{
			var last = intersectionPoints.Last();

			// The last crossing is dropped when it lies within 0.01 of the total length of either
			// curve.
			if (pl1.GetDistAtPoint(last) + eps > pl1.GetDistanceAtParameter(pl1.EndParam)
				|| pl2.GetDistAtPoint(last) + eps > pl2.GetDistanceAtParameter(pl2.EndParam))
				intersectionPoints.RemoveAt(intersectionPoints.Count - 1);
		}
	}
}
