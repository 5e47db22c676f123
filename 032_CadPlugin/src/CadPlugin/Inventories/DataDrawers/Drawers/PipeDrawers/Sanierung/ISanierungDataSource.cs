/*
 * A data source that is handed sewage objects paired with their ObjectMassnahmes, as one
 * enumerable of tuples.
 */
using System.Collections.Generic;

using Teigha.DatabaseServices;

namespace CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers.Sanierung
{
    internal interface ISanierungDataSource
    {
        void SetObjectMassnahmes(IEnumerable< System.Tuple< SewageObject, Inventory.CAD.ObjectMassnahmes > > objs);
    }
}
