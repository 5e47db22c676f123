/*
 * Draws a bus: wheels, then the chassis outline, then attach markers, and last the chassis is
 * rotated and moved to the vehicle's current pose. The remaining overrides only forward to the
 * base class.
 */
using Autotrack.Models.Drawing.VehicleDrawers;
using Teigha.DatabaseServices;

namespace Autotrack.Models.Drawing.VehicleDrawers.Trucks {
    public class BusDrawer : Truck {
        /// <summary>
        /// A bus is always built with the rear attach point turned off, whatever the caller wants.
        /// </summary>
        public BusDrawer(Vehicle vehicle)
            : base(vehicle, drawRearAttachPoint: false ) { }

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
