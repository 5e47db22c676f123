/*
 * Turns a polyline into a list of vehicle states that follow it, one state for each move of at
 * most VehicleMovementStep. GenerateVehicleStates places the vehicle at the first vertex facing
 * along the first segment, then loops. A vehicle almost aligned with the current segment is reset
 * to its exact direction. One exactly aligned drives straight with zero steering. Any other gets a
 * steering angle found by bisection, so that its arc ends on the segment line or, near the next
 * vertex, passes through that vertex. The segment index passes by ref through the helpers, which
 * advance it at each vertex and return null after the last segment, ending the loop. Position and
 * heading are read from and written to VehiclePosition, a 2D matrix whose origin and X axis give
 * them.
 */
using DynamicCurves.DcApplication.Data;
using DynamicCurves.DcApplication.Vehicles;
using System;
using System.Collections.Generic;

namespace DynamicCurves.DcApplication.Logic
{
    public class VehicleAi
    {
        /// <summary>
        /// Local origin of the vehicle frame; rotation centers from GetVehicleRotationCenter are
        /// measured from it to get the turn radius.
        /// </summary>
        readonly Teigha.Geometry.Point2d _zeroPoint = new Teigha.Geometry.Point2d(0, 0);
        /// <summary>
        /// Length of one generated move. It is public and mutable: AnimationDialog divides a speed
        /// in m/s by it to get states per second.
        /// </summary>
        public static double VehicleMovementStep = 0.1;

        /// <summary>
        /// Needs at least two points, since the start pose reads polyline[1]. Each state is
        /// captured after a move, so the start pose itself is not in the list.
        /// </summary>
        public List<VehicleState> GenerateVehicleStates(Vehicle vehicle, List<Teigha.Geometry.Point2d> polyline)
        {
            List<VehicleState> generatedVehicleStates = new List<VehicleState>();

            double distanceStep = 0; //prva vrednost ni pomembna, pozeni za vsak slucaj
            int indexPolyline = 0;

            SetVehicleStartingPosition(vehicle, polyline);

            while (true)
            {
                // Near alignment is tested first. It rebuilds the pose with the heading exactly on
                // the segment, and the next pass then takes the straight path through
                // IsVehicleOnLine.
                if (AreVehicleAndLineAnglesAlmostSame(vehicle, polyline, indexPolyline) == true)
                {
                    VehicleState vehicleState = NormalizeTheVehicle(vehicle, polyline, ref indexPolyline);
                    if (vehicleState == null)
                        break;
                    generatedVehicleStates.Add(vehicleState);
                }
                else
                {
                    double? nextAngle = CalculateNextAngle(vehicle, polyline, ref distanceStep, ref indexPolyline);
                    if (nextAngle == null)
                        break;

                    // Steering is set before Update moves the vehicle by distanceStep; the
                    // snapshot is taken afterwards.
                    vehicle.SetVehicleAngle((double)nextAngle);
                    vehicle.Update(distanceStep);

                    var vehicleState = vehicle.GetVehicleState();

                    vehicleState.DistanceMoved = distanceStep;
                    vehicleState.TrailerState = null;

                    generatedVehicleStates.Add(vehicleState);
                }
            }

            return generatedVehicleStates;
        }

        private void SetVehicleStartingPosition(Vehicle vehicle, List<Teigha.Geometry.Point2d> polyline)
        {
            // The pose is displacement times rotation about the origin, so the local origin lands
            // on the first vertex with the X axis along the first segment. Points (10,0) and
            // (10,5) give a pose at (10,0) heading 90°.
            var startingPositionMatrix = Teigha.Geometry.Matrix2d.Displacement(
                new Teigha.Geometry.Vector2d(polyline[0].X, polyline[0].Y));  //move to start

            startingPositionMatrix *= Teigha.Geometry.Matrix2d.Rotation(
                (polyline[1] - polyline[0]).Angle, _zeroPoint);   //translate to 0 position

            vehicle.VehiclePosition = startingPositionMatrix;
            vehicle.SetVehicleAngle(0);

        }

        private double? CalculateNextAngle(Vehicle vehicle, List<Teigha.Geometry.Point2d> polyline, ref double distanceToMove, ref int indexPolyline)
        {
            if (IsVehicleOnLine(vehicle, polyline, indexPolyline))
            {
                return VehicleMovingForward(vehicle, polyline, ref distanceToMove, ref indexPolyline);
            }
            else
            {
                return VehicleMovingToRadius(vehicle, polyline, ref distanceToMove, ref indexPolyline);
            }
        }

        /// <summary>
        /// Exact alignment holds when the heading and the segment angle differ by under 1e-14 rad,
        /// or by almost a full turn, which covers one direction reported near 0 and the other just
        /// under 2π.
        /// </summary>
        private bool IsVehicleOnLine(Vehicle vehicle, List<Teigha.Geometry.Point2d> polyline, int indexPolyline)
        {
            double lineAngle = (polyline[indexPolyline + 1] - polyline[indexPolyline]).Angle;
            if (Math.Abs(lineAngle - vehicle.VehiclePosition.CoordinateSystem2d.Xaxis.Angle) < 1e-14 ||
                Math.Abs(lineAngle - vehicle.VehiclePosition.CoordinateSystem2d.Xaxis.Angle) > Utility.Helper.DegreeToRad(359.9999999999999))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Moves a full step unless the next vertex is closer than that or within 0.001 of it; then
        /// it moves exactly to the vertex and switches segment. At 0.35 away it moves 0.1, and at
        /// 0.1005 away it moves 0.1005. Returns 0 steering, or null after the last segment, so that
        /// final move adds no state.
        /// </summary>
        private double? VehicleMovingForward(Vehicle vehicle, List<Teigha.Geometry.Point2d> polyline, ref double distanceToMove, ref int indexPolyline)
        {
            double distance = vehicle.VehiclePosition.CoordinateSystem2d.Origin.GetDistanceTo(polyline[indexPolyline + 1]);

            if (distance >= VehicleMovementStep && Math.Abs(distance - VehicleMovementStep) > 0.001) //doesn't intersect along this line
            {
                distanceToMove = VehicleMovementStep;
            }
            else //intersect along this line
            {
                distanceToMove = distance;

                indexPolyline++;
                if (indexPolyline >= polyline.Count - 1)
                {
                    return null;
                }
            }
            return 0;
        }

        /// <summary>
        /// Far from the vertex it keeps the full step and searches a steering angle for it. Near
        /// the vertex, the arc length comes from the steering angle that reaches the vertex.
        /// </summary>
        private double? VehicleMovingToRadius(Vehicle vehicle, List<Teigha.Geometry.Point2d> polyline, ref double distanceToMove, ref int indexPolyline)
        {
            double distance = vehicle.VehiclePosition.CoordinateSystem2d.Origin.GetDistanceTo(polyline[indexPolyline + 1]);

            if (distance >= VehicleMovementStep && Math.Abs(distance - VehicleMovementStep) > 0.001) //doesn't intersect along this line
            {
                distanceToMove = VehicleMovementStep;
                return GetAngleByDistanceMovingToRadius(vehicle, polyline, indexPolyline); // returns only the angle
            }
            else //intersect along this line
            {
                double angle = GetAngleByPointMovingToRadius(vehicle, polyline, ref distanceToMove, indexPolyline); // returns also the length

                // The index advances only after the search, because GetAngleByPointMovingToRadius
                // must still read the current segment's end vertex.
                indexPolyline++;
                if (indexPolyline >= polyline.Count - 1)
                {
                    return null;
                }

                return angle;
            }
        }

        private double GetAngleByDistanceMovingToRadius(Vehicle vehicle, List<Teigha.Geometry.Point2d> polyline, int indexPolyline)
        {
            // we are aproximatly calculating the angle needed to rotate in order to reach the next line

            double aproxA = Math.PI / 4;
            // The starting guess is 45° of steering, positive when the segment direction lies
            // counterclockwise of the heading and negative otherwise.
            if (IsAngleOnTop(vehicle.VehiclePosition.CoordinateSystem2d.Xaxis, polyline[indexPolyline + 1] - polyline[indexPolyline]) == false)
            {
                aproxA *= -1;
            }

            double bSeg = aproxA;
            // The second angle has a DistanceToLineSegment value of the opposite sign, so the pair
            // brackets a zero.
            double aSeg = FindSecondAngle(vehicle, polyline, indexPolyline, aproxA);

            // we find the angle needed to rotate in order to reach the line by using binary search
            // binary seach will find the zero point in a function (the only one that will be)
            double i;
            // Replaces the end whose distance shares the midpoint's sign, keeping a sign change
            // inside the bracket. It repeats until the midpoint's distance is below 1e-7.
            while (true)
            {
                i = (aSeg + bSeg) / 2;

                double dist = DistanceToLineSegment(vehicle, polyline, indexPolyline, i);
                double distLA = DistanceToLineSegment(vehicle, polyline, indexPolyline, bSeg);

                if (distLA * dist > 0)
                    bSeg = i;
                else
                    aSeg = i;

                if (Math.Abs(dist) < 0.0000001)
                    break;
            }

            return i;
        }

        /// <summary>
        /// Scans outward from the guess with i = 0.1 … 0.8 rad (eight passes), testing guess+i and
        /// guess−i. It returns the first candidate whose distance has the opposite sign to the
        /// guess's, or throws when none does.
        /// </summary>
        private double FindSecondAngle(Vehicle vehicle, List<Teigha.Geometry.Point2d> polyline, int indexPolyline, double aproxA)
        {
            double aproxDist = DistanceToLineSegment(vehicle, polyline, indexPolyline, aproxA);

            for (double i = 0.1; i < Math.PI / 4 + 0.05; i += 0.1)
            {
                double fixTop = aproxA + i;
                double fixButtom = aproxA - i;

                fixTop = LimitIncrementValue(fixTop, aproxA);
                fixButtom = LimitIncrementValue(fixButtom, aproxA);

                double distFixT = DistanceToLineSegment(vehicle, polyline, indexPolyline, fixTop);
                double distFixD = DistanceToLineSegment(vehicle, polyline, indexPolyline, fixButtom);

                if (aproxDist * distFixT < 0)
                    return fixTop;
                if (aproxDist * distFixD < 0)
                    return fixButtom;
            }
            throw (new Exception("Angle not found"));
        }

        /// <summary>
        /// Clamps a candidate to ±85°. A value that crossed zero becomes 1e-6 with the guess's
        /// sign. With guess π/4, guess+0.7 = 1.485 is clamped to 1.4835 (85°), and guess−0.8
        /// becomes 0.000001.
        /// </summary>
        private double LimitIncrementValue(double incementValue, double originalValue)
        {
            if (incementValue > Utility.Helper.DegreeToRad(85))
                return Utility.Helper.DegreeToRad(85);
            else if (incementValue < -Utility.Helper.DegreeToRad(85))
                return -Utility.Helper.DegreeToRad(85);
            else if (incementValue * originalValue < 0)
                return 0.000001 * Math.Sign(originalValue);
            else
                return incementValue;
        }

        /// <summary>
        /// True when vec2 lies counterclockwise of vec1 by less than 180°, after wrapping the
        /// difference once. vec1 at 350° and vec2 at 10° give −340° + 360° = 20°, so the result is
        /// true.
        /// </summary>
        private bool IsAngleOnTop(Teigha.Geometry.Vector2d vec1, Teigha.Geometry.Vector2d vec2)
        {
            double angleA = vec1.Angle;
            double angleB = vec2.Angle;

            double result = angleB - angleA;

            if (result < 0)
                result += Utility.Helper.DegreeToRad(360);

            if (result < Utility.Helper.DegreeToRad(180))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Signed distance between the segment's line and where the vehicle origin ends after one
        /// step along the arc for this steering angle. The arc angle is the step divided by the
        /// radius, the distance of the local rotation center from the local origin, signed like the
        /// steering. The pose times a rotation about that local center gives the moved pose. Line2d
        /// is the unbounded line through both vertices.
        /// </summary>
        private double DistanceToLineSegment(Vehicle vehicle, List<Teigha.Geometry.Point2d> polyline, int indexPolyline, double angle)
        {
            Teigha.Geometry.Point2d distBeforeMoving = vehicle.GetVehicleRotationCenter(angle, out double radis);

            double rotationAngle = VehicleMovementStep / distBeforeMoving.GetDistanceTo(_zeroPoint);
            rotationAngle *= Math.Sign(angle);

            Teigha.Geometry.Matrix2d rotationMatrix = (vehicle.VehiclePosition * Teigha.Geometry.Matrix2d.Rotation(rotationAngle, (distBeforeMoving)));

            Teigha.Geometry.Point2d newPostion = rotationMatrix.CoordinateSystem2d.Origin;


            var line = new Teigha.Geometry.Line2d(polyline[indexPolyline + 1], polyline[indexPolyline]);
            double distance = line.GetDistanceTo(newPostion);

            // normalPosFixer becomes −1 when the displacement is not counterclockwise of the
            // segment direction. The result is negated when it has the same sign as the steering.
            int normalPosFixer = 1;

            if (IsAngleOnTop((newPostion - vehicle.VehiclePosition.CoordinateSystem2d.Origin), polyline[indexPolyline + 1] - polyline[indexPolyline]) == false)
            {
                normalPosFixer *= -1;
            }


            if (angle * normalPosFixer > 0)
            {
                return distance * -1;
            }
            else
            {
                return distance;
            }
        }

        /// <summary>
        /// Uses the same bracket-and-bisect steps, but it seeks the zero of DistanceToTargetPoint:
        /// a steering angle whose turning circle passes through the next vertex. The arc length to
        /// that vertex becomes the move.
        /// </summary>
        private double GetAngleByPointMovingToRadius(Vehicle vehicle, List<Teigha.Geometry.Point2d> polyline, ref double distanceToMove, int indexPolyline)
        {
            double aproxA = Math.PI / 4;
            if (IsAngleOnTop(vehicle.VehiclePosition.CoordinateSystem2d.Xaxis, polyline[indexPolyline + 1] - polyline[indexPolyline]) == false)
            {
                aproxA *= -1;
            }

            double bSeg = aproxA;
            double aSeg = FindSecondAngleTargetPoint(vehicle, polyline, indexPolyline, aproxA);

            double i;
            while (true)
            {
                i = (aSeg + bSeg) / 2;

                double dist = DistanceToTargetPoint(vehicle, polyline, indexPolyline, i);
                double distLA = DistanceToTargetPoint(vehicle, polyline, indexPolyline, bSeg);

                if (distLA * dist > 0)
                    bSeg = i;
                else
                    aSeg = i;

                if (Math.Abs(dist) < 0.0000001)
                    break;
            }
            distanceToMove = GetDistanceToMove(vehicle, polyline, indexPolyline, i);

            return i;
        }

        private double FindSecondAngleTargetPoint(Vehicle vehicle, List<Teigha.Geometry.Point2d> polyline, int indexPolyline, double aproxA)
        {
            double aproxDist = DistanceToTargetPoint(vehicle, polyline, indexPolyline, aproxA);

            for (double i = 0.1; i < Math.PI / 4 + 0.05; i += 0.1)
            {
                double fixTop = aproxA + i;
                double fixButtom = aproxA - i;

                fixTop = LimitIncrementValue(fixTop, aproxA);
                fixButtom = LimitIncrementValue(fixButtom, aproxA);

                double distFixT = DistanceToTargetPoint(vehicle, polyline, indexPolyline, fixTop);
                double distFixD = DistanceToTargetPoint(vehicle, polyline, indexPolyline, fixButtom);

                if (aproxDist * distFixT < 0)
                    return fixTop;
                if (aproxDist * distFixD < 0)
                    return fixButtom;
            }
            throw (new Exception("Angle not found"));
        }

        /// <summary>
        /// Distance from the world rotation center to the next vertex minus the turning radius. It
        /// is zero when the vertex lies on the circle the vehicle origin follows, and negative
        /// inside that circle.
        /// </summary>
        private double DistanceToTargetPoint(Vehicle vehicle, List<Teigha.Geometry.Point2d> polyline, int indexPolyline, double angle)
        {
            Teigha.Geometry.Point2d distBeforeMoving = vehicle.GetVehicleRotationCenter(angle, out double radis);

            Teigha.Geometry.Point2d startPos = distBeforeMoving.TransformBy(vehicle.VehiclePosition);

            double distance = startPos.GetDistanceTo(polyline[indexPolyline + 1]);
            return distance - distBeforeMoving.GetDistanceTo(_zeroPoint);
        }

        /// <summary>
        /// Angle at the rotation center between the radii to the vehicle origin and to the vertex,
        /// times the radius; radius 5 and 0.3 rad give an arc of 1.5.
        /// </summary>
        private double GetDistanceToMove(Vehicle vehicle, List<Teigha.Geometry.Point2d> polyline, int indexPolyline, double angle)
        {
            Teigha.Geometry.Point2d distBeforeMoving = vehicle.GetVehicleRotationCenter(angle, out double radis);
            Teigha.Geometry.Point2d rotationPoint = distBeforeMoving.TransformBy(vehicle.VehiclePosition);
            double roatationAngle = (vehicle.VehiclePosition.CoordinateSystem2d.Origin - rotationPoint).GetAngleTo(polyline[indexPolyline + 1] - rotationPoint);

            return Math.Abs(roatationAngle * distBeforeMoving.GetDistanceTo(_zeroPoint));
        }

        /// <summary>
        /// An exact match returns false so the straight path handles it. A difference under 0.005
        /// rad, or above 359.95° on wrap-around, returns true. A difference of 0.003 rad therefore
        /// leads to NormalizeTheVehicle.
        /// </summary>
        private bool AreVehicleAndLineAnglesAlmostSame(Vehicle vehicle, List<Teigha.Geometry.Point2d> polyline, int indexPolyline)
        {
            double lineAngle = (polyline[indexPolyline + 1] - polyline[indexPolyline]).Angle;

            if (Math.Abs(lineAngle - vehicle.VehiclePosition.CoordinateSystem2d.Xaxis.Angle) < 1e-14 ||
                Math.Abs(lineAngle - vehicle.VehiclePosition.CoordinateSystem2d.Xaxis.Angle) > Utility.Helper.DegreeToRad(359.9999999999999))
            {
                return false;
            }
            else if (Math.Abs(lineAngle - vehicle.VehiclePosition.CoordinateSystem2d.Xaxis.Angle) < 0.005 ||
                Math.Abs(lineAngle - vehicle.VehiclePosition.CoordinateSystem2d.Xaxis.Angle) > Utility.Helper.DegreeToRad(359.95))
            { //samo da so skoraj iste
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// The step length is chosen as in VehicleMovingForward. The new position is the current
        /// origin moved that far along the segment's unit direction. The pose is then rebuilt with
        /// the heading exactly equal to the segment angle and zero steering.
        /// </summary>
        private VehicleState NormalizeTheVehicle(Vehicle vehicle, List<Teigha.Geometry.Point2d> polyline, ref int indexPolyline)
        {
            double distanceToMove;
            int originallIndexPolyline = indexPolyline;

            //calculate new vehicle position

            double distance = vehicle.VehiclePosition.CoordinateSystem2d.Origin.GetDistanceTo(polyline[indexPolyline + 1]);

            if (distance >= VehicleMovementStep && Math.Abs(distance - VehicleMovementStep) > 0.001) //doesn't intersect along this line
            {
                distanceToMove = VehicleMovementStep;
            }
            else //intersect along this line
            {
                distanceToMove = distance;

                indexPolyline++;
                if (indexPolyline >= polyline.Count - 1)
                {
                    return null;
                }
            }

            Teigha.Geometry.Vector2d normalTransform = (polyline[originallIndexPolyline + 1] - polyline[originallIndexPolyline]).GetNormal();

            Teigha.Geometry.Point2d point = vehicle.VehiclePosition.CoordinateSystem2d.Origin + (distanceToMove * normalTransform);
            if (indexPolyline > originallIndexPolyline)
            {
                // When the segment ended, the vertex itself is used, so the pose sits exactly on
                // it.
                point = polyline[originallIndexPolyline + 1];
            }

            var startingPositionMatrix = Teigha.Geometry.Matrix2d.Displacement(new Teigha.Geometry.Vector2d(point.X, point.Y));  //move to start

            // The heading comes from the segment just travelled, even after the index advanced, so
            // any mismatch with the next segment is handled on the following pass.
            startingPositionMatrix *= Teigha.Geometry.Matrix2d.Rotation((polyline[originallIndexPolyline + 1] - polyline[originallIndexPolyline]).Angle, _zeroPoint);   //translate to 0 position

            vehicle.VehiclePosition = startingPositionMatrix;
            vehicle.SetVehicleAngle(0);

            var vehicleState = vehicle.GetVehicleState();
            vehicleState.DistanceMoved = distanceToMove;

            return vehicleState;
        }
    }

}
