/*
 * Interactive polyline cleanup: the user selects polylines and a maximum distance, each vertex
 * closer than that to its predecessor is dropped, and a per-polyline report is printed. RunUser
 * drives the whole flow inside one transaction, committed after all entities are processed. A
 * failure on one entity is caught and recorded in its CleanItem, so the remaining entities still
 * run. The two RemoveClosePoints overloads filter 2D vertices and 3D points and feed distances and
 * counts into the CleanItem, and CleanResult collects these items for the report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using MyUtilities.Geometry;
using System.Diagnostics;
using CadPlugin.Common;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Line = Teigha.DatabaseServices.Line;
using Point2d = Teigha.Geometry.Point2d;
using Point3d = Teigha.Geometry.Point3d;

namespace CadPlugin.CleanPolyline
{
    /// <summary>
    /// The outcome for one polyline: removed count, success flag, failure reason and the range of
    /// distances that led to removals.
    /// </summary>
    class CleanItem
    {
        public ObjectId PolylineId { get; set; }
        public bool Is3d { get; set; }
        public int TotalPointsRemoved { get; set; }

        public double MinimumMarginDifference { get; private set; } = double.MaxValue;
        public double MaximumMarginDifference { get; private set; } = double.MinValue;
        bool isMarginSet = false;

        public bool IsSuccess { get; set; } = true;
        public string Reason { get; set; }

        /// <summary>
        /// The first call sets both bounds to its distance, and later calls widen one side. For
        /// example, 0.004 gives 0.004/0.004, then 0.002 gives 0.002/0.004, then 0.008 gives
        /// 0.002/0.008. With no calls the bounds stay at MaxValue and MinValue.
        /// </summary>
        public void AddMarginDistance(double distance)
        {
            if (distance < MinimumMarginDifference)
            {
                MinimumMarginDifference = distance;

                if (!isMarginSet)
                {
                    MaximumMarginDifference = distance;
                }
            }
            else if (distance > MaximumMarginDifference)
            {
                MaximumMarginDifference = distance;

                if (!isMarginSet)
                {
                    MinimumMarginDifference = distance;
                }
            }

            isMarginSet = true;
        }
    }

    class CleanResult
    {
        public List<CleanItem> Items { get; } = new List<CleanItem>();
    }

    class CleanPl
    {
        /// <summary>
        /// Static, so the distance entered last becomes the default offered on the next run in the
        /// same session.
        /// </summary>
        private static double MarginDistance2d = 0.01;

        public static void RunUser(Document doc)
        {
            var pso = new PromptSelectionOptions();
            pso.AllowDuplicates = false;
            pso.MessageForAdding = "Objekte wählen: ";

            // Entity type names matching *POLYLINE* admit both lightweight and old-style
            // polylines. Types not handled below are reported as unsupported.
            TypedValue[] filter = {
              new TypedValue((int)DxfCode.Operator, "<or"),
              new TypedValue((int)DxfCode.Start, "*POLYLINE*"),
              new TypedValue((int)DxfCode.Operator, "or>")
              };

            var selectionFilter = new SelectionFilter(filter);
            PromptSelectionResult selection = doc.Editor.GetSelection(pso, selectionFilter);

            if (selection.Status != PromptStatus.OK) return;

            doc.Editor.WriteMessage("Objekte im Satz: " + selection.Value.Count + "\n");

            var allSelectedPolylines = new List<ObjectId>();
            ObjectId[] objIds = selection.Value.GetObjectIds();
            allSelectedPolylines.AddRange(objIds);

            var pdo = new PromptDoubleOptions("Maximale Distanz ");
            pdo.DefaultValue = MarginDistance2d;
            pdo.AllowNone = true;
            pdo.AllowArbitraryInput = false;
            PromptDoubleResult pr1 = doc.Editor.GetDouble(pdo);

            // Any status other than OK ends the command before any entity is opened.
            if (pr1.Status != PromptStatus.OK)
            {
                return;
            }

            double marginDistance = pr1.Value;
            MarginDistance2d = marginDistance;

            var result = new CleanResult();

            bool is3dQuestionAnswered = false;
            bool include3dZ = false;
            using (var tr = doc.StartTransaction())
            {
                foreach (var id in allSelectedPolylines)
                {
                    var item = new CleanItem() { PolylineId = id, IsSuccess = true };
                    try
                    {
                        var e = tr.GetObjectWrite<Entity>(id);

                        // Lightweight polylines are edited in place and keep their handle.
                        if (e is Polyline p)
                        {
                            var verts = p.GetVertices().ToList();
                            var outVerts = RemoveClosePoints(verts, marginDistance, item);
                            p.ReplacePoints(outVerts);
                        }
                        else if (e is Polyline2d p2)
                        {
                            var verts = p2.GetVertices(tr).ToList();
                            var outVerts = RemoveClosePoints(verts, marginDistance, item);


                            // Old-style 2D polylines are rebuilt instead: the original is erased,
                            // and the new entity receives only its layer, Closed flag and
                            // elevation. The handle in the report is therefore the erased
                            // entity's.
                            p2.Erase();
                            var gg = tr.CreateEntity<Polyline2d>(p2.Layer);
                            gg.Closed = p2.Closed;
                            gg.Elevation = p2.Elevation;
                            gg.AddVertices(outVerts);
                        }
                        else if (e is Polyline3d p3)
                        {
                            item.Is3d = true;

                            // The Z question is asked once per run, at the first 3D polyline, and
                            // the answer applies to every later one.
                            if (!is3dQuestionAnswered)
                            {
                                string yes = "Ja";
                                string no = "Nein";


                                var promptOptions = new PromptKeywordOptions("Berücksichtige Z?");
                                promptOptions.AllowArbitraryInput = false;
                                promptOptions.AllowNone = true;
                                promptOptions.Keywords.Add(yes);
                                promptOptions.Keywords.Add(no);
                                promptOptions.Keywords.Default = yes;

                                var res = doc.Editor.GetKeywords(promptOptions);
                                is3dQuestionAnswered = true;

                                // Only a result equal to the Ja keyword counts; any other result,
                                // including a cancelled prompt, leaves Z ignored.
                                include3dZ = res.StringResult == yes;
                            }

                            var oldPts = p3.GetPoints(tr).ToList();
                            List<Point3d> pts = RemoveClosePoints(oldPts, marginDistance, include3dZ, item);
                            p3.ReplacePoints(tr, pts.ToArray());
                        }
                        else
                        {
                            item.IsSuccess = false;
                            item.Reason = $"Object type not supported ({e.GetType().Name}).";
                        }
                    }
                    catch (Exception ex)
                    {
                        // The per-entity catch lets the loop continue, and changes already made to
                        // other entities stay in the transaction and are committed.
                        item.IsSuccess = false;
                        item.Reason = ex.Message;
                    }

                    result.Items.Add(item);
                }
                tr.Commit();
            }

            doc.Editor.WriteMessage("\n");
            doc.Editor.WriteMessage($"*** CleanPl report ({result.Items.Count} " + "Polylinie/n" + " ):\n");
            for (int i = 0; i < result.Items.Count; i++)
            {
                CleanItem item = result.Items[i];

                if (!item.IsSuccess)
                {
                    doc.Editor.WriteMessage($"Unable to process handle: {item.PolylineId.Handle.ConvertToString()}. " +
                        $"Reason: {item.Reason}\n");
                    continue;
                }
                string dif = "Min/Max diff: { item.MinimumMarginDifference.ToStringInvariant(5)}/{ item.MaximumMarginDifference.ToStringInvariant(5)}";

                // The min/max text is printed only while a debugger is attached.
                if (!Debugger.IsAttached)
                {
                    dif = "";
                }

                string poly = "Polylinie/n 2D";

                if (item.Is3d)
                {
                    poly = "Polylinie/n 3D";
                }
                doc.Editor.WriteMessage($"{poly}. " +
                    $"Handle {item.PolylineId.Handle.ConvertToString()}. {"Punkte entfernt:"}: " +
                      $"{item.TotalPointsRemoved}. {dif}\n");
            }
            doc.Editor.WriteMessage("*** CleanPl Ende.\n");
        }

        /// <summary>
        /// Compares each vertex with its original predecessor, not with the last kept one, and
        /// skips the later vertex of a pair closer than limitDistance unless that vertex opens the
        /// first long pair. Example with limit 0.01 and vertices A(0,0), B(0.005,0), C(1,0),
        /// D(1.002,0): A–B is short and skipped, B–C adds B and C, and C–D is short. The output is
        /// B, C with 2 removed. Fewer than two vertices, or only short pairs, give an empty list.
        /// </summary>
        static List<PolylineVertex<Point2d>> RemoveClosePoints(List<PolylineVertex<Point2d>> pts, double limitDistance, CleanItem item)
        {
            var output = new List<PolylineVertex<Point2d>>();
            for (int i = 1; i < pts.Count; i++)
            {
                var startPoint = pts[i - 1];
                var endPoint = pts[i];

                var dist = startPoint.Point.GetVectorTo(endPoint.Point);
                if (dist.Length < limitDistance)
                {
                    item.AddMarginDistance(dist.Length);
                    continue;
                }

                if (output.Count == 0)
                {
                    output.Add(startPoint);
                }

                output.Add(endPoint);
            }

            item.TotalPointsRemoved = pts.Count - output.Count;
            return output;
        }

        /// <summary>
        /// Walks the points the same way as the 2D overload. Without includeZ the distance is
        /// measured in XY only, while kept points retain their Z.
        /// </summary>
        static List<Point3d> RemoveClosePoints(List<Point3d> pts, double limitDistance, bool includeZ, CleanItem item)
        {
            var output = new List<Point3d>();
            for (int i = 1; i < pts.Count; i++)
            {
                var startPoint = pts[i - 1];
                var endPoint = pts[i];

                double dist = 0;
                if (includeZ)
                {
                    dist = startPoint.GetVectorTo(endPoint).Length;
                }
                else
                {
                    dist = startPoint.To2d().GetVectorTo(endPoint.To2d()).Length;
                }

                if (dist < limitDistance)
                {
                    item.AddMarginDistance(dist);
                    continue;
                }

                if (output.Count == 0)
                {
                    output.Add(startPoint);
                }

                output.Add(endPoint);
            }

            item.TotalPointsRemoved = pts.Count - output.Count;
            return output;
        }
    }
}
