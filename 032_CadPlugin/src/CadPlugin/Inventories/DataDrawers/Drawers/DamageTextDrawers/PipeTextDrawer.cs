/*
 * Draws the damage entries of a pipe station. It sets the shared text height, aligns the entries
 * around half the pipe diameter through the station drawer, colours each entry by damage class and
 * returns the drawer's entities.
 */
using System.Collections.Generic;
using CadPlugin.Inventories.Damages;
using CadPlugin.Inventories.Drawers;
using CadPlugin.Inventories.Drawers.Colors;
using CadPlugin.Inventories.Drawers.DamageDescriptionAlignments;
using CadPlugin.Inventories.Pipes;
using Teigha.DatabaseServices;
using CadPlugin.Common;

namespace CadPlugin.Inventories.DataDrawers.Drawers.DamageTextDrawers;

internal class PipeTextDrawer : DamageTextDrawer
{
    public PipeTextDrawer(TransactionData tr, StationDamagesDrawer damageDrawer) : base(tr, damageDrawer)
    {
    }

    public override IEnumerable<Entity> DrawText(DamageColor colorMgr, double textSize, bool draw3d,
        DamageStation st, IEnumerable<SingleDamage> filteredStationDamages, PositionVector position)
    {
        List<Entity> result = new();
        // TextHeight is static, so this size also applies to every other StationDamagesDrawer
        // until it is set again.
        StationDamagesDrawer.TextHeight = textSize;
        var radius = ((Pipe)st.ParentObject).Diameter / 2.0;
        var statDraw = damagesDescriptiondrawer.AlignStationTexts(st.Distance, radius, position, filteredStationDamages);
        // A station with no drawn damages yields an empty list, and DrawText, which needs at least
        // one entry, is not reached.
        if (statDraw.Texts.Count == 0) return result;

        foreach (var text in statDraw.Texts)
        {
            text.TextColor = colorMgr.GetDamageColor(text.DamageClass);
        }

        var ents = damagesDescriptiondrawer.DrawText(Tr, statDraw, draw3d);
        foreach (Entity ent in ents) result.Add(ent);

        return result;
    }
}
