using Autotrack.Models.VehicleModels;
using MyUtilities.Geometry;
using MyUtilities.Helpers;
using System;
using System.Diagnostics;
using System.Linq;

namespace Autotrack.Models.Vehicles
{
    public class Trailer : Vehicle
    {
        /// <summary>
        /// Snapshot of the towing vehicle taken before anything moves, since the vehicle ahead
        /// moves first in each step.
        /// </summary>
        private class PreMoveData
        {
            public Point2d Attach;
            public Vector2d Direction;
            public Point2d? Pivot;
        }
        private enum MovementType
        {
            Straight,
            Ackermann,
            Transition
        }

        // Pre move set up
        private PreMoveData frontPreMove = null;

        public Trailer(CurrentPosition position, Dimensions dimensions, Geometry geometry) : base(position, dimensions, geometry)
        {

        }

        /// <summary>
        /// Occurs before move takes place so it needs always to be called before move. We get the information from the previous vehicle before it ends up moving.
        /// </summary>
        public override void PreMove(Vehicle previous)
        {
            frontPreMove = new PreMoveData()
            {
                Attach = previous.Position.RearAttachPosition,
                Direction = previous.Position.Direction,
                Pivot = previous.Position.PivotPoint
            };
        }

        /// <summary>
        /// Calculates logic for moving the vehicle.
        /// </summary>
        public override void Move(double distance, Vehicle previous)
        {
            // Decide if we want to move straight on or in ackermann.
            var movement1 = MovementType.Straight;

            // 1. Does the trailer stand straight? (Note, this is only the initial orientation. We still need to do the transition.)
            bool isPreStraight = Math.Abs(frontPreMove.Direction.GetAngleDeg(Position.Direction)) < 0.0005;

            // 2. Does vehicles stand inline? Find any "crossing" point.
            var movement2 = MovementType.Straight;
            if (frontPreMove.Pivot != null)
            {
                // The front pivot staying within 1E-5 means the vehicle ahead kept a steady turn;
                // a moved pivot means it is changing its turn.
                if (frontPreMove.Pivot != null && previous.Position.PivotPoint != null && frontPreMove.Pivot.Value.GetVectorTo(previous.Position.PivotPoint.Value).Length < 1E-5)
                    movement2 = MovementType.Ackermann;
                else
                    movement2 = MovementType.Transition;
            }

            // Move (1) + (2) together. => (3) Regular Straight; (4) Regular Ackermann; (5) Transition

            double final_turn_angle = 0;
            bool custom_turn_angle = false;

            switch (movement2)
            {
                case MovementType.Straight:
                    if (isPreStraight) // (3)
                        movement1 = MovementType.Straight;
                    else // (5)
                        movement1 = MovementType.Transition;
                    break;
                case MovementType.Ackermann:
                    // Decision: Straight or Ackermann?
                    movement1 = MovementType.Transition;
                    if (position.PivotPoint != null)
                    {
                        Point2d pivotA = frontPreMove.Pivot.Value;
                        Point2d pivotB = position.PivotPoint.Value;
                        // Only when this trailer's pivot matches the front pivot within 0.01 does
                        // it follow the same circle.
                        if (pivotA.GetVectorTo(pivotB).Length < .01)
                            movement1 = MovementType.Ackermann;
                    }
                    break;
                case MovementType.Transition:
                    movement1 = MovementType.Transition;
                    break;
            }

            var backPoint = previous.Position.RearAttachPosition;

            if (movement1 == MovementType.Straight)
            {
                position.Position = backPoint;
            }
            else if (movement1 == MovementType.Ackermann)
            {
                var vec2 = frontPreMove.Pivot.Value.GetVectorTo(frontPreMove.Attach);
                var vec3 = frontPreMove.Pivot.Value.GetVectorTo(backPoint);
                // Rotates this trailer around its pivot by the angle the front attach point swept
                // around the shared pivot.
                var angle = vec2.GetAngleDeg(vec3);

                var v = position.PivotPoint.Value.GetVectorTo(position.RearAckermannPoint);
                var backDir = v.Rotate(angle);

                var newBackPoint = backPoint;
                var newFrontPoint = position.PivotPoint.Value.Add(backDir);
                position.Direction = newFrontPoint.GetVectorTo(newBackPoint);
                position.Position = newBackPoint;

                Debug.WriteLine("Trailer Ackermann.");
            }
            else if (movement1 == MovementType.Transition)
            {
                // We take the old front position and the new back position, and then find the intersection where the wheelbase minus
                // rear attach point is.
                // Find chord intersection.
                var oldFront = frontPreMove.Attach;
                var newBack = backPoint;
                var newDir = position.Direction;

                // Places the trailer's front so the Ackermann wheelbase spans from it to the new
                // attach point.
                var newFront = _FindSuitableRearTransitionNodeNoSteering(oldFront, newBack, newDir, this.Dimensions.AckermannWheelbase);
                
                position.Position = newBack;
                position.Direction = newFront.GetVectorTo(newBack);

                // If the preceeding vehicle took the transition step, we must
                //   assume that we will not achieve a ackermann this time. So we must steer
                //   the vehicle explictly.
                // We must steer our vehicle in the "wrong" direction. For example going 90 - 0.
                //   Cause it will enforce a forward movement next time.
                Vector2d turn;
                if (previous.Position.PivotPoint != null)
                {
                    Point2d pivot = previous.Position.PivotPoint.Value;
                    Vector2d vec = position.FrontPoint.GetVectorTo(pivot);
                    
                    // The sign picks the side of the pivot so the turn vector faces the direction
                    // that the following step can use.
                    int factor = position.Direction.GetAngleDeg(vec) > 0 ? -1 : 1;
                    
                    turn = vec.Rotate(factor * 90);

                }
                else
                {
                    turn = previous.Position.Direction;
                }


                var angle = turn.GetAngleDeg(position.Direction);

                final_turn_angle = angle;
                custom_turn_angle = true;
            }

            // Only the transition case changes steering; straight and Ackermann keep the previous
            // angle.
            if (custom_turn_angle)
                SteerAngleDeg = final_turn_angle;

            // Cleared so a Move without a fresh PreMove throws instead of using stale data.
            frontPreMove = null;
        }

        /// <summary>
        /// No Steering implementation of _FindSuitableRearTransitionNode
        /// Determines where to place a trailer's rear attach point during the transition phase
        /// where the trailer's rear attach point is transitioned from a prior point to a new
        /// point.
        /// </summary>
        /// <param name="oldFront">The point where the the rear attach point on the tow vehicle
        /// currently rests.</param>
        /// <param name="newBack">The point where the trailer is to rest after the transition.</param>
        /// <param name="oldDirection">The direction the trailer takes after any steering adjustment.</param>
        /// <param name="length">The Ackermann wheelbase of the trailer.</param>
        internal static Point2d _FindSuitableRearTransitionNodeNoSteering(Point2d oldFront, Point2d newBack, Vector2d oldDirection, double length)
        {
            var lengthOldFrontNewBack = oldFront.GetVectorTo(newBack).Length;
            var oldAngleDeg = oldDirection.GetAngleDeg(oldFront.GetVectorTo(newBack));
            // Uses the triangle's interior angle at newBack, which is 180 minus the angle at the
            // old front.
            var newAngleDeg = 180 - oldAngleDeg;
            var newAngleRad = Calculations.DegreesToRadians(newAngleDeg);

            // Law of cosines

            var a = 1;
            // Solves x^2 - 2 L cos(θ) x + (L^2 - length^2) = 0 for the distance back along the
            // direction. Example: L 3, θ 90°, length 5 gives x = 4.
            var b = -2 * lengthOldFrontNewBack * Math.Cos(newAngleRad);
            var c = lengthOldFrontNewBack * lengthOldFrontNewBack - length * length;
            var d = b * b - 4 * a * c;
            // If the discriminant is negative, d is NaN and the returned point is NaN.
            d = Math.Sqrt(d);

            // Takes the larger root, placing the point behind oldFront along the negated
            // direction.
            var pos = (-b + d) / (2 * a);

            var finalvalue = pos;
            var ret = oldFront.Add(oldDirection.Negate().GetUnitVector() * finalvalue);

            return ret;
        }
    }
}
