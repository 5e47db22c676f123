/*
 * Turns a selection of points, lines, polylines and faces into one point entity per distinct
 * location. Run asks for the selection and whether to erase the originals. PointExtractor then
 * reads the vertices into a list, and each one is wrapped in a SinglePoint. DuplicateProcessor
 * marks every point that lies within 0.001 of an earlier kept point in the same Z bucket or, near
 * a whole Z, in another bucket. Unmarked points are written back as new point entities and the
 * counts are reported.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Common;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.DuplicatePointsRemoval;

/// <summary>
/// Pairs one extracted coordinate with its bucket number and the duplicate flag that MarkDuplicates
/// sets; the bucket is fixed at construction.
/// </summary>
internal class SinglePoint(Point3d pt)
{
    /// <summary>
    /// Read when each SinglePoint is built, so changing it later leaves existing instances in their
    /// old buckets.
    /// </summary>
    public static int TotalGroups = 20;
    public Point3d Point { get; } = pt;
    /// <summary>
    /// Truncates Z, then takes the remainder. Z = 47.3 gives 47 % 20 = 7, and Z = 67.9 also gives
    /// 7, so one bucket gathers several Z bands. Points at Z 4.9995 and 5.0004 land in buckets 4
    /// and 5 although they are closer than the tolerance.
    /// </summary>
    public int Group1Id { get; } = (int)pt.Z % TotalGroups;
    /// <summary>
    /// Set only by DuplicateProcessor; Run writes a point entity for each instance still false.
    /// </summary>
    public bool ToDelete { get; set; } = false;
}

internal class DuplicatesManager
{
    /// <summary>
    /// Order of steps: select, ask about erasing, extract, optionally erase, mark duplicates,
    /// create points, report. Cancelling at either prompt ends the command with the drawing
    /// unchanged.
    /// </summary>
    public static void Run(Document doc)
    {
        // Define a selection filter to select points, lines, and polylines (3d, three dimesnion ones)
        TypedValue[] filterList = new TypedValue[]
        {
            new TypedValue((int)DxfCode.Operator, "<OR"),
            new TypedValue((int)DxfCode.Start, "POINT"),
            new TypedValue((int)DxfCode.Start, "LINE"),
            new TypedValue((int)DxfCode.Start, "POLYLINE"),
            new TypedValue((int)DxfCode.Start, "LWPOLYLINE"), // Light Weight Polyline - 2d, two dimensional.
            new TypedValue((int)DxfCode.Start, "3DFACE"),  // Add triangles.
            new TypedValue((int)DxfCode.Start, "MESH"),
            new TypedValue((int)DxfCode.Operator, "OR>")
        };

        SelectionFilter filter = new SelectionFilter(filterList);
        PromptSelectionResult result = doc.Editor.GetSelection(filter);

        // Any status other than OK, such as a cancelled or empty pick, ends the command.
        if (result.Status != PromptStatus.OK)
            return;

        // Ask whether the selected entities are to be deleted, then extract the points.
        {
            PromptKeywordOptions pKeyOpts = new PromptKeywordOptions("Gewählte Objekte löschen");
            pKeyOpts.Keywords.Add("Ja");
            pKeyOpts.Keywords.Add("Nein");
            pKeyOpts.Keywords.Default = "Nein";
            pKeyOpts.AllowNone = true;

            var originalObjectsResult = doc.Editor.GetKeywords(pKeyOpts);

            // With AllowNone, Enter without a keyword is accepted. Only Cancel aborts, and any
            // answer other than Ja keeps the originals.
            if (originalObjectsResult.Status == PromptStatus.Cancel)
                return;

            bool deleteOriginalObjects = originalObjectsResult.StringResult == "Ja";
            // GetPoints removes arc polylines and unsupported entities from this list, so the
            // erase loop below only touches entities whose points were taken.
            List<ObjectId> idsToPoints = result.Value.GetObjectIds().ToList();

            List<Point3d> points = PointExtractor.GetPoints(doc, idsToPoints);
            List<SinglePoint> p = points.Select(x => new SinglePoint(x)).ToList();
            // Originals are erased in their own committed transaction before the new points are
            // created; their coordinates are already held in memory.
            if (deleteOriginalObjects)
            {
                using (TransactionWrapper tr = doc.StartTransaction())
                {
                    foreach (ObjectId id in idsToPoints)
                    {
                        var ent = tr.GetObjectWrite<Entity>(id)!;
                        ent.Erase();
                    }
                    tr.Commit();
                }
            }

            DuplicateProcessor.MarkDuplicates(p);

            // before counts every extracted vertex, duplicates included. With 10 extracted and 3
            // marked, the report reads 10 extracted, 3 removed, 7 remaining.
            int before = p.Count;
            int afterCount = 0;

            using (TransactionWrapper dbtrGeneratePointEntities = doc.StartTransaction())
            {
                foreach (var pt in p)
                {
                    // The first unmarked point of each cluster stands for the whole cluster.
                    if (pt.ToDelete) continue;
                    var dbpt = dbtrGeneratePointEntities.CreateEntity<DBPoint>();
                    dbpt.Position = pt.Point
                    ;
                    afterCount++;
                }
                dbtrGeneratePointEntities.Commit();
            }

            string msg = $"Punkte extrahiert: {before}\n";
            doc.Editor.WriteMessage(msg);
            msg = $"Punkte entfernt: {before - afterCount}\n";
            doc.Editor.WriteMessage(msg);
            msg = $"Übrige Punkte: {afterCount}\n";
            doc.Editor.WriteMessage(msg);
        }
    }
}

/// <summary>
/// Flags duplicates in place on the given list; it returns nothing and creates no entities.
/// </summary>
internal class DuplicateProcessor
{
    /// <summary>
    /// Compares points in the same Z bucket, then points near a whole Z across buckets. Buckets hold disjoint points, so the parallel
    /// tasks never touch the same SinglePoint; each bucket costs about n²/2 distance checks.
    /// </summary>
    public static void MarkDuplicates(List<SinglePoint> points)
    {
        // Step 1: Group points by a quick hash (e.g., rounded coordinates or unique ID)
        var groupedPoints = new Dictionary<int, List<SinglePoint>>();

        foreach (var point in points)
        {
            if (!groupedPoints.ContainsKey(point.Group1Id))
            {
                groupedPoints[point.Group1Id] = new List<SinglePoint>();
            }
            groupedPoints[point.Group1Id].Add(point);
        }

        // Step 2: Perform expensive comparisons only on points in the same group
        List<Task> tasks = new List<Task>();

        foreach (var group in groupedPoints)
        {
            // A bucket with one point cannot hold a pair, so it gets no task.
            if (group.Value.Count > 1)
            {
                var pointList = group.Value;
                tasks.Add(Task.Run(() =>
                {
                    for (int i = 0; i < pointList.Count - 1; i++)
                    {
                        var pointA = group.Value[i];
                        // A marked point is never used as a reference, so a point is removed only
                        // when it lies within 0.001 of one that is still kept. If A–B and B–C are
                        // close but A–C is not, B is removed and C stays.
                        if (pointA.ToDelete) continue;

                        for (int j = i + 1; j < pointList.Count; j++)
                        {
                            var pointB = group.Value[j];
                            if (pointB.ToDelete) continue;

                            // The tolerance is 0.001 drawing units of full 3D distance.
                            if (pointA.Point.DistanceTo(pointB.Point) < 0.001)
                            {
                                pointB.ToDelete = true; // Mark duplicates
                            }
                        }
                    }
                }));
            }
        }

        // Wait for all tasks to complete
        Task.WaitAll(tasks.ToArray());

        // Points within tolerance in different buckets both lie within 0.001 of a whole Z,
        // so only those points are compared across buckets.
        var edge = points.Where(x => Math.Abs(x.Point.Z - Math.Round(x.Point.Z)) < 0.001).ToList();
        // Runs on the calling thread after WaitAll because these pairs span buckets handled by
        // different tasks. Pairs in the same bucket are skipped, since the tasks already compared
        // them.
        for (int i = 0; i < edge.Count - 1; i++)
        {
            if (edge[i].ToDelete) continue;
            for (int j = i + 1; j < edge.Count; j++)
            {
                if (!edge[j].ToDelete && edge[j].Group1Id != edge[i].Group1Id && edge[i].Point.DistanceTo(edge[j].Point) < 0.001)
                    edge[j].ToDelete = true;
            }
        }
    }
}

/// <summary>
/// Collects coordinates from the selected entities in id order and shrinks the caller's list to the
/// entities whose points it used.
/// </summary>
internal class PointExtractor
{
    public static List<Point3d> GetPoints(Document doc, List<ObjectId> ids)
    {
        List<Point3d> points = new(ids.Count);
        using (TransactionWrapper tr = doc.StartTransaction())
        {
            // Iterates over a copy because arc polylines and entities without points are removed from the caller's list.
            foreach (ObjectId id in ids.ToList())
            {
                // The ids come from the filtered selection, so each is expected to open as an
                // Entity.
                var ent = tr.GetObjectRead<Entity>(id)!;
                if (ent is DBPoint pt)
                {
                    points.Add(pt.Position);
                }
                else if (ent is Line l)
                {
                    // Only the two endpoints are taken; nothing is sampled along the line.
                    points.Add(l.StartPoint);
                    points.Add(l.EndPoint);
                }
                else if (ent is Polyline pl)
                {
                    // Check if any segment is an arc
                    bool hasArcSegments = false;
                    // A single arc segment drops the whole polyline: no vertices are added and its
                    // id leaves the caller's list.
                    for (int vertexIndex = 0; vertexIndex < pl.NumberOfVertices; vertexIndex++)
                    {
                        if (pl.GetSegmentType(vertexIndex) == SegmentType.Arc)
                        {
                            ids.Remove(id);
                            hasArcSegments = true;
                            break;
                        }
                    }
                    if (!hasArcSegments)
                    {
                        // Extract vertices for straight lines only
                        var plintPts = pl.GetPoints().Select(x => new Point3d(x.X, x.Y, pl.Elevation)).ToList();
                        points.AddRange(plintPts);
                    }

                }
                else if (ent is Polyline2d pl2)
                {
                    // As for Polyline, the vertices are placed at the entity's Elevation.
                    var plPts = pl2.GetPoints(tr).Select(x => new Point3d(x.X, x.Y, pl2.Elevation)).ToList();
                    points.AddRange(plPts);
                }
                else if (ent is Polyline3d pl3)
                {
                    // Vertices of a 3D polyline keep their own Z.
                    var pl3Pts = pl3.GetPoints(tr);
                    points.AddRange(pl3Pts);
                }
                else if (ent is Face face)
                {
                    var vtxs = CADFaceHelper.GetPointsCollection(face);
                    points.AddRange(vtxs);
                }
                else if (ent is PolyFaceMesh polyFaceMesh)
                {

                    // Vertices shared by adjoining faces are added once per face; MarkDuplicates
                    // later reduces those repeats.
                    var tfs = polyFaceMesh.GetFaces(tr);
                    var points1 = tfs.SelectMany(x => CADFaceHelper.GetPointsCollection(x)).ToList();
                    points.AddRange(points1);
                }
                else
                {
                    // Entities of any other type add no points and are dropped from the caller's
                    // list, so Run does not erase them.
                    ids.Remove(id);
                }
            }
        }
        return points;
    }
}
