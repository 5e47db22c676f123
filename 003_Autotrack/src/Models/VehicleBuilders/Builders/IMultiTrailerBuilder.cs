/*
 * Lets a builder chain another trailer builder; AdditionalBuilder is nullable, so null means none
 * is attached.
 */
using Autotrack.Models.VehicleBuilders.Builders;
using Autotrack.Models.Standards;
using MyUtilities.Geometry;

#nullable enable
namespace Autotrack.Models.VehicleBuilders.Builders;

public interface IMultiTrailerBuilder
{
    public TrailerBuilderBase? AdditionalBuilder { get; set; }
}
