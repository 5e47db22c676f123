/*
 * Move limiters that a caller resets with StartMove and then asks on each step whether moving may
 * go on. One always allows it; the other stops at 3.5 vehicle lengths.
 */
using Autotrack.Models.VehicleModels;
using Bricscad.EditorInput;

namespace Autotrack.Runners.MouseFollowRunners
{
    public class UnlimitedTempMove : ITemporaryMoveLimiter
    {
        public void StartMove()
        {
         
        }

        public bool PerformStep(double step) => true;
    }

    public class LimitedTempMove : ITemporaryMoveLimiter
    {
        private double distance;
        private readonly double maxDistance;

        public LimitedTempMove(ComplexVehicle vehicle)
        {
            this.maxDistance = vehicle.TotalLength * 3.5;
        }

        public void StartMove()
        {
            distance = 0;
        }

        public bool PerformStep(double step)
        {
            distance += step;
            // Example: a total length of 10 gives a limit of 35; the step that brings the sum to
            // 35 or more returns false.
            return distance < maxDistance;
        }
    }
}
