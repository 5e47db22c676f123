using Autotrack.Models.VehicleModels;
using Autotrack.Models.VehicleModels.States;
using MyUtilities.Geometry;
using System;
using System.Linq;
using MyUtilities.Helpers;

namespace Autotrack.Models
{
    /// <summary>
    /// Single vehicle. Used to build a more complex set of vehicles.
    /// </summary>
    public abstract class Vehicle
    {
        /// <summary>
        /// Connects to the vehicle chassis. Contains the connection points, and direction.
        /// </summary>
        protected CurrentPosition position;
        protected Dimensions dimensions;
        protected Geometry geometry;

        private double _SteerAngleDeg = 0;

        public event Action SteerChanged;
        public event Action SpeedChanged;
        public double SteerAngleDeg
        {
            set
            {
                // Clamps to plus or minus MaxSteerAngleDeg while keeping the sign, e.g. 50 with a
                // max of 35 becomes 35.
                var defaultSteerAngleDeg = value;
                if (Math.Abs(defaultSteerAngleDeg) > dimensions.MaxSteerAngleDeg)
                    defaultSteerAngleDeg = Math.Sign(value) * dimensions.MaxSteerAngleDeg;

                this._SteerAngleDeg = defaultSteerAngleDeg;
                this.SteerAngleRad = Calculations.DegreesToRadians(defaultSteerAngleDeg);

                // Calculate the new pivot point.
                this.position.PivotPoint = GetPivotPoint();

                SteerChanged?.Invoke();
            }
            get => _SteerAngleDeg;
        }
        public double SteerAngleRad { private set;  get; }
        private Speed _Speed = new Speed(0, SpeedUnit.MS);
        public Speed Speed
        {
            get => _Speed;
            set
            {
                _Speed = value;
                SpeedChanged?.Invoke();
            }
        }
        /// <summary>
        /// Angles under 0.001 degrees count as straight, so no pivot is computed for them.
        /// </summary>
        public bool IsTurning => Math.Abs(SteerAngleDeg) >= 0.001;

        public ICurrentPosition Position => position;
        public virtual IDimensions Dimensions => dimensions;
        public Geometry Geometry => geometry;

        protected Vehicle(CurrentPosition position, Dimensions dimensions, Geometry geometry)
        {
            this.position = position;
            this.dimensions = dimensions;
            this.geometry = geometry;
            geometry.AssignVehicle(this);
        }
        public VehicleState GetState()
        {
            return new VehicleState(position, SteerAngleDeg);
        }
        /// <summary>
        /// Position is replaced before steering is set, so the pivot is computed from the restored
        /// position.
        /// </summary>
        public void SetState(VehicleState state)
        {
            // Set position. CurrentPosition does not have automatic change methods for speed. Create a new one.
            position = new CurrentPosition((CurrentPosition)state.Position);

            // Set steering angle.
            SteerAngleDeg = state.SteerAngleDeg;
        }

        /// <summary>
        /// Called before move so that everything can get info from the previous vehicle before anything changes.
        /// </summary>
        public virtual void PreMove(Vehicle previous)
        {

        }

        /// <summary>
        /// Updates position data pivot point, direction and position.
        /// </summary>
        /// <param name="previous">The vehicle in front of this.</param>
        public abstract void Move(double distance, Vehicle previous);

        /// <summary>
        /// The pivot is where the line perpendicular to the steered front wheel meets the rear
        /// Ackermann axle line.
        /// </summary>
        public virtual Point2d? GetPivotPoint()
        {
            if (!IsTurning)
            {
                return null;
            }
            else
            {
                var pos = Position;

                var vectorFrontWheal = CADGraphicsConverter.ToCADVector(pos.Direction.GetUnitVector());
                // The negative angle makes a positive steer turn the wheel clockwise from the
                // direction.
                vectorFrontWheal = vectorFrontWheal.RotateBy(Calculations.DegreesToRadians(-SteerAngleDeg));
                vectorFrontWheal = vectorFrontWheal.RotateBy(Math.PI / 2);

                var vectorRearWheal = CADGraphicsConverter.ToCADVector(pos.Direction.GetUnitVector());
                vectorRearWheal = vectorRearWheal.RotateBy(Math.PI / 2);

                using (Teigha.Geometry.Line2d lineFrontWheal = new Teigha.Geometry.Line2d(CADGraphicsConverter.ToCADPoint(pos.FrontPoint), vectorFrontWheal))
                using (Teigha.Geometry.Line2d lineRearWheal = new Teigha.Geometry.Line2d(CADGraphicsConverter.ToCADPoint(pos.RearAckermannPoint), vectorRearWheal))
                {
                    var intersections = lineFrontWheal.IntersectWith(lineRearWheal);
                    // Throws if the lines do not intersect, which cannot happen while IsTurning is
                    // true because the two lines are not parallel.
                    return CADGraphicsConverter.FromCADPoint(intersections.First());
                }
            }
        }
    }
}
