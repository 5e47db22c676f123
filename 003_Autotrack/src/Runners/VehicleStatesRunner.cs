/*
 * Plays back a vehicle's stored states for a view bound through property-change notifications.
 * Setting CurrentStateIndex clamps it to -1 through TotalStates - 1, then applies and draws that
 * state. Setting IsRunning to true starts a loop that moves the index about ten times a second by
 * an amount derived from RunSpeed. The loop carries fractional steps over and zeroes the speed at
 * either end. TotalStates is a cached count that only RefreshStates reads from the state manager.
 */
using Autotrack.Models.Drawing;
using Autotrack.Models.VehicleModels;
using Autotrack.Models.VehicleModels.States;
using CadPlugin.Common;

namespace Autotrack.Runners
{
    public class VehicleStatesRunner : Notify
    {
        private double runSpeed;
        private bool isRunning;
        private int totalStates;
        private int currentState;
        private Task? runner;
        private DrawManager drawer;

        public ComplexVehicle Vehicle { get; }

        public int CurrentStateIndex
        {
            get => currentState;
            set
            {
                currentState = value;
                // -1 means no state is shown; restoreState ignores it. With TotalStates 0 the
                // upper clamp also gives -1.
                if (currentState < -1)
                    currentState = -1;
                if (currentState > TotalStates - 1)
                    currentState = TotalStates - 1;
                restoreState(currentState);
                OnPropertyChanged(nameof(CurrentStateIndex));
            }
        }

        public int TotalStates => totalStates;

        public int LastStateIndex => TotalStates - 1;

        public bool IsRunning
        {
            get => isRunning;
            set
            {
                isRunning = value;
                if (isRunning)
                {
                    // Each time true is set, a new task starts. The loop ends once isRunning is
                    // false.
                    runner = new Task(TaskRunner);
                    runner.Start();
                }
                OnPropertyChanged(nameof(IsRunning));
            }
        }

        public double RunSpeed
        {
            get => runSpeed;
            set
            {
                runSpeed = value;
                parameters.UpdateRunSpeed(value);
                OnPropertyChanged(nameof(RunSpeed));
            }
        }

        private RunParameters parameters = new RunParameters();

        public VehicleStatesRunner(ComplexVehicle vehicle)
        {
            Vehicle = vehicle;
            currentState = -1;
            drawer = myPlugin.DI.Get<DrawManager>();
        }

        private async void TaskRunner()
        {
            parameters.UpdateRunSpeed(RunSpeed);
            double remaining = 0;
            // With 10 draws per second this is 1000 / 10 - 5 = 95 ms between iterations.
            int delayMS = 1000 / parameters.DrawsPerSecond - 5;
            while (isRunning)
            {
                int stepsToMove = parameters.StepsPerDraw;
                remaining += parameters.StepsPerDrawRemaining;
                // Example: RunSpeed 0.5 gives StepsPerDraw 0 and a remainder of 0.5, so the limit
                // becomes 1. The remainder runs 0.5, 1.0 (not above 1), then 1.5, which moves one
                // state and leaves 0.5. From then on one state moves every second iteration.
                int stepsLimit = parameters.StepsPerDraw;
                if (stepsLimit == 0)
                    stepsLimit = 1;
                if (remaining > 1)
                {
                    int steps = (int)Math.Abs(remaining / stepsLimit);
                    stepsToMove += steps;
                    remaining -= steps * stepsLimit;
                }
                if (stepsToMove > 0)
                    CurrentStateIndex += Math.Sign(runSpeed) * stepsToMove;
                // On reaching index 0 going back, or the last index going forward, RunSpeed is set
                // to 0. This also resets the parameters, so later iterations move nothing until
                // IsRunning turns false.
                if ((runSpeed < 0 && CurrentStateIndex <= 0) || (runSpeed > 0 && !(CurrentStateIndex < LastStateIndex)))
                {
                    RunSpeed = 0;
                }
                await Task.Delay(delayMS);
            }
        }

        public void MoveToStart()
        {
            if (TotalStates == 0)
                return;
            CurrentStateIndex = 0;
        }

        public void MoveToEnd()
        {
            // With no states the clamp turns this into -1.
            CurrentStateIndex = TotalStates - 1;
        }

        public void RefreshStates()
        {
            // TotalStates changes only here, so this must be called after states are added or
            // removed.
            totalStates = Vehicle.StateManager.Count;
            OnPropertyChanged(nameof(TotalStates));
            OnPropertyChanged(nameof(LastStateIndex));
        }

        private void restoreState(int index = -1)
        {
            // Applies the state only when index is from 0 to Count - 1, and then draws only the
            // vehicle part.
            if (Vehicle.StateManager.Count == 0)
                return;
            if (!(Vehicle.StateManager.Count > index))
                return;
            if (index < 0)
                return;
            ComplexVehicleState state = Vehicle.StateManager[index];
            Vehicle.SetState(state);
            drawer.Draw(Vehicle, DrawParts.Vehicle);
        }

        private class RunParameters
        {
            public int StepsPerDraw { get; set; }
            public double StepsPerDrawRemaining { get; set; }
            public int DelayMS => 1000 / DrawsPerSecond;

            public void UpdateRunSpeed(double runSpeed)
            {
                // Steps per draw equals |runSpeed| (divided by 10 draws, times 10). Example:
                // RunSpeed 3 moves 3 states per draw, about 30 states a second.
                double steps = Math.Abs(runSpeed) / DrawsPerSecond * 10;
                StepsPerDraw = (int)steps;
                StepsPerDrawRemaining = steps - StepsPerDraw;
                // Drops tiny fractions so that floating-point noise is not carried into the
                // remainder.
                if (StepsPerDrawRemaining < 1e-05)
                    StepsPerDrawRemaining = 0;
            }

            public readonly int DrawsPerSecond = 10;
        }
    }
}
