/*
 * Abstract VehicleDrawer for trucks. Unlike Trailer, the rear-attach-point flag has no default, so
 * callers must pass it; it is forwarded unchanged to the base constructor.
 */
using Autotrack.Models.VehicleModels;
using Drawings = Teigha.DatabaseServices;
using Bricscad;
using BricscadApp = Bricscad.ApplicationServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Line = Teigha.DatabaseServices.Line;
using MyUtilities.Geometry;

namespace Autotrack.Models.Drawing.VehicleDrawers
{
    public abstract class Truck : VehicleDrawer
    {
        public Truck(Vehicle vehicle, bool drawRearAttachPoint) : base(vehicle, drawRearAttachPoint)
        {
        }
    }
}
