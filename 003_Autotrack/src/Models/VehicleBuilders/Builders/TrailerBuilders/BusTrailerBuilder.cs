/*
 * Configures a variant of SemiTrailerBuilder with a negative front length, draws it with
 * BusTrailerDrawer and builds it as a plain Trailer. The constructor first runs the
 * SemiTrailerBuilder defaults, then swaps in a fresh BusTrailerDimensions object and fills it, so
 * the inherited values are discarded. BeforeCreate writes into the previous builder's Dimensions,
 * which ties the two vehicles together. CreateDrawer rejects a front length that is zero or
 * positive.
 */
using Autotrack.Models.Drawing.VehicleDrawers.Trailers;
using Autotrack.Models.VehicleModels;
using Autotrack.Models.Vehicles;
using MyUtilities.Geometry;
using System;

namespace Autotrack.Models.VehicleBuilders.Builders.TrailerBuilders
{
    [Serializable]
    public class BusTrailerBuilder : SemiTrailerBuilder
    {
        public override bool IsFrontDrawn => false;
        public BusTrailerBuilder() : base()
        {
            this.Name = "Bus Trailer";
            // Replacing Dimensions here drops everything the base constructor set; only the fields
            // assigned in setDefaultDimensions get this class's values.
            this.Dimensions = new BusTrailerDimensions();
            setDefaultDimensions();
        }

        void setDefaultDimensions()
        {
            // Must stay negative: CreateDrawer throws unless FrontLength is below zero, and
            // BeforeCreate uses its absolute value, 0.81, as part of the attach offset.
            base.Dimensions.FrontLength = -0.81;
            base.Dimensions.FrontTireLength = Helpers.TireCalculatorHelper.DefaultTrailerTireLength;
            base.Dimensions.FrontTireWidth = Helpers.TireCalculatorHelper.DefaultTrailerTireWidth;

            base.Dimensions.RearTireLength = base.Dimensions.FrontTireLength;
            base.Dimensions.RearTireWidth = base.Dimensions.FrontTireWidth;
            base.Dimensions.RearLength = 2.37; // front of semi trailer to rear axle distance
            base.Dimensions.MaxWidth = 2.5;
            base.Dimensions.WheelBase = 4.01;
            base.Dimensions.MaxSteerAngleDeg = 30;
            base.Dimensions.FrontAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.FrontTireWidth;
            base.Dimensions.RearAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.RearTireWidth;
            base.Dimensions.AckermannWheelbase = base.Dimensions.WheelBase;
        }

        public override Drawing.VehicleDrawers.VehicleDrawer CreateDrawer(Vehicle v, bool drawRearAttach = false,
                                                                          Vehicle? frontVehicle = null)
        {
            // With the default FrontLength of -0.81, diff is 0.81 and drawing proceeds; any
            // FrontLength of zero or more makes diff non-positive and throws.
            double diff = -this.Dimensions.FrontLength;
            if (diff <= 0) throw new NotSupportedException("Bus tunnel is too small!");

            var drawer = new BusTrailerDrawer(v, frontVehicle);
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
            return this.Clone<BusTrailerBuilder>();
        }

        public override void BeforeCreate(BuilderBase previousBuilder)
        {
            Dimensions previousDimensions = previousBuilder.Dimensions;

            // Example with a preceding TruckBuilder whose RearLength is 0.82: diff is 0.81 + 0.82
            // = 1.63, and that truck's RearAttachDistance becomes -1.63. A zero or negative rear
            // length adds nothing.
            double diff = Math.Abs(this.Dimensions.FrontLength);
            if (previousDimensions.RearLength > 0)
            {
                diff += previousDimensions.RearLength;
            }

            previousDimensions.RearAttachDistance = -diff;
        }
    }
}
