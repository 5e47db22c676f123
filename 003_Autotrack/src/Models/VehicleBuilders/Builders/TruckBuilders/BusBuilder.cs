/*
 * Configures a bus as a leading unit. The constructor names it, replaces the base Dimensions with
 * BusDimensions and applies the 2020 preset. The overrides then turn those settings into a
 * BusDrawer, a CurrentPosition and a Truck vehicle. Both presets write the same fields. The
 * derived widths, the Ackermann wheelbase and the rear attach distance are set last, because they
 * read values assigned earlier in the same method.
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
	public class BusBuilder : TruckBuilderBase
	{
		public BusBuilder()
		{
			Name = "Bus";
			// Swaps out the plain Dimensions made by the BuilderBase constructor before the preset
			// writes into it.
			Dimensions = new BusDimensions();
			SetDimensionsForStandard2020();
		}

		/// <summary>
		/// For non-standard vehicle.
		/// </summary>
		public void SetDimensionsForStandard2001()
		{
			Dimensions.FrontLength = 2.4;

			Dimensions.FrontTireLength = TireCalculatorHelper.DefaultTruckTireLength;
			Dimensions.FrontTireWidth = TireCalculatorHelper.DefaultTruckTireWidth;
			Dimensions.RearTireLength = Dimensions.FrontTireLength;
			Dimensions.RearTireWidth = Dimensions.FrontTireWidth;

			Dimensions.RearLength = 3.0;
			Dimensions.MaxWidth = 2.5;
			Dimensions.WheelBase = 5.6;

			Dimensions.MaxSteerAngleDeg = 35;

			// Each axle width is the full width less one tire width of that axle, e.g. 2.5 minus
			// DefaultTruckTireWidth.
			Dimensions.FrontAxleWidth = Dimensions.MaxWidth - Dimensions.FrontTireWidth;
			Dimensions.RearAxleWidth = Dimensions.MaxWidth - Dimensions.RearTireWidth;

			// Equal to the wheelbase, the same value UpdateAckermann chooses when every rear axle
			// is fixed.
			Dimensions.AckermannWheelbase = Dimensions.WheelBase;

			// The negated rear length, here -3.0.
			Dimensions.RearAttachDistance = -Dimensions.RearLength;
		}

		/// <summary>
		/// For non-standard vehicle.
		/// </summary>
		public void SetDimensionsForStandard2020()
		{
			Dimensions.FrontLength = 2.8;

			Dimensions.FrontTireLength = TireCalculatorHelper.DefaultTruckTireLength;
			Dimensions.FrontTireWidth = TireCalculatorHelper.DefaultTruckTireWidth;
			Dimensions.RearTireLength = Dimensions.FrontTireLength;
			Dimensions.RearTireWidth = Dimensions.FrontTireWidth;

			Dimensions.RearLength = 3.3;
			// Compared with the 2001 preset: 2.55 wide instead of 2.5, a 5.9 wheelbase instead of
			// 5.6, and longer front and rear lengths.
			Dimensions.MaxWidth = 2.55;
			Dimensions.WheelBase = 5.9;

			Dimensions.MaxSteerAngleDeg = 35;

			Dimensions.FrontAxleWidth = Dimensions.MaxWidth - Dimensions.FrontTireWidth;
			Dimensions.RearAxleWidth = Dimensions.MaxWidth - Dimensions.RearTireWidth;

			Dimensions.AckermannWheelbase = Dimensions.WheelBase;

			Dimensions.RearAttachDistance = -Dimensions.RearLength;
		}

		public override VehicleDrawer CreateDrawer(Vehicle v, bool drawRearAttach = false, Vehicle frontVehicle = null)
		{
			return new BusDrawer(v);
		}

		/// <summary>
		/// Uses the dimensions argument, not this builder's own Dimensions.
		/// </summary>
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
			// The cast needs position.Dimensions to be a Dimensions instance; BusDimensions
			// qualifies because it is assigned to the Dimensions property.
			return new Vehicles.Truck(position, (Dimensions)position.Dimensions, gm);
		}

		public override IBuilder DeepClone()
		{
			// Copies through BuilderBase.Clone, a serialize and deserialize round trip, so only
			// state that serializes is carried over.
			return Clone<BusBuilder>();
		}
	}
}
