/*
 * Describes one stretch of a curve between two points and answers queries by distance measured
 * from the stretch's start. PlSection keeps the start and end distances on the curve and derives
 * directions by sampling two nearby points. PlSection2d supplies point lookup, distance lookup and
 * intersection by forwarding to the underlying curve, which it opens once through the transaction
 * wrapper in its constructor. Derived classes must set StartDistance, EndDistance and
 * TotalDistance, because the base queries compare against TotalDistance.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SlopeMarker.Marking.Models.PlSections.Core;

internal abstract class PlSection : IPlSection
{
	#region props
	/// <summary>
	/// Distance on the main 2d pl
	/// </summary>
	public double StartDistance { get; protected set; }
	/// <summary>
	/// Distance on the main 2d pl
	/// </summary>
	public double EndDistance { get; protected set; }
	public int SectionIndex { get; set; }
	public double TotalDistance { get; protected set; }
	protected Point3d StartPoint { get; }
	protected Point3d EndPoint { get; }
	#endregion

	protected PlSection(int index, Point3d startPoint, Point3d endPoint)
	{
		SectionIndex = index;
		StartPoint = startPoint;
		EndPoint = endPoint;
	}

	#region API
	public Vector2d GetDirectionAtPoint(Point3d pt)
	{
		var distance = GetSlopeDistanceAtPoint(pt);
		return GetDirectionAtDistance(distance);
	}
	/// <summary>
	/// Distance is slope distance along the section.
	/// </summary>
	/// <param name="distance"></param>
	/// <returns></returns>
	public Vector2d GetDirectionAtDistance(double distance)
	{
		if (distance > TotalDistance)
		{
			throw new PlSectionException(
				$"Distance of {distance:0.000} is larger than section's {SectionIndex} length {TotalDistance:0.000}");
		}
		//We need a small delta to compare the neighbourhood points.
		//But if the pt is the last pt, we need to use the case, when the delta would be (delta + distance) > Total.
		var delta = 0.01;
		// Near the end, the sample pair is shifted back: with TotalDistance 10 and distance 9.995,
		// the points at 9.985 and 9.995 are used, so the second lookup never passes the end.
		if ((distance + delta) > TotalDistance)
		{
			distance -= delta;
		}
		var pt1 = GetSlopePointAtDistance(distance);
		var pt2 = GetSlopePointAtDistance(distance + delta);
		// The Z of both points is dropped, so the result is a unit vector in the XY plane.
		return pt1.GetAs2d().GetVectorTo(pt2.GetAs2d()).GetNormal();
	}
	#endregion

	public abstract ObjectId SourceId { get; }
	public abstract Point3d GetSlopePointAtDistance(double distance);
	public abstract void IntersectWith(IPlSection other, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands);
	public abstract void IntersectWith(IPlSection other, Plane plane, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands);
	public abstract void IntersectWith(Entity entity, Plane plane, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands);
	public abstract double GetSlopeDistanceAtPoint(Point3d point);

	public virtual void Dispose()
	{ }
}


internal class PlSection2d<T> : PlSection where T : Curve
{
	private readonly TransactionWrapper tw;
	private readonly T pl;
	public override ObjectId SourceId => pl.Id;

	public PlSection2d(TransactionWrapper tw, ObjectId plId, Point3d startPoint, Point3d endPoint, int sectionIndex) : base(sectionIndex, startPoint, endPoint)
	{
		this.tw = tw;
		pl = tw.GetObjectRead<T>(plId)!;
		StartDistance = pl.GetDistAtPoint(startPoint);
		EndDistance = pl.GetDistAtPoint(endPoint);
		// TotalDistance is the 2d length along the curve between the two points, and it comes out
		// negative if endPoint lies before startPoint on the curve.
		TotalDistance = EndDistance - StartDistance;
	}



	public override Point3d GetSlopePointAtDistance(double distance)
	{
		if (distance > TotalDistance)
		{
			throw new PlSectionException($"Distance {distance:0.00} is too big {TotalDistance:0.00} for section index {SectionIndex}");
		}
		//This is the actual distance in 2d along the pl
		var dAllPl = this.StartDistance + distance;
		var pt = pl.GetPointAtDist(dAllPl);
		return pt;
	}
	public override void IntersectWith(IPlSection other, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands)
	{
		// The other section must be a PlSection2d of the same T or the cast throws, and the
		// intersection uses the whole curves rather than just the two stretches.
		var o = (PlSection2d<T>)other;
		pl.IntersectWith(o.pl, intersect, collection, default, default);
	}

	public override void IntersectWith(IPlSection other, Plane plane, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands)
	{
		var o = (PlSection2d<T>)other;
		pl.IntersectWith(o.pl, intersect, plane, collection, default, default);
	}
	public override void IntersectWith(Entity entity, Plane plane, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands)
	{
		pl.IntersectWith(entity, intersect, plane, collection, default, default);
	}
	public override double GetSlopeDistanceAtPoint(Point3d point)
	{
		var actualDistance = pl.GetDistAtPoint(point);
		// Converts a whole-curve distance into a distance from this section's start, the inverse
		// of GetSlopePointAtDistance.
		actualDistance -= StartDistance;
		return actualDistance;
	}
}
