/*
 * Inserts the block for an SBW point of a GeoObjektArt 3 object, carrying name, type and height
 * attributes, through MainDrawer.CreateBlockReference.
 */
using CadPlugin.Inventories.Drawers;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Collections.Generic;
using CadPlugin.Common;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_03s.Drawers
{
    internal class SBW: ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks, DrawerManager drawer)
        {
            var abwasser = obj.Abwasser;
            Dictionary<string, string> enhancedAttributes = new Dictionary<string, string> { { "BEZEICHNUNG", abwasser.Objektbezeichnung }, { "TYPE", GetType().Name },
                    { "HOEHE", position.Z.ToStringInvariant(3, noInteger:false) }, };
            var blockName = blocks.GetBlockPath(typeof(V_101_03), GetType()).Name;
            // Unlike the DMP and SMP drawers, this keeps the block at its defined size and leaves
            // its attributes visible.
            BlockReference reference = MainDrawer.CreateBlockReference(data, typeof(V_101_03), GetType(), blocks, abwasser, point, position, enhancedAttributes);
            return reference;

        }}}
