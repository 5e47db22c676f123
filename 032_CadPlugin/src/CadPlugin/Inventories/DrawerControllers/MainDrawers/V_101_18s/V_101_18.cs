/*
 * V_101_18 reports GeoObjektArt 18 and, like V_101_16, draws only the object's points as block
 * references, without a polygon.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Colors;
using CadPlugin.Inventories.Drawers;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_18s
{
    internal class V_101_18 : MainDrawer
    {
        public override int GeoObjektArt => 18;

        public override void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
        {
            // Only point blocks are drawn; DrawPolygon is not called here.
            DrawPointsAsBlockReference(data, obj, blocks, drawer);
        }
    }
}
