/*
 * Abstract base for the units in ComplexBuilder.TrailerBuilders. IsFrontDrawn is true unless a
 * derived trailer overrides it.
 */
using Autotrack.Helpers;
using Autotrack.Models.Drawing.VehicleDrawers;
using Autotrack.Models.Drawing.VehicleDrawers.Trailers;
using Autotrack.Models.VehicleModels;
using Autotrack.Models.Vehicles;
using MyUtilities.Geometry;
using Newtonsoft.Json;

namespace Autotrack.Models.VehicleBuilders.Builders
{
	[Serializable]
	public abstract class TrailerBuilderBase : BuilderBase
	{
		public virtual bool IsFrontDrawn => true;
	}
}
