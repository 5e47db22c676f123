/*
 * Builds the block reference for one point of a V_101_31 sewage object. Draw collects the object's
 * name, this class's name and the placement height as attributes, then passes them with the point
 * and position to MainDrawer.CreateBlockReference under the V_101_31 and SBW type pair. The
 * reference comes back unscaled and with its attributes left as created.
 */
using System.Collections.Generic;
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Punkt = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.Punkt;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_31s.Drawers
{
    /// <summary>
    /// Places a block reference with its attributes at a point.
    /// </summary>
    internal class SBW : ICustomDrawer, ICustomDrawerPunkt
    {
        public BlockReference Draw(TransactionData data, SewageObject obj, Punkt point, Point3d position, BlockAssociations blocks, DrawerManager drawer)
        {
            AbwassertechnischeAnlagen Abwasser = obj.Abwasser;
            Dictionary<string, string> attributes = new Dictionary<string, string>();

            attributes.Add("BEZEICHNUNG", Abwasser.Objektbezeichnung);
            // TYPE holds the runtime class name, which is SBW for this class.
            attributes.Add("TYPE", this.GetType().Name);
            // HOEHE is the Z of the position argument, not a field of the record.
            attributes.Add("HOEHE", position.Z.ToStringInvariant(3));

            string blockName = blocks.GetBlockPath(typeof(V_101_31), this.GetType()).Name;

            BlockReference result = MainDrawer.CreateBlockReference(data, typeof(V_101_31), this.GetType(), blocks,
                Abwasser, point, position, attributes);

            return result;
        }
    }
}
