/*
 * Drawer for GeoObjektArt 41. Its Draw hands the whole sewage object to the inherited
 * DrawPointsAsBlockReference, passing null as the last argument.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
using Teigha.DatabaseServices;
using Punkt = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.Punkt;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_41s
{
    /// <summary>
    /// Objekt einfügen 
    /// </summary>
    internal class V_101_41 : MainDrawer
    {
        /// <summary>
        /// Shared in V_101_41s.Drawers refers to this type when it asks CreateBlockReference for
        /// its block.
        /// </summary>
        public override int GeoObjektArt => 41;

        /// <summary>
        /// Draws a block reference for each point.
        /// </summary>
        public override void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
        {
            DrawPointsAsBlockReference(data, obj, blocks, drawer, null);
        }
    }
}
