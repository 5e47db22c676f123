/*
 * Inserts the block for an SBW point of a GeoObjektArt 14 object, with name, type and height as
 * attributes, through MainDrawer.CreateBlockReference. The block keeps its defined size and its
 * attributes stay visible.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Collections.Generic;
using CadPlugin.Inventories.Drawers;
using CadPlugin.Common;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_14s.Drawers
{
    internal class SBW : ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks, DrawerManager drawer)
        {
            var abwasser = obj.Abwasser;
            Dictionary<string, string> enhancedAttributes = new Dictionary<string, string> { { "BEZEICHNUNG", abwasser.Objektbezeichnung }, { "TYPE", GetType().Name },

                { "HOEHE", position.Z.ToStringInvariant(3, noInteger:false) }, };
            var blockName = blocks.GetBlockPath(typeof(V_101_14), GetType()).Name;
            BlockReference reference = MainDrawer.CreateBlockReference(data, typeof(V_101_14), GetType(), blocks, abwasser, point, position, enhancedAttributes);
            return reference;
        }
    }
}
