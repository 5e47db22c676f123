/*
 * V_101_17 handles GeoObjektArt 17 by drawing the object's points as block references and
 * afterwards its polygon, both through inherited MainDrawer methods.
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

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_17s
{
    internal class V_101_17 : MainDrawer
    {
        public override int GeoObjektArt => 17;

        public override void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
        {
            // The point blocks are placed before the polygon is drawn; both calls get identical
            // arguments.
            DrawPointsAsBlockReference(data, obj, blocks, drawer);
            DrawPolygon(data, obj, blocks, drawer);
        }
    }
}
