/*
 * Draws GeoObjektArt 23 objects in two steps, both through base class helpers: first the point
 * blocks via DrawPointsAsBlockReference, then a polygon via DrawPolygon.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_23s;
internal class V_101_23 : MainDrawer
{
    public override int GeoObjektArt => 23;
    public override void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
    {
        DrawPointsAsBlockReference(data, obj, blocks, drawer);
        DrawPolygon(data, obj, blocks, drawer);
    }
}
