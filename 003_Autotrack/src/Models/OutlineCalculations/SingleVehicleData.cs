/*
 * Side outline position sources of one vehicle unit, stored as the exact sequence passed in rather
 * than a copy.
 */
using Autotrack.Models.VehicleBuilders;
using Teigha.Geometry;

namespace Autotrack.Models.OutlineCalculations
{
    public class SingleVehicleData
    {
        public IEnumerable<IPositionSource> PositionSources { get; }

        public SingleVehicleData(IEnumerable<IPositionSource> positionSources)
        {
            this.PositionSources = positionSources;
        }
    }
}
