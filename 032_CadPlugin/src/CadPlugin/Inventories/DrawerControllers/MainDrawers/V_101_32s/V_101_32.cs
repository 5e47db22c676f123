using CadPlugin.Common;
using CadPlugin.Inventories.DrawerControllers;
using CadPlugin.Inventories.Drawers;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using static CadPlugin.Common.CADBlockHelper;
using static CadPlugin.Inventories.SewageObjectHelpers;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;

namespace CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_32s
{
    /// <summary>
    /// KG, KR, SP	Start				Baulasten
    /// Begrenzung einer bestimmten Art der Haltung; zeigt die gesamte Länge einer bestimmte Art der Haltung, bzw. kennzeichnet das Ende der Rohrleitung.
    /// </summary>
    internal class V_101_32 : MainDrawer
    {
        /// <summary>
        /// Category number that ties this drawer to objects of kind 32, the one category here drawn
        /// as a pipe instead of as blocks.
        /// </summary>
        public override int GeoObjektArt => 32;

        /// <summary>
        /// Draws a line for each pair of adjacent points.
        /// </summary>
        public override void Draw(TransactionData data, SewageObject obj, BlockAssociations blocks, DrawerManager drawer)
        {
            // Only the object and the drawer are passed on, so the transaction data and block
            // associations play no part for this category.
            SharedDrawPipe(obj, drawer);
        }
    }
}
