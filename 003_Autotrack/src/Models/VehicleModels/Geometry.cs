using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autotrack.Models.VehicleModels
{
    /// <summary>
    /// Drawing outline of one vehicle; it reads dimensions through the vehicle it is assigned to.
    /// </summary>
    public abstract class Geometry
    {
        /// <summary>
        /// Geometry does not exist outside vehicles.
        /// Vehicle reference makes it so that Geometry can access the current position of its vehicle,
        /// meaning calculating geometry outcomes for a given steering angle is allowed.
        /// </summary>
        [JsonIgnore]
        protected Vehicle vehicle { get; private set; }

        public Geometry()
        {
        }

        /// <summary>
        /// Must be assigned before GetPoints, which reads the vehicle's dimensions.
        /// </summary>
        public void AssignVehicle(Vehicle v) => this.vehicle = v;
        /// <summary>
        /// Left or right ahead of Direction vector, considering facing forwards.
        /// </summary>
        public abstract IEnumerable<MyUtilities.Geometry.Point2d> GetPoints(VehicleBuilders.Side side);
    }
}
