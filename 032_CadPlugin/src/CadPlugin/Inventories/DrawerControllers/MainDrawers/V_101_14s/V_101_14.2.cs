/*
 * Draws GeoObjektArt 14 objects only by turning their points into block references, passing the
 * DCN drawer type to DrawPointsAsBlockReference. No polygon or shaft outline is drawn for this
 * kind.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_14s
{
    class V_101_14 : MainDrawer
    {
        public override int GeoObjektArt => 14;

        public override void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
        {
            DrawPointsAsBlockReference(data, obj, blocks, drawer, typeof(Drawers.DCN));
        }
    }
}
