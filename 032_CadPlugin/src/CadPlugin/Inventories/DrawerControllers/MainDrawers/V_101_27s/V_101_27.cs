/*
 * Handles objects whose GeoObjektArt is 27, and its Draw hands all of the work to the base helper
 * DrawPointsAsBlockReference.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_27s;
internal class V_101_27 : MainDrawer
{
    public override int GeoObjektArt => 27;
    public override void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
    {
        DrawPointsAsBlockReference(data, obj, blocks, drawer);
    }
}
