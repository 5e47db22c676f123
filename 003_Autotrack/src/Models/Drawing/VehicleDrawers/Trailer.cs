/*
 * Abstract VehicleDrawer for trailers; it forwards the rear-attach-point flag, false by default,
 * and adds no behaviour of its own.
 */
using Autotrack.Models.VehicleModels;

namespace Autotrack.Models.Drawing.VehicleDrawers
{
    public abstract class Trailer : VehicleDrawer
    {
        public Trailer(Vehicle vehicle, bool drawRearAttachPoint = false) : base(vehicle, drawRearAttachPoint)
        {
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
