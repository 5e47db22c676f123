/*
 * Drives a vehicle along polylines that the user picks one after another. Each pass of Start
 * prompts for a polyline and reads its vertices. When the vehicle is off the start, it puts the
 * vehicle's front point first, then gives a StepCalculator to the tracker. A long-running task
 * then steps the vehicle, recalculates the outline and queues drawing until the tracker reports
 * the end or Stop cancels. Each path's StepCalculator is disposed after its task ends and before
 * the next prompt. Pacing comes from a TimeManager that follows the front vehicle's speed.
 */
using Autotrack.Models;
using Autotrack.Models.Drawing;
using Autotrack.Models.OutlineCalculations;
using Autotrack.Models.PathTracking;
using Autotrack.Models.PathTracking.NextPathPoints;
using Autotrack.Models.VehicleModels;
using Autotrack.Runners.ManualRunners;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Common;
using System.Diagnostics;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Autotrack.Runners
{
    public class PathRunner :  RunnerBase,IDisposable
    {
        private DrawManager drawManager { get; }
        private GlobalSettings settings { get; }
        private PathTrackerBase tracker { get; }
        private OutlineCalculator calculator { get; }
        private TimeManager timing;

        private Stopwatch sw = new Stopwatch();

        public PathRunner(Document document, ComplexVehicle vehicle, OutlineCalculator calculator, PathTrackerBase tracker) : base(document, vehicle, true)
        {
            this.calculator = calculator;
            this.tracker = tracker;

            drawManager = myPlugin.DI.Get<DrawManager>();
            settings = myPlugin.DI.Get<GlobalSettings>();

            timing = new TimeManager();
            timing.RefreshSpeed(vehicle.FrontVehicle.Speed);
            // Keeps the step timing in line with speed changes made while the runner is active.
            vehicle.FrontVehicle.SpeedChanged += () => timing.RefreshSpeed(vehicle.FrontVehicle.Speed);
        }


        public override async Task Start()
        {
            // A fresh source on each Start. Stop or Dispose cancels it, which ends both the prompt
            // loop and the movement task.
            cancelSource = new CancellationTokenSource();
            var tk = cancelSource.Token;
            
            while (true)
            {
                if (tk.IsCancellationRequested)
                    break;

                string msg = "Wähle Polylinie als Pfad:";
                
                var opts = new PromptEntityOptions(msg);
                opts.SetRejectMessage("Please select a polyline:");
                opts.AddAllowedClass(typeof(Polyline), true);
                opts.AllowNone = true;
                var result = document.Editor.GetEntity(opts);
                // An Esc or an empty reply (AllowNone) ends the loop without moving.
                if (result.Status != PromptStatus.OK)
                    break;

                List<PolylineVertex<Point2d>> points;
                // The vertices are copied into a list with ToList while the read transaction is
                // open.
                using (var tw = document.StartTransaction(true))
                {
                    var polyline = tw.GetObjectRead<Polyline>(result.ObjectId);
                    points = polyline.GetVertices().ToList();
                }

                var pt = vehicle.FrontVehicle.Position.FrontPoint.ToCADPoint();
                // The vehicle front point is inserted as the first vertex only when it lies 0.01 or
                // more away from the polyline start.
                if (pt.GetVectorTo(points[0].Point).Length >= 0.01)
                    points.Insert(0,new PolylineVertex<Point2d>(pt));

                // A new Polyline built in memory from the vertex list carries the path for the
                // StepCalculator.
                var pl = new Polyline();
                pl.AddPoints(points);
                INextPathPoint next = new StepCalculator(vehicle.FrontVehicle, pl);

                tracker.UpdateNextPath(next);

                var t = Task.Factory.StartNew((_) =>
                {
                    int i = 0;
                    while (true)
                    {
                        // Only normal mode times the step. This runner paces with its own
                        // TimeManager rather than SpeedData.Timing.
                        if(!SpeedData.FastCalculation)
                            sw.Restart();

                        if (!tracker.PrepareMove())
                            break;

                        vehicle.Move(settings.CurrentMaxStep);

                        calculator.Calculate();
                        drawManager.AddToQueue1(vehicle);

                        if (!SpeedData.FastCalculation)
                        {
                            sw.Stop();

                            int endTime = (int)sw.ElapsedMilliseconds;
                            // Example: MoveRate 40 and 15 ms used gives a 25 ms sleep. With 10 ms
                            // or less left, no sleep is added, except while MoveRate is 1 or
                            // below, where it polls every 300 ms.
                            var difference = timing.MoveRate - endTime;
                            if (difference > 10)
                                Thread.Sleep(difference);
                            else
                            {
                                while (timing.MoveRate <= 1 && !SpeedData.FastCalculation)
                                {
                                    if (tk.IsCancellationRequested)
                                    {
                                        break;
                                    }
                                    Thread.Sleep(300);
                                }
                            }
                        }

                        if (tk.IsCancellationRequested)
                        {
                            break;
                        }

                        i++;
                        // In fast mode a full draw happens when i reaches 51, that is every 51
                        // steps. In normal mode every step draws.
                        if (!SpeedData.FastCalculation || i > 50)
                        {
                            i = 0;
                            drawManager.Draw(vehicle, DrawParts.All);
                        }

                    }
                    drawManager.Draw(vehicle, DrawParts.All);
                }, TaskCreationOptions.LongRunning, tk);

                // The continuation runs whether the task completed, faulted or was cancelled, so
                // each path's StepCalculator is disposed before the next prompt.
                await t.ContinueWith((t1) =>
                {
                    next.Dispose();
                });

            }
        }

        public override void Stop()
        {
            // Uses the source created by the latest Start, or the initial one from RunnerBase if
            // Start has not run.
            cancelSource.Cancel();
        }


        public override void Dispose()
        {
            cancelSource?.Cancel();
            sw = null;           
        }
    }
}
