/*
 * Builds new DTMs from triangle sets and draws them into model space. CreateDTMAndTriangles takes
 * a triangle list and the triangles of a second DTM. It shifts both sets vertically by one shared
 * offset from GetAlignmentOffset and passes each wanted set to CreateDTM. CreateDTM draws the
 * triangles as closed polylines through DrawSolidTriangles, registers a DtmObject with the
 * DtmManager singleton, and fills that singleton's boundary, point and breakline lists before
 * triangulating. A red point then marks where the alignment reference ended up.
 */
using System.Collections.Generic;
using System.Linq;
using DTM.Draw;
using DTM.Outline;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Utility;
using Color = Teigha.Colors.Color;

namespace DTM.DTM.CreateDTM;

internal class CreateFromTriangles
{
    /// <summary>
    /// Draws each triangle as a closed four-vertex polyline, with the first corner repeated at the
    /// end, on layerName, which is created with colour index 7. Returns the new entity ids in
    /// triangle order. All drawing happens in one transaction that is committed at the end.
    /// </summary>
    public static List<ObjectId> DrawSolidTriangles(List<MyTriangle> triangles, string layerName)
    {
        var faceIdsList = new List<ObjectId>();
        var database = Helper.database;

        using (var tr = database.TransactionManager.StartTransaction())
        {
            var bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
            var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

            Helper.CreateAndAssignALayer(layerName, Color.FromColorIndex(ColorMethod.ByLayer, 7));

            foreach (var triangle in triangles)
            {
                List<Point3d> points =
                [
                    (Point3d)triangle.P0, (Point3d)triangle.P1, (Point3d)triangle.P2,
                    (Point3d)triangle.P0
                ];
                var res = Helper.DrawPolyline(tr, btr, layerName, points);
                faceIdsList.Add(res);
            }

            tr.Commit();
        }

        return faceIdsList;
    }

    public static DtmObject CreateDTM(List<SimpleTriangle> trianglesSource, string dtmName)
    {
        // Each MyTriangle keeps the source TriangleId as DtmTriangleId.
        var triangles = trianglesSource.Select(x => new MyTriangle(x.P0, x.P1, x.P2) { DtmTriangleId = x.TriangleId }).ToList();
        var triangleIds = DrawSolidTriangles(triangles, dtmName);

        var dtm = new DtmObject();
        dtm.Name = dtmName;

        DtmManager.Instance.AddDtm(dtm);

        // The singleton's shared inputs are replaced just before triangulation: no boundaries, no
        // loose points, and every triangle edge as a breakline. An edge shared by two triangles is
        // therefore listed once per triangle.
        DtmManager.Instance.InnerBoundaryList = new List<List<Point2d>>();
        DtmManager.Instance.OuterBoundaryList = new List<List<Point2d>>();
        DtmManager.Instance.SelectedPointsList = new List<Point3d>();

        DtmManager.Instance.SelectedBreaklinesList = triangles.SelectMany(x =>
            new[]
            {
                new LineInfo3D((Point3d)x.P0, (Point3d)x.P1), new LineInfo3D((Point3d)x.P1, (Point3d)x.P2),
                new LineInfo3D((Point3d)x.P2, (Point3d)x.P0)
            }).ToList();
        DtmManager.Instance.DelaunayTriangulation();
        return dtm;
    }

    public static void CreateDTMAndTriangles(List<TriangleDtm> trianglesDTM, string dtmName, DtmObject relativeDtm, CreateDTMData dtmData)
    {
        // For example, dtmName "Site" gives "Site_top" and "Site_bottom".
        var topDtmName = dtmName + "_top";
        var bottomDtmName = dtmName + "_bottom";

        List<SimpleTriangle> topTriangles = trianglesDTM.Select(x => new SimpleTriangle(x.Point0, x.Point1, x.Point2)).ToList();
        // Bottom triangles come from the existing relativeDtm, not from trianglesDTM.
        List<SimpleTriangle> bottomTriangles = new FacesDraw().CreateTriangles(relativeDtm);

        // Both sets get the same offset, so the vertical gap between them is kept; only the sets
        // whose flag is set become DTMs.
        var offset = GetAlignmentOffset(dtmData, topTriangles, bottomTriangles, out var tria, out var centerHeight);
        var offsetTop = topTriangles.Select(x => SimpleTriangle.CreateTranslated(x, offset)).ToList();
        var offsetBottom = bottomTriangles.Select(x => SimpleTriangle.CreateTranslated(x, offset)).ToList();

        if (dtmData.DrawTop)
        {
            var dtm = CreateDTM(offsetTop, topDtmName);
        }

        if (dtmData.DrawBottom)
        {
            var dtm = CreateDTM(offsetBottom, bottomDtmName);
        }

        // The red reference point is added even when neither DrawTop nor DrawBottom is set.
        var database = Helper.database;
        using (var tr = database.TransactionManager.StartTransaction())
        {
            var bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
            var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

            var dbPoint = new DBPoint(centerHeight);
            dbPoint.Color = Color.FromColor(System.Drawing.Color.Red);
            btr.AppendEntity(dbPoint);
            tr.AddNewlyCreatedDBObject(dbPoint, true);

            tr.Commit();
        }
    }

    /// <summary>
    /// Finds the vertical shift that moves one chosen vertex to AlignmentHeight. Top positions
    /// search the ground triangles and Bottom positions the relative ones; Max picks the highest
    /// corner over all triangles and Min the lowest. Example: TopMax with a highest corner at Z 105
    /// and AlignmentHeight 100 gives offset (0, 0, -5) and a reference point at Z 100. An empty
    /// source makes First throw InvalidOperationException.
    /// </summary>
    private static Vector3d GetAlignmentOffset(CreateDTMData data, List<SimpleTriangle> groundTriangles, List<SimpleTriangle> relativeTriangles, out SimpleTriangle referenceTriangle, out Point3d referencePoint)
    {
        double height = 0;
        SimpleTriangle triangle;
        IEnumerable<SimpleTriangle> source = null;

        switch (data.AlignmentPosition)
        {
            case AlignmentPosition.TopMin:
            case AlignmentPosition.TopMax:
                source = groundTriangles; break;

            case AlignmentPosition.BottomMin:
            case AlignmentPosition.BottomMax:
                source = relativeTriangles; break;


        }

        // Every triangle is ranked by its highest corner, or by its lowest corner for Min positions.
        var all = source
            .Select(x => new
            {
                Point = data.AlignmentPosition is AlignmentPosition.TopMin or AlignmentPosition.BottomMin
                    ? LowestPoint([x.P0, x.P1, x.P2])
                    : HighestPoint([x.P0, x.P1, x.P2]),
                Triangle = x
            });

        switch (data.AlignmentPosition)
        {
            case AlignmentPosition.TopMax:
                all = all.OrderByDescending(x => x.Point.Z); break;
            case AlignmentPosition.TopMin:
                all = all.OrderBy(x => x.Point.Z); break;

        }

        switch (data.AlignmentPosition)
        {
            case AlignmentPosition.TopMax:
            case AlignmentPosition.BottomMax:
                all = all.OrderByDescending(x => x.Point.Z); break;

            case AlignmentPosition.TopMin:
            case AlignmentPosition.BottomMin:
                all = all.OrderBy(x => x.Point.Z); break;

        }

        // OrderBy is stable, so on equal Z the earliest triangle in source order wins.
        triangle = all.First().Triangle;
        height = all.First().Point.Z;

        var offset = new Vector3d(0, 0, -height + data.AlignmentHeight);
        referencePoint = (all.First().Point).Add(offset);
        referenceTriangle = triangle;
        return offset;
    }
    /// <summary>
    /// Ties keep array order, so P0 wins over later corners of equal height; LowestPoint behaves
    /// the same way.
    /// </summary>
    internal static Point3d HighestPoint(Point3d[] x)=>x.OrderByDescending(y=>y.Z).First();

    internal static Point3d LowestPoint(Point3d[] x) => x.OrderBy(y => y.Z).First();


}
