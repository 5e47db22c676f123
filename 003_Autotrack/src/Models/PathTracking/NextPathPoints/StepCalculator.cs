using MyUtilities.Helpers;
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Autotrack.Models.PathTracking.NextPathPoints
{
    /// <summary>
    /// Picks a waypoint a fixed distance ahead along the polyline, measured from the point nearest
    /// the vehicle.
    /// </summary>
    public class StepCalculator : INextPathPoint, IDisposable
    {
        /// <summary>
        /// Path to follow
        /// </summary>
        Polyline polyline;

        Vehicle vehicle;

        double lastDistance = 0.0;
        double lastParameter = 0.0;

        /// <summary>
        /// With how much distance should the waypoint is away from the current position
        /// </summary>
        public double Step { get; }

        /// <summary>
        /// Create the calculator
        /// </summary>
        /// <param name="pl"> Path to follow</param>
        public StepCalculator(Vehicle frontVehicle, Polyline pl)
        {
            polyline = pl;
            vehicle = frontVehicle;
            var global = myPlugin.DI.Get<GlobalSettings>();
            // The step is read once at construction; a later change to the global setting does not
            // affect this calculator.
            Step = global.CurrentMaxStep;
        }

        /// <summary>
        /// get closest point to vehicle to have waypoint of next path
        /// </summary>
        /// <param name="current">Current Position of the vehicle</param>
        /// <param name="next">Next position of waypoint</param>
        public bool GetNextPoint(Point2d current, ref Point2d next)
        {
            var currentPolyline = polyline;
            // get nearest polyline position 
            var startPoint = currentPolyline.GetClosestPointTo(current.GetAs3d(), false);
            var currentParameter = currentPolyline.GetParameterAtPoint(startPoint);
            var currentStep = Step;
            var currentDistance =
                    currentPolyline
                    .GetDistanceAtParameter(currentParameter);
            var nextDistance = currentDistance + currentStep;

            // When the step would pass the end, the waypoint is the end of the path, unless the
            // vehicle already stands at the end; then the method reports failure.
            if (nextDistance > currentPolyline.Length)
            {
                if (currentDistance >= currentPolyline.Length) return false;
                next = currentPolyline.GetPointAtDist(currentPolyline.Length).To2d();
                return true;
            }

            double nextParameter =
                    currentPolyline
                    .GetParameterAtDistance(
                        currentPolyline
                        .GetDistanceAtParameter(currentParameter)
                        + currentStep);


            // The same end check is repeated in parameter terms, since the last vertex index is
            // the polyline's largest parameter.
            if (nextParameter >= currentPolyline.NumberOfVertices - 1)
            {
                if (currentParameter >= currentPolyline.NumberOfVertices - 1) return false;
                next = currentPolyline.GetPointAtParameter(nextParameter).To2d();
                return true;
            }

            lastParameter = nextParameter;
            next = currentPolyline.GetPointAtParameter(nextParameter).To2d();

            // A waypoint behind the vehicle is replaced by a point further along, so the wheels do
            // not turn back.
            next = adjustForSharpAngle(current, next, nextDistance);

            return true;
        }

        Point2d adjustForSharpAngle(Point2d current, Point2d next, double nextDistance)
        {
            var position = vehicle.Position;
            var dir = position.Direction;
            var currvec = position.FrontPoint.GetVectorTo(current.FromCADPoint());
            var nextDir = position.FrontPoint.GetVectorTo(next.FromCADPoint());
            var angle = dir.GetAngleDeg(nextDir);

            // Waypoints within 90 degrees of the heading, either side, are kept as they are.
            if (Math.Abs(angle) <= 90) return next;

            // double fix for the closed path problem, whick are problematic for some reasons. No idea why
            // not sure why is 2 needed. It's strange
            nextDistance += 2;
            if (nextDistance > polyline.Length)
            {
                // The direction of the last 0.1 units gives the tangent at the end, used to extend
                // the path past its end in a straight line.
                var secondLast = polyline.GetPointAtDist(polyline.Length - 0.1).To2d();
                var last = polyline.GetPointAtDist(polyline.Length).To2d();

                // For example, with a length of 100 and a pushed distance of 103, the point lands
                // 3.01 units past the end.
                var vector = secondLast.GetVectorTo(last).GetNormal() * (nextDistance - polyline.Length + 0.01);
                next = last.Add(vector);
            }
            else
            {
                next = polyline.GetPointAtDist(nextDistance).To2d();

            }
            return next;
        }

        /// <summary>
        /// Dispose the object
        /// </summary>
        public void Dispose()
        {
            // The calculator disposes the polyline it was given, so the caller must not use it
            // after disposing the calculator.
            polyline?.Dispose();
        }
    }
}
