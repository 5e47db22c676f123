/*
 * Wraps a list of per-step vehicle states.
 */
using System.Collections.Generic;

namespace DynamicCurves.DcApplication.Data
{
    public class VehicleStateManager
    {
        public List<VehicleState> VehicleStatList { get; set; }
    }
}
