/*
 * Fills and drives the orders tab through ISanierungView. The constructor adds three text columns
 * and three button columns, whose names come from the view, and then subscribes to the manager.
 * StructureChanged reloads the master data keys and selects the first one, and the selection
 * change then refills the order grid. SanierungOrderChanged also refills it. Each row keeps its
 * Auftrag in Tag, and the click handler reads it from there to edit the order, delete it, or pass
 * its objects to the drawing. The grid stays empty until one of these events fires.
 */
using System.Linq;
using System.Windows.Forms;
using Inventory.CAD;
using Inventory.View.Orders;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Isybau2015.Sanierungs;

namespace Inventory.View.MainFormViews.Sanierung
{
    /// <summary>
    /// Tab Aufträge: lists the orders of the chosen master data set, again whenever the data or
    /// the orders change; its buttons open the order editor, delete the order with its measures and
    /// positions, or hand the order's objects and measures to the drawing.
    /// </summary>
    public class SanierungController
    {
        private readonly Manager _manager;
        private readonly ISanierungView view;

        public SanierungController(Manager m, ISanierungView view)
        {
            _manager = m;
            this.view = view;
            var dgv = view.DGVOrderList;
            dgv.Columns.Add("Auftragsnummer", "Auftragsnummer");
            dgv.Columns.Add("Auftragsbezeichnung", "Auftragsbezeichnung");
            dgv.Columns.Add("Auftragsdatum", "Auftragsdatum");
            // UseColumnTextForButtonValue shows the column's Text in every button cell, which is
            // why fillOrders passes values only for the three text columns.
            dgv.Columns.Add(new DataGridViewButtonColumn { Name = view.EditColumnName, Text = "Edit", UseColumnTextForButtonValue = true });
            dgv.Columns.Add(new DataGridViewButtonColumn { Name = view.DeleteColumnName, Text = "Delete", UseColumnTextForButtonValue = true });
            dgv.Columns.Add(new DataGridViewButtonColumn { Name = view.DrawToCadColumnName, Text = "Draw to CAD", UseColumnTextForButtonValue = true });

            dgv.CellContentClick += (_, e) =>
            {
                // A negative RowIndex is a header click; rows without an Auftrag in Tag are
                // ignored as well.
                if (e.RowIndex < 0 || dgv.Rows[e.RowIndex].Tag is not Auftrag order) return;
                var column = dgv.Columns[e.ColumnIndex].Name;
                // Columns are told apart by Name, and the names set at 91–93 come from the same
                // view properties, so they always match.
                if (column == view.EditColumnName)
                    MainOrderViewController.StartWithExistingOrder(order);
                else if (column == view.DeleteColumnName)
                {
                    SanierungHelper.DeleteOrder(order);
                    // The deleted order's row stays in the grid until fillOrders runs, which here
                    // happens only through SanierungOrderChanged or a change of the master data
                    // selection.
                    _manager.IsybauManager.InvokeSanierungChanged();
                }
                else if (column == view.DrawToCadColumnName)
                {
                    // Picks every object of the order's master data set that has at least one
                    // measure with this order's Auftragskennung; "== true" turns objects without
                    // Sanierung (null) into false. Each one becomes a new SingleObject.
                    var objects = order.Parent.AbwassertechnischeAnlagen
                        .Where(x => x.Sanierung?.Massnahmes.Any(m => m.Auftragskennung == order.Auftragskennung) == true)
                        .Select(x => { var so = new SingleObject(); so.UpdateAbwasser(x, true); return so; }).ToList();
                    RunFacade.SetDrawingData(new DisplayData { OrderStammdaten = new OrderFacade(order), Objects = objects });
                    ((Control)view).FindForm()?.Close();
                }
            };
            view.Stammdaten.SelectedIndexChanged += (_, __) => fillOrders();
            _manager.StructureChanged += fillStammdaten;
            _manager.IsybauManager.SanierungOrderChanged += fillOrders;
        }

        private void fillStammdaten()
        {
            view.Stammdaten.Items.Clear();
            var stamm = _manager.IsybauManager.Identifikation?.Datenkollektive?.Stammdatenkollektiv;
            if (stamm == null) return;
            // The combo box holds only the Kennung strings; fillOrders finds the data set again by
            // comparing them, and where two sets share a Kennung the first one wins.
            view.Stammdaten.Items.AddRange(stamm.Select(x => (object)x.Kennung).ToArray());
            // After Clear the index is -1, so selecting 0 raises SelectedIndexChanged and fills
            // the orders of the first data set.
            if (view.Stammdaten.Items.Count > 0) view.Stammdaten.SelectedIndex = 0;
        }

        private void fillOrders()
        {
            view.DGVOrderList.Rows.Clear();
            var stamm = _manager.IsybauManager.Identifikation?.Datenkollektive?.Stammdatenkollektiv
                .FirstOrDefault(x => x.Kennung == view.Stammdaten.SelectedItem as string);
            if (stamm == null) return;
            foreach (var order in stamm.Auftrags)
            {
                // Rows.Add returns the new row's index, which is then used to attach the order for
                // the click handler.
                int row = view.DGVOrderList.Rows.Add(order.AuftragsnummerFormatted, order.AuftragsbezeichnungFormatted, order.AuftragsdatumFormatted);
                view.DGVOrderList.Rows[row].Tag = order;
            }
        }
    }
}
