/*
 * Draws GeoObjektArt 3 objects: points become blocks through the SMP drawer, the object's polygon
 * is drawn, and the shaft is drawn last as a circle.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_03s
{
    class V_101_03 : MainDrawer
    {
        public override int GeoObjektArt => 3;

        public override void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
        {
            DrawPointsAsBlockReference(data, obj, blocks, drawer, typeof(Drawers.SMP));
            DrawPolygon(data, obj, blocks, drawer);
            drawer.Shaft.DrawShaft((Shafts.Shaft)obj, ShaftDrawer.ShaftType.Circle);
        }
    }
}
