/*
 * Drawer for GeoObjektArt 1. It draws the object's points as blocks, with SMP as the point drawer
 * type passed in, and then draws the shaft outline as a circle.
 */
namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_01s
{
    using Common;
    using Drawers;
    using Inventories.Drawers;
    using Inventories.Shafts;

    /// <summary>
    /// V_101_01 - inspection shaft
    /// </summary>
    internal class V_101_01 : MainDrawer
    {
        public override int GeoObjektArt { get { return 1; } }

        public override void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
        {
            this.DrawPointsAsBlockReference(data, obj, blocks, drawer, typeof(SMP));
            // The cast requires obj to be a Shaft; any other SewageObject throws
            // InvalidCastException here.
            drawer.Shaft.DrawShaft((Shaft)obj, ShaftDrawer.ShaftType.Circle); // Draw shafts in model space
        }
    }
}
