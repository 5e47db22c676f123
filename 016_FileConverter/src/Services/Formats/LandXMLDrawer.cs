/*
 * Draws one loaded LandXML axis into a document inside a single transaction. It picks or creates a
 * layer named after the axis and lets each selected section draw its own polyline through
 * DrawData. It then joins those pieces into one purple polyline, erases the pieces, and reports
 * the loaded length beside the drawn one. The returned DrawnAxis records the layer name and the
 * joined polyline's id.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using FileConverter.Models.LandXML;
using FileConverter.Services.Formats;
using System;
using System.Diagnostics;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using DBTransaction = global::TransactionWrapper;

namespace FileConverter.Services.Formats
{
    internal class LandXMLDrawer
    {
        public static DrawnAxis Draw(Document doc, LandXMLAxis axis, DrawManager drawManager)
        {
            using (DBTransaction db = doc.StartTransaction(true))
            {
                string axisLayer = "123_LandXML_Import";

                // Without an axis name, everything goes on the base layer and no layer is created
                // here. Characters unwanted in layer names become underscores, so "Axis 1.A" gives
                // layer "123_LandXML_Import_Axis_1_A".
                if (string.IsNullOrEmpty(axis.AxisName) == false)
                {
                    string safeAxisName = axis.AxisName
                        .Trim()
                        .Replace(' ', '_')
                        .Replace('\t', '_')
                        .Replace('.', '_')
                        .Replace(',', '_')
                        .Replace(':', '_')
                        .Replace(';', '_')
                        .Replace('/', '_')
                        .Replace('\\', '_')
                        .Replace('*', '_')
                        .Replace('?', '_')
                        .Replace('<', '_')
                        .Replace('>', '_')
                        .Replace('|', '_')
                        .Replace('"', '_')
                        .Replace('=', '_')
                        .Replace('`', '_');

                    axisLayer += "_" + safeAxisName;
                    CADLayerHelper.AddLayerIfDoesntExist(doc.Database, axisLayer);
                }

                var pl = db.CreateEntity<Teigha.DatabaseServices.Polyline>(axisLayer);

                Teigha.DatabaseServices.Polyline debugPl = null;

                // The point diagnostics polyline exists only when diagnostics are on, matching
                // DrawData.AddPoints, which throws otherwise.
                if (drawManager.DrawDiagnosticsData)
                    debugPl = db.CreateEntity<Teigha.DatabaseServices.Polyline>("123_Debug_Axis_PL_Points");

                pl.Color = Color.FromColor(System.Drawing.Color.Purple);
                DrawData drawData = new DrawData(debugPl, pl, drawManager.DrawDiagnosticsData);

                // Sections the draw manager excludes add nothing, so the joined polyline covers
                // only the selected ones.
                foreach (var section in axis.Sections)
                {
                    if (drawManager.IsSectionDrawn(section))
                    {
                        section.Create(db, drawData, axis.IndexManager);
                    }
                }

                if (pl != null)
                {
                    var list = new System.Collections.Generic.List<PolylineVertex<Point2d>>();

                    foreach (var entry in drawData.FinalEntites)
                    {
                        var pair = entry.Item2.GetVertices();

                        // Consecutive pieces share an end point, so the last vertex gathered so
                        // far is dropped before the next piece is appended. Pieces [p0,p1] and
                        // [p1,p2] join as [p0,p1,p2], with p1 taken from the second piece.
                        if (list.Count > 0)
                        {
                            list.RemoveAt(list.Count - 1);
                        }

                        list.AddRange(pair);
                        entry.Item2.Erase();
                    }

                    pl.AddPoints(list);
                }

                double expLen = axis.Length;
                // An empty polyline reports −1 as its length, so the message shows a difference
                // even when nothing was drawn.
                double realLen = pl.NumberOfVertices > 0 ? pl.Length : -1.0;
                double diff = Math.Abs(expLen - realLen);

                string msg = $"Axis ({axis.AxisName}) is drawn. Loaded lenght: {expLen:0.0000}, generated length: {realLen:0.0000} (difference: {diff:0.0000})";
                Debug.WriteLine(msg);
                doc.Editor.WriteMessage(msg + "\n");

                // A start width of 0.2 on the first vertex marks where the axis begins.
                if (pl.NumberOfVertices > 0)
                    pl?.SetStartWidthAt(0, 0.2);

                var drawnAxis = new DrawnAxis()
                {
                    LayerId = axisLayer,
                    PolylineId = pl.Id,
                };

                return drawnAxis;
            }
        }
    }
}
