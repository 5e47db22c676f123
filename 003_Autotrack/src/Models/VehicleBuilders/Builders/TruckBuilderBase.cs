/*
 * Abstract base for the leading unit held in ComplexBuilder.TruckBuilder. It adds nothing to
 * BuilderBase.
 */
using Autotrack.Models.Drawing.VehicleDrawers;
using Autotrack.Models.VehicleModels;
using Autotrack.Models.Vehicles;

namespace Autotrack.Models.VehicleBuilders.Builders
{
	[Serializable]
	public abstract class TruckBuilderBase : BuilderBase
	{
	}
}
