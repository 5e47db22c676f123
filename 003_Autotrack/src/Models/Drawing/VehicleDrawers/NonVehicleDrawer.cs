/*
 * Base for drawers of things other than the vehicle body; Enqueue is an empty hook subclasses may
 * override.
 */
using Autotrack.Models.VehicleModels;
using Drawings = Teigha.DatabaseServices;

namespace Autotrack.Models.Drawing.VehicleDrawers
{
    public abstract class NonVehicleDrawer : Drawer
    {
        public NonVehicleDrawer(Vehicle vehicle) : base(vehicle)
        {
        }

        public virtual void Enqueue()
        { }
    }
}
