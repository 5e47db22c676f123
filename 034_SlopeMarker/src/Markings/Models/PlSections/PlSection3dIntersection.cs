/*
 * 3D polyline section located through a flat helper polyline built from the plan coordinates of
 * the 3D vertices. All distances come from a PlSection2d over that helper, so they are measured in
 * plan, not along the slope. A point at a plan distance is found on the helper, then lifted back
 * to 3D by intersecting a vertical line through it with the 3D polyline. Construction creates the
 * helper and a reusable line in the mediator's transaction, and Dispose erases both.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;

using SlopeMarker.Markings.Models.PlSections.Core;

using SlopeMarker.Markings.Models.Core;
using SlopeMarker.Markings.Exceptions;


using Polyline3d = Teigha.DatabaseServices.Polyline3d;

using Polyline = Teigha.DatabaseServices.Polyline;

namespace SlopeMarker.Markings.Models.PlSections;
/// <summary>
/// Represents 3d polyline which identifies its position based on 2d projection.
/// </summary>
/// <remarks>
/// Very un-efficient use when need really need for 3d.
/// </remarks>
internal class PlSection3dIntersection : PlSection
{
	private PlSection2d<Polyline> section2d;

	private TransactionMediator transactionManager;

	/// <summary>
	/// Associated pl. Cannot store it as field.
	/// </summary>
	private Polyline3d pl => transactionManager.GetRead<Polyline3d>(SourceId);

	private TransactionWrapper tw => transactionManager.Transaction;

	public PlSection3dIntersection(TransactionMediator transactionManager, ObjectId sourceId, Point3d startPoint, Point3d endPoint, int sectionIndex) : base(sectionIndex, startPoint, endPoint)
	{
		this.transactionManager = transactionManager;

		SourceId = sourceId;

		Create2dProjection();

		tempLine = tw.CreateEntity<Line>();
	}

	private void Create2dProjection()
	{
		// Currently very slow, but for some reason assigning to field does not work
		var plPts = pl.GetPoints(tw);

		var pl2d = tw.CreateEntity<Polyline>();
		pl2d.AddPoints(plPts.Select(x => x.To2d()).ToArray());

		// Section end points are flattened to Z 0 before they are measured on the helper, so the
		// 2D section's distances are plan lengths.
		var startPoint = StartPoint.GetOnZ(0);
		var endPoint = EndPoint.GetOnZ(0);

		var startParam = pl2d.GetDistAtPoint(startPoint);
		var endparam = pl2d.GetDistAtPoint(endPoint);

		this.section2d = new PlSection2d<Polyline>(transactionManager, pl2d.Id, startPoint, endPoint, SectionIndex);

		// The 3D section reuses the helper section's distances, so its TotalDistance equals the
		// plan length of the segment.
		StartDistance = section2d.StartDistance;
		EndDistance = section2d.EndDistance;
		TotalDistance = section2d.TotalDistance;
	}

	private Line tempLine;
	private Point3dCollection tempCollection = new Point3dCollection();

	public override Point3d GetSlopePointAtDistance(double distance)
	{

		var pt = section2d.GetSlopePointAtDistance(distance);

		// A unit vertical segment through the plan point; Intersect.ExtendThis treats the line as
		// unbounded, so it meets the 3D polyline at whatever height the slope has there.
		tempLine.StartPoint = pt;
		tempLine.EndPoint = pt.Add(Vector3d.ZAxis);

		// tempLine and tempCollection are shared across calls, so the collection is cleared before
		// each intersection.
		tempCollection.Clear();
		tempLine.IntersectWith(pl, Intersect.ExtendThis, tempCollection, IntPtr.Zero, IntPtr.Zero);

		// Exactly one hit is required: none means the plan point has no counterpart on the 3D
		// polyline, and more than one means several heights match; both cases throw
		// IntersectionException.
		if (tempCollection.Count == 0)
		{
			var errorMessage = $"Intersection 3d not found (relation 2d-3d not exists). Distance2d {distance:0.00}, section {SectionIndex}";
			throw new IntersectionException(errorMessage);
		}
		var pts = tempCollection.Cast<Point3d>().ToList();
		if (tempCollection.Count > 1)
		{
			var errorMessage = $"Found {tempCollection.Count} intersection points, where it should be only 1.";
			errorMessage += $"Distance2d {distance:0.00}, section {SectionIndex}. ";
			errorMessage += $"Points " + string.Join("", pts.Select(x => $"({x.X:0.00}, {x.Y:0.00}, {x.Z:0.00})"));
			throw new IntersectionException(errorMessage);
		}

		return pts.First();
	}

	public override void IntersectWith(IPlSection other, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands)
	{
		var otherPl = (PlSection3dIntersection)other;

		pl.IntersectWith(otherPl.pl, intersect, collection, IntPtr.Zero, IntPtr.Zero);
	}
	public override void IntersectWith(IPlSection other, Plane plane, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands)
	{
		var otherPl = (PlSection3dIntersection)other;

		pl.IntersectWith(otherPl.pl, intersect, plane, collection, IntPtr.Zero, IntPtr.Zero);
	}

	public override void IntersectWith(Entity entity, Plane plane, Point3dCollection collection, Intersect intersect)
	{
		pl.IntersectWith(entity, intersect, plane, collection, IntPtr.Zero, IntPtr.Zero);
	}

	/// <remarks>
	/// This method is extremly unefficient. Do not use it.
	/// </remarks>
	public override double GetSlopeDistanceAtPoint(Point3d point)
	{
		// Projects the point to Z 0 and measures it on the helper, so the result is a plan
		// distance relative to StartDistance.
		double distance = this.section2d.GetSlopeDistanceAtPoint(point.GetOnZ(0));

		return distance;
	}

	public override void Dispose()
	{
		// EraseEntity checks for an active mediator transaction, so Dispose must run before the
		// token is disposed.
		tempLine.Erase();
		tempLine = null;

		transactionManager.EraseEntity(this.section2d.SourceId);
		this.section2d = null;
	}
}
