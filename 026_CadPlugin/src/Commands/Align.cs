/*
 * Interactive command that rotates picked texts, multiline texts and block references so they run
 * parallel to a picked line or polyline segment, then optionally turns them further by a fixed
 * angle. Each pass of the outer loop collects one or more of these objects and ends the collection
 * when a curve is picked. The point where the curve was picked selects the segment to align to.
 * The alignment is committed in its own transaction before the extra-rotation prompt, so
 * cancelling that prompt keeps it. Cancelling any object prompt ends the command; otherwise it
 * starts over with a new selection.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Collections.Generic;
using Line = Teigha.DatabaseServices.Line;
using BlockReference = Teigha.DatabaseServices.BlockReference;

namespace CadPlugin.Commands
{
    class Align
    {
        public static void Invoke(Document document)
        {
            Editor ed = document.Editor;
            Database db = document.Database;
            ObjectId idText, idLine;

            // Each pass handles one selection set; the loop is only left through the returns on a
            // cancelled prompt.
            while (true)
            {
                List<ObjectId> ids = new List<ObjectId>();
                ids.Clear();
                PromptEntityResult resText = ed.GetEntity($"Wähle Text oder Block!");


                while (true)
                {
                    // Any status other than OK, such as Escape, leaves the command at once.
                    if (resText.Status == PromptStatus.OK)
                    {
                        using (Transaction tr = db.TransactionManager.StartTransaction())
                        {
                            idText = resText.ObjectId;
                            var txt = tr.GetObject(idText, OpenMode.ForRead);
                            // Only these three types provide the Rotation and anchor point read
                            // later; any other type leads to a new prompt with a different
                            // message.
                            if (txt is MText || txt is DBText || txt is BlockReference)
                            {
                                ids.Add(idText);
                                break;
                            }

                            resText = ed.GetEntity($"Gewähltes Objekt ist kein Text oder Block");
                        }
                    }
                    else return;
                }

                // Further text or block picks are added to ids until a Line, Polyline or
                // Polyline3d is picked; that curve ends the collection and becomes the reference.
                while (true)
                {
                    resText = ed.GetEntity($"Nächsten Text oder Linie wählen:");
                    if (resText.Status == PromptStatus.OK)
                    {
                        using (Transaction tr = db.TransactionManager.StartTransaction())
                        {
                            DBObject txt = tr.GetObject(resText.ObjectId, OpenMode.ForRead);
                            DBObject obj = tr.GetObject(resText.ObjectId, OpenMode.ForRead);
                            var line = obj as Line;

                            var polyline = obj as Polyline;
                            
                            var polyline3d = obj as Polyline3d;
                            
                            // Text and block types are tested before the curve types, so such a
                            // pick is collected and never taken as the reference.
                            if (txt is MText || txt is DBText || obj is BlockReference)
                            {
                                ids.Add(resText.ObjectId);
                            }
                            else if(line != null || polyline != null || polyline3d != null)
                            {
                                idLine = resText.ObjectId;
                                
                                break;
                            }
                            else
                            {
                                // The loop continues after this message, so the user simply picks
                                // again.
                                ed.WriteMessage($"Gewähltes Objekt ist kein Text oder Linie!");
                            }
                        }
                    }
                    else return;
                }

                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                    DBObject obj = tr.GetObject(idLine, OpenMode.ForRead);
                    var line = obj as Line;

                    double angle = 0;
                    // For a Line its own angle, in radians in the XY plane, is used directly.
                    if (line != null)
                    {
                        angle = line.Angle;
                    }
                    else
                    {
                        // For polylines the segment nearest the click is used; resText now holds
                        // the curve pick, so PickedPoint is where the user clicked on it.
                        var curve = obj as Curve;
                        if (curve != null)
                        {
                            double parameter = curve.GetParameterAtPoint(curve.GetClosestPointTo(resText.PickedPoint, false));
                            // The integer part of the parameter is taken as the segment start. A
                            // pick exactly at the end would put ip + 1 beyond EndParam, so ip
                            // steps back one: with EndParam 3, parameter 3.0 gives ip 3, then 2,
                            // so the segment from 2 to 3 is used, while 1.6 gives the segment from
                            // 1 to 2.
                            int ip = (int)parameter;
                            if (ip + 1 > curve.EndParam) ip--;
                            var p1 = curve.GetPointAtParameter(ip);
                            var p2 = curve.GetPointAtParameter(ip + 1);

                            // Z is dropped so a sloped 3D segment gives its plan angle, which
                            // matches the rotation about the Z axis below.
                            p1 = new Point3d(p1.X, p1.Y, 0);
                            p2 = new Point3d(p2.X, p2.Y, 0);

                            // A temporary Line that is never added to the database serves only to
                            // read the segment's Angle.
                            using (Line l = new Line(p1, p2))
                            {
                                angle = l.Angle;
                            }
                        }
                    }

                    foreach (ObjectId id in ids)
                    {
                        var obj2 = tr.GetObject(id, OpenMode.ForWrite);
                        var text = obj2 as MText;
                        var dbt = obj2 as DBText;
                        var br = obj2 as BlockReference;
                        Entity dn = null;

                        // cAngle is the object's current rotation and a_txt its insertion point,
                        // which is the pivot of the turn.
                        double cAngle = 0;
                        Point3d a_txt;
                        if (text != null)
                        {
                            cAngle = text.Rotation;
                            a_txt = text.Location;
                            dn = text;
                        }
                        else if (dbt != null)
                        {
                            cAngle = dbt.Rotation;
                            a_txt = dbt.Position;
                            dn = dbt;
                        }
                        else if(br != null)
                        {
                            cAngle = br.Rotation;
                            a_txt = br.Position;
                            dn = br;
                        }
                        else throw new NotImplementedException("Object can't be rotated. SHOULD NEVER GET HERE.");

                        // Turning by the difference about the Z axis through the object's own
                        // anchor keeps it in place and leaves its rotation equal to angle; e.g.
                        // text at 0.3 rad and a segment at 1.0 rad turn by 0.7 rad.
                        Matrix3d m = Matrix3d.Rotation(angle - cAngle, new Vector3d(0, 0, 1), a_txt);
                        dn.TransformBy(m);
                    }
                    // Committing here makes the alignment permanent whatever the next prompt
                    // returns.
                    tr.Commit();
                }

                //Rotieren?
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                    var obj = tr.GetObject(idLine, OpenMode.ForRead) as Line;
                    // AllowNone lets Enter return status None, which skips the extra turn and
                    // commits an unchanged transaction; Escape gives another status and returns
                    // without committing this second transaction.
                    PromptKeywordOptions szOption = new PromptKeywordOptions($"Eingabe von [45, 90, 180, 270] zur ° Drehung. ENTER für Weiter or ESCAPE for Cancel!");
                    szOption.Keywords.Add("45");
                    szOption.Keywords.Add("90");
                    szOption.Keywords.Add("180");
                    szOption.Keywords.Add("270");
                    szOption.AllowNone = true;
                    szOption.AllowArbitraryInput = false;

                    var friends = ed.GetKeywords(szOption);
                    if (friends.Status == PromptStatus.OK)
                    {
                        // Only the first character of the keyword is used: 4, 9, 1 and 2 stand for
                        // 45, 90, 180 and 270. An empty result maps to 'a', which matches none of
                        // them.
                        char c = (friends.StringResult.Length > 0) ? friends.StringResult[0] : 'a';
                        if (c is '4' or '9' or '1' or '2')
                        {
                            foreach (ObjectId id in ids)
                            {
                                var obj2 = tr.GetObject(id, OpenMode.ForWrite);
                                var text = obj2 as MText;
                                var dbt = obj2 as DBText;
                                var br = obj2 as BlockReference;
                                Entity dn = null;

                                Point3d a_txt;
                                if (text != null)
                                {
                                    a_txt = text.Location;
                                    dn = text;
                                }
                                else if (dbt != null)
                                {
                                    a_txt = dbt.Position;
                                    dn = dbt;
                                }
                                else if (br != null)
                                {
                                    a_txt = br.Position;
                                    dn = br;
                                }
                                else throw new NotImplementedException("Object can't be rotated. SHOULD NEVER GET HERE.");

                                // Pi, that is 180 degrees, is the default and covers '1'; '2'
                                // gives 3π/2 for 270 degrees.
                                double nAngle = Math.PI;
                                if (c is '4') nAngle = Math.PI / 4;
                                else if (c is '9') nAngle = Math.PI / 2;
                                else if (c is '2') nAngle = Math.PI + Math.PI / 2;

                                // This turn is added on top of the alignment, about the same
                                // anchor point, for each collected object.
                                Matrix3d m = Matrix3d.Rotation(nAngle, new Vector3d(0, 0, 1), a_txt);
                                dn.TransformBy(m);
                            }
                        }
                    }
                    else if (friends.Status != PromptStatus.None)
                    {
                        return;
                    }
                    tr.Commit();
                }
            }
        }
    }
}
