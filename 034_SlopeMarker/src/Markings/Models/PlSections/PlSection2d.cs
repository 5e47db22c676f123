/*
 * Section of any Curve between two points, expressed as distances along that curve: the
 * constructor turns the end points into curve distances, and later queries add or subtract
 * StartDistance to map between section-relative and curve-absolute distances. The curve is fetched
 * through the TransactionMediator on every access, so each member needs an active mediator
 * transaction.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;

using SlopeMarker.Markings.Exceptions;
using SlopeMarker.Markings.Models.Core;
using SlopeMarker.Markings.Models.PlSections.Core;

namespace SlopeMarker.Markings.Models.PlSections;
/// <summary>
/// Represents 2d polyline with only distance calculation functionality.
/// </summary>
internal class PlSection2d<T> : PlSection where T : Curve
{
	private TransactionMediator transactionManager;

	/// <summary>
	/// Associated pl. Cannot store it as field.
	/// </summary>
	private T pl => transactionManager.GetRead<T>(SourceId);

	public PlSection2d(TransactionMediator transactionManager, ObjectId sourceId, Point3d startPoint, Point3d endPoint, int sectionIndex) : base(sectionIndex, startPoint, endPoint)
	{
		this.transactionManager = transactionManager;

		SourceId = sourceId;

		// When the end point lies within 0.0001 of the curve's own end, the distance at the end
		// parameter becomes EndDistance instead of projecting the point. Example: start at 10 and
		// end at 25 give TotalDistance 15.
		StartDistance = pl.GetDistAtPoint(startPoint);
		if (endPoint.DistanceTo(pl.EndPoint) < 0.0001)
			EndDistance = pl.GetDistanceAtParameter(pl.EndParam);
		else
			EndDistance = pl.GetDistAtPoint(endPoint);

		TotalDistance = EndDistance - StartDistance;
	}

	public override Point3d GetSlopePointAtDistance(double distance)
	{
		if (distance > TotalDistance)
		{
			throw new PlSectionException($"Distance {distance:0.00} is too big {TotalDistance:0.00} for section index {SectionIndex}");
		}

		// Section distance 4 with StartDistance 10 reads the curve point at absolute distance 14.
		double sectionDistance = this.StartDistance + distance;
		var pt = pl.GetPointAtDist(sectionDistance);
		return pt;
	}

	public override void IntersectWith(IPlSection other, Point3dCollection collection, Intersect intersect)
	{
		// Both operands must be PlSection2d of the same T; any other IPlSection type raises
		// InvalidCastException.
		var otherPl = (PlSection2d<T>)other;

		pl.IntersectWith(otherPl.pl, intersect, collection, IntPtr.Zero, IntPtr.Zero);
	}
	public override void IntersectWith(IPlSection other, Plane plane, Point3dCollection collection, Intersect intersect)
	{
		var otherPl = (PlSection2d<T>)other;

		pl.IntersectWith(otherPl.pl, intersect, plane, collection, IntPtr.Zero, IntPtr.Zero);
	}

	public override void IntersectWith(Entity entity, Plane plane, Point3dCollection collection, Intersect intersect)
	{
		pl.IntersectWith(entity, intersect, plane, collection, IntPtr.Zero, IntPtr.Zero);
	}

	public override double GetSlopeDistanceAtPoint(Point3d point)
	{
		double distance = pl.GetDistAtPoint(point);

		distance -= StartDistance;

		return distance;
	}
}
