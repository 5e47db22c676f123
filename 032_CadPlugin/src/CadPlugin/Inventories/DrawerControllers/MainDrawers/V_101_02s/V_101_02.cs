/*
 * Draws GeoObjektArt 2 objects: points become blocks through the SMP drawer, and the shaft is then
 * drawn as a rectangle.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_02s
{
    class V_101_02 : MainDrawer
    {
        public override int GeoObjektArt => 2;

        public override void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
        {
            DrawPointsAsBlockReference(data, obj, blocks, drawer, typeof(Drawers.SMP));
            drawer.Shaft.DrawShaft((Shafts.Shaft)obj, ShaftDrawer.ShaftType.Rectangle);
        }
    }
}
