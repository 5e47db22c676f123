/*
 * Base contract for builders: each one carries a standard version and can produce a deep copy of
 * itself.
 */
using Autotrack.Models.VehicleModels;
using Autotrack.Models.VehicleBuilders.Builders;
using MyUtilities.Geometry;

using Autotrack.Models.Standards;

namespace Autotrack.Models.VehicleBuilders;

public interface IBuilder
{
    StandardVersion Standard { get; set; }
    IBuilder DeepClone();
}
