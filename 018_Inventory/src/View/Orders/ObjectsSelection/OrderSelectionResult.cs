/*
 * Holds the outcome of the object-selection dialog: the chosen objects and, when adding to an
 * existing order, that order.
 */
using Inventory.CAD;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;

namespace Inventory.View.Orders.ObjectsSelection
{
    internal class OrderSelectionResult
    {
        public IEnumerable<SingleObject> Objects { get; set; }

        public Auftrag SelectedOrder { get; set; }

        public bool CreateNewOrder => SelectedOrder == null;
    }
}
