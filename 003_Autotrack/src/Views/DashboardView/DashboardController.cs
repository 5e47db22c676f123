/*
 * Builds a ComplexVehicle from a ComplexBuilder at a position the user picks in the drawing,
 * registers its drawers with the DrawManager, and opens a DashboardWindow whose events it then
 * handles. CreateWindow must run first, because it sets Vehicle, builder, window, model and the
 * OutlineCalculator that every handler reads. From the dashboard the user can edit trace points in
 * a modal dialog, reset the vehicle to a stored state, place marks, pick a path offset or start a
 * drive. Window_Drive picks a runner for the selected mode, shows a modeless DriveWindow while the
 * runner works, and then switches back to the dashboard.
 */
using Autotrack.Helpers;
using Autotrack.Models;
using Autotrack.Models.Drawing;
using Autotrack.Models.Drawing.VehicleDrawers;
using Autotrack.Models.Drawing.NonVehicleDrawers;
using Autotrack.Models.OutlineCalculations;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Models.VehicleBuilders.Builders.TrailerBuilders;
using Autotrack.Models.VehicleModels;
using Autotrack.Models.VehicleModels.States;
using Autotrack.Models.Vehicles;
using Autotrack.Runners;
using Autotrack.Views;
using Autotrack.Views.DashboardView.Models;
using Autotrack.Views.DriveView;
using Autotrack.Views.DriveView.Models;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using Teigha.Geometry;
using static Autotrack.Models.AxlePositionSource;
using Surface = Bricscad.ApplicationServices.Application;

namespace Autotrack.Views.DashboardView
{
    public class DashboardController
    {
        #region User Interface

        /// <summary>
        /// Windows drive window and dashboard window (also a change of state)
        /// escape windows message
        /// </summary>
        private const int VK_ESCAPE = 0x1B;
        /// <summary>
        /// Win32 key-down message code, posted with VK_ESCAPE to the CAD main window when the drive
        /// window closes.
        /// </summary>
        private const uint WM_KEYDOWN = 0x0100;
        private const uint WM_KEYUP = 0x0101;
        /// <summary>
        /// PostMessage from user32 queues the message on the target window's thread and returns
        /// without waiting for it to be handled.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, int wParam, int lParam);

        /// <summary>
        /// Set together with model at the end of CreateWindow; the event handlers below read both,
        /// so they cannot run before it.
        /// </summary>
        private DashboardWindow window;
        private DashboardModel model;
        
        #endregion

        //created in the controller when the form is ok and the drive is prepared, modeled by dashboard window model
        public ComplexVehicle Vehicle { get; private set; }

        #region SIM
        /// <summary>
        /// DrawManager injected by DI container
        /// </summary>
        private DrawManager drawManager;

        /// <summary>
        /// May be null (see the constructor); it is passed unchanged to position selection,
        /// previews, runners and state recalculation.
        /// </summary>
        private Document doc;
        private ComplexBuilderFactory factory;
        private ComplexBuilder builder;
        /// <summary>
        /// Replaced on each successful CreateWindow call and passed to every runner and state
        /// recalculation.
        /// </summary>
        private OutlineCalculator outlineCalculator;
        /// <summary>
        /// Defines the path outlines per circle on tractor, steer distance for the animation in calculations
        /// </summary>
        public OutlineCalculator OutlineCalculator
        {
            get { return outlineCalculator; }
        }

        #endregion

        #region Methods

        /// <param name="doc">Be aware this can be null</param>
        public DashboardController(Document doc)
        {
            this.doc = doc;
            // Resolved from the plugin container at construction; all drawing in this class goes
            // through this instance.
            drawManager = myPlugin.DI.Get<DrawManager>();
            factory = myPlugin.DI.Get<ComplexBuilderFactory>();
            // Layers are set up here, before CreateWindow draws anything, and this call is made
            // even when doc is null.
            myPlugin.DI.Get<GlobalSettings>().Layers.InitializeLayers(doc);
        }

        public DashboardWindow CreateWindow(ComplexBuilder builder)
        {
            OutlineCalculator calculator;
            this.builder = builder;
            // Asks for one position per vehicle part, meaning the tractor plus each trailer
            // builder; on a null result nothing is built and the caller gets null.
            var offset = ComplexVehiclePositionSelection.GetPosition(doc, builder.TrailerBuilders.Count + 1);
            if (offset == null) return null;

            //Makes sure the trailer builders are turned correctly while the CAD axis is correct
            for (int i = 0; i < builder.TrailerBuilders.Count; i++)
            {
                var trailer = builder.TrailerBuilders[i];
                if (trailer is TrailerBuilder) //convertible trailers break
                { 
                    // For each plain TrailerBuilder at index i, the direction stored at i + 1 is
                    // appended to the end of the list. For example, with two TrailerBuilders the
                    // directions at index 1 and then index 2 are appended, in that order.
                    offset.Directions.Add(offset.Directions[i + 1]);
                }
            }

            // The start point and each direction are converted from CAD types to the graphics
            // types that the factory takes; the whole direction list, including appended entries,
            // goes in as one array.
            Vehicle = factory.CreateInstance(builder, CADGraphicsConverter.FromCADPoint(offset.Start), offset.Directions.Select(x => CADGraphicsConverter.FromCADVector(x)).ToArray());

            if (myPlugin.DI.Get<GlobalSettings>().DrawAckermannLines)
            {
                // The single element only fixes the anonymous type so that a typed List can be
                // built; Clear removes it before the real entries are added.
                var axles = new[] { new { Position = AxlePosition.FrontCenter, Color = System.Drawing.Color.Red } }.ToList();
                axles.Clear();
                axles.Add(new { Position = AxlePosition.FrontLeftWheelCenter, Color = System.Drawing.Color.Green });
                axles.Add(new { Position = AxlePosition.FrontRightWheelCenter, Color = System.Drawing.Color.Red });
                axles.Add(new { Position = AxlePosition.RearLeftWheelCenter, Color = System.Drawing.Color.Red });
                axles.Add(new { Position = AxlePosition.RearRightWheelCenter, Color = System.Drawing.Color.Blue });

                var list = new List<NonVehicleDrawer>();

                // Iterating the ComplexVehicle yields its parts; ConnectionTrailer parts get no
                // Ackermann lines.
                foreach (var v in Vehicle)
                { 
                    if(v is ConnectionTrailer) continue;
                    foreach (var a in axles)
                    {
                        // Each part gets four pivot lines, one per wheel center: front left green,
                        // front right and rear left red, rear right blue.
                        var p = new AxlePositionSource(v, a.Position);
                        var lineD = new PivotLineDrawer(v, p, Teigha.Colors.Color.FromColor(a.Color));
                        list.Add(lineD);
                    }

                    // A fifth, orange line runs from a point offset by the part's
                    // AckermannWheelbase along the negative Y axis.
                    IPositionSource rearChamfer = new CustomPositionSource(Teigha.Geometry.Vector2d.YAxis * -v.Dimensions.AckermannWheelbase);
                    var rearChamferD = new PivotLineDrawer(v, rearChamfer, Teigha.Colors.Color.FromColor(System.Drawing.Color.Orange));
                    list.Add(rearChamferD);
                }

                drawManager.AddDrawers(Vehicle, list);
            }

            // The vehicle is drawn before the outline drawer is registered, so this first Draw
            // does not include the outline drawer.
            drawManager.Draw(Vehicle, DrawParts.All);
            // The calculator is built on the whole vehicle, but its outline is drawn only for
            // FrontVehicle.
            calculator = new OutlineCalculator(Vehicle);
            var outlineDrawer = new OutlineDrawer(Vehicle.FrontVehicle, calculator);
            // Starting speed is 1 m/s; Window_Drive sets it again for each drive.
            Vehicle.Speed = new Speed(1, SpeedUnit.MS);
            drawManager.AddDrawers(Vehicle, new[] { outlineDrawer });
            var model = new DashboardModel(Vehicle);
            var window = new DashboardWindow(model);

            // These fields are assigned only after everything is built, so an early null return
            // above leaves the previous window, model and calculator in place.
            this.window = window;
            this.model = model;
            this.outlineCalculator = calculator;

            window.Drive += Window_Drive;
            window.ResetToState += () => 
            {
                var indexToState = model.StatesRunner.CurrentStateIndex;
                // A negative index falls back to the first state, and an index at or past Count,
                // including an empty StateManager, leaves the vehicle untouched. For example, with
                // 5 states, index -1 resets to state 0 and index 5 does nothing.
                if (indexToState < 0) indexToState = 0;
                if (indexToState >= Vehicle.StateManager.Count) return;
                var vState = Vehicle.StateManager[indexToState];
                // Uses the calculator captured in this CreateWindow call, then refreshes the state
                // list so the runner shows the result.
                new RecalculateFromStatesRunner().RecalculateToState(doc, Vehicle, vState, calculator);
                model.StatesRunner.RefreshStates();
            };
            window.OpenTracePoints += selectTracePoints;
            window.RunnerChanged += Window_RunnerChanged;
            window.Mark += Window_Mark;
            window.SelectPathOffset += Window_SelectPathOffset;

            return window;
        }

        private void Window_SelectPathOffset()
        {
            // The picker starts from the current offset, and the result is stored back on the
            // model, where the Path runner reads it when a drive starts.
            var offset = PathTrackingPositionSelectorController.GetOffset(Vehicle, model.TrackOffset);
            model.TrackOffset = offset;
        }

        private void Window_Mark()
        {
            // The builder, vehicle and factory are all passed, so the mark can be made from the
            // vehicle's current position.
            drawManager.Mark(builder, Vehicle, factory);
        }

        private void Window_RunnerChanged(SupportedRunners obj)
        {
            model.SelectedRunner = obj;
        }

        private void selectTracePoints()
        {
            // The dialog edits a TracePointModel that wraps the current points; after each change
            // model.TracePoints is replaced with a fresh copy of the list.
            TracePositionsManager manager = new TracePositionsManager();

            var traceModel = new TracePointModels.TracePointModel(model.TracePoints);

            manager.PreviewPoint += () => 
            {
                var selected = traceModel.Selected;
                // Picks a new point for the selected entry; if the pick gives null, the old point
                // and its drawer stay as they are.
                var p = new ComplexVehiclePreview(doc).GetTracePoint(builder, selected);
                if (p != null)
                {
                    //remove old
                    drawManager.RemoveDrawers(model.Vehicle, new[] { selected.Drawer });
                    //replace point
                    p.Name = selected.Name;
                    // Remove followed by Add moves the replaced point to the end of the list, with
                    // the old name copied over.
                    traceModel.TracePoints.Remove(selected);
                    traceModel.TracePoints.Add(p);
                    model.TracePoints = traceModel.TracePoints.ToList();
                    //add new drawer
                    IPositionSource pos = new CustomPositionSource(CADGraphicsConverter.ToCADVector(p.Position));
                    // The new tracer keeps the selected point's color and follows the vehicle part
                    // at VehicleIndex.
                    PathTracer tracer = new PathTracer(model.Vehicle[p.VehicleIndex], pos, p.Color);
                    p.Drawer = tracer;
                    drawManager.AddDrawers(model.Vehicle, new[] { tracer });
                }
            };
            manager.AddPoint += () => 
            {
                var p = new ComplexVehiclePreview(doc).GetTracePoint(builder);
                if (p == null) return;
                traceModel.TracePoints.Add(p);
                model.TracePoints = traceModel.TracePoints.ToList();

                IPositionSource pos = new CustomPositionSource(CADGraphicsConverter.ToCADVector(p.Position));
                // A new point starts with a null color, unlike a replaced point, which keeps its
                // own.
                PathTracer tracer = new PathTracer(model.Vehicle[p.VehicleIndex], pos, null);
                p.Drawer = tracer;
                drawManager.AddDrawers(model.Vehicle, new[] { tracer });
            };
            manager.DeletePoint += () =>
            {
                var selected = traceModel.Selected;
                //remove selected
                traceModel.TracePoints.Remove(selected);
                model.TracePoints = traceModel.TracePoints.ToList();
                // The point is removed from the list first, then its drawer is deleted from the
                // DrawManager.
                drawManager.DeleteDrawers(model.Vehicle, new[] { selected.Drawer });
            };

            manager.DataContext = traceModel;

            // ShowDialog blocks until the trace dialog closes, and the dashboard stays hidden
            // until then.
            window.Hide();
            manager.ShowDialog();
            window.Show();
        }

        private async void Window_Drive()
        {
            // Jumps to the latest state so the drive continues from where the vehicle last
            // stopped.
            model.StatesRunner.MoveToEnd();
            IRunner runner = null;

            //the vehicle does not support going through reverse,
            //so front wheels always need to be in same direction from the inception
            model.Vehicle.Speed = new Speed(1d, SpeedUnit.MS);

            // Stays null for Manual; only the Path and Mouse modes create a tracker.
            Autotrack.Models.PathTracking.PathTrackerBase tracker = null;

            switch (model.SelectedRunner)
            {
                case SupportedRunners.Path:
                    // The path tracker follows the offset chosen through SelectPathOffset.
                    tracker = new Autotrack.Models.PathTracking.FrontAxlePathTracker(model.Vehicle, model.TrackOffset, null);
                    runner = new PathRunner(doc, model.Vehicle, outlineCalculator, tracker);
                    break;
                case SupportedRunners.Manual:
                    runner = new ManualRunner(doc, model.Vehicle, outlineCalculator);
                    // Manual drive starts stationary, replacing the 1 m/s set above; the user
                    // raises speed from the drive window.
                    model.Vehicle.Speed = new Speed(0, SpeedUnit.MS);
                    break;
                case SupportedRunners.Mouse:
                    Autotrack.Models.PathTracking.INextPathPoint nextPoint = null;
                    // The mouse tracker is created with a null next-point source.
                    tracker = new Autotrack.Models.PathTracking.MiddlePathTracker(model.Vehicle, nextPoint);
                    var follower = new MouseFollower(doc, builder, model.Vehicle, outlineCalculator, tracker);
                    runner = new MouseFollowRunner(doc, follower);
                    break;
            }

            var driveModel = new Views.DriveView.DriveModel(model.Vehicle, runner);
            var drive = new Views.DriveView.DriveWindow();
            // Initialize sets the DataContext and loads the XAML, so it comes before the window is
            // shown.
            drive.Initialize(driveModel);
            drive.MakeMark += Window_Mark;
            drive.Closed += async (_, __) =>
            {
                // Sends Escape to the CAD main window, then runs Stop on a pool thread so the UI
                // thread is not blocked while the runner finishes.
                PostMessage(Bricscad.ApplicationServices.Application.MainWindow.Handle, WM_KEYDOWN, VK_ESCAPE, 0);

                //Let the runner finish the jog
                await Task.Run(() => runner.Stop());
            };

            if (myPlugin.DI.Get<GlobalSettings>().DIAGNOSE_ON)
            {
                // Manual mode has no tracker, so diagnostics only show a warning; the other modes
                // hand their tracker to the debug view.
                if (model.SelectedRunner == SupportedRunners.Manual)
                {
                    string msg = "Diagnostics not supported for manual drive!";
                    MessageBox.Show(msg,"",MessageBoxButton.OK,MessageBoxImage.Warning);
                }
                else
                {
                    debugging.VehicleMovementResult_Debug.Current.UpdateTracker(tracker);
                }
            }

            //Although the simulation Vehicle is not necassarily the one used in DrawManager, the impact of drawing 2x is negligeable
            window.Hide();
            // The drive window is modeless, so CAD input keeps working while runner.Start is
            // awaited.
            Surface.ShowModelessWindow(drive);
            await runner.Start();
            // Stop runs once Start completes; closing the drive window below raises Closed, which
            // posts Escape and calls Stop again.
            runner.Stop();

            // The state list is refreshed and moved to its newest entry before the dashboard is
            // shown again.
            model.StatesRunner.RefreshStates();
            model.StatesRunner.MoveToEnd();
            Surface.ShowModelessWindow(window);
            drive.Hide();
            drive.Close();
        }

        private void Window_SliderHistoryChanged(int obj)
        {
            restoreState(obj);
        }

        /// <summary>
        /// Revert to the state at the given index, by default the last one
        /// </summary>
        private void restoreState(int index = -1)
        {
            // If no states exist, nothing happens. An index of -1 means the last state, so with 4
            // states it resolves to 3.
            if (model.Vehicle.StateManager.Count == 0) return;
            if (index == -1) index = model.Vehicle.StateManager.Count - 1;
            var state = model.Vehicle.StateManager[index];
            model.Vehicle.SetState(state);
            drawManager.Draw(model.Vehicle, DrawParts.All);
            // The index is only written when it differs, which avoids a redundant change on the
            // model.
            if (model.CurrentHistoryIndex != index)
                model.CurrentHistoryIndex = index;
        }

        #endregion
    }
}
