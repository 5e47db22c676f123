/*
 * Handles GeoObjektArt 30 objects differently from the controllers next to it. Instead of placing
 * point blocks, Draw passes only the object and the drawer manager to SharedDrawPipe, leaving the
 * transaction data and block associations unused.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;
namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_30s;
internal class V_101_30 : MainDrawer
{
    public override int GeoObjektArt => 30;
    public override void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
    {
        SharedDrawPipe(obj, drawer);
    }
}
