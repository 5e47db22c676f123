/*
 * Pacing state for a runner: whether fast mode is allowed and whether it is on, a stopwatch that
 * times each step, and a TimeManager kept in line with the vehicle's speed through SpeedChanged.
 */
using Autotrack.Models;
using Autotrack.Models.VehicleModels;
using Autotrack.Runners.ManualRunners;
using System.Diagnostics;

namespace Autotrack.Runners
{
    public class RunnerSpeedData : IDisposable
    {
        public bool SupportFastCalculation { get; }
        public bool FastCalculation { get; set; }
        public TimeManager Timing { get; private set; }
        public ComplexVehicle Vehicle { get; }
        public Stopwatch Sw { get; } = new Stopwatch();

        public RunnerSpeedData(bool canBeFastCalculated, ComplexVehicle vehicle)
        {
            SupportFastCalculation = canBeFastCalculated;
            Sw = new Stopwatch();
            Timing = new TimeManager();
            Timing.RefreshSpeed(vehicle.Speed);
            vehicle.SpeedChanged += Vehicle_SpeedChanged;
            Vehicle = vehicle;
        }

        public void Prepare()
        {
            // In fast mode the stopwatch is left alone, since the runners skip timing then.
            if (FastCalculation)
                return;
            Sw.Restart();
        }

        private void Vehicle_SpeedChanged(Speed obj)
        {
            Timing.RefreshSpeed(obj);
        }

        public void Dispose()
        {
            // Unsubscribes so that the vehicle's event no longer calls this object.
            Vehicle.SpeedChanged -= Vehicle_SpeedChanged;
        }
    }
}
