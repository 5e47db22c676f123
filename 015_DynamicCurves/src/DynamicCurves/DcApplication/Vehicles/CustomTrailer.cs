/*
 * Models a towed body built from trailer data: its outline, its fixed axles and a connector that
 * links it to the vehicle pulling it. Construction wires the connector to both ends and, when the
 * data says so, builds a further trailer recursively with this one as its puller. The pose is a 2D
 * matrix that Update advances straight or around a turning centre, as the powered vehicles do, but
 * using a stored angle instead of wheel steering. Draw creates the filled body, outline, axles and
 * connector on the first call and edits those same entities afterwards. The nested trailer is not
 * drawn, saved or deleted by this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;
using Teigha.Geometry;
using static DynamicCurves.DcApplication.Data.CurveData;

namespace DynamicCurves.DcApplication.Vehicles
{
    public class CustomTrailer : Trailer
    {
        // Rigid body objects
        private long? _bodyPolylineId;
        /// <summary>
        /// Outline in local coordinates; Draw needs at least four points, because the first four
        /// also define the filled solid.
        /// </summary>
        private List<Point3d> _bodyPolyline;
        /// <summary>
        /// Id of the filled solid, kept apart from the outline id so both entities can be edited in
        /// place.
        /// </summary>
        private long? _bodySolidId;

        // Wheels
        public List<Wheels> StaticWheels { get; set; }
        
        // Trailer
        private Trailer _trailer;
        // Connector
        public TrailerConnector Connector { get; set; }

        /// <summary>
        /// Chooses between straight and turning motion in Update; it stays zero until
        /// SetVehicleAngle or SetVehicleState changes it.
        /// </summary>
        private double _angle;
        public override bool HasTrailer { get; }
        public override Matrix2d VehiclePosition { get; set; }
        /// <summary>
        /// Both connection distances are read from the connector built in the constructor rather
        /// than stored on the trailer.
        /// </summary>
        public override double ConnectionDistanceTrailer { get => Connector.ConnectionDistanceTrailer; }
        public override double ConnectionDistanceVehicle { get => Connector.ConnectionDistanceVehicle; }
        /// <summary>
        /// Steering limits are not available on a trailer; reading or setting either one throws
        /// NotSupportedException.
        /// </summary>
        public override double TurnAngleStep { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override double MaxTurnAngle { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public CustomTrailer(Data.TrailerData trailerData, Vehicle vehiclePointer)
        {
            // The connector holds both ends: the puller, for the hitch point behind it, and this
            // trailer, for its own connection point.
            Connector = new TrailerConnector()
            {
                Vehicle = vehiclePointer,
                Trailer = this,
                ConnectionDistanceTrailer = trailerData.ConnectionDistanceTrailer,
                ConnectionDistanceVehicle = trailerData.ConnectionDistanceVehicle,
                DistanceToBackOfVehicle = trailerData.DistanceToBackOfVehicle,
                ConnectionType = trailerData.ConnectionType
            };

            HasTrailer = trailerData.HasTrailer;
            _trailer = null;

            if (HasTrailer)
            {
                // Recursion follows the data: each nested trailer is pulled by this one, so its
                // connector measures from this trailer's pose.
                _trailer = new CustomTrailer(trailerData.Trailer, this);
            }



            _bodyPolylineId = null;
            _bodySolidId = null;

            // Input points are copied into 3D with zero elevation into a new list owned by this
            // trailer.
            _bodyPolyline = trailerData.BodyPolyline.Select(p => new Point3d(p.X, p.Y, 0)).ToList();
            VehiclePosition = Matrix2d.Displacement(new Vector2d(0, 0));

            StaticWheels = new List<Wheels>();
            foreach (var wheels in trailerData.StaticWheels)
            {
                // Each wheel description becomes its own Wheels object, in data order;
                // GetVehicleRotationCenter uses the first and last of these.
                StaticWheels.Add(wheels.GetWheels());
            }

            
        }

        public override Vehicle Clone()
        {
            // A trailer is copied through its owning vehicle, whose constructor rebuilds trailers
            // from creation data; cloning a trailer on its own throws.
            throw new NotSupportedException();
        }

        public override void Delete()
        {
            if (_bodyPolylineId != null)
                Helper.EraseObject((long)_bodyPolylineId);

            if (_bodySolidId != null)
                Helper.EraseObject((long)_bodySolidId);

            foreach (var wheels in StaticWheels)
            {
                wheels.Delete();
            }

            // Only this trailer's own entities and its connector are removed; a nested trailer has
            // to be deleted separately.
            Connector.Delete();
        }

        public override void Draw()
        {
            var transformedBodyPolyline = _bodyPolyline.Select(p => p.ToPoint2d_Em().TransformBy(VehiclePosition).ToPoint3d_Em()).ToList();

            // Points 0, 1, 3, 2 are passed to the solid in that order; the first draw creates it
            // and stores its id, and later frames edit it.
            if (_bodySolidId == null)
                _bodySolidId = Helper.DrawSolid(transformedBodyPolyline[0], transformedBodyPolyline[1], transformedBodyPolyline[3], transformedBodyPolyline[2], Teigha.Colors.Color.FromRgb(153, 212, 229), "gume");
            else
                Helper.EditSolid(transformedBodyPolyline[0], transformedBodyPolyline[1], transformedBodyPolyline[3], transformedBodyPolyline[2], (long)_bodySolidId);

            if (_bodyPolylineId == null)
                _bodyPolylineId = Helper.DrawPolylineWithElevation(transformedBodyPolyline, "auto", Teigha.Colors.Color.FromRgb(15, 122, 153), 0);
            else
                Helper.EditPolylineWithElevation(transformedBodyPolyline, Teigha.Colors.Color.FromRgb(15, 122, 153), (long)_bodyPolylineId);

            foreach (var wheels in StaticWheels)
            {
                wheels.Draw(this);
            }
            
            // The connector reads the current poses of both this trailer and its puller, so it
            // follows wherever Update or SetVehicleState left them.
            Connector.Draw();
        }

        public override Data.VehicleState GetVehicleState()
        {
            // No TrailerState is filled here; CustomVehicle attaches the nested trailer's state
            // itself.
            return new Data.VehicleState()
            {
                Angle = _angle,
                Position = VehiclePosition,
                BodyPolygon = _bodyPolyline.Select(p => p.ToPoint2d_Em().TransformBy(VehiclePosition).ToPoint3d_Em()).ToList()
            };
        }

        /// <summary>
        /// The wheelbase runs from the mid-point of the first and last axles forward to the
        /// connection point, and the turning centre sits beside that mid-point. With axles at 3 and
        /// 5 and a connection distance of 1, the mid-point is 4 and the length 5; for angle π/4, r
        /// = 5, giving a centre of (-4, 5) for a positive angle or (-4, -5) otherwise. An empty
        /// wheel list makes First() throw.
        /// </summary>
        public override Point2d GetVehicleRotationCenter(double angle, out double r)
        {
            var halo = Math.Abs(angle);
            var longitudinalDistance = (StaticWheels.First().DistanceFromCenter + StaticWheels.Last().DistanceFromCenter) / 2 + Connector.ConnectionDistanceTrailer;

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

        private Point2d GetRotationPoint(out double r)
        { 
            // Calculate the point around which the vehicle rotates
            return GetVehicleRotationCenter(_angle, out r);
        }

        public override Trailer GetVehicleTrailer()
        {
            return _trailer;
        }

        public override void SetVehicleState(Data.VehicleState state)
        {
            VehiclePosition = state.Position;
            _angle = state.Angle;
        }

        public override void Update(double movementStep)
        {
            // Same motion rule as the powered vehicles: a zero angle moves straight along local X;
            // otherwise the origin travels movementStep along an arc around the rotation point.
            if (_angle == 0)
            {
                VehiclePosition = VehiclePosition * Matrix2d.Displacement(Vector2d.XAxis * (movementStep));
            }
            else
            {
                Point2d rotationPoint = GetRotationPoint(out _);
                // Arc length over radius gives the rotation angle; the radius is taken from the
                // local origin, not from the axle mid-point.
                double angle = movementStep / rotationPoint.GetDistanceTo(new Point2d(0, 0));

                if (_angle < 0)
                    angle = angle * (-1);

                // The sign is applied after the division because the distance is never negative.
                VehiclePosition = VehiclePosition * Matrix2d.Rotation(angle, rotationPoint);
            }
        }

        public override void SetVehicleAngle(double angle)
        {
            _angle = angle;
        }

        /// <summary>
        /// Get the trailer connection point.
        /// </summary>
        /// <returns>Connection point on the trailer.</returns>
        public override Point2d GetConnectionPoint()
        {
            // The connection point lies ahead of the trailer's origin along its heading, at
            // ConnectionDistanceTrailer.
            return VehiclePosition.CoordinateSystem2d.Origin + VehiclePosition.CoordinateSystem2d.Xaxis.GetNormal() * Connector.ConnectionDistanceTrailer;
        }

        /// <summary>
        /// Get the trailer's connection point from the vehicle.
        /// </summary>
        /// <param name="position">Position of the pulling vehicle.</param>
        /// <returns>Connection point behind the pulling vehicle.</returns>
        public override Point2d GetConnectionPointFromVehicle(Matrix2d position)
        {
            // The hitch point lies behind the puller's origin, opposite its heading, at
            // ConnectionDistanceVehicle; position is the puller's pose, not this trailer's.
            return position.CoordinateSystem2d.Origin + position.CoordinateSystem2d.Xaxis.Negate().GetNormal() * Connector.ConnectionDistanceVehicle;
        }
    }
}
