/*
 * Builds the block reference for one point under controller type V_101_25 with only the
 * BEZEICHNUNG, TYPE and HOEHE attributes, where TYPE is the class name SBW. Unlike Shared, it adds
 * no ART or BETREIBER, applies no scaling and leaves the attributes visible as created.
 */
using System.Collections.Generic;
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Teigha.DatabaseServices;
using Teigha.Geometry;
namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_25s.Drawers;
internal class SBW : ICustomDrawer, ICustomDrawerPunkt
{
    public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks, DrawerManager drawer)
    {
        var abwasser = obj.Abwasser;
        var atts = new Dictionary<string, string>
        {
            { "BEZEICHNUNG", abwasser.Objektbezeichnung },
            { "TYPE", GetType().Name },
            { "HOEHE", position.Z.ToStringInvariant(3, false) }
        };
        var result = MainDrawer.CreateBlockReference(data, typeof(V_101_25), GetType(), blocks, abwasser, point, position, atts);
        return result;
    }
}
