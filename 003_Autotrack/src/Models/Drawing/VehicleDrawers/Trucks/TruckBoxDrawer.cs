/*
 * Draws its vehicle in a fixed order: wheels, chassis outline, attach markers, and then the
 * chassis is rotated and moved to the vehicle's current pose. The caller decides whether a rear
 * attach point is drawn, and the remaining overrides only call the base class.
 */
using Autotrack.Models.Drawing.VehicleDrawers;
using Teigha.DatabaseServices;

namespace Autotrack.Models.Drawing.VehicleDrawers.Trucks {
    public class TruckBoxDrawer : Truck {
        public TruckBoxDrawer(Vehicle vehicle, bool drawRearAttachPoint)
            : base(vehicle, drawRearAttachPoint) { }

        public override void Draw(TransactionWrapper tw) {
            DrawWheels(tw);
            InitializeChasis(tw);
            drawOrUpdateAttach(tw);
            AlignToNewPosition(tw, chasisId);
        }

        public override IEnumerable<ObjectId> GetObjectIds() {
            return base.GetObjectIds();
        }

        public override void Delete(Bricscad.ApplicationServices.Document document) {
            base.Delete(document);
        }

        public override void Dispose() {
            base.Dispose();
        }
    }
}
