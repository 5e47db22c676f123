/*
 * Shaft counterpart of the pipe text drawer: it aligns the station's damage entries around the
 * shaft radius, colours them by damage class and streams the drawer's entities.
 */
using System.Collections.Generic;
using CadPlugin.Inventories.Damages;
using CadPlugin.Inventories.Drawers;
using CadPlugin.Inventories.Drawers.Colors;
using CadPlugin.Inventories.Drawers.DamageDescriptionAlignments;
using CadPlugin.Inventories.Shafts;
using Teigha.DatabaseServices;
using CadPlugin.Common;

namespace CadPlugin.Inventories.DataDrawers.Drawers.DamageTextDrawers
{
    class ShaftTextDrawer : DamageTextDrawer
    {
        public ShaftTextDrawer(TransactionData tr, StationDamagesDrawer damageDrawer) : base(tr, damageDrawer)
        {
        }

        /// <summary>
        /// Written as an iterator, so nothing runs, not even the static TextHeight assignment,
        /// until the caller enumerates the result. Each new enumeration repeats the alignment and
        /// the drawing.
        /// </summary>
        public override IEnumerable<Entity> DrawText(DamageColor colorMgr, double textSize, bool draw3d, DamageStation st, IEnumerable<SingleDamage> filteredStationDamages, PositionVector position)
        {
            StationDamagesDrawer.TextHeight = textSize;

            var shaftRadius = ((Shaft)st.ParentObject).Radius;
            var statDraw = damagesDescriptiondrawer.AlignStationTexts(st.Distance, shaftRadius, position, filteredStationDamages);

            foreach (var text in statDraw.Texts)
            {
                text.TextColor = colorMgr.GetDamageColor(text.DamageClass);
            }

            var ents = damagesDescriptiondrawer.DrawText(Tr, statDraw, draw3d);
            foreach (Entity ent in ents) yield return ent;
        }
    }
}
