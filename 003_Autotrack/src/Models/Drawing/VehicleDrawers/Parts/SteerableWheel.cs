/*
 * Wheel drawer whose heading follows the vehicle's steering: it listens to the vehicle's
 * SteerChanged event, recomputes its own angle from the turning pivot and turns the base wheel
 * direction by it.
 */
using System;
using Autotrack.Models.VehicleBuilders;
using Bricscad.ApplicationServices;
using MyUtilities.Helpers;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using MyUtilities.MyMath;

namespace Autotrack.Models.Drawing.VehicleDrawers.Parts
{
    public class SteerableWheel : Wheel
    {
        private double steerAngleDeg = 0;

        public double SteerAngleDeg
        {
            get => steerAngleDeg;
            private set
            {
                // Keeps SteerAngleRad in step with the degree value.
                steerAngleDeg = value;
                SteerAngleRad = steerAngleDeg.DegreesToRadians();
            }
        }
        public double SteerAngleRad { get; private set; }

        public SteerableWheel(Vehicle vehicle, IPositionSource source, WheelSide side) : base(vehicle, source, side)
        {
            vehicle.SteerChanged += Vehicle_SteerChanged;
            // Called once directly so the angle is set before any steer event fires.
            Vehicle_SteerChanged();
        }

        private void Vehicle_SteerChanged()
        {
            SteerAngleDeg = Vehicle.SteerAngleDeg;

            var p = Vehicle.Position.PivotPoint;
            double angle;
            if (Vehicle.IsTurning)
            {
                // The vector from the wheel to the pivot, given a quarter turn toward the steer
                // sign, is tangent to the wheel's circle around the pivot; its angle to the
                // vehicle direction becomes this wheel's own angle, so wheels at different offsets
                // get different angles.
                var point1 = positionSource.GetPosition(Vehicle);
                var point2 = point1.GetVectorTo(p.Value.ToCADPoint());
                point2 = point2.RotateBy(Math.Sign(Vehicle.SteerAngleDeg) * Math.PI / 2);

                angle = point2.FromCADVector().GetAngleDeg(Vehicle.Position.Direction);
            }
            else angle = 0;


            SteerAngleDeg = angle;
        }

        protected override Vector2d GetNewDirection() => base.GetNewDirection().RotateBy(-SteerAngleRad);

        public override void Delete(Document doc)
        {
            // Unsubscribing in both Delete and Dispose stops the vehicle from calling this wheel
            // afterwards.
            Vehicle.SteerChanged -= Vehicle_SteerChanged;
            base.Delete(doc);
        }
        public override void Dispose()
        {
            Vehicle.SteerChanged -= Vehicle_SteerChanged;
            base.Dispose();
        }
    }
}
