/*
 * Draws a truck-and-trailer vehicle on a temporary layer so the user can either preview it and
 * keep it, or pick a trace point on one of its parts. StateData holds all temporary changes.
 * Prepare points every layer role in the global settings at the temporary layer, saves the layer
 * state and draws the vehicle zoomed into view. Disposing StateData undoes this: the vehicle's
 * objects are erased or moved to the original Mark layer, and the view and layers are restored.
 * GetTracePoint uses JigMouseTracker to follow the cursor, then getPoint maps the picked Y
 * coordinate to a vehicle part.
 */
using Autotrack.Models.Drawing;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Models.VehicleModels;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Common;
using CadPlugin.Common.CAD;
using Microsoft.Extensions.DependencyInjection;
using MyUtilities.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Vector = MyUtilities.Geometry;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using Teigha.Colors;

namespace Autotrack.Models
{
    using Point2d = Vector::Point2d;
    using Point3d = Teigha.Geometry.Point3d;
    using Vector3d = Teigha.Geometry.Vector3d;
    using Matrix3d = Teigha.Geometry.Matrix3d;

    public class ComplexVehiclePreview
    {
        /// <summary>
        /// Prepare sends all drawing to this layer, and restoreLayers deletes the layer again.
        /// </summary>
        public static readonly string TempLayerName = "TALNORIO_temp_preview_layer";

        private Document doc { get; }

        public ComplexVehiclePreview(Document doc)
        {
            this.doc = doc;
        }

        /// <summary>
        /// Returns null when the user cancels the drag or the part prompt, or when the point lies
        /// behind every vehicle part.
        /// </summary>
        public SingleTracePoint  GetTracePoint(ComplexBuilder builder, SingleTracePoint existingPoint = null)
        {
            var settings = myPlugin.DI.Get<GlobalSettings>();
            var hatch = settings.FillType;
            // Fill is switched off before Prepare draws the vehicle, and the old value is only put
            // back at the end, after StateData has been disposed.
            settings.FillType = VehicleFillType.None;

            SingleTracePoint r = null;
            // KeepVehicle is never called here, so disposal deletes the temporary vehicle and
            // restores the layers and the view.
            using (var data = new StateData(doc, builder))
            {
                data.Prepare();

                var vehicle = data.Vehicle;
                var drawer = myPlugin.DI.Get<DrawManager>();
                drawer.Draw(vehicle, DrawParts.All);

                // Every drawn entity except hatches is recoloured dark grey, which sets the
                // vehicle apart from the red reference line.
                using (var t = doc.StartTransaction(true))
                {
                    foreach (var vd in drawer.GetAllVehicleDrawers(vehicle))
                        foreach (var oid in vd.GetObjectIds())
                        {
                            var e = t.GetObjectWrite<Entity>(oid);
                            if (e is Hatch) continue;
                            e.Color = Color.FromColor(System.Drawing.Color.DarkGray);
                        }
                }

                // The red line showing an earlier trace point exists only while the user drags,
                // and is erased before the state is disposed.
                var oids = existingPoint == null ? new ObjectId[0] : drawExistingPoint(doc, builder, data.Vehicle, existingPoint);
                // The rubber band starts at the origin, and the point handed to getPoint is the
                // jig's LastPosition.
                JigMouseTracker jig = new JigMouseTracker(new Point3d());
                var result = doc.Editor.Drag(jig);
                if (result.Status == PromptStatus.OK)
                    r = getPoint(doc.Editor, data.Vehicle, builder, jig.LastPosition);

                deleteObjects(doc, oids);
            }
            settings.FillType = hatch;
            return r;
        }

        public void Preview(ComplexBuilder builder)
        {
            using (var data = new StateData(doc, builder))
            {
                data.Prepare(true);
                var options = new PromptStringOptions("ENTER (Zeichne Fahrzeug und beende Dialog) oder ESC für Schließen");
                var result = doc.Editor.GetString(options);
                if (result.Status == PromptStatus.OK)
                    data.KeepVehicle();
            }
        }

        private void deleteObjects(Document doc, IEnumerable<ObjectId> oids)
        {
            doc.Erase(oids.ToArray());
        }

        /// <summary>
        /// Finds which part owns the earlier point: index 0 is the truck, and i+1 is trailer i; a
        /// later matching trailer overrides an earlier match. Returns an empty list when no builder
        /// matches.
        /// </summary>
        private IEnumerable<ObjectId> drawExistingPoint(Document doc, ComplexBuilder builder, ComplexVehicle vehicle, SingleTracePoint existingPoint)
        {
            int index = builder.TruckBuilder.Equals(existingPoint.Builder) ? 0 : -1;
            for(int i = 0; i < builder.TrailerBuilders.Count; i++)
            {
                var trailer = builder.TrailerBuilders[i];
                if(trailer == existingPoint.Builder)
                    index = i + 1;
            }

            if (index == -1) return new List<ObjectId> { };

            // Assumes the vehicle's parts are ordered like the builders: truck first, then
            // trailers in list order.
            var v = vehicle[index];
            Point3d start = v.Position.FrontPoint.ToCADPoint().To3d();
            // The stored Position is a vector from the part's FrontPoint, the inverse of what
            // getPoint builds, so the line ends at the stored point.
            Point3d end = start.Add(existingPoint.Position.ToCADVector().To3d());
            var r = new List<ObjectId>();
            using (var t = doc.StartTransaction())
            {
                var line = t.CreateEntity<Line>();
                line.StartPoint = start;
                line.EndPoint = end;
                line.Color = Color.FromColor(System.Drawing.Color.Red);
                r.Add(line.Id);
                t.Commit();
            }
            return r;
        }

        /// <summary>
        /// Compares only Y values, as absolute numbers, walking the parts from front to back; the
        /// first part whose rear reach is not passed by pt is chosen.
        /// </summary>
        private SingleTracePoint getPoint(Editor ed, ComplexVehicle vehicle, ComplexBuilder builder, Point3d pt)
        {
            int index = -1;
            Vehicle vf = null;

            for (int i = 0; i < vehicle.Count; ++i)
            {
                var v = vehicle[i];
                double refiLength = 0.0;
                if (v.Dimensions.RearLength > 0.0)
                    refiLength = v.Dimensions.RearLength;
                if (v.Dimensions.RearAttachDistance < 0)
                    if (Math.Abs(v.Dimensions.RearAttachDistance) > refiLength)
                        refiLength = Math.Abs(v.Dimensions.RearAttachDistance);
                // The rear reach extends past RearPoint by the larger of a positive RearLength and
                // the size of a negative RearAttachDistance; e.g. RearPoint.Y -8, RearLength 1.5,
                // RearAttachDistance -2 gives -10.
                var rearpos = v.Position.RearPoint.Y - refiLength;
                // With a rear reach of -10, a point at Y -11 skips this part, while Y -9 selects
                // it.
                if (Math.Abs(rearpos) < Math.Abs(pt.Y)) continue;

                vf = v;
                index = i;
                // The loop always breaks at the first part that is not skipped, whether or not the
                // user is asked.
                if (i + 1 < vehicle.Count) // check second possibility
                {
                    Vehicle rear = vehicle[i + 1];
                    double refiLngth = 0.0;
                    if (rear.Dimensions.FrontLength > 0.0)
                        refiLngth = rear.Dimensions.FrontLength;
                    var frontPos = rear.Position.FrontPoint.Y +  refiLngth;
                    // The next part's front reach is its FrontPoint plus a positive FrontLength,
                    // e.g. -7 + 1 = -6; a point at -9 lies past it, so both parts are offered.
                    if (Math.Abs(frontPos) < Math.Abs(pt.Y))
                    {
                        var choices = new PromptKeywordOptions($"Verwende Fahrzeug-Teil {i + 1} or {i + 2}?");
                        choices.Keywords.Add($"{i + 1}");
                        choices.Keywords.Add($"{i + 2}");
                        choices.AllowArbitraryInput = false;
                        choices.AllowNone = false;
                        // Keywords are the one-based part numbers, and the front part is the
                        // default.
                        choices.Keywords.Default = choices.Keywords[0].DisplayName;
                        var usv = ed.GetKeywords(choices);
                        if (usv.Status != PromptStatus.OK) return null;
                        // The chosen keyword is parsed back to a zero-based index, e.g. "2" gives
                        // 1.
                        index = int.Parse(usv.StringResult) - 1;
                        vf = vehicle[index];
                        break;
                    }
                    break;
                }
                else break;


            }

            if (vf == null) return null;

            // The vehicle index maps back to a builder in the same way as in drawExistingPoint.
            BuilderBase b =  index == 0 ? builder.TruckBuilder : builder.TrailerBuilders[index - 1];
 
            // Position is taken relative to the chosen part's FrontPoint in MyUtilities
            // coordinates, so it stays valid wherever the part is drawn later.
            return new SingleTracePoint(doc)
            {
                Builder = b,
                Position = vf.Position.FrontPoint.GetVectorTo(pt.To2d().FromCADPoint()),
                VehicleIndex = index
            };
        }

        /// <summary>
        /// Used only inside a using block, so Dispose can roll back whatever Prepare changed.
        /// </summary>
        private class StateData : IDisposable
        {
            private ComplexBuilder builder;

            public string CurrentLayer { get; set; }
            public IEnumerable<LayerVisibilityData> Layers { get; set; }

            public DrawingViewState State { get; set; }

            public Document doc { get; }
            public ComplexVehicle Vehicle { get; set; }
            /// <summary>
            /// The caller's layer settings, replaced during the preview; Restore puts them back,
            /// and restoreView moves kept entities to their Mark layer.
            /// </summary>
            private LayerSettings layerSettings { get; set; }

            private ComplexBuilderFactory factory { get; }
            private GlobalSettings settings { get; }

            private Autotrack.Models.Drawing.DrawManager drawer;

            /// <summary>
            /// The flags make Dispose restore only after Prepare ran, and at most once.
            /// </summary>
            bool isPrepared = false;
            bool isRestored = false;
            bool notDeleteVehicle = false;
            
            public StateData(Document doc, ComplexBuilder builder)
            {
                settings = myPlugin.DI.Get<GlobalSettings>();
                factory = myPlugin.DI.Get<ComplexBuilderFactory>();
                drawer = myPlugin.DI.Get<Autotrack.Models.Drawing.DrawManager>();
                this.builder = builder;
                this.doc = doc;
            }

            public void Prepare(bool userSelectStartPosition = false)
            {
                // The Mark layer from the original settings is created here because restoreView
                // may move the kept vehicle onto it after the temporary layer is gone.
                CADLayerHelper.AddLayerIfDoesntExist(doc.Database, settings.Layers.Mark);
                layerSettings = settings.Layers;
                // The settings are swapped before prepareVehicle draws, so every part of the
                // vehicle lands on the temporary layer.
                settings.Layers = new LayerSettings()
                {
                    Vehicle = TempLayerName,
                    Mark = TempLayerName,
                    Outline = TempLayerName,
                    Trace = TempLayerName
                };
                
                prepareLayers();
                prepareVehicle(builder, userSelectStartPosition);
                isPrepared = true;
            }
            

            /// <summary>
            /// restoreView runs before restoreLayers, so the vehicle's objects are moved or erased
            /// before the temporary layer is deleted.
            /// </summary>
            public void Restore()
            {
                restoreView();
                restoreLayers();
                settings.Layers = layerSettings;
                isRestored = true;
            }


            /// <summary>
            /// The layer data and the current layer are read before the temporary layer is added,
            /// so the saved list holds only layers that existed before.
            /// </summary>
            private void prepareLayers()
            {
                var layers = CADLayerHelper.GetAllLayersData(doc);
                var currentLayer = CADLayerHelper.GetCurrentLayer(doc);

                CADLayerHelper.AddLayerIfDoesntExist(doc.Database, TempLayerName);
                CADLayerHelper.SetCurrentLayer(doc, TempLayerName);
                // Every saved layer is given the fixed visibility values (true, false) until
                // restoreLayers writes the saved data back.
                CADLayerHelper.SetLayersData(doc, layers.Select(x => new LayerVisibilityData(x.Name, true, false)).ToList() );
                CurrentLayer = currentLayer;
                Layers = layers;
            }

            /// <summary>
            /// The start point defaults to (0,0), and stays there if the user presses ENTER or
            /// cancels.
            /// </summary>
            private void prepareVehicle(ComplexBuilder builder, bool userSelectStartPoint)
            {
                Point2d start = new Point2d();
                if (userSelectStartPoint)
                {
                    var jprompt = new PromptPointOptions("Wähle Position (ENTER für (0,0)):");
                    jprompt.AllowNone = true;
                    var res = doc.Editor.GetPoint(jprompt);
                    if (res.Status == PromptStatus.OK)
                        start = res.Value.To2d().FromCADPoint();
                }

                var vehicle = factory.CreateInstance(builder, start);
                var drawer = myPlugin.DI.Get<Autotrack.Models.Drawing.DrawManager>();
                drawer.Draw(vehicle, DrawParts.All);
                
                // E.g. TotalLength 16 and FrontLength 1.5 give fl = -6.5, so the zoom centre is
                // 6.5 below the start, with a margin of 20.8.
                double margin = vehicle.TotalLength * 1.3;
                var dim = vehicle.First().Dimensions;
                double fl = -vehicle.TotalLength / 2 + dim.FrontLength;
                var state = doc.Editor.ZoomTo(new Vector::Point3d(start.X, start.Y + fl, 0.0),
                    10.0, margin );

                Vehicle = vehicle;
                State = state;
            }

            private void restoreLayers()
            {
                doc.SetLayersData(Layers);
                doc.SetCurrentLayer(CurrentLayer);
                CADLayerHelper.DeleteLayers(doc.Database, new[] { TempLayerName });
                doc.Editor.Regen();
            }

            public void KeepVehicle()
            {
                notDeleteVehicle = true;
            }

            /// <summary>
            /// A kept vehicle's objects move to the original Mark layer and their drawers are
            /// removed, so the objects remain as plain drawing; otherwise the factory deletes the
            /// whole vehicle.
            /// </summary>
            private void restoreView()
            {
                if(notDeleteVehicle)
                {
                    var drawer = myPlugin.DI.Get<Autotrack.Models.Drawing.DrawManager>();
                    var vehicle = this.Vehicle;
                    using (var t = doc.StartTransaction(true))
                    {
                        foreach (var oid in drawer.GetAllVehicleDrawers(vehicle).SelectMany(x => x.GetObjectIds()))
                        {
                            Entity e = t.GetObjectWrite<Entity>(oid);
                            e.Layer = layerSettings.Mark;
                        }
                    }

                    // Drawer zu diesem Fahrzeug entfernen
                    drawer.RemoveDrawers(Vehicle);
                }
                // alle Zeichnungsobjekte löschen
                else factory.DeleteComplexVehicle(this.Vehicle);

                // Returns to the view that ZoomTo saved in prepareVehicle.
                doc.Editor.SetView(State);
            }


            public void Dispose()
            {
                if (isPrepared && !isRestored) Restore();
            }

        }
    }



    /// <summary>
    /// Draws a rubber band from the start point to the cursor and records where the cursor was.
    /// </summary>
    public class JigMouseTracker : DrawJigBase
    {

        protected override void DrawEntities(Vector3d moveFromLastPoint, Matrix3d transformFromLastPoint, Teigha.GraphicsInterface.WorldGeometry draw)
        {
            // LastPosition lags one redraw behind, holding the cursor position from the previous
            // DrawEntities call.
            LastPosition = previous;
            previous = CurrentPosition;
            draw.WorldLine(startPosition, CurrentPosition);
        }

        public Point3d LastPosition { get; private set; }
       

        private Point3d previous { get; set; }

        public JigMouseTracker(Point3d start) : base(start)
        {
            LastPosition = start;
            previous = start;
        }
    }
}
