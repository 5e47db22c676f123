/*
 * Describes a trailer made of two parts, so NumberOfBuilders reports two. The first is this
 * trailer body, drawn by SemiTrailerDrawer and built as a Trailer. The second is a
 * ConnectionTrailerBuilder held in AdditionalBuilder. The constructor gives that connection part
 * zeroed lengths and a small width. BeforeCreate then resizes it from this trailer's
 * ConnectionLength, front length, front tires and front axle count. BeforeCreate must therefore
 * run after any edits to those values.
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
    public class TrailerBuilder : TrailerBuilderBase, IMultiTrailerBuilder
    {
        public override int NumberOfBuilders => 2;
        /// <summary>
        /// Must be non-null when BeforeCreate runs, because BeforeCreate dereferences it without a
        /// check.
        /// </summary>
        public TrailerBuilderBase? AdditionalBuilder { get; set; }
        public override bool IsFrontDrawn => true;
        public TrailerBuilder() : base()
        {
            this.Name = "Trailer";
            // TrailerDimensions is required: setDefaultDimensions and BeforeCreate cast Dimensions
            // to it, and any other type makes that cast throw.
            this.Dimensions = new TrailerDimensions();
            setDefaultDimensions();
            initializeAdditional();
        }

        void initializeAdditional()
        {
            this.AdditionalBuilder = new ConnectionTrailerBuilder();
            // This width only holds until BeforeCreate, which sets it to 0.2.
            this.AdditionalBuilder.Dimensions.MaxWidth = 0.06;
            this.AdditionalBuilder.Dimensions.RearAttachDistance = 0;
            this.AdditionalBuilder.Dimensions.FrontLength = 0;
            this.AdditionalBuilder.Dimensions.RearLength = 0;
        }

        void setDefaultDimensions()
        {
            base.Dimensions.FrontLength = 1.1;
            base.Dimensions.FrontTireLength = Helpers.TireCalculatorHelper.DefaultTrailerTireLength;
            base.Dimensions.FrontTireWidth = Helpers.TireCalculatorHelper.DefaultTrailerTireWidth;

            base.Dimensions.RearTireLength = base.Dimensions.FrontTireLength;
            base.Dimensions.RearTireWidth = base.Dimensions.FrontTireWidth;
            base.Dimensions.RearLength = 1.2;
            base.Dimensions.MaxWidth = 2.5;
            base.Dimensions.WheelBase = 5;
            base.Dimensions.MaxSteerAngleDeg = 30;
            base.Dimensions.FrontAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.FrontTireWidth;
            base.Dimensions.RearAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.RearTireWidth;
            base.Dimensions.AckermannWheelbase = base.Dimensions.WheelBase;
            ((TrailerDimensions)base.Dimensions).ConnectionLength = 2.9;
        }

        public override Drawing.VehicleDrawers.VehicleDrawer CreateDrawer(Vehicle v, bool drawRearAttach = false,
                                                                          Vehicle? frontVehicle = null)
        {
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
            return this.Clone<TrailerBuilder>();
        }

        public override void BeforeCreate(BuilderBase previousBuilder)
        {
            var dimensions = AdditionalBuilder.Dimensions;
            dimensions.MaxWidth = 0.2;
            // Example with the defaults: a ConnectionLength of 2.9 plus a FrontLength of 1.1 gives
            // a connection wheelbase of 4.0, which AckermannWheelbase then copies.
            dimensions.WheelBase = ((TrailerDimensions)this.Dimensions).ConnectionLength + this.Dimensions.FrontLength;
            dimensions.AckermannWheelbase = dimensions.WheelBase;
            // The connection's rear tires and rear axle width copy this trailer's front ones, so
            // both parts share one axle geometry at that joint.
            dimensions.RearTireWidth = this.Dimensions.FrontTireWidth;
            dimensions.RearTireLength = this.Dimensions.FrontTireLength;
            dimensions.RearAxleWidth = this.Dimensions.FrontAxleWidth;
            // Sets one single-wheel rear axle per front axle of this trailer; previousBuilder is
            // not used.
            AdditionalBuilder.SetRearAxles(Enumerable.Repeat(RearAxleType.SingleWheel, FrontAxlesCount).ToArray());
        }
    }
}
