using Autotrack.Models.VehicleModels;
using MyUtilities.Geometry;
using MyUtilities.Helpers;
using System;
using System.Linq;

namespace Autotrack.Models.Vehicles
{
    public class Truck : Vehicle
    {
        public Truck(CurrentPosition position, Dimensions dimensions, Geometry geometry) : base(position, dimensions, geometry)
        {

        }

        /// <summary>
        /// Moves vehicle.
        /// 
        /// Given an arc vehicle moves along a trajectory from its current position to
        /// the position needed to cover that arc.
        /// 
        /// Given the wheelbase, the front axle turns around a hypothetical point. 
        /// This function updates CurrentPosition.Direction and the position where the
        /// truck will end up.
        /// </summary>
        public override void Move(double distance, Vehicle previous)
        {
            // Distance is always positive according to the model.
            distance = Math.Abs(distance);

            Vector2d direction;
            Point2d frontPoint;

            // If steering the vehicle is in an ackermann or transition move.
            if (IsTurning)
            {
                // Pivot point is defined by the old position of the chassis.
                var piv_front_vec = position.PivotPoint.Value.GetVectorTo(position.FrontPoint);
                var piv_rear_vec = position.PivotPoint.Value.GetVectorTo(position.RearAckermannPoint);
                var c = piv_front_vec.Length;

                // Rotation in degrees for an arc of the given distance on a circle of radius c (x degrees = distance / (2pi*c) * 360).
                var rotation_angle = distance * 180 / (Math.PI * c);

                // The rotation might rotate clockwise; minus sign. It rotates counter depending on the steering angle.
                rotation_angle *= -Math.Sign(SteerAngleDeg);

                var trans = Matrix2d.CreateRotation(rotation_angle);
                var new_front_vec = trans.Transform(piv_front_vec);
                var new_rear_vec = trans.Transform(piv_rear_vec);

                var new_front = position.PivotPoint.Value.Add(new_front_vec);
                var new_rear = position.PivotPoint.Value.Add(new_rear_vec);

                // The direction comes from the rotated rear Ackermann point, which keeps it
                // tangent to the turning circle.
                var new_direction = new_rear.GetVectorTo(new_front);
                
                direction = new_direction;
                frontPoint = new_front;

            }
            else
            {
                direction = position.Direction;
                frontPoint = position.FrontPoint.Add(position.Direction * distance);
            }

            // Save the new position (refernce of frontPoint).
            position.Direction = direction;
            position.Position = frontPoint;
        }
    }
}
