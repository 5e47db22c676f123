/*
 * A modeless debug window for stepping through recorded outline calculations, drawing each step on
 * a temporary layer. OutlineSliderModel holds the recorded iterations and the current selection:
 * MainIndex picks an iteration, and SubIterationIndex picks one of its layout steps, where -1
 * means the iteration's finished layout. The controller sets the model as the window's DataContext
 * and redraws on every property change. Each redraw erases what was drawn before and then draws
 * the current selection. Closing the window erases the drawn entities and deletes the temporary
 * layer.
 */
using Autotrack.Helpers;
using Autotrack.Models.PathTracking;
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using CadPlugin.Common.CAD;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Autotrack.debugging
{
    internal class OutlineSliderModel : Notify
    {
        private int mainIteration;
        private int subIteration;
        private SingleIteration selected;
        private bool drawFinalOutline;
        private bool drawIteration;

        public List<SingleIteration> Iterations { get; set; }
        public SingleIteration SelectedIteration
        {
            get => selected;
            set
            {
                selected = value;
                OnPropertyChanged();
                // A sub-step index beyond the new iteration's steps is reset to -1 (the finished
                // layout). With a null selection the count is 0, so any index of 0 or more is
                // reset.
                if (subIteration >= (selected?.LayoutIterations.Count() ?? 0))
                    SubIterationIndex = -1;
                OnPropertyChanged(nameof(SubIterationsCount));
            }
        }

        /// <summary>
        /// This is the highest valid sub-step index. Five steps give 4, an empty list gives -1, and
        /// a null selection gives 0.
        /// </summary>
        public int SubIterationsCount => (selected?.LayoutIterations.Count - 1) ?? 0;

        public bool DrawFinalOutline
        {
            get => drawFinalOutline;
            set
            {
                drawFinalOutline = value;
                OnPropertyChanged();
            }
        }

        public int MainIndex
        {
            get => mainIteration;
            set
            {
                mainIteration = value;
                OnPropertyChanged();
                // An out-of-range index clears the selection instead of throwing, so the next
                // redraw only erases.
                if (value < 0 || value >= Iterations.Count)
                    SelectedIteration = null;
                else
                    SelectedIteration = Iterations[value];
            }
        }

        public int SubIterationIndex
        {
            get => subIteration;
            set
            {
                subIteration = value;
                OnPropertyChanged();
            }
        }
    }


    internal class OutlineSliderController
    {
        OutlineSliderModel model;

        private Bricscad.ApplicationServices.Document doc => Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

        public const string TempLayer = "123auto_layer_debug";

        /// <summary>
        /// Ids of everything drawn for the current selection; every redraw and the window close
        /// erase them.
        /// </summary>
        List<ObjectId> drawnEntities { get; } = new List<ObjectId>();
        public OutlineSliderController(VehicleMovementResult_Debug result)
        {
            // The layer must exist before Redraw creates entities on it. PDMODE 2 shows the
            // DBPoint markers (split, collision and tracker points) as plus signs.
            doc.Database.AddLayerIfDoesntExist(TempLayer);
            SystemVariables.SetSystemVariable("PDMODE", 2);
            model = new OutlineSliderModel
            {
                Iterations = result.Iterations
            };
        }

        public System.Windows.Window StartShow()
        {
            var w = new OutlineSliderWindow();
            w.DataContext = model;
            // Every bound change to the model, such as a slider move, triggers a full redraw.
            model.PropertyChanged += Model_PropertyChanged;
            w.Closed += W_Closed;
            // The window is modeless and the drawing stays usable, which is why Redraw and
            // W_Closed lock the document themselves.
            Bricscad.ApplicationServices.Application.ShowModelessWindow(Bricscad.ApplicationServices.Application.MainWindow.Handle, w);
            return w;
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Redraw();
        }

        private void W_Closed(object sender, EventArgs e)
        {
            using (doc.LockDocument())
            {
                using (var tr = doc.StartTransaction())
                {
                    foreach (var oid in drawnEntities)
                        tr.GetObjectWrite<Entity>(oid, false).Erase();

                    // Clearing the list stops a later redraw from erasing the same ids again.
                    drawnEntities.Clear();
                    tr.Commit();
                }
                doc.Database.DeleteLayers(TempLayer);
            }
        }

        /// <summary>
        /// Creates a polyline on the debug layer through the given points, black unless a color is
        /// passed. The caller must record its id so that it gets erased later.
        /// </summary>
        private Polyline DrawPolyline(TransactionWrapper tw, IEnumerable<Point2d> points, System.Drawing.Color? color = default)
        {
            var p = tw.CreateEntity<Polyline>(TempLayer);
            p.AddPoints(points);
            p.Color = Teigha.Colors.Color.FromColor(color ?? System.Drawing.Color.Black);
            return p;
        }

        private void Redraw()
        {
            using (doc.LockDocument())
            {
                using (var tr = doc.StartTransaction())
                {
                    foreach (var oid in drawnEntities)
                        tr.GetObjectWrite<Entity>(oid, false).Erase();

                    drawnEntities.Clear();
                    tr.Commit();
                }
                // Erasing runs in its own committed transaction first, so clearing the selection
                // still removes the previous drawing.
                if (model.SelectedIteration == null) return;
                using (var tr = doc.StartTransaction())
                {
                    // Index -1 shows the finished layout, with the left side in red and the right
                    // side in blue. If the layout reported an error, its points are drawn thick
                    // and red, with a point at the split position instead.
                    if (model.SubIterationIndex == -1)
                    {
                        if (model.SelectedIteration.LayoutError == null && model.SelectedIteration.LayoutCreated?.LeftPoints?.Any() == true)
                        {
                            var points = model.SelectedIteration.LayoutCreated.LeftPoints;
                            var lp = DrawPolyline(tr, points, System.Drawing.Color.Red);
                            points = model.SelectedIteration.LayoutCreated.RightPoints;
                            var rp = DrawPolyline(tr, points, System.Drawing.Color.Blue);
                            drawnEntities.AddRange(new ObjectId[] { lp.Id, rp.Id });

                        }
                        else if (model.SelectedIteration.LayoutError != null)
                        {
                            var err = model.SelectedIteration.LayoutError;
                            var itp = DrawPolyline(tr, err.Points, System.Drawing.Color.Red);
                            var collision = tr.CreateEntity<DBPoint>(TempLayer);
                            collision.Position = err.SplitPoint.GetAs3d();
                            itp.LineWeight = LineWeight.LineWeight035;
                            drawnEntities.AddRange(new ObjectId[] { itp.Id, collision.Id });
                        }
                    }
                    else
                    {
                        // A specific sub-step shows its current points in thick blue, its step
                        // points in green, and its split point.
                        var iterations = model.SelectedIteration.LayoutIterations[model.SubIterationIndex];
                        var lp = DrawPolyline(tr, iterations.CurrentPoints, System.Drawing.Color.Blue);
                        lp.LineWeight = LineWeight.LineWeight035;
                        var ip = DrawPolyline(tr, iterations.Points, System.Drawing.Color.Green);
                        var split = tr.CreateEntity<DBPoint>(TempLayer);
                        split.Position = iterations.SplitPoint.GetAs3d();
                        drawnEntities.AddRange(new ObjectId[] { lp.Id, ip.Id, split.Id });
                    }

                    // The tracker state is drawn as a point at the referent position plus a line
                    // to it from the current position.
                    if (model.SelectedIteration?.Track != null)
                    {
                        TrackerArguments args = model.SelectedIteration.Track;
                        var current = tr.CreateEntity<DBPoint>(TempLayer);
                        current.Position = args.ReferentPosition.To3d();

                        var line = tr.CreateEntity<Line>(TempLayer);
                        line.StartPoint = args.CurrentPosition.To3d();
                        line.EndPoint = args.ReferentPosition.To3d();
                        drawnEntities.AddRange(new ObjectId[] { current.Id, line.Id });
                    }
                    // The final outline is drawn only when the checkbox-style flag is set and it
                    // has left points. The right side is AliceBlue and the left side BlueViolet.
                    if (model.DrawFinalOutline && (model.SelectedIteration.CreateOutline?.LeftPoints?.Any() ?? false))
                    {
                        var p = DrawPolyline(tr, model.SelectedIteration.CreateOutline.RightPoints, System.Drawing.Color.AliceBlue);
                        p.LineWeight = LineWeight.LineWeight035;
                        var lp = DrawPolyline(tr, model.SelectedIteration.CreateOutline.LeftPoints, System.Drawing.Color.BlueViolet);
                        lp.LineWeight = LineWeight.LineWeight035;
                        drawnEntities.Add(lp.Id);
                        drawnEntities.Add(p.Id);
                    }

                    tr.Commit();
                }
            }
        }
    }
}
