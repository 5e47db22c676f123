using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CADAux = Teigha.DatabaseServices;
using CADGeom = Teigha.Geometry;

namespace SlopeMarker.Marking.Models.PlSections.Core;

/// <summary>
/// If our polyline is a 3d polyline, we are using a projection of the polyline to 2d. We must find a matching height on our original polyline.
/// Because of the projection we are not exactly calculating a distance on the 3d polyline, but a distance on a projection.
/// The height is found by creating a vertical line and searching for its intersection with the 3d polyline.
/// </summary>
internal class PlSection3dIntersection : PlSection
{
    /// <summary>
    /// The section needs the transaction after construction to create, erase and open helper
    /// entities.
    /// </summary>
    private TransactionWrapper tw;

    private CADAux.Polyline3d pl;

    private PlSection2d<CADAux.Polyline> section2d;

    private CADAux.Line tempLine;

    public override CADAux.ObjectId SourceId => pl.Id;

    private CADGeom.Point3dCollection tempCollection = new CADGeom.Point3dCollection();

    public PlSection3dIntersection(TransactionWrapper tw, CADAux.ObjectId plId, CADGeom.Point3d startPoint, CADGeom.Point3d endPoint, int sectionIndex) : base(sectionIndex, startPoint, endPoint)
    {
        this.tw = tw;
        this.pl = tw.GetObjectRead<CADAux.Polyline3d>(plId);

        // Must run before any distance query, since it sets StartDistance, EndDistance and
        // TotalDistance from the 2d helper section.
        Create2dProjection();

        // One reusable vertical probe line per section, erased in Dispose.
        tempLine = tw.CreateEntity<CADAux.Line>();
    }

    /// <summary>
    /// We are creating a rotated 2d polyline, to project our 3d polyline points on it. It part of the 2d polyline does not match, we will 
    /// crop it at start and end point of this section.
    /// </summary>
    private void Create2dProjection()
    {
        // The flat helper polyline keeps the vertex order of the 3d polyline, so 2d distances run
        // the same way as on the 3d line.
        var points = pl.GetPoints(tw);

        var helpPl2d = tw.CreateEntity<CADAux.Polyline>();
        helpPl2d.AddPoints(points.Select(x => x.To2d()).ToArray());

        // Section ends are dropped to Z = 0 so they lie on the flat helper polyline.
        var startPoint = StartPoint.GetOnZ(0);
        var endPoint = EndPoint.GetOnZ(0);

        var startDistance = helpPl2d.GetDistAtPoint(startPoint);
        var endDistance = helpPl2d.GetDistAtPoint(endPoint);
        // Distances of this section are taken from the 2d section over the helper polyline, not
        // measured along the 3d polyline.
        section2d = new PlSection2d<CADAux.Polyline>(tw, helpPl2d.Id, startPoint, endPoint, SectionIndex);

        StartDistance = section2d.StartDistance;
        EndDistance = section2d.EndDistance;
        TotalDistance = section2d.TotalDistance;
    }

    public override CADGeom.Point3d GetSlopePointAtDistance(double distance)
    {
        // The point comes from the flat projection and has no real height yet.
        var point = section2d.GetSlopePointAtDistance(distance);

        tempLine.StartPoint = point;
        // A unit vertical line; ExtendThis below makes it an infinite vertical probe through the
        // projected point.
        tempLine.EndPoint = point.Add(CADGeom.Vector3d.ZAxis);
        // The collection is reused between calls and must be emptied before each intersection.
        tempCollection.Clear();
        tempLine.IntersectWith(pl, CADAux.Intersect.ExtendThis, tempCollection, default, default);

        List<CADGeom.Point3d> pointsList;
        // No hit means the projected point has no counterpart on the 3d polyline.
        if (tempCollection.Count == 0)
        {
            var msg = $"Intersection 3d not found (relation 2d-3d not exists). Distance2d {distance:0.00}, section {SectionIndex}";
            throw new IntersectionException(msg);
        }
        else if (tempCollection.Count > 1)
        {
            pointsList = tempCollection.Cast<CADGeom.Point3d>().ToList();
            var msg = $"Found {tempCollection.Count} intersection points, where it should be only 1.";
            msg += $"Distance2d {distance:0.00}, section {SectionIndex}. ";
            msg += $"Points " + string.Join("", pointsList.Select(x => $"({x.X:0.00}, {x.Y:0.00}, {x.Z:0.00})"));
                
            throw new IntersectionException(msg);
        }
        else
        {
            pointsList = tempCollection.Cast<CADGeom.Point3d>().ToList();
        }

        return pointsList.First();
    }

    public override void IntersectWith(IPlSection other, CADGeom.Point3dCollection collection, CADAux.Intersect intersect = CADAux.Intersect.OnBothOperands)
    {
        // Both sections must be of this type; any other type throws InvalidCastException here.
        var o = (PlSection3dIntersection)other;
        this.pl.IntersectWith(o.pl, intersect, collection, default, default);
    }

    public override void IntersectWith(IPlSection other, CADGeom.Plane plane, CADGeom.Point3dCollection collection, CADAux.Intersect intersect = CADAux.Intersect.OnBothOperands)
    {
        var o = (PlSection3dIntersection)other;
        this.pl.IntersectWith(o.pl, intersect, plane, collection, default, default);
    }

    public override void IntersectWith(CADAux.Entity entity, CADGeom.Plane plane, CADGeom.Point3dCollection collection, CADAux.Intersect intersect)
    {
        this.pl.IntersectWith(entity, intersect, plane, collection, default, default);
    }

    public override double GetSlopeDistanceAtPoint(CADGeom.Point3d point)
    {
        // Only the X, Y of the point matter; the distance is measured on the flat projection.
        var o = section2d.GetSlopeDistanceAtPoint(point.GetOnZ(0));
        return o;
    }

    public override void Dispose()
    {
        tempLine.Erase();
        // The helper 2d polyline belongs to this section and is erased with it.
        tw.GetObjectWrite<CADAux.Entity>(section2d.SourceId).Erase();
        tempLine = null;
        section2d = null;
    }
}
