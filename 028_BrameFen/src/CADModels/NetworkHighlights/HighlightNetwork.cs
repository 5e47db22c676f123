/*
 * Highlights one sewage network by drawing temporary entities and zooming to them. Highlight loads
 * the network if needed, measures a bounding box over its main-path pipes and shafts, draws a
 * polyline through the shaft centres and a rectangle around the box, tags both with
 * NetworkEntityData, and zooms to the box enlarged by 20%. EraseCurrent removes whatever the last
 * call drew. Dispose restores the view kept from the first zoom, then erases.
 */
using Bricscad.EditorInput;
using CadPlugin.Common;
using MyUtilities.Geometry;
using BrameFen.CADModels.Layouts.Entities;
using BrameFen.Networks;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Bricscad.ApplicationServices;
using Point2d = Teigha.Geometry.Point2d;

namespace BrameFen.CADModels.NetworkHighlights
{
    public class HighlightNetwork : IDisposable
    {
        /// <summary>
        /// State returned by the first zoom of this instance; Dispose passes it to SetView.
        /// </summary>
        private DrawingViewState initialView;

        private DwgDataManager mgr { get; }
        private List<ObjectId> pipes { get; } = [];
        /// <summary>
        /// Ids of the entities drawn for the current highlight; EraseCurrent erases them and clears
        /// this list.
        /// </summary>
        private List<ObjectId> shafts { get; } = [];
        private ObjectId rectId = ObjectId.Null;
        private Color rectColor = Color.FromColor(System.Drawing.Color.Black);
        private Color pathColor = Color.FromColor(System.Drawing.Color.Red);

        public HighlightNetwork(DwgDataManager dMgr)
        {
            mgr = dMgr;
        }

        /// <summary>
        /// Runs a full Highlight, zoom included, then erases its entities, so only the changed view
        /// remains.
        /// </summary>
        public void ZoomExtents(int networkId)
        {
            Highlight(networkId);
            EraseCurrent();
        }

        public void Highlight(int networkId)
        {
            // Clearing first means each instance shows at most one highlighted network at a time.
            EraseCurrent();
            if (!mgr.HasNetworkBeenLoaded(networkId))
            {
                try
                {
                    mgr.LoadNetwork(networkId);
                }
                catch
                {
                    // A network that fails to load is skipped: nothing is drawn and the view does
                    // not change.
                    return;
                }
            }
            double xMax = 0, xMin = 0, yMax = 0, yMin = 0;
            // found seeds the bounds from the first element, so they don't stay pinned at 0 when
            // the network lies away from the origin.
            bool found = false;
            SewageNetwork current = mgr.GetNetwork(networkId);
            List<Point2d> coordinates = [];
            try
            {

                foreach (var pipe in current.GetMainPathPipes())
                {
                    if (!found)
                    {
                        found = true;
                        xMax = xMin = pipe.Start.X;
                        yMax = yMin = pipe.Start.Y;
                    }

                    // Each pipe adds both its start and end point to the X and Y bounds.
                    CheckMin(pipe.Start.X, pipe.End.X, ref xMin);
                    CheckMax(pipe.Start.X, pipe.End.X, ref xMax);
                    CheckMin(pipe.Start.Y, pipe.End.Y, ref yMin);
                    CheckMax(pipe.Start.Y, pipe.End.Y, ref yMax);
                }

                foreach (var shaft in current.GetMainPathShafts())
                {
                    if (!found)
                    {
                        found = true;
                        xMax = xMin = shaft.CenterSMP.X;
                        yMax = yMin = shaft.CenterSMP.Y;
                    }
                    // Shafts widen only the X bounds, by half the diameter: a centre at X 10 with
                    // diameter 2 spans 9 to 11.
                    CheckMin(shaft.CenterSMP.X - shaft.Diameter / 2, ref xMin);
                    CheckMax(shaft.CenterSMP.X + shaft.Diameter / 2, ref xMax);
                    coordinates.Add(shaft.CenterSMP.GetAs2d().ToCADPoint());
                }
            }
            catch { }
            NetworkEntityData dt = new(networkId, -1);
            EntityDataManager entMgr = SharedUtilities.GlobalDependencyInjection.GlobalDI.Get<EntityDataManager>();
            // A line needs at least two points, so a path with a single shaft gets no polyline.
            if (coordinates.Count > 1)
            {
                using (var tw = mgr.CurrentDocument.StartTransaction())
                {
                    var shaftPoly = tw.CreateEntity<Polyline>();
                    shaftPoly.Color = pathColor;
                    shaftPoly.LineWeight = Teigha.DatabaseServices.LineWeight.LineWeight040;
                    // Each vertex gets a start and end width of 0.1.
                    shaftPoly.AddPoints(coordinates.Select(x => new PolylineVertex<Point2d>(x, 0.1, 0.1)));
                    shafts.Add(shaftPoly.Id);
                    entMgr.SaveData(tw, shaftPoly, dt);
                    tw.Commit();
                }
            }
            // Skips the rectangle and the zoom when the box is at most 1 unit in both directions;
            // with no elements found, all bounds are 0 and nothing happens.
            if (Math.Abs(xMax - xMin) > 1 || Math.Abs(yMin - yMax) > 1)
            {
                double w = xMax - xMin;
                double h = yMax - yMin;
                using (var tw = mgr.CurrentDocument.StartTransaction())
                {
                    var rect = tw.CreateEntity<Polyline>();
                    rect.Closed = true;
                    rect.AddPoints(
                        new Point2d(xMin, yMin),
                        new Point2d(xMax, yMin),
                    new Point2d(xMax, yMax),
                    new Point2d(xMin, yMax)
                        );
                    rect.LineWeight = Teigha.DatabaseServices.LineWeight.LineWeight030;
                    rect.Color = rectColor;
                    rectId = rect.Id;
                    entMgr.SaveData(tw, rect, dt);
                    tw.Commit();
                }
                // The centre is computed from the enlarged sizes: for xMin 0 and xMax 100, w
                // becomes 120 and the view is centred at X 60.
                w *= 1.2;
                h *= 1.2;
                DrawingViewState curr = CADZoomHelper.ZoomTo(mgr.CurrentDocument.Editor, new MyUtilities.Geometry.Point3d(xMin + w / 2, yMin + h / 2, 0), w, h);
                    // Only the first zoom's state is kept, so Dispose goes back to it however many
                    // networks were highlighted.
                    if (initialView == null) initialView = curr;
            }
        }

        /// <summary>
        /// Erases every tracked entity in one transaction, then resets the lists and the rectangle
        /// id so the next call has nothing left to erase.
        /// </summary>
        public void EraseCurrent()
        {
            using (var tw = mgr.CurrentDocument.StartTransaction())
            {
                foreach (var pipe in pipes)
                    tw.GetObjectWrite<Entity>(pipe).Erase();
                foreach (var shaft in shafts)
                    tw.GetObjectWrite<Entity>(shaft).Erase();
                if (!rectId.IsNull)
                    tw.GetObjectWrite<Entity>(rectId).Erase();
                tw.Commit();
            }
            pipes.Clear();
            shafts.Clear();
            rectId = ObjectId.Null;
        }

        public void Dispose()
        {
            // The view is restored before the entities are erased.
            if (initialView != null)
                CADZoomHelper.SetView(mgr.CurrentDocument.Editor, initialView);
            EraseCurrent();
        }
        private static void CheckMin(double v, ref double currentMin)
        {
            if (v < currentMin)
                currentMin = v;
        }
        private static void CheckMax(double v, ref double currentMax)
        {
            if (v > currentMax) currentMax = v;
        }
        /// <summary>
        /// Takes the smaller of the two values first, so both ends of a pipe count: start 3 and end
        /// 7 give 3.
        /// </summary>
        private static void CheckMin(double v1, double v2, ref double currentMin)
        {
            double g = Math.Min(v1, v2);
            if (g < currentMin) currentMin = g;
        }
        /// <summary>
        /// Mirror of the two-value CheckMin: start 3 and end 7 give 7.
        /// </summary>
        private static void CheckMax(double v1, double v2, ref double currentMax)
        {
            double g = Math.Max(v1, v2);
            if (g > currentMax) currentMax = g;
        }

    }
}
