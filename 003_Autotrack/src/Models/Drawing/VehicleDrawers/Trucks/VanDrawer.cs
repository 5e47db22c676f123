/*
 * Draws its vehicle in a fixed order: wheels, chassis outline, attach markers, and last the
 * chassis is aligned to the vehicle's current pose. The rear attach point flag comes from the
 * caller, and the remaining overrides only forward to the base class.
 */
using Autotrack.Models.Drawing.VehicleDrawers;
using Teigha.DatabaseServices;

namespace Autotrack.Models.Drawing.VehicleDrawers.Trucks {
    public class VanDrawer : Truck {
        public VanDrawer(Vehicle vehicle, bool drawRearAttachPoint)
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
