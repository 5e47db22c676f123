/*
 * Models a fixed two-axle car as a rigid body whose pose is a 2D matrix. The steering front axle
 * sits at the local origin and the rear axle 2.6 units behind it. Update advances the pose either
 * straight along the local X axis or around a turning centre that GetVehicleRotationCenter places
 * on the rear-axle line, based on the front wheel angle. Draw maps the fixed body outline through
 * the pose, creating the drawing entity on the first call and editing it on later calls, then
 * draws both axles. GetVehicleState and SetVehicleState carry the pose and steering angle, and
 * Clone uses them to copy a car.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using Utility;
using Teigha.Geometry;
using static DynamicCurves.DcApplication.Data.CurveData;

namespace DynamicCurves.DcApplication.Vehicles
{
    public class Car : Vehicle
    {
        /// <summary>
        /// Local-to-world transform of the car; each movement is multiplied on the right, so every
        /// step is expressed in the car's own frame and then mapped to the world.
        /// </summary>
        private Matrix2d _position;

        public Wheels FrontWheels { get; set; }
        public Wheels RearWheels { get; set; }

        public override double TurnAngleStep { get => _turnAngleStep; set => _turnAngleStep = value; }
        public override double MaxTurnAngle { get => _maxTurnAngle; set => _maxTurnAngle = value; }
        public override bool HasTrailer => _hasTrailer;

        // Polyline body objects
        private long? _bodyPolylineId;
        /// <summary>
        /// Body outline in local coordinates, closed by repeating the first point; the front edge
        /// is at x = 1 and the rear at x = -3.5.
        /// </summary>
        private List<Point3d> _bodyPolyline;
        public override Matrix2d VehiclePosition { get => _position; set => _position = value; }

        private double _turnAngleStep;
        private double _maxTurnAngle;
        private bool _hasTrailer;

        public Car()
        {
            _bodyPolylineId = null;
            _bodyPolyline = new List<Point3d>()
            {
                new Point3d(-3.5, 0.7, 0),
                new Point3d(-3.2, 0.975, 0),
                new Point3d(0.3, 0.975, 0),
                new Point3d(1, 0.7, 0),
                new Point3d(1, -0.7, 0),
                new Point3d(0.3, -0.975, 0),
                new Point3d(-3.2, -0.975, 0),
                new Point3d(-3.5, -0.7, 0),
                new Point3d(-3.5, 0.7, 0)
            };
            _position = Matrix2d.Displacement(new Vector2d(0, 0));
            _hasTrailer = false;

            FrontWheels = new Wheels();
            FrontWheels.Angle = 0;
            // A zero distance puts the steering axle at the local origin, which is the point
            // Update moves along its arc.
            FrontWheels.DistanceFromCenter = 0;
            FrontWheels.DistanceBetweenWheels = 1.7;
            FrontWheels.IsSteerable = true;
            FrontWheels.Init();

            RearWheels = new Wheels();
            RearWheels.Angle = 0;
            // Rear axle 2.6 units behind the origin; this sum with the front distance is the
            // wheelbase that GetVehicleRotationCenter divides by the tangent of the steering
            // angle.
            RearWheels.DistanceFromCenter = 2.6;
            RearWheels.DistanceBetweenWheels = 1.7;
            RearWheels.IsSteerable = false;
            RearWheels.Init();
        }

        public override void Update(double movementStep)
        {
            // A zero steering angle is handled as a straight move, because the turning radius
            // would be infinite.
            if (FrontWheels.Angle == 0)
            {
                _position = _position * Matrix2d.Displacement(Vector2d.XAxis * (movementStep));
            }
            else
            {
                Point2d rotationPoint = GetRotationPoint(out _);
                // Arc length over radius, with the radius measured from the origin, so the front
                // axle travels movementStep along its arc; steering π/4 gives centre (-2.6, 2.6)
                // at distance about 3.68, so a step of 1 turns the car about 0.27 rad.
                double angle = movementStep / rotationPoint.GetDistanceTo(new Point2d(0, 0));

                // The distance is never negative, so the turn direction comes from the steering
                // sign; a positive angle rotates counter-clockwise around a centre on +Y.
                if (FrontWheels.Angle < 0)
                    angle = angle * (-1);

                _position = _position * Matrix2d.Rotation(angle, rotationPoint);
            }
        }

        private Point2d GetRotationPoint(out double r)
        {
            // Calculate the point around which the vehicle rotates
            return GetVehicleRotationCenter(FrontWheels.Angle, out r);
        }

        private bool GetOrientationFromLine(LineInfo line, CircleInfo circle)
        {
            // Get the rotation point from this line
            Line2d _line2d = line.GetLine2d();
            Point2d _intersectPoint = circle.CenterPoint2D;
            Point2d point = _line2d.IntersectWith(new Line2d(_intersectPoint, line.GetVector2d().GetPerpendicularVector()))[0];

            Point2d destPoint = point + line.GetVector2d().GetPerpendicularVector().GetNormal();

            if (destPoint.GetDistanceTo(circle.CenterPoint2D) < point.GetDistanceTo(circle.CenterPoint2D))
                return false;
            else
                return true;
        }


        public override void Draw()
        {
            // Points are flattened to 2D, moved by the current pose and lifted back to 3D on each
            // draw; the stored outline itself never changes.
            var transformedBodyPolyline = _bodyPolyline.Select(p => p.ToPoint2d_Em().TransformBy(_position).ToPoint3d_Em()).ToList();
            // The first draw creates the entity and keeps its id, so later frames edit it in place
            // instead of adding new entities.
            if (_bodyPolylineId == null)
                _bodyPolylineId = Helper.DrawPolylineWithElevation(transformedBodyPolyline, "auto", Teigha.Colors.Color.FromRgb(255, 0, 0), 0);
            else
                Helper.EditPolylineWithElevation(transformedBodyPolyline, Teigha.Colors.Color.FromRgb(255, 0, 0), (long)_bodyPolylineId);

            FrontWheels.Draw(this);
            RearWheels.Draw(this);

            Application.UpdateScreen();
        }

        public override void SetVehicleAngle(double angle)
        {
            FrontWheels.Angle = angle;
        }

        public override Data.VehicleState GetVehicleState()
        {
            // The body polygon is given in world coordinates; SetVehicleState reads only position
            // and angle, so the polygon is output only.
            return new Data.VehicleState()
            {
                Angle = FrontWheels.Angle,
                Position = _position,
                BodyPolygon = _bodyPolyline.Select(p => p.ToPoint2d_Em().TransformBy(_position).ToPoint3d_Em()).ToList()
            };
        }

        public override void SetVehicleState(Data.VehicleState state)
        {
            _position = state.Position;
            FrontWheels.Angle = state.Angle;
        }

        /// <summary>
        /// Places the turning centre on the rear-axle line, offset sideways by r = wheelbase /
        /// tan(|angle|), on +Y for positive angles and on -Y otherwise, in local coordinates. For
        /// π/4, r = 2.6 and the centre is (-2.6, 2.6). A zero angle makes the tangent zero and r
        /// infinite, which is why Update branches before calling this.
        /// </summary>
        public override Point2d GetVehicleRotationCenter(double angle, out double r)
        {
            var halo = Math.Abs(angle);
            var longitudinalDistance = FrontWheels.DistanceFromCenter + RearWheels.DistanceFromCenter;

            r = longitudinalDistance / Math.Tan(halo); // Distance from the point C to the center of the turn

            // Get the C point coodinates
            Vector2d normalVector;
            if (angle > 0)
                normalVector = Vector2d.YAxis;
            else
                normalVector = Vector2d.YAxis.Negate();

            normalVector = normalVector.GetNormal();
            Point2d point = new Point2d(0, 0);
            Vector2d directionVector = Vector2d.XAxis.Negate().GetNormal();

            Point2d rotationCenter = point + directionVector * RearWheels.DistanceFromCenter;
            Point2d resultPoint = rotationCenter + normalVector * r;

            return resultPoint;
        }

        public override void Delete()
        {
            // Only an entity that Draw actually created is erased; for a car that was never drawn,
            // the call just goes on to the axles.
            if (_bodyPolylineId != null)
                Helper.EraseObject((long)_bodyPolylineId);
            FrontWheels.Delete();
            RearWheels.Delete();
        }

        public override Vehicle Clone()
        {
            // The copy starts with no drawing ids, so its first Draw creates separate entities;
            // only the pose and steering angle carry over.
            var vehicle = new Car();
            vehicle.SetVehicleState(GetVehicleState());
            return vehicle;
        }

        public override Trailer GetVehicleTrailer()
        {
            // A car never tows anything, matching HasTrailer being false.
            return null;
        }
    }
}
