/*
 * Draws a trailer from the Trailer base's parts only, on every Draw: wheels first, then chassis
 * setup, the attach point and the chassis alignment. ConnectionTrailerDrawer draws the same way
 * and differs only by type.
 */
using System.Collections.Generic;
using Autotrack.Models.VehicleBuilders;
using Bricscad.ApplicationServices;
using MyUtilities.Geometry;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Autotrack.Models.Drawing.VehicleDrawers.Trailers
{
    public class LongTrailerDrawer : Trailer
    {
        public LongTrailerDrawer(Vehicle vehicle, bool drawRearAttachPoint = false) : base(vehicle, drawRearAttachPoint) { }

        public override void Draw(TransactionWrapper tw)
        {
            DrawWheels(tw);

            // InitializeChasis is called on every Draw, not only on the first.
            InitializeChasis(tw);
            drawOrUpdateAttach(tw);

            AlignToNewPosition(tw, chasisId);
        }

        public override IEnumerable<ObjectId> GetObjectIds()
        {
            return base.GetObjectIds();
        }

        public override void Delete(Document document)
        {
            base.Delete(document);
        }
        public override void Dispose() { base.Dispose(); }
    }

    public class ConnectionTrailerDrawer : LongTrailerDrawer
    {
        public ConnectionTrailerDrawer(Vehicle vehicle, bool drawRearAttachPoint = false) : base(vehicle, drawRearAttachPoint) { }
    }
}
