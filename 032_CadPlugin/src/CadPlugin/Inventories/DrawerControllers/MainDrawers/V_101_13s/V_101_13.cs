/*
 * Draws GeoObjektArt 13 objects by turning their points into block references, without passing a
 * specific drawer type.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_13s
{
    class V_101_13 : MainDrawer
    {
        public override int GeoObjektArt => 13;

        public override void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
        {
            DrawPointsAsBlockReference(data, obj, blocks, drawer);
        }
    }
}
