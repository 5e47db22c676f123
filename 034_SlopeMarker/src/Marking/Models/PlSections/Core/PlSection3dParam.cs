using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CADAux = Teigha.DatabaseServices;
using CADGeom = Teigha.Geometry;

namespace SlopeMarker.Marking.Models.PlSections.Core;

/// <summary>
/// If our polyline is a 3d polyline, we are using a projection of the polyline to 2d. We can find a matching point if our projection is stable.
/// Stable means, that the X, Y points does not change in a 3d polyline.
/// </summary>
internal class PlSection3dParam : PlSection
{
    private TransactionWrapper tw;

    private CADAux.Polyline3d pl;

    private CADAux.Polyline helpPl2d;

    /// <summary>
    /// The id refers to the 3d polyline, not the helper projection.
    /// </summary>
    public override CADAux.ObjectId SourceId => pl.Id;

    public PlSection3dParam(TransactionWrapper tw, CADAux.ObjectId plId, CADGeom.Point3d startPoint, CADGeom.Point3d endPoint, int sectionIndex) : base(sectionIndex, startPoint, endPoint)
    {
        this.tw = tw;
        this.pl = tw.GetObjectRead<CADAux.Polyline3d>(plId);

        Create2dProjection();
    }

    /// <summary>
    /// We are creating a rotated 2d polyline, to project our 3d polyline points on it. It part of the 2d polyline does not match, we will 
    /// crop it at start and end point of this section.
    /// </summary>
    private void Create2dProjection()
    {
        var points = pl.GetPoints(tw);

        helpPl2d = tw.CreateEntity<CADAux.Polyline>();
        // The helper polyline has the same vertices in the same order, so a parameter on it maps
        // to the same segment and fraction on the 3d polyline.
        helpPl2d.AddPoints(points.Select(x => x.To2d()).ToArray());

        var startPoint = StartPoint.GetOnZ(0);
        var endPoint = EndPoint.GetOnZ(0);

        var startDistance = helpPl2d.GetDistAtPoint(startPoint);
        var endDistance = helpPl2d.GetDistAtPoint(endPoint);

        StartDistance = startDistance;
        EndDistance = endDistance;
        // Section length in plan. For example, start at 12.0 and end at 30.5 give 18.5.
        TotalDistance = EndDistance - StartDistance;
    }

    public override CADGeom.Point3d GetSlopePointAtDistance(double distance)
    {
        // Distance is relative to the section start and may not exceed the section length in plan.
        if (distance > TotalDistance)
        {
            throw new PlSectionException($"Distance {distance:0.00} is too big {this.TotalDistance:0.00} for section index {this.SectionIndex}");
        }
        // problem, we must add a distance, in 2d.
        var param = helpPl2d.GetParameterAtDistance(StartDistance + distance);

        // Reusing the 2d parameter gives a 3d point above the plan point. The 3d length to it can
        // be longer than distance.
        var point = pl.GetPointAtParameter(param);
        return point;
    }

    public override void IntersectWith(IPlSection other, CADGeom.Point3dCollection collection, CADAux.Intersect intersect = CADAux.Intersect.OnBothOperands)
    {
        var o = (PlSection3dParam)other;
        this.pl.IntersectWith(o.pl, intersect, collection, default, default);
    }

    public override void IntersectWith(IPlSection other, CADGeom.Plane plane, CADGeom.Point3dCollection collection, CADAux.Intersect intersect = CADAux.Intersect.OnBothOperands)
    {
        var o = (PlSection3dParam)other;
        this.pl.IntersectWith(o.pl, intersect, plane, collection, default, default);
    }

    public override void IntersectWith(CADAux.Entity entity, CADGeom.Plane plane, CADGeom.Point3dCollection collection, CADAux.Intersect intersect)
    {
        this.pl.IntersectWith(entity, intersect, plane, collection, default, default);
    }

    public override double GetSlopeDistanceAtPoint(CADGeom.Point3d point)
    {
        var o = helpPl2d.GetDistAtPoint(point.GetOnZ(0));
        // The result is relative to the section start. A plan distance of 20.0 with start 12.0
        // gives 8.0.
        o -= StartDistance;
        return o;
    }

    public override void Dispose()
    {
        helpPl2d.Erase();
        helpPl2d = null;
    }
}
