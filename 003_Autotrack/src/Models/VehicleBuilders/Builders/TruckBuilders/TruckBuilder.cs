/*
 * Defines two presets for a rigid truck and builds the result as a Truck drawn by TruckDrawer; the
 * constructor applies SetDimensionsForStandard2020. Each preset sets the same fields and finishes
 * by configuring two single-wheel rear axles, so switching presets replaces all of them. The
 * presets differ in RearLength (0.85 against 0.82), MaxWidth (2.5 against 2.55) and WheelBase (3.8
 * against 3.95). The rear attach distance stays 0.73 in both.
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
    public class TruckBuilder : TruckBuilderBase
    {
        public TruckBuilder() : base()
        {
            this.Name = "Truck";
            SetDimensionsForStandard2020();
        }

        public void SetDimensionsForStandard2001()
        {
            base.Dimensions.FrontLength = 1.43;
            base.Dimensions.FrontTireLength = TireCalculatorHelper.DefaultTruckTireLength;
            base.Dimensions.FrontTireWidth = TireCalculatorHelper.DefaultTruckTireWidth;

            base.Dimensions.RearTireLength = base.Dimensions.FrontTireLength;
            base.Dimensions.RearTireWidth = base.Dimensions.FrontTireWidth;
            // Short rear length: a following BusTrailerBuilder adds it to 0.81, giving a
            // RearAttachDistance of -1.66.
            base.Dimensions.RearLength = 0.85;
            base.Dimensions.MaxWidth = 2.5;
            base.Dimensions.WheelBase = 3.8;
            base.Dimensions.MaxSteerAngleDeg = 35;
            base.Dimensions.FrontAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.FrontTireWidth;
            base.Dimensions.RearAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.RearTireWidth;
            // AckermannWheelbase copies WheelBase, so with this preset both are 3.8.
            base.Dimensions.AckermannWheelbase = base.Dimensions.WheelBase;
            base.Dimensions.RearAttachDistance = 0.73;
            // Two entries mean two rear axles, both single-wheel.
            SetRearAxles                      (RearAxleType.SingleWheel,
                                                RearAxleType.SingleWheel);
        }

        public void SetDimensionsForStandard2020()
        {
            base.Dimensions.FrontLength = 1.43;
            base.Dimensions.FrontTireLength = TireCalculatorHelper.DefaultTruckTireLength;
            base.Dimensions.FrontTireWidth = TireCalculatorHelper.DefaultTruckTireWidth;

            base.Dimensions.RearTireLength = base.Dimensions.FrontTireLength;
            base.Dimensions.RearTireWidth = base.Dimensions.FrontTireWidth;
            base.Dimensions.RearLength = 0.82;
            base.Dimensions.MaxWidth = 2.55;
            base.Dimensions.WheelBase = 3.95;
            base.Dimensions.MaxSteerAngleDeg = 35;
            // 2.55 minus the default truck tire width for both axles, since the rear tires copy
            // the front ones.
            base.Dimensions.FrontAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.FrontTireWidth;
            base.Dimensions.RearAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.RearTireWidth;
            base.Dimensions.AckermannWheelbase = base.Dimensions.WheelBase;
            // A positive 0.73 in both presets, unlike the box truck and the van, which use minus
            // RearLength.
            base.Dimensions.RearAttachDistance = 0.73;
            SetRearAxles                        (RearAxleType.SingleWheel,
                                                 RearAxleType.SingleWheel);
        }


        public override Drawing.VehicleDrawers.VehicleDrawer CreateDrawer(Vehicle v, bool drawRearAttach = false, Vehicle? frontVehicle = null)
        {
            var drawer = new TruckDrawer(v, drawRearAttach);
            return drawer;
        }

        public override CurrentPosition CreatePosition(Dimensions dimensions, Vector2d initialDirection, Point2d initialPosition)
        {
            // The position is built from the dimensions argument, which may differ from this
            // builder's own Dimensions.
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
            return this.Clone<TruckBuilder>();
        }
    }
}
