/*
 * Handles GeoObjektArt 44 by drawing each geometry point as a block through
 * DrawPointsAsBlockReference, with no attribute-block drawer type.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
using Isybau2015;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_44s
{
    internal class V_101_44 : MainDrawer
    {
        override public int GeoObjektArt => 44;


        override public void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
        {
            DrawPointsAsBlockReference(data, obj, blocks, drawer, null);
        }
    }
}
