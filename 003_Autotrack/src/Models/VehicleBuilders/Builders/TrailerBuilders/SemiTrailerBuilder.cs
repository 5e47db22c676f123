/*
 * Holds the default geometry for a semi-trailer, draws it with SemiTrailerDrawer and builds it as
 * a Trailer. The defaults are a negative front length of -1.42, a 3.87 rear length and a 5.41
 * wheelbase. No axle layout is set here, so it stays as the base constructor leaves it.
 * BusTrailerBuilder derives from this class and replaces its Dimensions object after this
 * constructor runs.
 */
using Autotrack.Models.Drawing.VehicleDrawers.Trailers;
using Autotrack.Models.VehicleModels;
using Autotrack.Models.Vehicles;
using MyUtilities.Geometry;
using System;

namespace Autotrack.Models.VehicleBuilders.Builders.TrailerBuilders
{
    [Serializable]
    public class SemiTrailerBuilder : TrailerBuilderBase
    {
        public override bool IsFrontDrawn => false;
        public SemiTrailerBuilder() : base()
        {
            this.Name = "Semi Trailer";
            // This also runs for BusTrailerBuilder, but that subclass then swaps in a new
            // Dimensions object, so these defaults do not survive there.
            setDefaultDimensions();
        }

        void setDefaultDimensions()
        {
            base.Dimensions.FrontLength = -1.42;
            base.Dimensions.FrontTireLength = Helpers.TireCalculatorHelper.DefaultTrailerTireLength;
            base.Dimensions.FrontTireWidth = Helpers.TireCalculatorHelper.DefaultTrailerTireWidth;

            base.Dimensions.RearTireLength = base.Dimensions.FrontTireLength;
            base.Dimensions.RearTireWidth = base.Dimensions.FrontTireWidth;
            base.Dimensions.RearLength = 3.87; // front of semi trailer to rear axle distance
            base.Dimensions.MaxWidth = 2.5;
            base.Dimensions.WheelBase = 5.41;
            base.Dimensions.MaxSteerAngleDeg = 30;
            // Axle widths follow from MaxWidth: 2.5 minus the default trailer tire width for both
            // axles, since the rear tires copy the front ones.
            base.Dimensions.FrontAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.FrontTireWidth;
            base.Dimensions.RearAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.RearTireWidth;
            base.Dimensions.AckermannWheelbase = base.Dimensions.WheelBase;
        }

        public override Drawing.VehicleDrawers.VehicleDrawer CreateDrawer(Vehicle v, bool drawRearAttach = false,
                                                                          Vehicle? frontVehicle = null)
        {
            // frontVehicle is not passed on; only drawRearAttach reaches the drawer.
            var drawer = new SemiTrailerDrawer(v, drawRearAttach);
            return drawer;
        }

        public override CurrentPosition CreatePosition(Dimensions dimensions, Vector2d initialDirection, Point2d initialPosition)
        {
            var position = new CurrentPosition(dimensions);
            position.Direction = initialDirection;
            position.Position = initialPosition;
            return position;
        }

        public override Vehicle CreateVehicle(Geometry gm, CurrentPosition position)
        {
            var vehicle = new Trailer(position, (Dimensions)position.Dimensions, gm);
            return vehicle;
        }

        public override IBuilder DeepClone()
        {
            return this.Clone<SemiTrailerBuilder>();
        }
    }
}
