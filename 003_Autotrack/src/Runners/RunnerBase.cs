/*
 * Base for runners. It holds the document and vehicle, a cancellation source that subclasses use
 * for Stop, and a RunnerSpeedData built from the fast-calculation flag and the vehicle.
 */
using Autotrack.Models.VehicleModels;
using Bricscad.ApplicationServices;

namespace Autotrack.Runners
{
    public abstract class RunnerBase : IRunner, IDisposable
    {
        public abstract Task Start();
        public abstract void Stop();
        public abstract void Dispose();

        public RunnerSpeedData SpeedData { get; private set; }
        protected Document document { get; }
        protected ComplexVehicle vehicle { get; }

        /// <summary>
        /// Starts with a source, so cancelSource is not null before a subclass's Start replaces it.
        /// </summary>
        protected CancellationTokenSource cancelSource = new CancellationTokenSource();

        protected RunnerBase(Document document, ComplexVehicle vehicle, bool fastCalculationPossible = false)
        {
            this.document = document;
            this.vehicle = vehicle;
            SpeedData = new RunnerSpeedData(fastCalculationPossible, vehicle);
        }
    }
}
