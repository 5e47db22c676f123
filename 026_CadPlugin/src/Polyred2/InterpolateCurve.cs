/*
 * Replaces each selected spline with a 3D polyline whose vertices are sampled along the spline at
 * a fixed arc-length interval. The selection is limited to splines. The interval prompt defaults
 * to the static Interval, which is updated on each accepted answer and so carries over to the next
 * run. For each spline, points are taken at distances 0, interval, 2*interval and so on. The true
 * end point is appended when the last sample falls noticeably short of it. The spline is then
 * erased and the polyline created in the same transaction.
 */
using Teigha.DatabaseServices;
using Bricscad.EditorInput;
using Bricscad.ApplicationServices;
using System.Collections.Generic;
using Teigha.Geometry;

namespace CadPlugin.Polyred2
{
    internal class InterpolateCurve
    {
        public static void Run(Document doc)
        {
            // The OR group holds a single condition, so only SPLINE entities can be selected.
            var filter = new TypedValue[]
            {
                new TypedValue((int)DxfCode.Operator, "<OR"),
                    new TypedValue((int)DxfCode.Start, "SPLINE"),
                new TypedValue((int)DxfCode.Operator, "OR>"),
            };

            SelectionFilter selectionFilter = new SelectionFilter(filter);
            PromptSelectionResult psr = doc.Editor.GetSelection(selectionFilter);

            if (psr.Status != PromptStatus.OK) return;

            PromptDoubleOptions pdo = new PromptDoubleOptions("Select interval: ");
            pdo.DefaultValue = Interval;
            pdo.AllowArbitraryInput = false;
            pdo.AllowNone = true;
            // Rejecting zero and negative values keeps the sampling loop advancing; a zero step
            // would never exceed the length.
            pdo.AllowNegative = false;
            pdo.AllowZero = false;

            PromptDoubleResult pdr = doc.Editor.GetDouble(pdo);
            if (pdr.Status != PromptStatus.OK) return;

            Interval = pdr.Value;

            // ==== perform action ====
            double interval = Interval;

            using (TransactionWrapper tw = doc.StartTransaction())
            {
                foreach (var id in psr.Value.GetObjectIds())
                {
                    var spline = tw.GetObjectWrite<Spline>(id);
                    double startParam = spline.StartParam;
                    double endParam = spline.EndParam;
                    // The length is measured between the start and end parameters, so the sampling
                    // covers the whole spline.
                    double length = spline.GetDistanceAtParameter(endParam) - spline.GetDistanceAtParameter(startParam);

                    List<Point3d> points = new List<Point3d>();
                    double distance = 0;
                    while (true)
                    {
                        var pp = spline.GetPointAtDist(distance);
                        points.Add(pp);

                        distance += interval;
                        if (distance > length)
                        {
                            // The end point is added only if the last sample is more than 10% of
                            // the interval short of it. With interval 0.5 and length 1.2, samples
                            // fall at 0, 0.5 and 1.0, and the gap of 0.2 exceeds 0.05, so the end
                            // is added. With length 1.02, the gap of 0.02 is below 0.05, so it is
                            // skipped.
                            if (System.Math.Abs(length - (distance - interval)) > 0.1 * interval)
                            {
                                pp = spline.GetPointAtParameter(endParam);
                                points.Add(pp);
                            }
                            break;
                        }
                    }

                    // Erase needs the spline opened for write, which is why it was fetched with
                    // GetObjectWrite.
                    spline.Erase();
                    var pl = tw.CreateEntity<Polyline3d>();
                    pl.AddPoints(points.ToArray());
                }
                tw.Commit();
            }
        }

        /// <summary>
        /// Shared default for the interval prompt, overwritten by each accepted answer.
        /// </summary>
        public static double Interval = 0.1;
    }
}
