/*
 * Adds no behavior to Trailer; the constructor passes its arguments straight to Trailer's.
 */
using Autotrack.Models.VehicleModels;
using MyUtilities.Geometry;

namespace Autotrack.Models.Vehicles
{
    public class ConnectionTrailer : Trailer
    {
        public ConnectionTrailer(CurrentPosition position, Dimensions dimensions, Geometry geometry) : base(position, dimensions, geometry)
        {
        }
    }
}
