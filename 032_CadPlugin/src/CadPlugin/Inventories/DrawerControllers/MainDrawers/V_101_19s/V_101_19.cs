/*
 * V_101_19 reports GeoObjektArt 19 and draws an object only as block references at its points,
 * without a polygon.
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

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_19s
{
    internal class V_101_19 : MainDrawer
    {
        public override int GeoObjektArt => 19;

        public override void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
        {
            // The inherited DrawPointsAsBlockReference is the only drawing step for this kind.
            DrawPointsAsBlockReference(data, obj, blocks, drawer);
        }
    }
}
