/*
 * Draws a plain trailer body from the Trailer base's parts: chassis setup, attach point, alignment
 * to the current position, and wheels.
 */
using System.Collections.Generic;
using Autotrack.Models.VehicleBuilders;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;

namespace Autotrack.Models.Drawing.VehicleDrawers.Trailers
{
    public class RectangleTrailer : Trailer
    {
        public RectangleTrailer(Vehicle vehicle, bool drawRearAttachPoint = false) : base(vehicle, drawRearAttachPoint) { }

        public override void Draw(TransactionWrapper tw)
        {
            InitializeChasis(tw);
            drawOrUpdateAttach(tw);
            AlignToNewPosition(tw, chasisId);
            // Unlike LongTrailerDrawer, this draws the wheels after the chassis has been aligned.
            DrawWheels(tw);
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
}
