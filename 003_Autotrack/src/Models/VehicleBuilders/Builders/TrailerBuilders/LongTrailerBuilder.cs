/*
 * Configures a long trailer that is drawn by LongTrailerDrawer and built as a Trailer. It has a
 * positive front length of 1.61, a 7.75 wheelbase, one front axle and three double-wheel rear
 * axles. The constructor fills the dimension defaults before setting the axle layout.
 * CreatePosition and CreateVehicle then turn the given dimensions into a placed vehicle, and
 * DeepClone copies the builder through Clone<LongTrailerBuilder>.
 */
using Autotrack.Models.Drawing.VehicleDrawers.Trailers;
using Autotrack.Models.VehicleModels;
using Autotrack.Models.Vehicles;
using MyUtilities.Geometry;
using System;
using System.Linq;

namespace Autotrack.Models.VehicleBuilders.Builders.TrailerBuilders
{
    [Serializable]
    public class LongTrailerBuilder : TrailerBuilderBase
    {
        public override bool IsFrontDrawn => false;
        public LongTrailerBuilder() : base()
        {
            this.Name = "Long Trailer";
            setDefaultDimensions();
            this.FrontAxlesCount = 1;
            // Enumerable.Repeat builds a three-element array, one double-wheel entry per rear
            // axle.
            this.SetRearAxles(Enumerable.Repeat(RearAxleType.DoubleWheel, 3).ToArray());
        }

        void setDefaultDimensions()
        {
            // Positive here, unlike the semi-trailer and bus trailer presets, whose FrontLength is
            // negative.
            base.Dimensions.FrontLength = 1.61;
            base.Dimensions.FrontTireLength = Helpers.TireCalculatorHelper.DefaultTrailerTireLength;
            base.Dimensions.FrontTireWidth = Helpers.TireCalculatorHelper.DefaultTrailerTireWidth;

            base.Dimensions.RearTireLength = base.Dimensions.FrontTireLength;
            base.Dimensions.RearTireWidth = base.Dimensions.FrontTireWidth;
            base.Dimensions.RearLength = 4.25;
            base.Dimensions.MaxWidth = 2.5;
            base.Dimensions.WheelBase = 7.75;
            base.Dimensions.MaxSteerAngleDeg = 60;
            // The derived widths use the values just set: 2.5 less the default trailer tire width.
            // AckermannWheelbase mirrors the 7.75 wheelbase.
            base.Dimensions.FrontAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.FrontTireWidth;
            base.Dimensions.RearAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.RearTireWidth;
            base.Dimensions.AckermannWheelbase = base.Dimensions.WheelBase;
        }

        public override Drawing.VehicleDrawers.VehicleDrawer CreateDrawer(Vehicle v, bool drawRearAttach = false,
                                                                          Vehicle? frontVehicle = null)
        {
            var drawer = new LongTrailerDrawer(v, drawRearAttach);
            return drawer;
        }

        public override CurrentPosition CreatePosition(Dimensions dimensions, Vector2d initialDirection, Point2d initialPosition)
        {
            // The new position's direction and point come straight from the arguments, with no
            // offset applied.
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
            return this.Clone<LongTrailerBuilder>();
        }
    }
}
