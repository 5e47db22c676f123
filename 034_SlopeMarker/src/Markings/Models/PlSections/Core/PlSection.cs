using Teigha.DatabaseServices;
using Teigha.Geometry;

using SlopeMarker.Markings.Models.Core;

using SlopeMarker.Markings.Exceptions;

namespace SlopeMarker.Markings.Models.PlSections.Core;

/// <summary>
/// Defines section of polyline connecting two points.
/// </summary>
internal abstract class PlSection : IPlSection, IDisposable
{
	public abstract Point3d GetSlopePointAtDistance(double distance);

	public abstract void IntersectWith(IPlSection other, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands);
	public abstract void IntersectWith(IPlSection other, Plane plane, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands);

	public abstract void IntersectWith(Entity entity, Plane plane, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands);

	public ObjectId SourceId { get; protected set; }

	/// <summary>
	/// Taken only from the two section end points, so it may not cover bulges or middle vertices.
	/// </summary>
	public Extents2d Extents { get; }

	public double MinZ { get; }

	public double MaxZ { get; }

	/// <summary>
	/// Start distance on polyline object
	/// </summary>
	public double StartDistance { get; protected set; }
	/// <summary>
	/// End distance on polyline object
	/// </summary>
	public double EndDistance { get; protected set; }
	/// <summary>
	/// 0 based index of section on source polyline
	/// </summary>
	public int SectionIndex { get; set; }
	/// <summary>
	/// Difference between <see cref="EndDistance"/> and <see cref="StartDistance"/>
	/// </summary>
	public double TotalDistance { get; protected set; }

	protected Point3d StartPoint { get; }

	protected Point3d EndPoint { get; }

	protected PlSection(int index, Point3d startPoint, Point3d endPoint)
	{
		this.SectionIndex = index;
		this.StartPoint = startPoint;
		this.EndPoint = endPoint;

		// Leftover from diagnostics
		Extents = new Extents2d(
			Math.Min(StartPoint.X,EndPoint.X),
			Math.Min(StartPoint.Y,EndPoint.Y),
			Math.Max(StartPoint.X,EndPoint.X),
			Math.Max(StartPoint.Y,EndPoint.Y)
			);

		// As with Extents, these come from the end points alone, not the highest or lowest vertex.
		MinZ = Math.Min(startPoint.Z, endPoint.Z);
		MaxZ = Math.Max(startPoint.Z, endPoint.Z);
	}

	/// <summary>
	/// Returns normalized directional vector at give distance. Useful for determining direction in narrow polylines.
	/// </summary>
	public Vector2d GetDirectionAtPoint(Point3d pt)
	{
		double slopeDist = GetSlopeDistanceAtPoint(pt);
		return GetDirectionAtDistance(slopeDist);
	}

	/// <summary>
	/// Returns normalized directional vector at give distance. Useful for determining direction in narrow polylines.
	/// </summary>
	public Vector2d GetDirectionAtDistance(double distance)
	{
		// Only the upper bound is checked, matching GetSlopePointAtDistance.
		if (distance > TotalDistance)
		{
			throw new PlSectionException($"Distance of {distance:0.000} is larger than section's {SectionIndex} length {TotalDistance:0.000}");
		}
		// Seems to be enough to get direction properly without getting over TotalDistance
		double smallOffset = 0.01;

		// At the section end, the sample pair is moved back so the second point stays inside. For
		// example, with TotalDistance 10 and distance 9.995, the points are taken at 9.985 and
		// 9.995.
		if (distance + smallOffset > TotalDistance)
		{
			distance -= smallOffset;
		}

		var pt1 = this.GetSlopePointAtDistance(distance);
		var pt2 = this.GetSlopePointAtDistance(distance + smallOffset);

		var pt1_2d = pt1.GetAs2d();
		var pt2_2d = pt2.GetAs2d();

		// Z is dropped before the vector is normalized, so the direction is the one seen in plan.
		var vec = pt1_2d.GetVectorTo(pt2_2d).GetNormal();

		return vec;
	}

	public abstract double GetSlopeDistanceAtPoint(Point3d point);

	public virtual void Dispose()
	{
	}
}
