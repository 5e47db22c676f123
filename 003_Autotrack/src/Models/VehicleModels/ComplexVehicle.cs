using Autotrack.Models.VehicleModels.States;
using MyUtilities.Helpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Autotrack.Models.VehicleModels
{
    /// <summary>
    /// Container class for truck, tractor, trailers, etc.
    /// </summary>
    public class ComplexVehicle : IReadOnlyList<Vehicle>
    {
        // Properties
        private List<Vehicle> vehicles { get; } = new List<Vehicle>();
        public event Action BeforeMove;
        public event Action AfterMove;
        public event Action SteerChanged;
        public event Action<Speed> SpeedChanged;
        public Vehicle FrontVehicle { get; }

        // Thread safety: 
        private object lockToken = new object();
        /// <summary>
        /// A semaphore rather than a monitor lets Lock and Unlock be called from different threads.
        /// </summary>
        private Semaphore lockSemaphore = new Semaphore(1, 1);

        /// <summary>
        /// Speed of vehicle. Speed of front vehicle when moving complex vehicle.
        /// </summary>
        public Speed Speed
        {
            get => FrontVehicle.Speed;
            set
            {
                FrontVehicle.Speed = value;
                SpeedChanged?.Invoke(FrontVehicle.Speed);
            }
        }

        /// <summary>
        /// Name assigned to complex vehicle.
        /// </summary>
        public string Name { get; set; }

        public int Count => vehicles.Count;
        public Vehicle this[int index]
        {
            get => vehicles[index];
        }

        public double TotalLength { get; private set; }
        public double SteerDeg => FrontVehicle.SteerAngleDeg;

        /// <summary>
        /// Used to simplify taking states of the ComplexVehicle, and moving backwards and forwards
        /// in the vehicle's history.
        /// </summary>
        public StateManager StateManager { get; }

        /// <summary>
        /// If true, ComplexVehicle will save the state of the model every time you go move.
        /// This is slow paticularly when dealing with STAP batches, which tend to have a huge
        /// amount of steps. In batches, we do not need to save information, thus a recording
        /// option was needed to improve the batch's performance.
        /// </summary>
        public bool KeepHistory { get; set; } = true;

        // Constructor
        public ComplexVehicle(List<Vehicle> vehicles)
        {
            this.vehicles = vehicles;
            // Throws on an empty list; the first vehicle drives and steers the rest.
            this.FrontVehicle = vehicles.First();
            this.StateManager = new StateManager(this);
            this.initializeTotalLength();
        }

        /// <summary>
        /// Every vehicle after the first is measured from its front connection, and every vehicle
        /// but the last only to its rear attach point.
        /// </summary>
        private void initializeTotalLength()
        {
            double total = 0;
            for (int i = 0; i < vehicles.Count; i++)
            {
                var vehicle = vehicles[i];
                // Account for front and rear overhangs.
                total += vehicle.Dimensions.GetLength(i > 0, i + 1 < vehicles.Count);
            }
            this.TotalLength = total;
        }

        public bool Lock(int waitTimeMs = 0)
        {
            // Zero means wait indefinitely, not try once.
            if (waitTimeMs == 0)
            {
                lockSemaphore.WaitOne();
                return true;
            }
            else
            {
                var status = lockSemaphore.WaitOne(waitTimeMs);
                return status;
            }
        }

        public void Unlock()
        {
            lockSemaphore.Release();
        }


        /// <summary>
        /// Steers the vehicle.
        /// </summary>
        public void Steer(double newAngleDeg)
        {
            var vehicle = vehicles[0];

            vehicle.SteerAngleDeg = newAngleDeg;

            SteerChanged?.Invoke();
        }


        /// <summary>
        /// Moves vehicle on complex forward x distance. Does not allow negative distance.
        /// </summary>
        public void Move(double distance)
        {
            // Blocks until no other move or caller holds the lock. An exception inside leaves it
            // held.
            Lock();

            // All snapshots are taken before any vehicle moves so each trailer sees where its
            // leader was.
            for (int i = 0; i < Count; i++)
            {
                Vehicle previous = i > 0 ? vehicles[i - 1] : null;
                var vehicle = vehicles[i];
                vehicle.PreMove(previous);
            }

            for (int i = 0; i < Count; i++)
            {
                Vehicle previous = i > 0 ? vehicles[i - 1] : null;
                var vehicle = vehicles[i];
                vehicle.Move(distance, previous);
            }

            if (KeepHistory)
                StateManager.SaveCurrentState();

            Unlock();
        }

        public ComplexVehicleState CreateState()
        {
            var states = this.Select(x => x.GetState()).ToList();
            var cstate = new ComplexVehicleState(states);
            return cstate;
        }
        /// <summary>
        /// Steer is applied first so SteerChanged fires for the front vehicle; SetState then
        /// applies the same angle again.
        /// </summary>
        public void SetState(ComplexVehicleState state)
        {
            // Assumes the state has no more entries than vehicles; extra entries throw.
            for (int i = 0; i < state.Count; i++)
            {
                var vehicleState = state[i];

                if (i == 0)
                {
                    if (SteerDeg != vehicleState.SteerAngleDeg)
                        Steer(vehicleState.SteerAngleDeg);
                }

                Vehicle vehicle = vehicles[i];

                vehicle.SetState(vehicleState);
            }

            AfterMove?.Invoke();
        }

        #region Enumeration
        public IEnumerator<Vehicle> GetEnumerator() => vehicles.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => vehicles.GetEnumerator();
        #endregion
    }
}
