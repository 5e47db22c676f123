/*
 * Lays out 3D cross-section polylines along a picked 2D polyline axis, using stations read from a
 * .066 or .66 file. The user picks the axis, then the file, then one or more levels from the
 * distinct level keys found in the file. For each chosen level, a transaction walks the stations
 * in ascending distance. Each station is placed on the axis by its distance and finds the tangent
 * there. It then draws one Polyline3d whose vertices sit perpendicular to the axis at the
 * section's offsets, with the section's Y values as elevations. A station is skipped if its point
 * cannot be computed or if it has no section for that level.
 */
using System.Collections.Generic;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Profilers;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using DoubleHelper = System.DoubleHelper;

namespace CadPlugin.Commands
{
    internal class AxOrtho66
    {
        public static void LoadStation3DPolylines(Document document)
        {
            Editor editor = document.Editor;
            Database database = document.Database;
            Polyline polylineAchse;

            PromptEntityOptions entityOptions = new PromptEntityOptions("Achslinie wählen:");
            PromptEntityResult entityResult = editor.GetEntity(entityOptions);
            if (entityResult.Status != PromptStatus.OK)
                return;
            // This transaction only checks that the pick is a Polyline and is never committed;
            // each level's transaction below opens the axis again instead of reusing this
            // reference.
            using (var tr = database.TransactionManager.StartTransaction())
            {
                var obj = tr.GetObject(entityResult.ObjectId, OpenMode.ForRead);
                if ((polylineAchse = obj as Polyline) == null)
                {
                    editor.WriteMessage("Objekt ist keine Polylinie!"); return;
                }
            }
            #region Ortho
            System.Windows.Forms.FileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.Filter = "066 Datei (.066,.66)|*.066;*.66";
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            { editor.WriteMessage("Datei nicht gewählt!"); return; }
            // An empty station list stops the command, since there would be no levels to offer.
            List<TStation> allStations = ImportExport066.LoadFileSimple(System.IO.File.ReadAllLines(dlg.FileName));
            if (allStations.Count == 0)
            {
                editor.WriteMessage("066 Datei Fehler"); return;
            }

            // The dictionary serves only as a set of level keys; the first point of a section
            // carries its level in X, truncated to int, so X values of 3.2 and 3.7 both give key
            // 3.
            Dictionary<int, bool> ebenen = new Dictionary<int, bool>();
            foreach (var station in allStations)
            {
                foreach (var pointSection in station.GetOtherPoints())
                {
                    int key = (int)pointSection[0].X;
                    if (!ebenen.ContainsKey(key)) ebenen.Add(key, true);
                }
            }
            int Level = 0;
            List<int> keyL = new List<int>();
            foreach (var key in ebenen.Keys) keyL.Add(key);
            if (keyL.Count == 0) { editor.WriteMessage("Keine Horizontal in Datei, Abbruch"); return; }

            // A null result means the level dialog was cancelled.
            List<int> levels = LevellineChoser.ChoseLevelline(keyL);
            if (levels == null)
            {
                editor.WriteMessage("Abbruch"); return;
            }
            // Sorting makes the stations within each level run in ascending distance along the
            // axis.
            allStations.Sort(StationsComparer);
            #endregion
            // Each chosen level gets its own transaction, and Level holds the key that sections
            // are matched against.
            foreach (var level in levels)
            {
                Level = level;
                using (var tr = document.Database.TransactionManager.StartTransaction())
                {
                    BlockTable bt = tr.GetObject(document.Database.BlockTableId, OpenMode.ForRead) as BlockTable;
                    BlockTableRecord ms = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                    var obj = tr.GetObject(entityResult.ObjectId, OpenMode.ForRead);
                    polylineAchse = obj as Polyline;

                    for (int i = 0; i < allStations.Count; i++)
                    {
                        double Station = allStations[i].Distance;
                        Point3d p3d;
                        // A station whose distance gives no point on the axis, for example one
                        // past its end, is skipped without a message.
                        try { p3d = polylineAchse.GetPointAtDist(Station); }
                        catch (System.Exception) { continue; }

                        List<MyUtilities.Geometry.Point2d> pointList = null;
                        // Only the first section whose truncated level key equals Level is used
                        // for this station.
                        foreach (var pl in allStations[i].GetOtherPoints())
                        {
                            if ((int)pl[0].X == Level)
                            {
                                pointList = pl; break;
                            }
                        }
                        if (pointList == null) continue;

                        // Tangente im Punkt
                        double para = polylineAchse.GetParameterAtDistance(Station);
                        Vector3d v3dT = new Vector3d(); // Tangente
                        // The integer part of the parameter is the segment index, so a parameter
                        // of 2.4 lies 40% into segment 2.
                        if (polylineAchse.GetSegmentType((int)para) == SegmentType.Arc)
                        {
                            double para1 = para;
                            double decim = para1 - (int)para1;
                            double stationDelta = 0.0;// nach vorne oder nach hinten suchen um einen linearen Abschnitt zu finden
                            if (decim > 0.5)
                                stationDelta = Station - 0.001;// nach links schauen 
                            else
                                stationDelta = Station + 0.001;// nach rechts schauen

                            // On an arc the tangent is the chord to a point 0.001 away, taken
                            // backward past mid-segment and forward before it, so the probe stays
                            // on the same segment; for example, a fraction of 0.7 looks backward.
                            Point3d end = polylineAchse.GetPointAtDist(stationDelta);
                            // After the swap the vector still points toward increasing distance,
                            // and p3d holds the probe point 0.001 before the station, which
                            // becomes the base for the offsets below.
                            if (decim > 0.5) // linksRum
                            {
                                Point3d temp = end;
                                end = p3d;
                                p3d = temp; // Vertausche, wenn Bogen nach links verläuft 
                            }
                            v3dT = new Vector3d(end.X - p3d.X, end.Y - p3d.Y, 0);
                        }
                        else
                        {
                            // On a straight segment the whole segment's direction serves as the
                            // tangent.
                            var line = polylineAchse.GetLineSegment2dAt((int)para);
                            v3dT = new Vector3d(line.EndPoint.X - line.StartPoint.X, line.EndPoint.Y - line.StartPoint.Y, 0);
                        }
                        double dx = v3dT.X;
                        double dy = v3dT.Y;
                        // For a tangent of (1,0), v3dRight is (0,1) and v3dLeft is (0,-1);
                        // positive offsets follow v3dLeft and negative ones follow v3dRight.
                        Vector3d v3dRight = new Vector3d(-dy, dx, 0); // 90° gegen den Uhrzeigersinn
                        Vector3d v3dLeft = new Vector3d(dy, -dx, 0);  // 90° im Uhrzeigersinn

                        // Erstelle eine Polyline3d
                        Polyline3d polyline3d = new Polyline3d();
                        // The polyline is added to model space while still empty, so a section
                        // with only its level point yields a polyline with no vertices.
                        polyline3d.SetDatabaseDefaults();
                        ms.AppendEntity(polyline3d);
                        tr.AddNewlyCreatedDBObject(polyline3d, true);

                        // Verarbeite die Punkte
                        for (int j = 1; j < pointList.Count; j++)
                        {
                            // The loop starts at j = 1 because point 0 carries the level key; each
                            // later point gives a signed horizontal offset in X and an elevation
                            // in Y.
                            double dist = pointList[j].X;
                            Vector3d toPoint = v3dLeft;
                            // The sign only chooses the side; for example, X = -2.5 places the
                            // vertex 2.5 units along v3dRight.
                            if (dist < 0)
                            {
                                toPoint = v3dRight;
                                dist *= -1;
                            }
                            // Scaling by 1/length and then by dist gives a vector exactly dist
                            // long, which is then moved onto the base point.
                            double Länge = 1.0 / toPoint.Length;
                            toPoint = toPoint.MultiplyBy(Länge * dist);
                            toPoint = toPoint.Add(p3d.GetAsVector());

                            PolylineVertex3d vertex = new PolylineVertex3d(new Point3d(toPoint.X, toPoint.Y, pointList[j].Y));
                            polyline3d.AppendVertex(vertex);
                        }
                    }
                    // Each level commits on its own, so levels already processed stay in the
                    // drawing if a later level fails.
                    tr.Commit();
                }
            }
        }
        /// <summary>
        /// Distances are compared in truncated thousandths, so 10.0004 and 10.0009 both become
        /// 10000 and compare equal.
        /// </summary>
        static int StationsComparer(TStation t1, TStation t2)
        {
            return (int)(t1.Distance * 1000) - (int)(t2.Distance * 1000); // vertauschen für absteiged
        }
    }
}
