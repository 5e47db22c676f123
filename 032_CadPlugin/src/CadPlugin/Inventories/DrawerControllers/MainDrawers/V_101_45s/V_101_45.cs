/*
 * Handles GeoObjektArt 45 by drawing each geometry point as a block through
 * DrawPointsAsBlockReference, with no attribute-block drawer type.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
using Isybau2015;


namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_45s
{
    internal class V_101_45 : MainDrawer
    {
        override public int GeoObjektArt => 45;


        override public void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
        {
            DrawPointsAsBlockReference(data, obj, blocks, drawer, null);
        }
    }
}
