/*
 * Provides two presets of truck geometry and turns them into a Truck drawn by TruckDrawer; the
 * constructor applies SetDimensionsForStandard2020. Each preset overwrites the same set of fields
 * and resets the rear axles to one single-wheel axle. Calling either preset after construction
 * therefore fully replaces the other's values. The two presets differ only in MaxWidth, 2.5
 * against 2.55, which also changes both derived axle widths.
 */
using Autotrack.Helpers;
using Autotrack.Models.Drawing.VehicleDrawers.Trucks;
using Autotrack.Models.VehicleModels;
using Autotrack.Models.Vehicles;
using MyUtilities.Geometry;
using System;

namespace Autotrack.Models.VehicleBuilders.Builders.TruckBuilders
{
    [Serializable]
    public class GarbageTruckBuilder : TruckBuilderBase
    {
        public GarbageTruckBuilder() : base()
        {
            this.Name = "Garbage truck";
            // The constructor defaults come from this preset; calling SetDimensionsForStandard2001
            // afterwards switches to the other one.
            SetDimensionsForStandard2020();
        }

        public void SetDimensionsForStandard2001()
        {
            base.Dimensions.FrontLength = 1.36;
            base.Dimensions.FrontTireLength = TireCalculatorHelper.DefaultTruckTireLength;
            base.Dimensions.FrontTireWidth = TireCalculatorHelper.DefaultTruckTireWidth;

            base.Dimensions.RearTireLength = base.Dimensions.FrontTireLength;
            base.Dimensions.RearTireWidth = base.Dimensions.FrontTireWidth;
            base.Dimensions.RearLength = 2.38;
            base.Dimensions.MaxWidth = 2.5;
            base.Dimensions.WheelBase = 3.9;
            base.Dimensions.MaxSteerAngleDeg = 35;
            // 2.5 minus the default truck tire width; the other preset gives a value 0.05 larger.
            base.Dimensions.FrontAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.FrontTireWidth;
            base.Dimensions.RearAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.RearTireWidth;
            base.Dimensions.AckermannWheelbase = base.Dimensions.WheelBase;
            // Positive, unlike TruckBoxBuilder and VanBuilder, which set it to minus RearLength. A
            // following BusTrailerBuilder overwrites it in its BeforeCreate.
            base.Dimensions.RearAttachDistance = 0.73;
            // Both presets set exactly one single-wheel rear axle.
            SetRearAxles(RearAxleType.SingleWheel);
        }

        public void SetDimensionsForStandard2020()
        {
            base.Dimensions.FrontLength = 1.36;
            base.Dimensions.FrontTireLength = TireCalculatorHelper.DefaultTruckTireLength;
            base.Dimensions.FrontTireWidth = TireCalculatorHelper.DefaultTruckTireWidth;

            base.Dimensions.RearTireLength = base.Dimensions.FrontTireLength;
            base.Dimensions.RearTireWidth = base.Dimensions.FrontTireWidth;
            base.Dimensions.RearLength = 2.38;
            base.Dimensions.MaxWidth = 2.55;
            base.Dimensions.WheelBase = 3.9;
            base.Dimensions.MaxSteerAngleDeg = 35;
            base.Dimensions.FrontAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.FrontTireWidth;
            base.Dimensions.RearAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.RearTireWidth;
            base.Dimensions.AckermannWheelbase = base.Dimensions.WheelBase;
            base.Dimensions.RearAttachDistance = 0.73;
            SetRearAxles(RearAxleType.SingleWheel);
        }

        public override Drawing.VehicleDrawers.VehicleDrawer CreateDrawer(Vehicle v, bool drawRearAttach = false, Vehicle? frontVehicle = null)
        {
            // drawRearAttach is passed through; frontVehicle is not used.
            var drawer = new TruckDrawer(v, drawRearAttach);
            return drawer;
        }

        public override CurrentPosition CreatePosition(Dimensions dimensions, Vector2d initialDirection, Point2d initialPosition)
        {
            // The position comes from the dimensions argument, so a caller may pass dimensions
            // other than this builder's own.
            var position = new CurrentPosition(dimensions);
            position.Direction = initialDirection;
            position.Position = initialPosition;
            return position;
        }

        public override Vehicle CreateVehicle(Geometry gm, CurrentPosition position)
        {
            var vehicle = new Truck(position, (Dimensions)position.Dimensions, gm);
            return vehicle;
        }

        public override IBuilder DeepClone()
        {
            return this.Clone<GarbageTruckBuilder>();
        }
    }
}
