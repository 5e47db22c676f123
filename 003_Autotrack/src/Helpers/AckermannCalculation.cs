/*
 * An empty internal helper class that declares no members.
 */
using Autotrack.Models.VehicleModels;
using Teigha.Geometry;

namespace Autotrack.Helpers
{
    internal class AckermannCalculation
    {
    }
}
