/*
 * A custom drawer variant that draws an Isybau Punkt of a sewage object at a given 3D position,
 * using the open transaction data, block associations and drawer manager, and returns a block
 * reference.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers;

using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;

using Teigha.DatabaseServices;
using Teigha.Geometry;


namespace CadPlugin.Inventories.DrawerControllers
{
    internal interface ICustomDrawerPunkt : ICustomDrawer
    {
        BlockReference Draw(
            TransactionData data,
            SewageObject obj,
            Punkt point,
            Point3d position,
            BlockAssociations blocks,
            DrawerManager drawer);
    }
}
