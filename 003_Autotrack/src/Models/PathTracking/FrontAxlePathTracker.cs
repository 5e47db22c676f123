namespace Autotrack.Models.PathTracking
{
    using System;
    using Autotrack.Models.VehicleModels;
    using Teigha.Geometry;

    /// <summary>
    /// Calculates the front (second) vehicle's path to set the angle.
    /// </summary>
    public class FrontAxlePathTracker : PathTrackerBase
    {
        private IPositionSource positionSource { get; }

        public FrontAxlePathTracker(ComplexVehicle frontVehicle, double middleOffset, INextPathPoint nextPoint)
            : base(frontVehicle, nextPoint)
        {
            // The tracked position is taken middleOffset along the vehicle's local x axis, with no
            // sideways shift.
            this.positionSource = new CustomPositionSource(new Vector2d(middleOffset, 0));
        }

        protected override Point2d GetCurrentPosition() => this.positionSource.GetPosition(firstVehicle);

        /// <summary>
        /// Converts the angle of the front vehicle to the angle of the first vehicle based on preceived front position
        /// </summary>
        protected override double AdjustAngle(Point2d frontPosition, double steerDeg, Vector2d wheelDirection)
        {
            // Math.Sign gives 0 for straight ahead, which leaves the pivot vector unrotated below.
            int sign = Math.Sign(steerDeg);

            MyUtilities.Geometry.Vector2d firstDir = this.firstVehicle.Position.Direction;

            var pivot = GetPivotPoint(firstDir.ToCADVector(), frontPosition,
                wheelDirection, firstVehicle.Position.RearAckermannPoint.ToCADPoint(), steerDeg);

            var pos = firstVehicle.Position.FrontPoint.ToCADPoint();
            var vec = pos.GetVectorTo(pivot);
            // Rotating the front-to-pivot vector a quarter turn toward the steering side gives the
            // heading of the first vehicle's front point around that pivot.
            vec = vec.RotateBy(sign * Math.PI / 2);

            // The returned angle is between the rotated vector and the first vehicle's heading.
            var angle = vec.FromCADVector().GetAngleDeg(firstDir);

            return angle;
        }
    }
}
