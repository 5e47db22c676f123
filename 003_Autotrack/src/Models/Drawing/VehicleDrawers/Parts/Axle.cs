/*
 * Draws one vehicle axle as a CAD line across it plus two or four wheel drawers placed along it.
 * Draw sets everything up on its first call, when the wheel list is still empty, by creating the
 * wheels and the line. Each later call only moves the line ends and lets each wheel redraw itself.
 * Wheel and edge positions are kept as offsets in the vehicle's own frame and resolved against the
 * Vehicle on every Draw, so the drawing follows the vehicle. Delete erases the line and the
 * wheels' entities, and Dispose disposes the wheels and forgets them.
 */
using Autotrack.Models.VehicleBuilders;
using Bricscad.ApplicationServices;
using MyUtilities.Geometry;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Point2d = MyUtilities.Geometry.Point2d;
using Vector2d = MyUtilities.Geometry.Vector2d;

namespace Autotrack.Models.Drawing.VehicleDrawers.Parts
{
    public class Axle : Drawer
    {
        /// <summary>
        /// Offset along the vehicle's lengthwise axis from the axle's base point, which is the
        /// origin for front setups and one wheelbase back for rear ones, to this axle.
        /// </summary>
        public double AxleDistance { get; }
        private ObjectId lineId;
        private List<Wheel> wheels = new List<Wheel>();

        private AxleWheelSetup setup;
        /// <summary>
        /// True only for FrontSingleSteer and RearSingleSteer, and decides whether the outer wheel
        /// pair is built as SteerableWheel.
        /// </summary>
        private bool IsSteerable;

        /// <summary>
        /// Offsets of the axle line's two ends, set in Initialize and resolved against the vehicle
        /// again on every Draw.
        /// </summary>
        private IPositionSource leftEdge, rightEdge;

        public Axle(Vehicle vehicle, AxleWheelSetup setup, double centerDistance) : base(vehicle)
        {
            this.setup = setup;
            IsSteerable = setup == AxleWheelSetup.FrontSingleSteer || setup == AxleWheelSetup.RearSingleSteer;
            AxleDistance = centerDistance;
        }

        private void Initialize(TransactionWrapper tw)
        {
            // origin stays (0,0), so origin.GetVectorTo(p) below is just p as a vector in the
            // vehicle's local frame.
            Point2d origin = default;
            Point2d axlePos = default;
            Point2d vehiclePos = Vehicle.Position.Position;
            Vector2d lDir = Vector2d.YAxis;
            Vector2d xDir = lDir.Rotate(90);

            double axleWidth = 0, width = 0;
            WheelSide side = WheelSide.Front;

            switch (setup)
            {
                case AxleWheelSetup.FrontSingleSteer:
                    axleWidth = Vehicle.Dimensions.FrontAxleWidth;
                    width = Vehicle.Dimensions.FrontTireWidth;
                    side = WheelSide.Front;
                    axlePos = default;
                    break;
                case AxleWheelSetup.RearSingleSteer:
                case AxleWheelSetup.RearSingle:
                case AxleWheelSetup.RearDouble:
                    axleWidth = Vehicle.Dimensions.RearAxleWidth;
                    width = Vehicle.Dimensions.RearTireWidth;
                    side = WheelSide.Rear;
                    axlePos = axlePos.Add(lDir * -Vehicle.Dimensions.WheelBase);
                    break;
            }

            // Local centre of this axle: WheelBase 5 and AxleDistance 1.3 put a rear axle at (0,
            // -3.7).
            vehiclePos = axlePos.Add(lDir * AxleDistance);

            var pos1 = vehiclePos.Add(xDir * (axleWidth / 2));
            var pos2 = vehiclePos.Add(xDir.Negate() * (axleWidth / 2));

            var s1 = new CustomPositionSource(CADGraphicsConverter.ToCADVector(origin.GetVectorTo(pos1)));
            var s2 = new CustomPositionSource(CADGraphicsConverter.ToCADVector(origin.GetVectorTo(pos2)));


            // Only the outer pair can be steerable, and it sits at the full axleWidth.
            var t1 = IsSteerable ? new SteerableWheel(Vehicle, s1, side) : new Wheel(Vehicle, s1, side);
            var t2 = IsSteerable ? new SteerableWheel(Vehicle, s2, side) : new Wheel(Vehicle, s2, side);

            wheels.Add(t1);
            wheels.Add(t2);

            if (setup == AxleWheelSetup.RearDouble)
            {
                // RearDouble adds an inner pair inset by three tire widths overall: RearAxleWidth
                // 2.5 with tire width 0.3 leaves 1.6, so the inner wheels sit at ±0.8; these are
                // always plain Wheels.
                axleWidth -= width * 3;
                pos1 = vehiclePos.Add(xDir * (axleWidth / 2));
                pos2 = vehiclePos.Add(xDir.Negate() * (axleWidth / 2));

                s1 = new CustomPositionSource(CADGraphicsConverter.ToCADVector(origin.GetVectorTo(pos1)));
                s2 = new CustomPositionSource(CADGraphicsConverter.ToCADVector(origin.GetVectorTo(pos2)));

                t1 = new Wheel(Vehicle, s1, side);
                t2 = new Wheel(Vehicle, s2, side);

                wheels.Add(t1);
                wheels.Add(t2);
            }

            // For RearDouble axleWidth is already reduced here, so the line spans only the inner
            // wheels; otherwise it spans the full axle width.
            var edgeWidth = axleWidth;
            leftEdge = new CustomPositionSource(CADGraphicsConverter.ToCADVector(origin.GetVectorTo(vehiclePos.Add(xDir * (edgeWidth / 2)))));
            rightEdge = new CustomPositionSource(CADGraphicsConverter.ToCADVector(origin.GetVectorTo(vehiclePos.Add(xDir.Negate() * (edgeWidth / 2)))));

            var l1 = tw.CreateEntity<Line>(getSettings().Layers.Vehicle);
            l1.StartPoint = leftEdge.GetPosition(Vehicle).To3d();
            l1.EndPoint = rightEdge.GetPosition(Vehicle).To3d();

            lineId = l1.Id;
        }

        public override void Draw(TransactionWrapper tw)
        {
            // The wheel list is empty only before the first Draw or after Dispose, so Initialize,
            // which also creates the line entity, runs then.
            if (!wheels.Any())
            {
                Initialize(tw);
            }

            // Both ends are recomputed every call because the edge sources resolve against the
            // vehicle's current position.
            var l = tw.GetObjectWrite<Line>(lineId, false);
            l.StartPoint = leftEdge.GetPosition(Vehicle).To3d();
            l.EndPoint = rightEdge.GetPosition(Vehicle).To3d();

            foreach (var w in wheels) w.Draw(tw);
        }

        public override IEnumerable<ObjectId> GetObjectIds()
        {
            // Before initialization or after Delete nothing is yielded, not even wheel ids; since
            // this is a lazy iterator, the check happens at enumeration time.
            if (lineId.IsNull) yield break;
            yield return lineId;
            foreach (var w in wheels)
            {
                foreach (var wId in w.GetObjectIds()) yield return wId;
            }
        }

        public override void Delete(Document doc)
        {
            doc.Erase(new ObjectId[] { lineId });
            // Nulling the id stops GetObjectIds from yielding anything for this axle.
            lineId = ObjectId.Null;
            foreach (var w in wheels) w.Delete(doc);
        }

        public override void Dispose()
        {
            foreach (var w in wheels) w.Dispose();
            wheels.Clear();
        }
    }
}
