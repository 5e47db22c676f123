namespace Autotrack.Models.PathTracking
{
    using Autotrack.Models.VehicleModels;
    using Teigha.Geometry;

    /// <summary>
    /// Calculates the middle (first) vehicle's path. The front vehicle is only used to set the angle.
    /// </summary>
    public class MiddlePathTracker : PathTrackerBase
    {
        public MiddlePathTracker(ComplexVehicle frontVehicle, INextPathPoint nextPoint)
            : base(frontVehicle, nextPoint)
        {
        }

        /// <summary>
        /// Follows the first vehicle's own front point, so no conversion of the angle is needed.
        /// </summary>
        protected override Point2d GetCurrentPosition() =>
            this.firstVehicle.Position.FrontPoint.ToCADPoint();

        /// <summary>
        /// Returned as given because the tracked point is already the first vehicle's front point.
        /// </summary>
        protected override double AdjustAngle(Point2d frontPosition, double angleDeg, Vector2d wheelDirection) =>
            angleDeg;
    }
}
