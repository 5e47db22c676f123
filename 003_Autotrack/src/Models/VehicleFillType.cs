/*
 * How a vehicle outline is filled: not at all, with a custom hatch, or solid.
 */
namespace Autotrack.Models;

public enum VehicleFillType
{
    None,
    CustomHatch,
    SolidHatch
}
