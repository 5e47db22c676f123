/*
 * Makes a vehicle follow the mouse. MoveTempToMousePosition drives a throwaway clone toward the
 * pointer and leaves it on screen as a preview. MoveSourceVehicleToPosition drives the real
 * vehicle toward a point in timed steps. A one-slot semaphore lets only one preview run at a time,
 * and PositionUpdated cancels the running preview through the shared token source so that a
 * waiting, newer position can start. The last completed preview is kept and deleted when a newer
 * one completes, or on Clear or Dispose. By default travel is limited to 3.5 vehicle lengths and
 * the clone is drawn with its outline.
 */
using Autotrack.Models;
using Autotrack.Models.Drawing;
using Autotrack.Models.Drawing.NonVehicleDrawers;
using Autotrack.Models.OutlineCalculations;
using Autotrack.Models.PathTracking;
using Autotrack.Models.PathTracking.NextPathPoints;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Models.VehicleModels;
using Autotrack.Models.VehicleModels.States;
using Autotrack.Runners.MouseFollowRunners;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Color = Teigha.Colors.Color;
using Task = System.Threading.Tasks.Task;

namespace Autotrack.Runners
{
    public class MouseFollower : IDisposable
    {
        /// <summary>
        /// The preview currently on screen. Only a preview that finished without being cancelled is
        /// stored here.
        /// </summary>
        private TemporaryVehicleData? last;
        private Bricscad.ApplicationServices.Document doc { get; init; }
        private CancellationTokenSource? source;
        public ComplexBuilder Builder { get; }
        public ComplexVehicle Vehicle { get; }
        private ComplexBuilderFactory factory { get; }
        private ThreadManager thread { get; }
        private GlobalSettings settings { get; }
        private OutlineCalculator calculator { get; }
        private PathTrackerBase tracker { get; }

        private DrawManager drawManager { get; }
        private ITemporaryMoveLimiter moveLimiter;
        private ITempVehicleDrawingPath tempDrawer;

        /// <summary>
        /// Initial and maximum count 1: a second MoveTempToMousePosition call blocks in Wait until
        /// the running one releases.
        /// </summary>
        private SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

        public bool IsDisposed { get; private set; }


        public MouseFollower(Bricscad.ApplicationServices.Document doc, ComplexBuilder builder, ComplexVehicle vehicle, OutlineCalculator calculator, PathTrackerBase tracker)
        {
            this.Builder = builder;
            this.Vehicle = vehicle;
            this.doc = doc;
            factory = myPlugin.DI.Get<ComplexBuilderFactory>();
            settings = myPlugin.DI.Get<GlobalSettings>();
            thread = myPlugin.DI.Get<ThreadManager>();
            drawManager = myPlugin.DI.Get<DrawManager>();

            this.calculator = calculator;
            this.tracker = tracker;

            moveLimiter = new LimitedTempMove(vehicle);
            tempDrawer = new TempVehicleWithOutline();
        }

        public void SetTempDrawingPath(ITempVehicleDrawingPath d) => tempDrawer = d;

        public void SetMoveLimiter(ITemporaryMoveLimiter limiter) => moveLimiter = limiter;

        public void PositionUpdated()
        {
            // The source is null between runs, so a call then does nothing.
            source?.Cancel();
        }

        public void MoveTempToMousePosition(Point2d pt)
        {
            if (semaphore.CurrentCount > 1 || semaphore.CurrentCount < 0)
                System.Diagnostics.Debug.WriteLine($"Too many tasks are blocked {semaphore.CurrentCount}");

            semaphore.Wait();
            // The source is created only after the semaphore is taken, so PositionUpdated cancels
            // just the run that holds it.
            source = new CancellationTokenSource();
            var token = source.Token;

            tempDrawer.PrepareMove();
            ToMousePosition(pt, token);
            source = null;
            semaphore.Release();
        }

        public async Task MoveSourceVehicleToPosition(Point2d pt, RunnerSpeedData speedData, CancellationToken tk)
        {
            // Aims the shared tracker at a straight line from the vehicle's front point to the
            // target.
            var next = new PointCalculator().SetPoints(Vehicle.First().Position.FrontPoint.ToCADPoint(), pt);
            tracker.UpdateNextPath(next);
            // Counter for full redraws in fast mode. It starts at -20, so after 20 steps it hits 0
            // and jumps to 151. The 21st step then draws and resets it to 40, which gives a redraw
            // every 111 steps after that. In normal mode every step draws.
            int i = -20;

            int most = 40;
            int rarely = 150;
            moveLimiter.StartMove();
            thread.RunOnUiThread(() => Application.UpdateScreen());
            double step = settings.CurrentMaxStep;
            while (true)
            {
                speedData.Prepare();

                if (!tracker.PrepareMove())
                    break;
                Vehicle.Move(step);
                calculator.Calculate();
                drawManager.AddToQueue1(Vehicle);
                if (!moveLimiter.PerformStep(step))
                    break;


                if (!speedData.FastCalculation)
                {
                    speedData.Sw.Stop();
                    int endTime = (int)speedData.Sw.ElapsedMilliseconds;
                    // Prepare restarted the stopwatch at the top of the step, so this is the time
                    // the step took. Example: MoveRate 50 and 12 ms used gives a 38 ms delay. With
                    // 10 ms or less left, no delay is added, except when MoveRate is 1 or below.
                    var difference = speedData.Timing.MoveRate - endTime;
                    if (difference > 10)
                        await Task.Delay(difference);
                    else
                    {
                        // Holds the loop, polling every 300 ms, while MoveRate stays at 1 or
                        // below. The hold ends when fast mode is switched on, MoveRate rises or
                        // the token is cancelled.
                        while (speedData.Timing.MoveRate <= 1 && !speedData.FastCalculation)
                        {
                            if (tk.IsCancellationRequested)
                            {
                                break;
                            }
                            await Task.Delay(300);
                        }
                    }
                }

                if (tk.IsCancellationRequested)
                {
                    break;
                }

                i++;
                if (!speedData.FastCalculation || i > rarely)
                {
                    i = most;
                    drawManager.Draw(Vehicle, DrawParts.All);
                    thread.RunOnUiThread(() => Application.UpdateScreen());
                }
                else if (i == 0)
                    i = rarely + 1;

            }
            // Draws the final position however the loop ended.
            drawManager.Draw(Vehicle, DrawParts.All);
        }

        private void ToMousePosition(Point2d pt, CancellationToken token)
        {
            // The clone keeps no history, so the preview leaves no states in the vehicle's record.
            var v = factory.CreateClone(Vehicle, Builder);
            v.KeepHistory = false;
            var path = new MiddlePathTracker(v, new PointCalculator().SetPoints(
            CADGraphicsConverter.ToCADPoint(v.First().Position.FrontPoint), pt));
            // The calculator exists only when the drawing strategy wants an outline. Without it
            // the loop skips outline work and no outline polylines are created at the end.
            OutlineCalculator? calculator = tempDrawer.DrawOutline ? new OutlineCalculator(v) : null;

            var drawer = tempDrawer.DrawOutline ? new OutlineDrawer(v.First(), calculator!) : null;
            if (drawer != null)
                factory.AddDrawers(v, v.First(), drawer);

            var newData = new TemporaryVehicleData(this.doc)
            {
                Vehicle = v,
                Path = path,
                Outline = calculator
            };

            // The limiter and the drawing strategy both add up this same low-precision step, so
            // their distances match the clone's travel.
            double precise = settings.PrecisionStep(MovePrecision.LowPrecision);
            moveLimiter.StartMove();
            while (true)
            {
                // The token is checked between each phase, so a newer mouse position stops this
                // run after at most one phase.
                if (token.IsCancellationRequested)
                    break;

                if (!path.PrepareMove())
                    break;

                if (token.IsCancellationRequested)
                    break;
                v.Move(precise);

                if (token.IsCancellationRequested)
                    break;
                calculator?.Calculate();

                if (!moveLimiter.PerformStep(precise))
                    break;

                tempDrawer.PerformStep(precise, v);
            }

            // The previous preview is removed even if this run was cancelled, so at most one
            // preview stays on screen.
            if (last != null)
            {
                factory.DeleteComplexVehicle(last.Vehicle);
                last.Dispose(thread);
                last = null;
            }

            // A cancelled run discards its own clone, and last stays null.
            if (token.IsCancellationRequested)
            {
                factory.DeleteComplexVehicle(v);
                newData.Dispose(thread);
                return;
            }

            last = newData;
            drawManager.Draw(v, DrawParts.All);

            if (token.IsCancellationRequested)
                return;

            if (calculator == null)
                return;

            void action()
            {
                // Runs later on the UI thread. If a newer preview or Clear has replaced last in
                // the meantime, no outline is created for this stale one.
                if (last != newData)
                    return;
                using (var tw = doc.StartTransaction())
                {
                    // Two orange polylines trace the left and right sides of the computed outline.
                    // Their ids are stored on newData.
                    var left = tw.CreateEntity<Polyline>();
                    left.Color = Color.FromColor(System.Drawing.Color.Orange);
                    left.LineWeight = LineWeight.LineWeight035;
                    left.AddPoints(calculator.GetAllPoints(Side.Left));

                    var right = tw.CreateEntity<Polyline>();
                    right.Color = Color.FromColor(System.Drawing.Color.Orange);
                    right.LineWeight = LineWeight.LineWeight035;
                    right.AddPoints(calculator.GetAllPoints(Side.Right));

                    newData.Left = left.Id;
                    newData.Right = right.Id;
                    tw.Commit();
                }
            }
            thread.RunOnUiThread(action);
        }

        public void Clear()
        {
            // Deletes the preview clone and its data, leaving no preview on screen.
            if (last != null)
            {
                var factory = myPlugin.DI.Get<ComplexBuilderFactory>();
                factory.DeleteComplexVehicle(last.Vehicle);
                last.Dispose(thread);
                last = null;
            }
        }


        public void Dispose()
        {
            // Marks the follower disposed and removes the preview still on screen.
            IsDisposed = true;
            if (last != null)
            {
                var factory = myPlugin.DI.Get<ComplexBuilderFactory>();
                factory.DeleteComplexVehicle(last.Vehicle);
                last.Dispose(thread);
            }
        }
    }
}
