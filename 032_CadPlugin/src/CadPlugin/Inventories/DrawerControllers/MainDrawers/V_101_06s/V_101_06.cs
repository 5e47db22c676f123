/*
 * Draws GeoObjektArt 6 objects only through SharedDrawPipe, which receives just the object and the
 * drawer manager.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_06s
{
    class V_101_06 : MainDrawer
    {
        public override int GeoObjektArt => 6;
        public override void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
        {
            SharedDrawPipe(obj, drawer);
        }
    }
}
