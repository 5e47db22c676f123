/*
 * 3D polyline section measured in plan through a light-gray helper Polyline built from the X and Y
 * of the 3D vertices; its id is kept and reopened for write through the mediator. Distances along
 * the helper set StartDistance, EndDistance and TotalDistance. A plan distance is turned into a
 * parameter on the helper, and the 3D point is read at that same parameter on the 3D polyline.
 * Dispose erases the helper.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;

using SlopeMarker.Markings.Models.Core;
using SlopeMarker.Markings.Models.PlSections.Core;
using SlopeMarker.Markings.Exceptions;

using Polyline3d = Teigha.DatabaseServices.Polyline3d;

using Polyline = Teigha.DatabaseServices.Polyline;

namespace SlopeMarker.Markings.Models.PlSections;

/// <summary>
/// Represents 3d polyline which identifies its position based on 2d projection.
/// </summary>
internal class PlSection3dParam : PlSection
{
	public bool DrawAs2d { get; set; }

	private TransactionMediator transactionManager;

	/// <summary>
	/// Associated pl. Cannot store it as field.
	/// </summary>
	private Polyline3d pl => transactionManager.GetRead<Polyline3d>(SourceId);
	private Polyline helpPl2d => transactionManager.GetWrite<Polyline>(helpPl2dId);

	private TransactionWrapper tw => transactionManager.Transaction;

	public PlSection3dParam(TransactionMediator transactionManager, ObjectId sourceId, Point3d startPoint, Point3d endPoint, int sectionIndex) : base(sectionIndex, startPoint, endPoint)
	{
		this.transactionManager = transactionManager;
		SourceId = sourceId;

		Create2dProjection();
	}

	private ObjectId helpPl2dId;

	private void Create2dProjection()
	{
		// Currently very slow, but for some reason assigning to field does not work
		var plPts = pl.GetPoints(tw);

		var pl2d = tw.CreateEntity<Polyline>();
		pl2d.Color = Teigha.Colors.Color.FromColor(System.Drawing.Color.LightGray);
		pl2d.AddPoints(plPts.Select(x => x.To2d()).ToArray());
		helpPl2dId = pl2d.Id;

		var startPoint = StartPoint.GetOnZ(0);
		var endPoint = EndPoint.GetOnZ(0);

		// Section end points are flattened to Z 0 so they fall on the helper; e.g. plan positions
		// 12 and 30 give TotalDistance 18.
		var startParam = helpPl2d.GetDistAtPoint(startPoint);
		var endparam = helpPl2d.GetDistAtPoint(endPoint);

		StartDistance = startParam;
		EndDistance = endparam;

		TotalDistance = EndDistance - StartDistance;
	}

	public override Point3d GetSlopePointAtDistance(double distance)
	{
		if (distance > TotalDistance)
		{
			throw new PlSectionException($"Distance {distance:0.00} is too big {TotalDistance:0.00} for section index {SectionIndex}");
		}

		// The mapping relies on the helper having the same vertices in the same order as the 3D
		// polyline, so a parameter such as 2.5 refers to the same segment on both; distances
		// beyond TotalDistance are rejected above.
		var param = helpPl2d.GetParameterAtDistance(StartDistance + distance);
		var pt = pl.GetPointAtParameter(param);
		return pt;
	}

	public override void IntersectWith(IPlSection other, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands)
	{
		var otherPl = (PlSection3dParam)other;

		pl.IntersectWith(otherPl.pl, intersect, collection, IntPtr.Zero, IntPtr.Zero);
	}
	public override void IntersectWith(IPlSection other, Plane plane, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands)
	{
		var otherPl = (PlSection3dParam)other;

		pl.IntersectWith(otherPl.pl, intersect, plane, collection, IntPtr.Zero, IntPtr.Zero);
	}

	public override void IntersectWith(Entity entity, Plane plane, Point3dCollection collection, Intersect intersect)
	{
		pl.IntersectWith(entity, intersect, plane, collection, IntPtr.Zero, IntPtr.Zero);
	}

	public override double GetSlopeDistanceAtPoint(Point3d point)
	{
		// Measures the flattened point on the helper and subtracts StartDistance, giving a plan
		// distance within this section.
		double distance = this.helpPl2d.GetDistAtPoint(point.GetOnZ(0));

		distance -= StartDistance;

		return distance;
	}

	public override void Dispose()
	{
		// Goes through EraseEntity, which requires an active mediator transaction; the id is then
		// cleared to ObjectId.Null.
		transactionManager.EraseEntity(helpPl2dId);
		helpPl2dId = ObjectId.Null;
	}
}
