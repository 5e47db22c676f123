/*
 * Replays a vehicle's stored states from the first up to a chosen one, recalculating the outline
 * for each, then drops the states after where replay stopped. It resets the vehicle and the
 * calculator to the first state and deletes non-vehicle drawings. Replay runs on a background task
 * while a modal ProgressWindow blocks the caller. The window's stop event cancels the replay, and
 * the task closes the window through the UI thread.
 */
using Autotrack.Models;
using Autotrack.Models.Drawing;
using Autotrack.Models.OutlineCalculations;
using Autotrack.Models.VehicleModels;
using Autotrack.Models.VehicleModels.States;
using Autotrack.Views;
using CadPlugin.Common;

namespace Autotrack.Runners
{
    public class RecalculateFromStatesRunner : Notify
    {
        public int LastState { get; private set; }

        public void RecalculateToState(Bricscad.ApplicationServices.Document doc,
            ComplexVehicle vehicle, 
            ComplexVehicleState finalState,
            OutlineCalculator calculator)
        {
 
            var states = vehicle.StateManager;

            vehicle.SetState(states.First());
            calculator.Restart();

            var drawer = myPlugin.DI.Get<DrawManager>();

            var drawers = drawer.GetAllNonVehicleDrawers(vehicle);
            foreach (var item in drawers)
                item.Delete(doc);

            var finalIndex = states.GetIndexOf(finalState);
            var progress = new ProgressWindow(finalIndex + 1);
            var source = new CancellationTokenSource();

            var task = new Task<Task>(async () =>
            {
                int index = 0;
                for (; index <= finalIndex; index++)
                {
                    var state = states[index];
                    vehicle.SetState(state);
                    calculator.Calculate();
                    drawer.AddToQueue1(vehicle);
                    // Full draws happen at indices 0, 70, 140 and so on. Other states are only
                    // queued.
                    if (index % 70 == 0)
                        drawer.Draw(vehicle, DrawParts.All);
                    progress.AddStep(1);

                    if(source.IsCancellationRequested)
                    {
                        break;
                    }
                }
                // After a full run index is finalIndex + 1 and is clamped back. Example with
                // finalIndex 99: a full run deletes from 100 on, and a cancel at index 40 deletes
                // from 41 on.
                if (index > finalIndex)
                    index = finalIndex;
                vehicle.StateManager.DeleteFromIndex(index + 1);
                var m = myPlugin.DI.Get<ThreadManager>();
                await m.RunOnUiThreadAsync(() => progress.Close());

            }, source.Token);
            task.Start();
            progress.StopExecution += () => source.Cancel();
            progress.ShowDialog();
            // Runs after the dialog closes. Unwrap waits for the async body itself, not just for
            // its start.
            task.Unwrap().Wait();

            drawer.Draw(vehicle, DrawParts.All);
        }
    }
}
