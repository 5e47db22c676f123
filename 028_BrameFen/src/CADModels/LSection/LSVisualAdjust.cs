/*
 * Clips the CAD entities drawn for a longitudinal section to a rectangular frame around the
 * section's visible station range. The constructor works out the frame bounds from the section's
 * start position, its visible stations and the terrain height, and draws a temporary closed
 * polyline as the frame. UpdateRowHeight can lower the frame's bottom edge once the row heights
 * are known. Adjust then keeps, erases or splits each entity against the frame, and Dispose erases
 * the frame. All these calls share the frame polyline through boxId, so Adjust should be called
 * before Dispose.
 */
using Bricscad.ApplicationServices;
using C123InteropWrapper;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace BrameFen.CADModels.LSection;

public class LSVisualAdjust : IDisposable
{
    public bool NeedsAdjusting { get; private set; }
    public bool StartStationAdjusted { get; private set; }
    public bool EndStationAdjusted { get; private set; }
    private ObjectId boxId;
    private Document doc { get; }
    private double MinX { get; }
    private double MinY { get; set; }
    private double MaxX { get; }
    private double MaxY { get; }
    private double startStation { get; }
    private double endStation { get; }
    private double referenceHeightY { get; set; }

    public LSVisualAdjust(Document doc, COM123CADWrapper ls)
    {
        this.doc = doc;
        var visibleStartStation = ls.Sect.VisibleStartStation;
        var visibleEndStation = ls.Sect.VisibleEndStation;
        var vertexCount = ls.SectTerrain.VertexCount;
        var startStationTerrain = ls.SectTerrain.Vertex[0].dStation;
        var endStationTerrain = ls.SectTerrain.Vertex[(short)(vertexCount - 1)].dStation;
        var startStationTerrainLs = ls.SectTerrain.GetStationAsLSStation(startStationTerrain);
        var endStationTerrainLs = ls.SectTerrain.GetStationAsLSStation(endStationTerrain);
        var startPosition = ls.Sect.GetStartPosition();
        // Kept so that UpdateRowHeight can measure row offsets down from the section's start
        // height.
        referenceHeightY = startPosition.dY;
        var heightAtVisibleStart = ls.SectTerrain.GetHeightAtStationLS(startStationTerrainLs);
        var distance = visibleEndStation - visibleStartStation;
        MinX = startPosition.dX;
        // The frame top is the start height plus twice the terrain height at the terrain's first
        // station, converted to a section station.
        MaxY = (startPosition.dY + heightAtVisibleStart * 2);
        MaxX = (MinX + distance);
        MinY = startPosition.dY;
        var endStation = ls.Sect.EndStation;
        startStation = 0;
        this.endStation = endStation;

        // The start counts as adjusted when the visible start is not zero, within 0.001. The end
        // counts as adjusted when the visible end differs from the section's end station.
        StartStationAdjusted = Math.Abs(visibleStartStation) > 0.001;
        EndStationAdjusted = Math.Abs(visibleEndStation - endStation) > 0.001;
        NeedsAdjusting = true;
        // No clipping is needed when the visible range covers the whole terrain. For example, a
        // visible range of 0 to 500 with terrain running from 10 to 480 leaves NeedsAdjusting
        // false.
        if (visibleStartStation <= startStationTerrainLs && endStationTerrainLs <= visibleEndStation)
        {
            NeedsAdjusting = false;
        }

        using var adjstingVisual = doc.StartTransaction(true);
        var bp = adjstingVisual.CreateEntity<Polyline>();
        boxId = bp.Id;
        bp.Color = Color.FromColor(System.Drawing.Color.White);
        bp.Closed = true;
        // The vertices run top-left, top-right, bottom-right, bottom-left. UpdateRowHeight relies
        // on indices 2 and 3 being the bottom corners.
        bp.AddPoints(new Point2d(MinX, MaxY), new Point2d(MaxX, MaxY), new Point2d(MaxX, MinY), new Point2d(MinX, MinY));

        bool debugging = false;
        if (debugging)
        {
            using var adjstingVisual2 = doc.StartTransaction();
            var bp3 = adjstingVisual2.CreateEntity<Polyline>();
            bp3.Closed = true;
            bp3.Color = Color.FromColor(System.Drawing.Color.Green);
            bp3.LineWeight = LineWeight.LineWeight050;
            bp3.AddPoints(bp.GetPoints().ToArray());
            adjstingVisual2.Commit();
        }
    }

    public void UpdateRowHeight(double sewageLSRowTopY, double sewageLSRowTotalHeight)
    {
        // The bottom edge sits below the reference height by the row top plus the total row
        // height. For example, 100 − 20 − 30 gives a MinY of 50.
        MinY = referenceHeightY - sewageLSRowTopY - sewageLSRowTotalHeight;
        using var adjstingVisual = doc.StartTransaction(true);
        var bricBox = adjstingVisual.GetObjectWrite<Polyline>(boxId, discardChanges: false)!;
        bricBox.SetPointAt(2, new Point2d(MaxX, MinY));
        bricBox.SetPointAt(3, new Point2d(MinX, MinY));
    }

    public IEnumerable<Entity> Adjust(TransactionWrapper tw, Entity e, double? station = null)
    {
        if (!NeedsAdjusting) return [e];
        // An entity placed at a section end whose visible station was not moved is returned
        // unchanged, even if it pokes past the frame.
        if (station.HasValue && !StartStationAdjusted && Math.Abs(startStation - station.Value) < 0.0001) return [e];
        if (station.HasValue && !EndStationAdjusted && Math.Abs(endStation - station.Value) < 0.0001) return [e];

        var ex = e.GeometricExtents;
        // IsAllOutside uses strict comparisons, so an entity that only touches the frame edge is
        // not erased here.
        if (IsAllOutside(e))
        {
            e.Erase();
            return [];
        }

        if (IsAllInside(e))
        {
            return [e];
        }

        switch (e)
        {
            // Text that crosses the frame edge is kept whole rather than cut.
            case MText or DBText:
                return [e];
        }

        if (e is not Curve c)
        {
            return [e];
        }

        var intersect = new Point3dCollection();
        var bp = tw.GetObjectWrite<Polyline>(boxId)!;
        // Both tolerance arguments are zero, and OnBothOperands means neither the frame nor the
        // curve is extended.
        bp.IntersectWith(e, Intersect.OnBothOperands, intersect, 0, 0);
        if (intersect.Count == 0)
        {
            // A curve that is neither wholly inside nor outside by extents but has no intersections
            // lies wholly on one side of the frame; its start point decides whether it is kept or
            // erased.
            var sp = c.StartPoint;
            if (sp.X >= MinX && sp.X <= MaxX && sp.Y >= MinY && sp.Y <= MaxY)
            {
                return [e];
            }

            e.Erase();
            return [];
        }

        // Each split piece is a new entity. Only pieces whose extents lie fully inside the frame
        // are added to model space through tw. Other pieces are never added to the database. The
        // original curve is erased in either case.
        var splitCurve = c.GetSplitCurves(intersect);
        List<Entity> result = new();
        foreach (var item in splitCurve)
        {
            if (item is not Entity eItem)
            {
                continue;
            }

            if (!IsAnyOutside(eItem))
            {
                tw.MS.AppendEntity(eItem);
                tw.Tr.AddNewlyCreatedDBObject(eItem, true);
                result.Add(eItem);
            }
        }

        e.Erase();
        return result;
    }

    public void Dispose()
    {
        // Resetting boxId afterwards makes any later Dispose call do nothing.
        if (!boxId.IsNull)
        {
            using var adjstingVisual = doc.StartTransaction();
            var bp = adjstingVisual.GetObjectWrite<Polyline>(boxId, discardChanges: false)!;
            bp.Erase();
            adjstingVisual.Commit();
            boxId = ObjectId.Null;
        }
    }

    private bool IsAllOutside(Entity e)
    {
        Extents3d ex = e.GeometricExtents;
        // Bounding-box separation test: the entity lies fully outside if its extents end before
        // the frame starts, or start after it ends, on either axis.
        if (ex.MaxPoint.X < MinX || ex.MinPoint.X > MaxX || ex.MaxPoint.Y < MinY || ex.MinPoint.Y > MaxY)
        {
            return true;
        }

        return false;
    }

    private bool IsAllInside(Entity e)
    {
        Extents3d ex = e.GeometricExtents;
        // All four comparisons are inclusive, so extents that lie exactly on the frame edges count
        // as inside.
        if (ex.MaxPoint.X <= MaxX && ex.MinPoint.X >= MinX &&
            ex.MaxPoint.Y <= MaxY && ex.MinPoint.Y >= MinY)
        {
            return true;
        }

        return false;
    }

    private bool IsAnyOutside(Entity e)
    {
        return !IsAllInside(e);
    }
}
