/*
 * Draws a car by building the chassis and attach markers, aligning the chassis to the vehicle's
 * pose, and only then drawing the wheels.
 */
namespace Autotrack.Models.Drawing.VehicleDrawers.Trucks {
    using Teigha.Geometry;

    using Bricscad.ApplicationServices;
    using Teigha.Colors;
    using Teigha.DatabaseServices;
    using Teigha.GraphicsInterface;
    using Autotrack.Models.Drawing.VehicleDrawers.Parts;

    public class CarDrawer : Truck {
        public CarDrawer(Vehicle vehicle, bool drawRearAttachPoint)
            : base(vehicle, drawRearAttachPoint) { }

        public override void Draw(TransactionWrapper tw) {
            InitializeChasis(tw);
            drawOrUpdateAttach(tw);
            AlignToNewPosition(tw, chasisId);
            // Unlike the other drawers here, wheels are drawn after the alignment step.
            DrawWheels(tw);
        }
    }
}
