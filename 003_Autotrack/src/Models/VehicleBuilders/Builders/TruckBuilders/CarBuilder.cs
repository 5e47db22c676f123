/*
 * Configures a passenger car as a leading unit. It uses the same preset pattern as BusBuilder,
 * with car tire sizes from TireCalculatorHelper. It keeps the plain Dimensions object created by
 * BuilderBase. Drawing goes through a CarDrawer that is told whether to draw the rear attachment.
 * Vehicle creation still yields a Truck built from the position's dimensions. Derived widths and
 * the Ackermann wheelbase are computed after the base values they read.
 */
using Autotrack.Helpers;
using Autotrack.Models.Drawing.VehicleDrawers;
using Autotrack.Models.Drawing.VehicleDrawers.Trucks;
using Autotrack.Models.VehicleModels;
using Autotrack.Models.Vehicles;
using MyUtilities.Geometry;
using Newtonsoft.Json;

namespace Autotrack.Models.VehicleBuilders.Builders.TruckBuilders
{
	[Serializable]
	public class CarBuilder : TruckBuilderBase
	{
		public CarBuilder()
		{
			Name = "Car";
			// No Dimensions replacement here, so the preset writes into the object from the
			// BuilderBase constructor.
			SetDimensionsForStandard2020();
		}

		/// <summary>
		/// For non-standard vehicle.
		/// </summary>
		public void SetDimensionsForStandard2001()
		{
			Dimensions.FrontLength = 0.94;

			Dimensions.FrontTireLength = TireCalculatorHelper.DefaultCarTireLength;
			Dimensions.FrontTireWidth = TireCalculatorHelper.DefaultCarTireWidth;
			Dimensions.RearTireLength = Dimensions.FrontTireLength;
			Dimensions.RearTireWidth = Dimensions.FrontTireWidth;

			Dimensions.RearLength = 1.1;
			Dimensions.MaxWidth = 1.8;
			Dimensions.WheelBase = 2.7;

			Dimensions.MaxSteerAngleDeg = 35;

			// e.g. 1.8 overall width minus DefaultCarTireWidth.
			Dimensions.FrontAxleWidth = Dimensions.MaxWidth - Dimensions.FrontTireWidth;
			Dimensions.RearAxleWidth = Dimensions.MaxWidth - Dimensions.RearTireWidth;

			// Equal to the wheelbase, matching UpdateAckermann's result when all rear axles are
			// fixed.
			Dimensions.AckermannWheelbase = Dimensions.WheelBase;

			// Negated rear length, -1.1.
			Dimensions.RearAttachDistance = -Dimensions.RearLength;
		}

		/// <summary>
		/// For non-standard vehicle.
		/// </summary>
		public void SetDimensionsForStandard2020()
		{
			Dimensions.FrontLength = 0.92;

			Dimensions.FrontTireLength = TireCalculatorHelper.DefaultCarTireLength;
			Dimensions.FrontTireWidth = TireCalculatorHelper.DefaultCarTireWidth;
			Dimensions.RearTireLength = Dimensions.FrontTireLength;
			Dimensions.RearTireWidth = Dimensions.FrontTireWidth;

			Dimensions.RearLength = 1.1;
			// The 2020 preset is wider than 2001 (1.89 against 1.8) and has a longer wheelbase
			// (2.86 against 2.7). Its front length is 0.92 against 0.94, and the rear length is
			// unchanged.
			Dimensions.MaxWidth = 1.89;
			Dimensions.WheelBase = 2.86;

			Dimensions.MaxSteerAngleDeg = 35;

			Dimensions.FrontAxleWidth = Dimensions.MaxWidth - Dimensions.FrontTireWidth;
			Dimensions.RearAxleWidth = Dimensions.MaxWidth - Dimensions.RearTireWidth;

			Dimensions.AckermannWheelbase = Dimensions.WheelBase;

			Dimensions.RearAttachDistance = -Dimensions.RearLength;
		}

		public override VehicleDrawer CreateDrawer(Vehicle v, bool drawRearAttach = false, Vehicle frontVehicle = null)
		{
			// Only drawRearAttach is passed on; frontVehicle is not used.
			return new CarDrawer(v, drawRearAttach);
		}

		public override CurrentPosition CreatePosition(Dimensions dimensions, Vector2d initialDirection, Point2d initialPosition)
		{
			var pos = new CurrentPosition(dimensions)
			{
				Direction = initialDirection,
				Position = initialPosition
			};
			return pos;
		}

		public override Vehicle CreateVehicle(Geometry gm, CurrentPosition position)
		{
			// Returns a Truck vehicle, the same type BusBuilder creates.
			return new Vehicles.Truck(position, (Dimensions)position.Dimensions, gm);
		}

		public override IBuilder DeepClone()
		{
			return Clone<CarBuilder>();
		}
	}
}
