/*
 * Interactive command that creates a horizontally offset copy of a 3D polyline, with an optional
 * vertical shift. The user picks the polyline, the distance, the Z delta and a side point. The
 * side point's position relative to the curve sets the sign of the offset. The offset itself is
 * computed on a temporary 2D polyline with the CAD offset routine, and each vertex's original Z is
 * then put back. When the routine fails, vertices that lie very close together are thinned with
 * growing tolerances and the attempt is repeated.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Acap = Bricscad.ApplicationServices.Application;

namespace CadPlugin.Offset3d
{
    internal class Offset3dPolyline
    {

        /// <summary>
        /// Remembered across calls and offered as defaults at the next prompt. They are updated
        /// only after both numbers have been entered.
        /// </summary>
        private static double lastOffset = 0.1;
        private static double lastOffsetZ = 0;

        /// <summary>
        /// Carries the user's choices from Apply to PerformOffset3d.
        /// </summary>
        private class Options
        {
            public Document Doc { get; set; }
            public ObjectId Poly3dId { get; set; }
            public double Offset{ get; set; }
            public double OffsetZ{ get; set; }
            public Side Side { get; set; }
        }

        private enum Side
        {
            Left = 0,
            Right = 1,
        }


        public static void Apply(Document doc)
        {
            var o = new Options
            {
                Doc = doc
            };

            var peo = new PromptEntityOptions("Wähle 3D-Polylinie: ");
            peo.SetRejectMessage("Objekt ist keine 3D-Polylinie!");
            peo.AddAllowedClass(typeof(Polyline3d), true);
            var per = doc.Editor.GetEntity(peo);

            if(per.Status != PromptStatus.OK)
            {
                return;
            }

            o.Poly3dId = per.ObjectId;

            var pdo = new PromptDoubleOptions("Abstand: ")
            {
                DefaultValue = lastOffset
            };
            var pdr = doc.Editor.GetDouble(pdo);
            if(pdr.Status != PromptStatus.OK)
            {
                return;
            }
            // The sign is discarded here, because the side point alone decides the direction of
            // the offset.
            o.Offset = Math.Abs(pdr.Value);


            var pdoZ = new PromptDoubleOptions("Delta-Z: ")
            {
                DefaultValue = lastOffsetZ
            };
            var pdrZ = doc.Editor.GetDouble(pdoZ);
            if (pdrZ.Status != PromptStatus.OK)
            {
                return;
            }
            o.OffsetZ = pdrZ.Value;
            lastOffset = o.Offset;
            lastOffsetZ = o.OffsetZ;

            var side = GetSide(doc, o);
            if(side == null)
            {
                return;
            }
            o.Side = side.Value;

            try
            {
                // Errors from the offset are printed to the command line. PerformOffset3d has
                // already shown them in a message box and does not commit in that case.
                PerformOffset3d(o);
            }
            catch (Exception ex)
            {
                doc.Editor.WriteMessage(ex.Message);
            }


        }

        private static Side? GetSide(Document doc, Options o)
        {
            var ppo = new PromptPointOptions("Wähle Seite:");
            var ppr = doc.Editor.GetPoint(ppo);
            doc.Editor.WriteMessage("\n");
            if (ppr.Status != PromptStatus.OK)
                return null;
            var cliPoint = ppr.Value;

            using (var tr = doc.StartTransaction()) // auto commit
            {
                var polyline = tr.GetObjectWrite<Polyline3d>(o.Poly3dId);

                // The curve direction is sampled between two parameters 0.01 apart. Near the end
                // the sample is moved back, so param + 0.01 never passes EndParam.
                var pt1 = polyline.GetClosestPointTo(cliPoint, false);
                var param = polyline.GetParameterAtPoint(pt1);
                if(param + 0.01 > polyline.EndParam)
                {
                    param -= 0.01;
                }
                var pt11 = polyline.GetPointAtParameter(param);
                var pt12 = polyline.GetPointAtParameter(param + 0.01);

                var v1 = pt11.GetVectorTo(pt12).GetWithZ(0).GetNormal();
                var v2 = pt11.GetVectorTo(cliPoint).GetWithZ(0).GetNormal();
                // A positive Z means the click lies counterclockwise from the direction of travel,
                // which is the left side. Example: direction (1,0,0) and a click toward (0,1,0)
                // give a cross product Z of 1, so the result is Left.
                var v3 = v1.CrossProduct(v2);

                if(v3.Z > 0)
                {
                    return Side.Left;
                }
                else
                {
                    return Side.Right;
                }
            }
        }


        // The WPF message box stays in a method of its own, so the offset runs where WPF is absent (Mono).
        private static void ShowMessage(string text) => MessageBox.Show(text);

        // Offsett einer korrekten polylinie
        private static void PerformOffset3d(Options opt)
        {
			// Nothing is saved unless Commit below is reached, so a failed offset leaves the
			// drawing unchanged apart from the temporary polyline.
			using (var tw = opt.Doc.StartTransaction())
			{
				var polyline = tw.GetObjectWrite<Polyline3d>(opt.Poly3dId);

				// Offset tangent poly3d is more complicated, we need to use 2d polyline
				var pl = tw.CreateEntity<Polyline>();

				var sourcePts = polyline
				.GetPoints(tw)
				.ToList();
				// A second copy is kept, so the vertex count before thinning can be compared with
				// the result.
				var source = sourcePts.ToList();
                try
                {
                    // Left gives a negative distance and Right a positive one when passed to
                    // GetOffsetCurves through CreateOffset.
                    double s = opt.Side == Side.Left ? -1 : 1;
                    var targetPts = CreateOffset(sourcePts, pl, s * opt.Offset);



                    // Z deltas within 0.00001 of zero count as no vertical shift.
                    if (Math.Abs(opt.OffsetZ) > 0.00001)
                    {
                        targetPts = targetPts.Select(x => x.Add(new Vector3d(0, 0, opt.OffsetZ))).ToList(); ;
                    }


                    var plOffset = tw.CreateEntity<Polyline3d>();
                    plOffset.AddPoints(targetPts.ToArray());


                    opt.Doc.Editor.WriteMessage("Erfolgreich! ");
                    // CreateOffset may drop vertices while retrying. The difference is reported,
                    // for example "Vertices wurden entfernt: 2." when 12 source points give 10
                    // offset points.
                    if (source.Count != targetPts.Count)
                    {
                        opt.Doc.Editor.WriteMessage($"Vertices wurden entfernt: " +
                            $"{source.Count - targetPts.Count}.");
                    }
                    opt.Doc.Editor.WriteMessage("\n");
                    tw.Commit();

				}
                catch (Exception ex)
                {
                    ShowMessage("Erstellen der versetzten Polylinie nicht möglich! \n" + ex.Message);


					throw;
				}
                finally
				{
					// The temporary 2D polyline is erased whether the offset succeeds or fails.
					pl.Erase();
				}
			}
        }


        /// <summary>
        /// Tries GetOffsetCurves on the 2D polyline pl and accepts only a single Polyline result
        /// with the same vertex count as the current point list. After each failure, points closer
        /// than the current tolerance are removed, pl is refilled with them, and the tolerance
        /// grows tenfold from 0.00001. The loop stops once the tolerance passes 0.01, or after five
        /// attempts at most. On failure it throws NotSupportedException with the last error code.
        /// </summary>
        private static List<Point3d> CreateOffset(List<Point3d> source, Polyline pl, double offset)
        {
            List<Point3d> target = null;

            double limitDistance = 0.00001;
            double maxDistance = 0.01;
            double currentDistance = limitDistance;

            var pts = source.ToList();

            string errorMessage = "";
            for (int i = 0; i < 5; ++i)
            {
                string currErrorMessage = "";
                bool ok = true;


                try
                {
                    if (pts.Count < 2)
                    {
                        throw new NotSupportedException("Error 04-" + pts.Count.ToString());
                    }

                    var res = pl.GetOffsetCurves(offset);
                    if (res.Count != 1)
                    {
                        ok = false;
                        currErrorMessage = "Error: 01-" + res.Count.ToString();
                    }
                    else
                    {
                        var inRes = res[0] as Polyline;
                        if (inRes == null)
                        {
                            ok = false;
                            currErrorMessage = "Error: 02";
                        }
                        else
                        {
                            var tTarget = inRes.GetPoints()
                                .ToList();
                            // Equal counts let each offset vertex be paired by index with the
                            // source vertex, so its original Z is restored.
                            if (tTarget.Count == pts.Count)
                            {
                                target = tTarget
                                    .Select((x, index) =>
                                    {

                                        return new Point3d(x.X, x.Y, pts[index].Z);
                                    })
                                    .ToList();
                            }
                            else
                            {
                                ok = false;
                                currErrorMessage = "Error: 03-" + tTarget.Count.ToString() + "-" + pts.Count.ToString();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ok = false;
                    currErrorMessage = ex.Message;
                }

				if (ok)
                {
                    break;
                }

                pts = RemoveClosePoints(pts, currentDistance);

                // Each retry offsets the thinned, flattened points, so pl has to be refilled
                // before the next attempt.
                pl.ReplacePoints(pts
                    .Select(x => x.To2d())
                    .ToList());

                currentDistance = currentDistance * 10;
                if (currentDistance > maxDistance)
                {
                    errorMessage = currErrorMessage;
                    break;
                }

            }

            if (target == null)
            {
                throw new NotSupportedException("Unable to create offset curve."
                    + errorMessage);
            }

            return target;

        }


        // премахва точки местени на по-малко от limitDistance
        private static List<Point3d> RemoveClosePoints(List<Point3d> pts, double limitDistance)
        {
            var res = new List<Point3d>();

            // Compares each point with its predecessor in the input, not with the last point kept.
            // A point that lies within limitDistance in plan of the point before it is skipped.
            // Example with limit 0.00001: A(0,0), B(0.000001,0), C(1,0). A to B is short, so B is
            // skipped. B to C is long, so B and C are added. The result is B, C.
            for (int i = 1; i < pts.Count; ++i)
            {
                var p1 = pts[i - 1];
                var p2 = pts[i];
                var v2d = p1.To2d().GetVectorTo(p2.To2d());
                if (v2d.Length < limitDistance)
                {
                    // пропускаме втория вериех
                    continue;
                }
                // The start of the first long enough segment is added only once. If every segment
                // is short, the result is empty, and the next offset attempt fails with error 04.
                if (res.Count == 0)
                {
                    res.Add(p1);
                }
                res.Add(p2);
            }

            return res;
        }

    }
}
