/*
 * Breaks a picked polyline, 2D polyline or 3D polyline at a picked point and replaces it with new
 * curves in model space. An open curve is split into the pieces returned by GetSplitCurves. A
 * closed curve is reopened at the point into a single curve, which can be shortened at its end to
 * leave a gap. The original is read once to learn whether it is closed, then opened for write,
 * replaced and erased in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Commands
{
    class BreakPolyline
    {
        public static void Break(Bricscad.ApplicationServices.Document doc)
        {
            PromptEntityOptions peo = new PromptEntityOptions("Wähle Polylinie/3D-Polylinie");
            peo.SetRejectMessage("Not a polyline");
            // The true argument accepts only these exact classes, not classes derived from them.
            peo.AddAllowedClass(typeof(Polyline), true);
            peo.AddAllowedClass(typeof(Polyline2d), true);
            peo.AddAllowedClass(typeof(Polyline3d), true);
            PromptEntityResult per = doc.Editor.GetEntity(peo);

            if (per.Status != PromptStatus.OK) return;

            var isClosed = false;
            using (var tr = doc.StartTransaction(true))
            {
                var curve = tr.GetObjectRead<Curve>(per.ObjectId, false);
                isClosed = curve.Closed;
            }
            var ppo = new PromptPointOptions("Punkt wählen zum Trennen");
            var ppr = doc.Editor.GetPoint(ppo);
            if (ppr.Status != PromptStatus.OK) { return; }
            var gap = new Gap();
            gap.Length = 0.1;
            // Only closed curves are asked for a gap; a gap of 0.0001 or less, or a cancelled or
            // otherwise non-OK prompt, leaves the reopened curve with no gap.
            if (isClosed)
            {
                gap.UseGap = true;
                var pdo = new PromptDoubleOptions("Enter gap:");
                pdo.DefaultValue = gap.Length;
                pdo.UseDefaultValue = true;
                var pdr = doc.Editor.GetDouble(pdo);
                if (pdr.Status == PromptStatus.OK) { gap.Length = pdr.Value; gap.UseGap = gap.Length > 0.0001; }
                else { gap.UseGap = false; }
            }
            var splitPoint = ppr.Value;

            using (var tw = doc.StartTransaction(false))
            {
                var curve = tw.GetObjectWrite<Curve>(per.ObjectId, false);
                // An exception thrown in Break leaves Erase and Commit unreached, so the original
                // curve is not erased.
                Break(tw, curve, splitPoint, gap);
                curve.Erase();
                tw.Commit();
            }
        }
        /// <summary>
        /// Gap is a value type, so Break receives its own copy.
        /// </summary>
        private struct Gap
        {
            public double Length { get; set; }
            public bool UseGap { get; set; }
        }
        static IEnumerable<Curve> Break(TransactionWrapper tw, Curve c, Point3d splitPoint, Gap gap)
        {
            try
            {
                // Any exception from GetDistAtPoint, such as for a point not on the curve, is
                // reported as an ArgumentException.
                c.GetDistAtPoint(splitPoint);
            }
            catch
            {
                throw new ArgumentException("Point not on polyline!");
            }

            Curve? newCurve;
            if (c.Closed)
            {
                // A break at the end point needs no split, so a copy of the whole curve is used.
                if (c.EndPoint == splitPoint)
                {
                    newCurve = c.Clone() as Curve;
                }
                else
                {
                    //split closed curve at given break point
                    var p3col = new Point3dCollection();
                    p3col.Add(splitPoint);
                    var dbObjcol = c.GetSplitCurves(p3col);
                    var newCurves = dbObjcol.Cast<Curve>().ToList();
                    newCurve = newCurves[0];
                    var tmp = newCurves.Skip(1).ToArray();
                    // Splitting a closed curve at one point can return more than one piece;
                    // joining the rest onto the first yields one curve, and the other pieces are
                    // disposed since they are never added to the database.
                    newCurve.JoinEntities(tmp);
                    //clean up rest
                    tmp.ToList().ForEach(x => x.Dispose());
                }

                if (gap.UseGap)
                {
                    var curveLength = newCurve.GetDistanceAtParameter(newCurve.EndParam);
                    if (gap.Length >= curveLength)
                    {
                        throw new System.NotSupportedException($"Gap ({gap.Length}) is too big for new Curve ({curveLength})!");
                    }

                    // The gap is cut from the end: for a curve 50 long and a gap of 0.1, the split
                    // is at 49.9 and only the piece before it is kept, while the intermediate
                    // curve and the tail are disposed.
                    var newEnd = newCurve.GetPointAtDist(curveLength - gap.Length);
                    var splitNewEnd = newCurve.GetSplitCurves(new Point3dCollection(new Point3d[] { newEnd }));
                    var newCurves = splitNewEnd.Cast<Curve>().ToList();
                    if (newCurves.Count != 2)
                    {
                        System.Diagnostics.Debug.Write($"Warning: Break created {newCurves.Count} curves, with gap {gap.Length}.");
                    }
                    newCurve.Dispose();
                    newCurve = newCurves[0];
                    newCurves.Skip(1).ToList().ForEach(x => x.Dispose());
                }

                tw.AppendNewToModelSpace(newCurve);
                return (new Curve[] { newCurve });
            }

            //split open curve into two polylines, at given break point
            var splitResult = c.GetSplitCurves(new Point3dCollection(new Point3d[] { splitPoint }));
            var createdCurves = splitResult.Cast<Curve>().ToList();
            createdCurves.ForEach(x => { tw.AppendNewToModelSpace(x); });
            return (createdCurves);
        }
    }
}
