/*
 * Models a configurable vehicle built from VehicleData: a body outline, a main steering axle,
 * further steerable axles, fixed axles and an optional chain of trailers. Only the main axle's
 * angle sets the turning centre, which lies beside the middle of the fixed axles. SetVehicleAngle
 * then derives each other steerable axle's angle from that centre, so its yaw follows the same
 * turn. Update moves the pose straight or around that centre, and Draw and Delete handle the body,
 * every axle and up to two trailer levels. GetVehicleState and SetVehicleState round-trip the pose
 * and those trailers' states, and Clone rebuilds from the original data and copies that state
 * across.
 */
using DynamicCurves.DcApplication.Data;
using Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using static DynamicCurves.DcApplication.Data.CurveData;

namespace DynamicCurves.DcApplication.Vehicles
{
    public class CustomVehicle : Vehicle
    {
        // Rigid body objects
        private long? _bodyPolylineId;
        /// <summary>
        /// Local outline; Draw needs at least four points, because the first four also form the
        /// filled solid.
        /// </summary>
        private List<Point3d> _bodyPolyline;
        private long? _bodySolidId;

        // Wheels
        public List<Wheels> SteerableWheels { get; set; }
        public List<Wheels> StaticWheels { get; set; }
        /// <summary>
        /// Built from the first steerable entry, which has to exist; its angle drives turning and
        /// is the one saved in the state.
        /// </summary>
        public Wheels MainFrontWheels { get; set; }
        /// <summary>
        /// Kept so Clone can rebuild the vehicle, trailers included; the same data object is shared
        /// with each clone.
        /// </summary>
        public VehicleData VehicleCreationData { get; set; }

        // Trailor
        private Trailer _trailer;

        public override double TurnAngleStep { get; set; }
        public override double MaxTurnAngle { get; set; }
        public override bool HasTrailer { get; }
        public override Matrix2d VehiclePosition { get; set; }

        public CustomVehicle(VehicleData vehicleData)
        {
            VehicleCreationData = vehicleData;

            _bodyPolylineId = null;
            _bodySolidId = null;

            _bodyPolyline = vehicleData.BodyPolyline.Select(p => new Point3d(p.X, p.Y, 0)).ToList();
            VehiclePosition = Matrix2d.Displacement(new Vector2d(0, 0));

            MainFrontWheels = vehicleData.SteerableWheels[0].GetWheels();
            SteerableWheels = new List<Wheels>();
            // Entries after the first become the secondary steerable axles, whose angles
            // SetVehicleAngle derives from the main one.
            if (vehicleData.SteerableWheels.Count > 1)
            {
                for (int i = 1; i < vehicleData.SteerableWheels.Count; i++)
                {
                    SteerableWheels.Add(vehicleData.SteerableWheels[i].GetWheels());
                }
            }

            StaticWheels = new List<Wheels>();
            foreach (var wheels in vehicleData.StaticWheels)
            {
                StaticWheels.Add(wheels.GetWheels());
            }

            HasTrailer = vehicleData.HasTrailer;
            _trailer = null;
            if (HasTrailer)
            {
                // Only the first trailer is created here; its own constructor builds any further
                // trailer it carries.
                _trailer = new CustomTrailer(vehicleData.Trailer, this);
            }
        }

        /// <summary>
        /// The wheelbase is the distance from the local origin to the mean of the first and last
        /// fixed axle distances, with no connector added. With fixed axles at 3 and 5 and angle
        /// π/4, r = 4 and the centre is (-4, 4), or (-4, -4) for a negative angle. An empty
        /// fixed-axle list makes First() throw.
        /// </summary>
        public override Point2d GetVehicleRotationCenter(double angle, out double r)
        {
            var halo = Math.Abs(angle);
            var longitudinalDistance = (StaticWheels.First().DistanceFromCenter + StaticWheels.Last().DistanceFromCenter) / 2;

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

            Point2d rotationCenter = point + directionVector * ((StaticWheels.First().DistanceFromCenter + StaticWheels.Last().DistanceFromCenter) / 2);
            Point2d resultPoint = rotationCenter + normalVector * r;

            return resultPoint;
        }

        public override VehicleState GetVehicleState()
        {
            VehicleState vehicleState = new VehicleState()
            {
                Angle = MainFrontWheels.Angle,
                Position = VehiclePosition,
                BodyPolygon = _bodyPolyline.Select(p => p.ToPoint2d_Em().TransformBy(VehiclePosition).ToPoint3d_Em()).ToList()
            };
            // The nesting mirrors the trailer chain, but only two levels are captured: the trailer
            // and the one it pulls.
            if (_trailer != null)
            {
                vehicleState.TrailerState = _trailer.GetVehicleState();
            }
            if (_trailer != null && _trailer.HasTrailer)
            {
                // TrailerState was filled by the previous branch whenever _trailer exists, so this
                // nested assignment has a target.
                vehicleState.TrailerState.TrailerState = _trailer.GetVehicleTrailer().GetVehicleState();
            }
            return vehicleState;
        }

        public override void SetVehicleAngle(double angle)
        {
            // Only the main axle takes the given angle; every other steerable axle is recomputed
            // to follow the same turning centre.
            MainFrontWheels.Angle = angle;

            foreach (var wheel in SteerableWheels)
            {
                wheel.Angle = GetRearWheelsAngle(angle, wheel);
            }
        }

        private double GetRearWheelsAngle(double angle, Wheels rearSteerableWheels)
        {
            // Zero steering means straight motion, so each secondary axle is straightened too and
            // the infinite radius is never computed.
            if(angle == 0)
                return 0;

            // The side normal points away from the turning centre: to the vehicle's right for
            // positive angles and to its left otherwise.
            Vector2d normalVector;
            if (angle > 0)
                normalVector = VehiclePosition.CoordinateSystem2d.Yaxis.GetNormal().Negate();
            else
                normalVector = VehiclePosition.CoordinateSystem2d.Yaxis.GetNormal();

            Point2d RotationPoint = GetVehicleRotationCenter(angle, out double r);

            // The centre and the wheel are both moved into world coordinates by the same pose, so
            // for a rotation plus translation the angle equals the one measured in the local
            // frame.
            Point2d transformedPoint = RotationPoint.TransformBy(VehiclePosition);

            // The axle sits DistanceFromCenter behind the origin along the local X axis.
            Matrix2d wheelPosition = VehiclePosition * Matrix2d.Displacement(new Vector2d(-rearSteerableWheels.DistanceFromCenter, 0));
            // Example with centre (-4, 4) from angle π/4: an axle at 0 gives vector (4, -4) and
            // yaw π/4, matching the main axle, while an axle at 6 gives (-2, -4), with cross -2
            // and dot 4, so atan2 yields about -0.46 rad.
            Vector2d vector2DFromSteerWheel = wheelPosition.CoordinateSystem2d.Origin - transformedPoint;

            // The signed angle between the side normal and the line from the centre to the wheel
            // gives the axle's yaw, so axles ahead of the centre steer with the turn and axles
            // behind it counter-steer.
            return Math.Atan2(normalVector.X * vector2DFromSteerWheel.Y - normalVector.Y * vector2DFromSteerWheel.X,
                normalVector.X * vector2DFromSteerWheel.X + normalVector.Y * vector2DFromSteerWheel.Y);
        }


        public override void SetVehicleState(VehicleState state)
        {
            VehiclePosition = state.Position;
            // The main angle goes through SetVehicleAngle, so secondary axle angles are rebuilt
            // rather than read from the state.
            SetVehicleAngle(state.Angle);

            if (_trailer != null && state.TrailerState != null)
            {
                _trailer.SetVehicleState(state.TrailerState);
            }
            // The second trailer level is restored only when both the live chain and the saved
            // state have it; deeper levels are not handled.
            if (_trailer != null && state.TrailerState != null && _trailer.HasTrailer && state.TrailerState.TrailerState != null)
            {
                _trailer.GetVehicleTrailer().SetVehicleState(state.TrailerState.TrailerState);
            }
        }

        public override void Update(double movementStep)
        {
            // Motion depends only on the main axle's angle; secondary axle angles are not read
            // here, and trailer poses are not changed by this method.
            if (MainFrontWheels.Angle == 0)
            {
                VehiclePosition = VehiclePosition * Matrix2d.Displacement(Vector2d.XAxis * (movementStep));
            }
            else
            {
                Point2d rotationPoint = GetRotationPoint(out _);
                // Arc length over the distance from the origin to the centre: with centre (-4, 4),
                // a step of 1 turns the pose by 1 / 5.66, about 0.18 rad.
                double angle = movementStep / rotationPoint.GetDistanceTo(new Point2d(0, 0));

                if (MainFrontWheels.Angle < 0)
                    angle = angle * (-1);

                VehiclePosition = VehiclePosition * Matrix2d.Rotation(angle, rotationPoint);
            }
        }

        private Point2d GetRotationPoint(out double r)
        {
            // Calculate the point around which the vehicle rotates
            return GetVehicleRotationCenter(MainFrontWheels.Angle, out r);
        }

        public override void Draw()
        {
            var transformedBodyPolyline = _bodyPolyline.Select(p => p.ToPoint2d_Em().TransformBy(VehiclePosition).ToPoint3d_Em()).ToList();

            // Points 0, 1, 3, 2 feed the solid; the first draw creates each entity and keeps its
            // id, and later calls edit them in place.
            if (_bodySolidId == null)
                _bodySolidId = Helper.DrawSolid(transformedBodyPolyline[0], transformedBodyPolyline[1], transformedBodyPolyline[3], transformedBodyPolyline[2], Teigha.Colors.Color.FromRgb(153, 212, 229), "gume");
            else
                Helper.EditSolid(transformedBodyPolyline[0], transformedBodyPolyline[1], transformedBodyPolyline[3], transformedBodyPolyline[2], (long)_bodySolidId);

            if (_bodyPolylineId == null)
                _bodyPolylineId = Helper.DrawPolylineWithElevation(transformedBodyPolyline, "auto", Teigha.Colors.Color.FromRgb(15, 122, 153), 0);
            else
                Helper.EditPolylineWithElevation(transformedBodyPolyline, Teigha.Colors.Color.FromRgb(15, 122, 153), (long)_bodyPolylineId);

            MainFrontWheels.Draw(this);
            foreach (var wheels in SteerableWheels)
            {
                wheels.Draw(this);
            }
            foreach (var wheels in StaticWheels)
            {
                wheels.Draw(this);
            }

            // Both trailer levels are drawn from here, because a trailer's Draw does not draw the
            // one it pulls.
            if (_trailer != null)
                _trailer.Draw();
            if (_trailer != null && _trailer.HasTrailer)
                _trailer.GetVehicleTrailer().Draw();
            
            // One screen refresh after the body, all axles and the trailers are updated.
            Bricscad.ApplicationServices.Application.UpdateScreen();
        }

        public override void Delete()
        {
            if (_bodyPolylineId != null)
                Helper.EraseObject((long)_bodyPolylineId);

            if (_bodySolidId != null)
                Helper.EraseObject((long)_bodySolidId);

            MainFrontWheels.Delete();
            foreach (var wheels in SteerableWheels)
            {
                wheels.Delete();
            }
            foreach (var wheels in StaticWheels)
            {
                wheels.Delete();
            }
            // The second-level trailer is deleted here because the first trailer's Delete removes
            // only its own entities and connector.
            if (_trailer != null && _trailer.HasTrailer)
            {
                _trailer.GetVehicleTrailer().Delete();
            }
            if (_trailer != null)
            {
                _trailer.Delete();
            }
        }

        public override Vehicle Clone()
        {
            // The copy is rebuilt from the shared creation data, so it gets new axles, new
            // trailers and no drawing ids; it then takes over this vehicle's pose, main angle and
            // up to two trailer states.
            var vehicle = new CustomVehicle(VehicleCreationData);
            vehicle.SetVehicleState(GetVehicleState());
            return vehicle;
        }

        public override Trailer GetVehicleTrailer()
        {
            return _trailer;
        }
    }
}
