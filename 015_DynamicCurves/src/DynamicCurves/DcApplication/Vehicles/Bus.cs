/*
 * Models a rigid bus as a body rectangle plus three wheel sets, and moves it by post-multiplying a
 * 2D placement matrix. Update either slides the bus along its local X axis or rotates it about a
 * turning centre. That centre comes from the front wheel angle and the midpoint of the two rear
 * axles. Draw maps the local body outline to world points with the matrix, creates the red
 * polyline once and edits it on later calls, then draws the wheels; Delete erases what Draw
 * created. GetVehicleState and SetVehicleState carry only the placement and front wheel angle, and
 * that is all Clone copies.
 */
using Bricscad.ApplicationServices;
using DynamicCurves.DcApplication.Data;
using Teigha.Colors;
using Teigha.Geometry;
using Utility;

namespace DynamicCurves.DcApplication.Vehicles
{
    public class Bus : Vehicle
    {
        /// <summary>
        /// Local-to-world placement of the bus; it starts as the identity and Update changes it by
        /// post-multiplication.
        /// </summary>
        private Matrix2d _position;
        private double _turnAngleStep;
        private double _maxTurnAngle;
        private bool _hasTrailer;
        /// <summary>
        /// Object id of the drawn body polyline; null until the first Draw, after which Draw edits
        /// that same entity.
        /// </summary>
        private long? _bodyPolylineId;
        /// <summary>
        /// Body outline in local coordinates: a 16 by 2.6 rectangle from x = -13.5 to 2.5, with the
        /// first point repeated to close it.
        /// </summary>
        private List<Point3d> _bodyPolyline;

        public Wheels FrontWheels { get; set; }
        public Wheels RearWheels1 { get; set; }
        public Wheels RearWheels2 { get; set; }

        public override double TurnAngleStep
        {
            get { return _turnAngleStep; }
            set { _turnAngleStep = value; }
        }
        public override double MaxTurnAngle
        {
            get { return _maxTurnAngle; }
            set { _maxTurnAngle = value; }
        }
        public override bool HasTrailer
        {
            get { return _hasTrailer; }
        }
        public override Matrix2d VehiclePosition
        {
            get { return _position; }
            set { _position = value; }
        }

        public Bus()
        {
            _bodyPolylineId = null;
            _bodyPolyline = new()
            {
                new(-13.5,1.3,0),
                new(2.5,1.3,0),
                new(2.5,-1.3,0),
                new(-13.5,-1.3,0),
                new(-13.5,1.3,0),
            };
            _position = Matrix2d.Displacement(new(0, 0));
            _hasTrailer = false;
            FrontWheels = new()
            {
                Angle = 0,
                DistanceFromCenter = 0,
                DistanceBetweenWheels = 2.2,
                IsSteerable = true
            };
            FrontWheels.Init(0.9, 0.3);


            RearWheels1 = new()
            {
                Angle = 0,
                DistanceFromCenter = 8,
                DistanceBetweenWheels = 2.2,
                IsSteerable = false
            };
            RearWheels1.Init(0.9, 0.3);


            RearWheels2 = new()
            {
                Angle = 0,
                DistanceFromCenter = 10,
                DistanceBetweenWheels = 2.2,
                IsSteerable = false
            };
            RearWheels2.Init(0.9, 0.3);
        }

        public override Point2d GetVehicleRotationCenter(double angle, out double r)
        {
            double radian_angle = Math.Abs(angle);
            // Midpoint of the two rear axles, (8 + 10) / 2 = 9; the turning centre lies on the
            // line through it along local Y.
            double distance = (RearWheels2.DistanceFromCenter + RearWheels1.DistanceFromCenter) / 2d;
            // Radius from r = wheelbase / tan(angle); an angle of 0.1 rad gives r of about 89.7.
            // An angle of zero would give an infinite radius, which is why Update handles straight
            // motion on its own.
            r = distance / Math.Tan(radian_angle);
            Vector2d line_norm;
            // Positive angles put the centre on the +Y side and negative ones on the -Y side.
            if (angle > 0)
            {
                line_norm = Vector2d.YAxis;
            }
            else
            {
                line_norm = Vector2d.YAxis.Negate();
            }
            line_norm = line_norm.GetNormal();
            Point2d origin = new Point2d(0, 0);
            Vector2d norm = Vector2d.XAxis.Negate();
            // The rear axle midpoint is (-9, 0) in local coordinates, so an angle of 0.1 returns
            // about (-9, 89.7).
            Point2d line_P0 = origin + (norm.GetNormal() * ((RearWheels2.DistanceFromCenter + RearWheels1.DistanceFromCenter) / 2));
            return line_P0 + (line_norm * r);
        }

        public override VehicleState GetVehicleState()
        {
            // The body polygon is returned in world coordinates, while Position keeps the matrix
            // so SetVehicleState can restore the exact placement.
            VehicleState vehicleState = new VehicleState()
            {
                Angle = FrontWheels.Angle,
                Position = _position,
                BodyPolygon = _bodyPolyline.Select(p => p.ToPoint2d().TransformBy(_position).ToPoint3d()).ToList()
            };
            return vehicleState;
        }

        public override void SetVehicleAngle(double angle)
        {
            FrontWheels.Angle = angle;
        }
        public override void SetVehicleState(VehicleState state)
        {
            _position = state.Position;
            FrontWheels.Angle = state.Angle;
        }
        public override void Update(double movementStep)
        {
            // Straight motion: post-multiplying applies the displacement in the bus's own frame,
            // so it moves along its current heading.
            if (FrontWheels.Angle == 0)
            {
                _position *= Matrix2d.Displacement(Vector2d.XAxis * movementStep);
            }
            else
            {
                double r;
                var rotation_point = GetRotationPoint(out r);
                // Converts the travelled length into a rotation angle, using the local origin's
                // distance to the centre as the radius. With a step of 1 and an angle of 0.1, the
                // centre is (-9, 89.7) and the distance is about 90.15, so the rotation is about
                // 0.0111 rad.
                var step = movementStep / rotation_point.GetDistanceTo(new Point2d(0, 0));
                // A negative steering angle turns the other way, so the rotation is negated.
                if (FrontWheels.Angle < 0)
                {
                    step *= -1;
                }
                // The rotation point is in local coordinates, and post-multiplication applies it
                // in that frame.
                _position *= Matrix2d.Rotation(step, rotation_point);
            }
        }
        private Point2d GetRotationPoint(out double r)
        {
            return GetVehicleRotationCenter(FrontWheels.Angle, out r);
        }
        public override void Draw()
        {
            var polyline_to_draw = _bodyPolyline.Select(p => p.ToPoint2d().TransformBy(_position).ToPoint3d()).ToList();
            if (!_bodyPolylineId.HasValue)
            {
                _bodyPolylineId = Helper.DrawPolylineWithElevation(polyline_to_draw, "auto", Teigha.Colors.Color.FromRgb(255, 0, 0), 0);
            }
            else
            {
                Helper.EditPolylineWithElevation(polyline_to_draw, Teigha.Colors.Color.FromRgb(255, 0, 0), _bodyPolylineId.Value);
            }
            FrontWheels.Draw(this);
            RearWheels1.Draw(this);
            RearWheels2.Draw(this);
            // Refreshes the screen so the changed entities show at once.
            Bricscad.ApplicationServices.Application.UpdateScreen();
        }
        public override void Delete()
        {
            // The body is erased only if Draw has created it.
            if (_bodyPolylineId != null)
                Helper.EraseObject(_bodyPolylineId.Value);
            FrontWheels.Delete();
            RearWheels1.Delete();
            RearWheels2.Delete();
        }
        public override Vehicle Clone()
        {
            // The clone starts undrawn with no entity id. TurnAngleStep and MaxTurnAngle are not
            // copied, so they stay at 0.
            var veh = new Bus();
            veh.SetVehicleState(this.GetVehicleState());
            return veh;
        }

        public override Trailer GetVehicleTrailer()
        {
            // Null matches HasTrailer being false.
            return null;
        }
    }
}
