/*
 * Handles GeoObjektArt 49 by drawing each geometry point as a block through
 * DrawPointsAsBlockReference, passing null so no attribute blocks are registered.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
using Isybau2015;
using MyUtilities.Geometry;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_49s
{
    internal class V_101_49 : MainDrawer
    {
        override public int GeoObjektArt => 49;

        override public void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
        {
            DrawPointsAsBlockReference(data, obj, blocks, drawer, null);
        }
    }
}
