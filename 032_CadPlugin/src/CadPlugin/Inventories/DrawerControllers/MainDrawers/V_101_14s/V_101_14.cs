/*
 * V_101_14 is the MainDrawer whose GeoObjektArt is 14. It draws an object by placing its points as
 * block references and then drawing its polygon, both through methods inherited from MainDrawer.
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

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_14s
{
    internal class V_101_14 : MainDrawer
    {
        public override int GeoObjektArt => 14;

        public override void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
        {
            // Points come first, then the polygon, each with the same transaction and block map.
            DrawPointsAsBlockReference(data, obj, blocks, drawer);
            DrawPolygon(data, obj, blocks, drawer);
        }
    }
}
