/*
 * Handles objects whose GeoObjektArt is 22, and its Draw hands all of the work to the base helper
 * DrawPointsAsBlockReference.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_22s;
internal class V_101_22 : MainDrawer
{
    public override int GeoObjektArt => 22;
    public override void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
    {
        DrawPointsAsBlockReference(data, obj, blocks, drawer);
    }
}
