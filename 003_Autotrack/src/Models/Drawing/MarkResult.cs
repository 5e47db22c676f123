/*
 * ObjectIds produced by a mark operation, split into vehicle and non-vehicle entities.
 */
using Drawings = Teigha.DatabaseServices;

namespace Autotrack.Models.Drawing
{
    public class MarkResult
    {
        public List<Drawings.ObjectId> VehicleObjects { get; } = new List<Drawings.ObjectId>();
        public List<Drawings.ObjectId> NonVehicleObjects { get; } = new List<Drawings.ObjectId>();
    }
}
