/*
 * Sets up a light one-axle trailer that is drawn by ConnectionTrailerDrawer and built as a
 * ConnectionTrailer. It has zero front length, a 0.5 width and a 150-degree steer limit. Dimension
 * defaults are filled before the axle layout is set. TrailerBuilder creates one of these as its
 * AdditionalBuilder and overwrites several of the values below.
 */
using Autotrack.Models.Drawing.VehicleDrawers.Trailers;
using Autotrack.Models.VehicleModels;
using Autotrack.Models.Vehicles;
using MyUtilities.Geometry;
using System.Linq;

namespace Autotrack.Models.VehicleBuilders.Builders.TrailerBuilders
{
    public class ConnectionTrailerBuilder : TrailerBuilderBase
    {
        public override bool IsFrontDrawn => false;
        public ConnectionTrailerBuilder() : base()
        {
            this.Name = "Connection Trailer";
            setDefaultDimensions();
            this.FrontAxlesCount = 1;
            // One front axle and one single-wheel rear axle. TrailerBuilder.BeforeCreate later
            // replaces these rear axles to match its own front axle count.
            this.SetRearAxles(Enumerable.Repeat(RearAxleType.SingleWheel, 1).ToArray());
        }

        void setDefaultDimensions()
        {
            base.Dimensions.FrontLength = 0;
            base.Dimensions.FrontTireLength = Helpers.TireCalculatorHelper.DefaultTrailerTireLength;
            base.Dimensions.FrontTireWidth = Helpers.TireCalculatorHelper.DefaultTrailerTireWidth;

            base.Dimensions.RearTireLength = base.Dimensions.FrontTireLength;
            base.Dimensions.RearTireWidth = base.Dimensions.FrontTireWidth;
            base.Dimensions.RearLength = 0.9;
            base.Dimensions.MaxWidth = 0.5;
            base.Dimensions.WheelBase = 2;
            base.Dimensions.MaxSteerAngleDeg = 150;
            // Axle width is the outer width less one tire width, so 0.5 minus the default trailer
            // tire width; the same rule gives the rear axle.
            base.Dimensions.FrontAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.FrontTireWidth;
            base.Dimensions.RearAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.RearTireWidth;
            base.Dimensions.AckermannWheelbase = base.Dimensions.WheelBase;
        }

        public override Drawing.VehicleDrawers.VehicleDrawer CreateDrawer(Vehicle v, bool drawRearAttach = false,
                                                                          Vehicle? frontVehicle = null)
        {
            // Unlike BusTrailerBuilder, this drawer gets the drawRearAttach flag and does not
            // receive frontVehicle.
            var drawer = new ConnectionTrailerDrawer(v, drawRearAttach);
            return drawer;
        }

        public override CurrentPosition CreatePosition(Dimensions dimensions, Vector2d initialDirection, Point2d initialPosition)
        {
            // The position wraps the dimensions passed in, which need not be this builder's own
            // Dimensions.
            var position = new CurrentPosition(dimensions);
            position.Direction = initialDirection;
            position.Position = initialPosition;
            return position;
        }

        public override Vehicle CreateVehicle(Geometry gm, CurrentPosition position)
        {
            var vehicle = new ConnectionTrailer(position, (Dimensions)position.Dimensions, gm);
            return vehicle;
        }

        public override IBuilder DeepClone()
        {
            return this.Clone<ConnectionTrailerBuilder>();
        }

    }
}
