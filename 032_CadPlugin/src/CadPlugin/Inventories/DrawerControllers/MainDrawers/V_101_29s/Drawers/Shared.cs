/*
 * Builds the block reference for one point of a sewage object. It collects the attribute values,
 * creates the reference under controller type V_101_29, scales it by the cover length or a
 * default, and then hides its attributes.
 */
using System.Collections.Generic;
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Teigha.DatabaseServices;
using Teigha.Geometry;
namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_29s.Drawers;
internal class Shared : ICustomDrawer, ICustomDrawerPunkt
{
    public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks, DrawerManager drawer)
    {
        var abwasser = obj.Abwasser;
        // TYPE holds this drawer's class name, and HOEHE comes from the Z of the placement
        // position rather than from the object itself.
        var atts = new Dictionary<string, string>
        {
            { "BEZEICHNUNG", abwasser.Objektbezeichnung },
            { "TYPE", GetType().Name },
            { "ART", abwasser.Entwaesserungsart },
            { "HOEHE", position.Z.ToStringInvariant(3, false) }
        };
        // BETREIBER is added only when GetOwner returns a value, so a block without an owner lacks
        // that attribute.
        string owner = abwasser is not null ? abwasser.GetOwner() : null;
        if (owner is not null)
            atts.Add("BETREIBER", owner);
        var result = MainDrawer.CreateBlockReference(data, typeof(V_101_29), GetType(), blocks, abwasser, point, position, atts);
        // The scale stays at 0.625 unless the shaft's cover has LaengeDeckel set. For example, a
        // LaengeDeckel of 0.8 gives scale 0.8, while a missing shaft or cover keeps 0.625.
        double scale = 0.625;
        Schacht schacht = abwasser.GetSchacht();
        if (schacht is not null)
        {
            var abdeckung = schacht.Abdeckung;
            if (abdeckung is not null)
            {
                if (abdeckung.LaengeDeckelIsSet)
                    scale = abdeckung.LaengeDeckel;
            }
        }
        CADBlockHelper.ScaleBlockReference(data.Tr, result, scale, false);
        result.MakeAttributesInvisible(data.Tr);
        return result;

    }
}
