using System.Linq;
using System.Windows.Forms;

namespace Inventory.View.MainFormViews.Sanierung
{
    /// <summary>
    /// Tab Aufträge: lists the orders of the chosen master data set, again whenever the data or
    /// the orders change. (Edit, delete and draw of an order belong to the order editor.)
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
            dgv.Columns.Add(new DataGridViewButtonColumn { Name = view.EditColumnName, Text = "Edit", UseColumnTextForButtonValue = true });
            dgv.Columns.Add(new DataGridViewButtonColumn { Name = view.DeleteColumnName, Text = "Delete", UseColumnTextForButtonValue = true });
            dgv.Columns.Add(new DataGridViewButtonColumn { Name = view.DrawToCadColumnName, Text = "Draw to CAD", UseColumnTextForButtonValue = true });

            view.Stammdaten.SelectedIndexChanged += (_, __) => fillOrders();
            _manager.StructureChanged += fillStammdaten;
            _manager.IsybauManager.SanierungOrderChanged += fillOrders;
        }

        private void fillStammdaten()
        {
            view.Stammdaten.Items.Clear();
            var stamm = _manager.IsybauManager.Identifikation?.Datenkollektive?.Stammdatenkollektiv;
            if (stamm == null) return;
            view.Stammdaten.Items.AddRange(stamm.Select(x => (object)x.Kennung).ToArray());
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
                int row = view.DGVOrderList.Rows.Add(order.AuftragsnummerFormatted, order.AuftragsbezeichnungFormatted, order.AuftragsdatumFormatted);
                view.DGVOrderList.Rows[row].Tag = order;
            }
        }
    }
}
