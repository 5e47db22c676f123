/*
 * Handles objects whose GeoObjektArt is 24, and its Draw hands all of the work to the base helper
 * DrawPointsAsBlockReference.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_24s;
internal class V_101_24 : MainDrawer
{
    public override int GeoObjektArt => 24;
    public override void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
    {
        DrawPointsAsBlockReference(data, obj, blocks, drawer);
    }
}
