/*
 * Supplies two presets for a box truck's geometry and builds the result as a Truck drawn by
 * TruckBoxDrawer; the constructor applies the second preset. Both presets place the rear attach
 * point at minus the rear length, so it tracks whatever RearLength the preset chose. Neither
 * preset sets rear axles, so the axle layout is left as the base class configures it.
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
    public class TruckBoxBuilder : TruckBuilderBase
    {
        public TruckBoxBuilder() : base()
        {
            this.Name = "TruckBox";
            // The constructor applies this preset; calling SetDimensionsForStandard2001 later
            // overwrites every field it sets.
            SetDimensionsForStandard2020();
        }

        public void SetDimensionsForStandard2001()
        {
            base.Dimensions.FrontLength = 1.4;
            base.Dimensions.FrontTireLength = TireCalculatorHelper.DefaultTruckTireLength;
            base.Dimensions.FrontTireWidth = TireCalculatorHelper.DefaultTruckTireWidth;

            base.Dimensions.RearTireLength = base.Dimensions.FrontTireLength;
            base.Dimensions.RearTireWidth = base.Dimensions.FrontTireWidth;
            base.Dimensions.RearLength = 2.86;
            // Narrower than the other truck presets; both axle widths follow as 2.29 minus the
            // default truck tire width.
            base.Dimensions.MaxWidth = 2.29;
            base.Dimensions.WheelBase = 5.2;
            base.Dimensions.MaxSteerAngleDeg = 35;
            base.Dimensions.FrontAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.FrontTireWidth;
            base.Dimensions.RearAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.RearTireWidth;
            base.Dimensions.AckermannWheelbase = base.Dimensions.WheelBase;
            // Equals -2.86 here and -2.69 in SetDimensionsForStandard2020. It is assigned after
            // RearLength, so it uses this preset's value rather than the previous one.
            base.Dimensions.RearAttachDistance = -base.Dimensions.RearLength;
        }

        public void SetDimensionsForStandard2020()
        {
            base.Dimensions.FrontLength = 1.36;
            base.Dimensions.FrontTireLength = TireCalculatorHelper.DefaultTruckTireLength;
            base.Dimensions.FrontTireWidth = TireCalculatorHelper.DefaultTruckTireWidth;

            base.Dimensions.RearTireLength = base.Dimensions.FrontTireLength;
            base.Dimensions.RearTireWidth = base.Dimensions.FrontTireWidth;
            base.Dimensions.RearLength = 2.69;
            base.Dimensions.MaxWidth = 2.3;
            base.Dimensions.WheelBase = 5.17;
            base.Dimensions.MaxSteerAngleDeg = 35;
            base.Dimensions.FrontAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.FrontTireWidth;
            base.Dimensions.RearAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.RearTireWidth;
            base.Dimensions.AckermannWheelbase = base.Dimensions.WheelBase;
            // If a BusTrailerBuilder follows, its BeforeCreate replaces this value: with a
            // RearLength of 2.69 the result is -(0.81 + 2.69) = -3.5.
            base.Dimensions.RearAttachDistance = -base.Dimensions.RearLength;
        }

        public override Drawing.VehicleDrawers.VehicleDrawer CreateDrawer(Vehicle v, bool drawRearAttach = false, Vehicle? frontVehicle = null)
        {
            // Only drawRearAttach reaches the drawer; frontVehicle is ignored.
            var drawer = new TruckBoxDrawer(v, drawRearAttach);
            return drawer;
        }

        public override CurrentPosition CreatePosition(Dimensions dimensions, Vector2d initialDirection, Point2d initialPosition)
        {
            // Direction and position are taken from the arguments as given.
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
            return this.Clone<TruckBoxBuilder>();
        }
    }
}
