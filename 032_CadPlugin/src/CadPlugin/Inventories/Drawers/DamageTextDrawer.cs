using System.Collections.Generic;
using CadPlugin.Common;
using CadPlugin.Inventories.Damages;
using CadPlugin.Inventories.Drawers.Colors;
using CadPlugin.Inventories.Drawers.DamageDescriptionAlignments;
using Teigha.DatabaseServices;

namespace CadPlugin.Inventories.Drawers
{
    /// <summary>
    /// Draws the damage descriptions of one station of a sewer object through a station drawer
    /// (texts or images).
    /// </summary>
    public abstract class DamageTextDrawer
    {
        protected TransactionData Tr { get; }
        protected StationDamagesDrawer damagesDescriptiondrawer;

        protected DamageTextDrawer(TransactionData tr, StationDamagesDrawer damageDrawer)
        {
            Tr = tr;
            damagesDescriptiondrawer = damageDrawer;
        }

        public abstract IEnumerable<Entity> DrawText(DamageColor colorMgr, double textSize, bool draw3d,
            DamageStation st, IEnumerable<SingleDamage> filteredStationDamages, PositionVector position);
    }
}
