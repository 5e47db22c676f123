/*
 * Draws a semi-trailer as the base chassis and wheels plus a closed polyline connector reaching
 * forward to the local origin. The connector is built once in trailer-local coordinates and moved
 * with the chassis on every Draw by AlignToNewPosition.
 */
using System.Collections.Generic;
using System.Linq;
using Autotrack.Models.VehicleBuilders;
using Bricscad.ApplicationServices;
using MyUtilities.Geometry;
using MyUtilities.Helpers;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Point2d = Teigha.Geometry.Point2d;

namespace Autotrack.Models.Drawing.VehicleDrawers.Trailers
{
    public class SemiTrailerDrawer : Trailer
    {
        private ObjectId connectionId;

        public SemiTrailerDrawer(Vehicle vehicle, bool drawRearAttachPoint = false) : base(vehicle, drawRearAttachPoint) { }

        private void Initialize(TransactionWrapper tw)
        {
            InitializeChasis(tw);

            var leftPoints = Vehicle.Geometry.GetPoints(Side.Left);
            var rightPoints = Vehicle.Geometry.GetPoints(Side.Right);

            var connectionPl = tw.CreateEntity<Polyline>(getSettings().Layers.Vehicle);

            var trailerSwingPoints = new List<Point2d>();

            // The connector is shaped only when FrontLength is below -0.01. Otherwise an empty
            // closed polyline is still created, so connectionId is set and Initialize is not
            // repeated.
            if (Vehicle.Dimensions.FrontLength < -0.01)
            {
                // full calc connection lenght relative to trailer
                var connectionLenght = -Vehicle.Dimensions.FrontLength / 3;
                // The outline runs from the right front corner to a 0.06 wide bar centred on x =
                // 0, which starts a third of the front length from the corners and ends at y = 0,
                // then back to the left front corner. FrontLength -0.9 with the first right point
                // at y = -0.9 puts the bar from y = -0.6 to 0.
                var connectionWidth = 0.03;

                // triangle connector
                trailerSwingPoints.Add(rightPoints.First().ToCADPoint());
                trailerSwingPoints.Add(new Point2d(connectionWidth, rightPoints.First().Y + connectionLenght));
                trailerSwingPoints.Add(new Point2d(connectionWidth, 0));
                trailerSwingPoints.Add(new Point2d(-connectionWidth, 0));
                trailerSwingPoints.Add(new Point2d(-connectionWidth, rightPoints.First().Y + connectionLenght));
                trailerSwingPoints.Add(leftPoints.First().ToCADPoint());
            }
            connectionPl.Closed = true;
            connectionPl.AddPoints(trailerSwingPoints);

            connectionId = connectionPl.ObjectId;
        }

        public override void Draw(TransactionWrapper tw)
        {
            // connectionId doubles as the setup flag, and Initialize also creates the chassis.
            if (connectionId.IsNull) Initialize(tw);
            drawOrUpdateAttach(tw);

            AlignToNewPosition(tw, chasisId, connectionId);
            DrawWheels(tw);
        }

        public override IEnumerable<ObjectId> GetObjectIds()
        {
            return base.GetObjectIds().Concat(new[] { connectionId }).Where(x => !x.IsNull).ToList();
        }

        public override void Delete(Document doc)
        {
            doc.Erase(new ObjectId[] { connectionId });
            connectionId = ObjectId.Null;
            base.Delete(doc);
        }

        public override void Dispose() { base.Dispose(); }
    }
}
