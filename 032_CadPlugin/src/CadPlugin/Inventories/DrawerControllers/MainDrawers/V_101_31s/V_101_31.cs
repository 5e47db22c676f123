using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;
using SharedUtilities;
using Teigha.DatabaseServices;
using Punkt = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.Punkt;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_31s
{
    // Symbol Messstelle/Messeinrichtung	Messstelle
    /// <summary>
    /// Places the points of an object as block references.
    /// </summary>
    internal class V_101_31 : MainDrawer
    {
        /// <summary>
        /// Category number that ties this drawer to objects of kind 31, measuring points drawn as
        /// one block per point.
        /// </summary>
        public override int GeoObjektArt => 31;

        /// <summary>
        /// Draws a block reference for each point.
        /// </summary>
        public override void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
        {
            // A null last argument passes no extra option to the shared point routine.
            DrawPointsAsBlockReference(data, obj, blocks, drawer, null);
        }
    }
}
