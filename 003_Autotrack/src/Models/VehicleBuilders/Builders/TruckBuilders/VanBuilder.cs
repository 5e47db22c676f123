/*
 * Holds two presets for a van's geometry and builds it as a Truck drawn by VanDrawer; the
 * constructor applies SetDimensionsForStandard2020. Unlike the other truck builders here, it uses
 * the default car tire sizes, so its axle widths are 2 minus the car tire width. Both presets set
 * RearAttachDistance to minus RearLength and leave the rear axle layout untouched.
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
    public class VanBuilder : TruckBuilderBase
    {
        public VanBuilder() : base()
        {
            this.Name = "Van";
            SetDimensionsForStandard2020();
        }

        public void SetDimensionsForStandard2001()
        {
            base.Dimensions.FrontLength = 0.96;
            // Car tires, not truck tires; the rear tires copy these below, so front and rear sizes
            // match.
            base.Dimensions.FrontTireLength = TireCalculatorHelper.DefaultCarTireLength;
            base.Dimensions.FrontTireWidth = TireCalculatorHelper.DefaultCarTireWidth;

            base.Dimensions.RearTireLength = base.Dimensions.FrontTireLength;
            base.Dimensions.RearTireWidth = base.Dimensions.FrontTireWidth;
            base.Dimensions.RearLength = 1.98;
            base.Dimensions.MaxWidth = 2;
            base.Dimensions.WheelBase = 3.95;
            base.Dimensions.MaxSteerAngleDeg = 35;
            base.Dimensions.FrontAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.FrontTireWidth;
            base.Dimensions.RearAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.RearTireWidth;
            base.Dimensions.AckermannWheelbase = base.Dimensions.WheelBase;
            // Assigned after RearLength, so it reads -1.98 here and -1.5 in
            // SetDimensionsForStandard2020.
            base.Dimensions.RearAttachDistance = -base.Dimensions.RearLength;
        }

        public void SetDimensionsForStandard2020()
        {
            base.Dimensions.FrontLength = 1.01;
            base.Dimensions.FrontTireLength = TireCalculatorHelper.DefaultCarTireLength;
            base.Dimensions.FrontTireWidth = TireCalculatorHelper.DefaultCarTireWidth;

            base.Dimensions.RearTireLength = base.Dimensions.FrontTireLength;
            base.Dimensions.RearTireWidth = base.Dimensions.FrontTireWidth;
            base.Dimensions.RearLength = 1.5;
            base.Dimensions.MaxWidth = 2;
            // A longer wheelbase than the other preset, 4.33 against 3.95, with a shorter rear
            // length, 1.5 against 1.98.
            base.Dimensions.WheelBase = 4.33;
            base.Dimensions.MaxSteerAngleDeg = 35;
            base.Dimensions.FrontAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.FrontTireWidth;
            base.Dimensions.RearAxleWidth = base.Dimensions.MaxWidth - base.Dimensions.RearTireWidth;
            base.Dimensions.AckermannWheelbase = base.Dimensions.WheelBase;
            // A following BusTrailerBuilder's BeforeCreate replaces this value with -(0.81 + 1.5)
            // = -2.31.
            base.Dimensions.RearAttachDistance = -base.Dimensions.RearLength;
        }

        public override Drawing.VehicleDrawers.VehicleDrawer CreateDrawer(Vehicle v, bool drawRearAttach = false, Vehicle? frontVehicle = null)
        {
            var drawer = new VanDrawer(v, drawRearAttach);
            return drawer;
        }

        public override CurrentPosition CreatePosition(Dimensions dimensions, Vector2d initialDirection, Point2d initialPosition)
        {
            // The position uses the dimensions passed in, with the given direction and point
            // unchanged.
            var position = new CurrentPosition(dimensions);
            position.Direction = initialDirection;
            position.Position = initialPosition;
            return position;
        }

        public override Vehicle CreateVehicle(Geometry gm, CurrentPosition position)
        {
            // Built as a Truck, the same vehicle type that the truck and garbage truck builders
            // create.
            var vehicle = new Truck(position, (Dimensions)position.Dimensions, gm);
            return vehicle;
        }

        public override IBuilder DeepClone()
        {
            return this.Clone<VanBuilder>();
        }
    }
}
