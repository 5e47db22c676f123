/*
 * Pairs a damage station with the position and direction at which its text is placed.
 */
using MyUtilities.Geometry;
using CadPlugin.Inventories.Damages;

namespace CadPlugin.Inventories.Drawers
{

    public class StationTextData
    {
        public StationTextData(DamageStation st, PositionVector pos)
        {
            this.Station = st;
            this.Position = pos;
        }

        public DamageStation Station { get; private set; }
        public PositionVector Position { get; private set; }
    }
}
