/*
 * Computes a trailer's pose for each vehicle state by following the connection point that the
 * towing vehicle's position gives. The trailer starts straight behind the first state. For each
 * later state the new connection point is compared with the previous one: if it moved along the
 * trailer's axis the trailer goes straight, otherwise bisection finds a steering angle whose
 * rotation center lets the trailer swing onto the new point. The trailer is then updated by that
 * arc length and shifted so its connection point meets the new one, and its state is stored on the
 * vehicle state.
 */
using System;
using System.Collections.Generic;
using DynamicCurves.DcApplication.Data;
using DynamicCurves.DcApplication.Vehicles;
using Teigha.Geometry;
using static Utility.Helper;
using Point2d = Teigha.Geometry.Point2d;

namespace DynamicCurves.DcApplication.Logic
{
    public class TrailerAi
    {
        private readonly Point2d _zeroPoint = new Point2d(0, 0);

         /// <summary>
         /// Sets TrailerState on the entries of vehicleStates in order. Each step starts from the
         /// pose left by the step before, so the list must be in travel order. DistanceMoved holds
         /// the length of that single step, not a running total, and is not set on the first entry.
         /// </summary>
         public void GenerateTrailerStates(Vehicle vehicle, List<VehicleState> vehicleStates)
        {
            
            double distanceMoved = 0;
            Trailer trailer = vehicle.GetVehicleTrailer();
            SetVehicleStartingPosition(trailer, vehicleStates);

            vehicleStates[0].TrailerState = trailer.GetVehicleState();
            
            for (int i = 1; i < vehicleStates.Count; i++)
            {
                // Connection points for this state and the previous one, both derived from the
                // towing vehicle's positions.
                Point2d connectionPoint =
                    trailer.GetConnectionPointFromVehicle(vehicleStates[i].Position);
                Point2d prevConnectionPoint =
                    trailer.GetConnectionPointFromVehicle(vehicleStates[i - 1].Position);

                double? angle = CalculateNextAngle(trailer, connectionPoint, prevConnectionPoint,
                    ref distanceMoved);
                if (angle == null)
                {
                    throw new Exception("Trailer calculation problem!");
                }
                trailer.SetVehicleAngle((double)angle);
                trailer.Update(distanceMoved);

                // Post-multiplying by a displacement shifts the trailer within its own axes. The
                // shift is the gap between the target and current connection points expressed in
                // those axes, so in world space the trailer moves by exactly that gap.
                trailer.VehiclePosition *= Matrix2d.Displacement(
                    (connectionPoint.TransformBy(trailer.VehiclePosition.Inverse()) -
                     trailer.GetConnectionPoint().TransformBy(trailer.VehiclePosition.Inverse())));
                VehicleState state = trailer.GetVehicleState();
                state.DistanceMoved = distanceMoved;
                vehicleStates[i].TrailerState = state;

                double test = connectionPoint.GetDistanceTo(trailer.GetConnectionPoint());

            }

        }


        /// <summary>
        /// Takes the straight branch when the connection point moved along the trailer's x-axis,
        /// otherwise solves for a turning angle; both branches set distanceToMove.
        /// </summary>
        private double? CalculateNextAngle(Trailer trailer, Point2d connectionPoint, Point2d prevConnectionPoint,
            
            ref double distanceToMove)
        {
           
            if (IsVehicleOnLine(trailer, connectionPoint, prevConnectionPoint))
            {
                return VehicleMovingForward(trailer, connectionPoint, prevConnectionPoint, ref distanceToMove);
            }

            return VehicleMovingToRadius(trailer, connectionPoint, prevConnectionPoint, ref distanceToMove);
        }

        /// <summary>
        /// Straight motion: steering angle 0, and the distance equals the connection point's
        /// displacement.
        /// </summary>
        private double? VehicleMovingForward(Trailer trailer, Point2d connectionPoint, Point2d prevConnectionPoint,
            
            ref double distanceToMove)
        {
            distanceToMove = connectionPoint.GetDistanceTo(prevConnectionPoint);
            return 0;
        }

        /// <summary>
        /// True when the connection point moved in the direction the trailer's x-axis points.
        /// Movement the opposite way differs by about π and is handled as a turn.
        /// </summary>
        private bool IsVehicleOnLine(Trailer trailer, Point2d connectionPoint, Point2d prevConnectionPoint)
        {
            double connectionPointAngle = (connectionPoint - prevConnectionPoint).Angle;

            // The second test catches the wrap where one angle is near 0 and the other near 2π.
            // The 1e-5 tolerance stays above the smallest steering angle the radius solver tries
            // (1e-6, see LimitIncrementValue), so a smaller difference is taken as straight.
            if (Math.Abs(connectionPointAngle - trailer.VehiclePosition.CoordinateSystem2d.Xaxis.Angle) < 1e-5 ||
                Math.Abs(connectionPointAngle -
                         trailer.VehiclePosition.CoordinateSystem2d.Xaxis.Angle) >
                DegreeToRad(360) - 1e-5)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Places the trailer frame on the first state's x-axis, behind its origin by
        /// ConnectionDistanceTrailer + ConnectionDistanceVehicle, with the same heading. Example: a
        /// vehicle origin of (10, 0) facing +X with distances 2 and 3 gives a trailer origin of (5,
        /// 0) and angle 0.
        /// </summary>
        private void SetVehicleStartingPosition(Trailer trailer, List<VehicleState> states)
        {
            Point2d vehicleOrigin = states[0].Position.CoordinateSystem2d.Origin;
            
            Point2d originePoint = vehicleOrigin + (states[0].Position.CoordinateSystem2d.Xaxis.Negate().GetNormal() *
                                                    (trailer.ConnectionDistanceTrailer +
                                                     trailer.ConnectionDistanceVehicle));
            Matrix2d matrix = Matrix2d.Displacement(new Vector2d(originePoint.X, originePoint.Y));

            // The rotation about the origin is applied first and the displacement after it, so
            // rotating does not move the placed origin.
            trailer.VehiclePosition = matrix * Matrix2d.Rotation(states[0].Position.CoordinateSystem2d.Xaxis.Angle, _zeroPoint);
        }

        /// <summary>
        /// Solves for the steering angle at which DistanceToTargetPoint is zero. The guess of ±π/4
        /// takes its sign from the side the connection point moved toward.
        /// FindSecondAngleTargetPoint finds an angle with the opposite residual sign, and bisection
        /// narrows that bracket until the residual is within 1e-7.
        /// </summary>
        private double? VehicleMovingToRadius(Trailer trailer, Point2d connectionPoint, Point2d prevConnectionPoint,
            
            ref double distanceToMove)
        {
            double aproxAngle = Math.PI / 4;
            if (!IsAngleOnTop(trailer.VehiclePosition.CoordinateSystem2d.Xaxis,
                    connectionPoint - prevConnectionPoint))
            {
                aproxAngle *= -1;
            }

            double firstAngleTarget = aproxAngle;
            double secondAngleTarget = FindSecondAngleTargetPoint(trailer, connectionPoint, aproxAngle);
            double targetAngle;
            do
            {
                targetAngle = (firstAngleTarget + secondAngleTarget) / 2;

                double yInvertedAngleToTargetPointDifferenceSecond =
                    DistanceToTargetPoint(trailer, connectionPoint, targetAngle);
                double yInvertedTargetAngleDifference =
                    DistanceToTargetPoint(trailer, connectionPoint, firstAngleTarget);

                // The same sign at the lower end and at the midpoint puts the root between the
                // midpoint and secondAngleTarget, so the lower end moves up; otherwise the upper
                // end moves down.
                if (yInvertedTargetAngleDifference * yInvertedAngleToTargetPointDifferenceSecond > 0)
                {
                    firstAngleTarget = targetAngle;
                }
                else
                {
                    secondAngleTarget = targetAngle;
                }

            } while (Math.Abs(DistanceToTargetPoint(trailer, connectionPoint, targetAngle)) > 0.0000001);

            distanceToMove = GetDistanceToMove(trailer, connectionPoint, targetAngle);
            return targetAngle;
        }

        /// <summary>
        /// True when vec2 lies less than 180° counter-clockwise from vec1. Example: vec1 at 350°
        /// and vec2 at 10° give -340°, wrapped to 20°, so true.
        /// </summary>
        private bool IsAngleOnTop(Vector2d vec1, Vector2d vec2)
        {
            double angle1 = vec1.Angle;
            double angle2 = vec2.Angle;
            double differenceY_Inverted_Angle = angle2 - angle1;
            if (differenceY_Inverted_Angle < 0)
            {
                differenceY_Inverted_Angle += DegreeToRad(360);
            }

            if (differenceY_Inverted_Angle < DegreeToRad(180))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Probes aproxA ± 0.1, ± 0.2 and so on up to ± 0.8 rad (eight steps, as the bound is π/4 +
        /// 0.05), testing the plus side first. Returns the first probe whose residual has the
        /// opposite sign to the residual at aproxA. Throws when no probe brackets the root, which
        /// includes a residual of exactly zero at aproxA.
        /// </summary>
        private double FindSecondAngleTargetPoint(Trailer trailer, Point2d connectionPoint, double aproxA)
        {
            double firstDistanceDifference = DistanceToTargetPoint(trailer, connectionPoint, aproxA);
            
            const double angleChangeStep = 0.1;
            
            for (double i = angleChangeStep; i < Math.PI / 4 + angleChangeStep / 2; i += angleChangeStep)
            {
                double AproxAngleDiPlus = aproxA + i;
                double AproxAngleDiMinus = aproxA - i;

                // Example with aproxA = π/4 ≈ 0.785 and i = 0.8: the plus probe 1.585 stays under
                // the 100° limit of about 1.745, while the minus probe -0.015 crosses zero and
                // becomes 1e-6.
                AproxAngleDiPlus = LimitIncrementValue(AproxAngleDiPlus, aproxA);
                AproxAngleDiMinus = LimitIncrementValue(AproxAngleDiMinus, aproxA);

                double distance1 = DistanceToTargetPoint(trailer, connectionPoint, AproxAngleDiPlus);
                double distance2 = DistanceToTargetPoint(trailer, connectionPoint, AproxAngleDiMinus);

                if ((firstDistanceDifference) * distance1 < 0)
                {
                    return AproxAngleDiPlus;
                }

                if ((firstDistanceDifference) *distance2 < 0)
                {
                    return AproxAngleDiMinus;
                }
            }

            throw new Exception("Angle not found");

        }

        /// <summary>
        /// Residual for a steering angle: the world distance from its rotation center to the new
        /// connection point, minus the distance to the trailer's current connection point. Zero
        /// means both points lie on one circle around that center, so turning about it carries the
        /// connection point onto the target.
        /// </summary>
        private double DistanceToTargetPoint(Trailer trailer, Point2d connectionPoint, double angle)
        {
            double distanceFromTrailerAxleToRotationCenter;
            Point2d pointDistance =
                trailer.GetVehicleRotationCenter(angle, out distanceFromTrailerAxleToRotationCenter);

            Point2d target = pointDistance.TransformBy(trailer.VehiclePosition);
            double distanceBetweenPoints = target.GetDistanceTo(connectionPoint);

            return distanceBetweenPoints - target.GetDistanceTo(trailer.GetConnectionPoint());
        }

        /// <summary>
        /// Arc length of that turn: the unsigned angle between the center-to-current and
        /// center-to-target vectors, times the radius. Example: 0.1 rad at radius 5 gives 0.5.
        /// </summary>
        private double GetDistanceToMove(Trailer trailer, Point2d connectionPoint, double angle)
        {
            double distanceFromTrailerAxleToRotationCenter;
            Point2d pointDistance =
                trailer.GetVehicleRotationCenter(angle, out distanceFromTrailerAxleToRotationCenter);

            Point2d target = pointDistance.TransformBy(trailer.VehiclePosition);
            double angleDifference = (trailer.GetConnectionPoint() - target).GetAngleTo(connectionPoint - target);

            return Math.Abs(angleDifference * target.GetDistanceTo(trailer.GetConnectionPoint()));
        }

        /// <summary>
        /// Clamps a probe to ±100°. A probe that has crossed to the other sign from originalValue
        /// is replaced by 1e-6 with originalValue's sign, so the search never steers to the
        /// opposite side.
        /// </summary>
        private double LimitIncrementValue(double incementValue, double originalValue)
        {
            if (incementValue > DegreeToRad(100))
            {
                return DegreeToRad(100);
            }

            if (incementValue < -DegreeToRad(100))
            {
                return -DegreeToRad(100);
            }

            if (incementValue * originalValue < 0)
            {

                return 0.000001 * Math.Sign(originalValue);
            }

            return incementValue;
        }
    }
}
