using Autotrack.Models.PathTracking.NextPathPoints;
using Autotrack.Models.VehicleModels;
using MyUtilities.Geometry;
using MyUtilities.Helpers;
using System;
using System.Linq;
using Teigha.Geometry;
using Point2d = Teigha.Geometry.Point2d;
using Vector2d = Teigha.Geometry.Vector2d;
using Line2d = Teigha.Geometry.Line2d;

namespace Autotrack.Models.PathTracking
{
    /// <summary>
    /// Event args for position calculation
    /// </summary>
    public class TrackerArguments : EventArgs
    {
        /// <summary>
        /// Future points for vehicle
        /// </summary>
        public Point2d ReferentPosition { get; set; } = default;

        /// <summary>
        /// Calculated steering angle
        /// </summary>
        public double CalculatedSteerAngle { get; set; } = 0.0;

        /// <summary>
        /// Current startposition
        /// </summary>
        public Point2d CurrentPosition { get; set; } = default;

        /// <summary>
        /// Current Direction
        /// </summary>
        public Vector2d CurrentDirection { get; set; } = default;

        /// <summary>
        /// Wheel angle from start positions
        /// </summary>
        /// <returns></returns>
        public Vector2d GetWheelDirection()
        {
            // The steer angle is in degrees here, while the pivot code rotates by radians, so this
            // rotation assumes RotateBy takes the same unit as CalculatedSteerAngle.
            return CurrentDirection.RotateBy(CalculatedSteerAngle);
        }
    }

    /// <summary>
    /// Provides the calculate function to find
    /// where and which angle should the vehicle go
    /// </summary> 
    public abstract class PathTrackerBase: IDisposable
    {
        /// <summary>
        /// Construct PathTracker classs
        /// </summary>
        /// <param name="nextPoint"> next point provider object </param>
        public PathTrackerBase(ComplexVehicle frontVehicle, INextPathPoint nextPoint)
        {
            // The next-point provider can be swapped later through UpdateNextPath, so it is not
            // fixed for the tracker's lifetime.
            nextCalculator = nextPoint;
            Vehicle = frontVehicle;
            // First() throws if the vehicle chain is empty, so a tracker needs at least one
            // vehicle.
            firstVehicle = Vehicle.First();
            // The diagnose flag is read once here; changing the global setting later does not
            // affect an existing tracker.
            isDebug =  myPlugin.DI.Get<GlobalSettings>().DIAGNOSE_ON;
        }

        /// <summary>
        /// This should be invoked on every trailer difference.
        /// </summary>
        public bool PrepareMove()
        {
            // Subclasses decide which point counts as the current position, so the whole
            // calculation follows their choice.
            var currentPosition = GetCurrentPosition();
            var nextPoint = new Point2d();
            // get next point 
            if (!nextCalculator.GetNextPoint(currentPosition, ref nextPoint)) return false;

            // The vector runs from the current position to the waypoint, and its angle against the
            // vehicle heading gives the raw steer angle.
            var directionToTurn = currentPosition.GetVectorTo(nextPoint);
            // calculate the angle. Negative, because it's calculated from 
            // the perspective of the CAD (Clockwise).
            var steerAngle = -Vehicle.First().Position.Direction.GetAngleDeg(CADGraphicsConverter.FromCADVector(directionToTurn));
            // Subclasses may clamp or correct the raw angle before it is applied, so the vehicle
            // only ever steers by the adjusted value. Straight ahead (0) has no pivot and stays 0.
            if (steerAngle != 0)
                steerAngle = AdjustAngle(currentPosition, steerAngle, directionToTurn);
            // Steering happens before the debug event, so listeners see the angle that was already
            // applied.
            Vehicle.Steer(steerAngle);

            // Only in debug mode, invoke this event on every calculation.
            if (isDebug)
            {
                TrackerArguments eventArguments = new TrackerArguments
                {
                    ReferentPosition = nextPoint,
                    CalculatedSteerAngle = steerAngle,
                    CurrentPosition = Vehicle.FrontVehicle.Position.FrontPoint.ToCADPoint(),
                    CurrentDirection = Vehicle.FrontVehicle.Position.Direction.ToCADVector()
                };
                // The event carries the raw waypoint and the adjusted angle, taken from the front
                // vehicle rather than the current position used above.
                PositionCalculated?.Invoke(eventArguments);
            }

            // all went ok.
            return true;
        }

        /// <summary>
        /// Return the pivot point for the two vehicles of the system.
        /// </summary>
        /// <param name="vehicleDirection"> Direction (outdirection) of the second vehicle and </param>
        /// <param name="frontPoint"> Frontpoint of the vehicle </param>
        /// <param name="frontDirection"> Direction (facingdirection) of the front vehicle</param>
        /// <param name="rearAckermann"> position of the rear ackermann of the second vehicle</param>
        /// <param name="steerDeg">Steer angle</param>
        /// <returns></returns>
        public Point2d GetPivotPoint(Vector2d vehicleDirection, Point2d frontPoint, Vector2d frontDirection, Point2d rearAckermann, double steerDeg)
        {
            // Create two lines to get pivot point
            var pivotSignum = -Math.Sign(steerDeg);
            // Both lines are turned a quarter turn to the side the vehicle steers toward, and the
            // pivot is where they cross.
            var frontLineDirection = frontDirection.RotateBy(pivotSignum * Math.PI / 2);
            var vehicleLIneDirection = vehicleDirection.RotateBy(pivotSignum * Math.PI / 2);

            // A zero steer angle gives a zero sign, so neither line is turned; with parallel lines
            // First() throws because there is no intersection, so PrepareMove does not ask for it.
            using (var frontLine = new Line2d(frontPoint, frontLineDirection))
            {
                using (var vehicleLine = new Line2d(rearAckermann, vehicleLIneDirection))
                {
                    var intersections = frontLine.IntersectWith(vehicleLine);
                    // Only the first intersection is used; two distinct lines cross at most once.
                    return intersections.First();
                }
            }
        }

        /// <summary>
        /// Dispose the class
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Call the first layer from the calculator that do extra validation
        /// </summary>
        /// <returns></returns> 
        protected abstract Point2d GetCurrentPosition();

        /// <summary>
        /// Adjust the calculated steer angle
        /// </summary>
        /// <param name="frontPosition"> Front vehicle position</param>
        /// <param name="angleDeg"> currently calculated angle</param>
        /// <param name="wheelDirection"> direction from the front vehicle</param>
        protected abstract double AdjustAngle(Point2d frontPosition, double angleDeg, Vector2d wheelDirection);

        /// <summary>
        /// Event to track data about calculation 
        /// </summary>
        public event Action<TrackerArguments> PositionCalculated;

        /// <summary>
        /// Change the next calculation Point
        /// </summary>
        /// <param name="next"> The new calculation </param>
        public void UpdateNextPath(INextPathPoint next)
        {
            // The new provider takes effect at the next PrepareMove call.
            nextCalculator = next;
        }

        /// <summary>
        /// vehicle, where the path calculation will be performed.
        /// </summary>
        public ComplexVehicle Vehicle { get; }

        /// <summary>
        /// First vehicle of the pathcalculator
        /// </summary>
        protected Vehicle firstVehicle { get; }

        /// <summary>
        /// Calculator for the next position of the path
        /// </summary>
        private INextPathPoint nextCalculator { get; set; } = null;

        /// <summary>
        /// Is the pathtrack loaded in diagnose mode?
        /// </summary>
        bool isDebug { get; set; }
    }
}
