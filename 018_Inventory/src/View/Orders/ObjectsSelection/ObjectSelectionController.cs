/*
 * Runs a modal dialog in which the user picks which of the given pipes and shafts go into an
 * order, and whether they form a new order or join an existing one. SelectObjectsForOrder resets
 * two static fields, builds the view and controller and shows the dialog. The controller fills
 * both lists, swapping in master-data records where names match. On Ok it writes the chosen
 * objects and order into those static fields, and the caller reads them back. Because the result
 * travels through static fields, only one such dialog may run at a time.
 */
using Inventory.CAD;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives;
using System.Collections;

namespace Inventory.View.Orders.ObjectsSelection
{
    internal class ObjectSelectionController
    {
        private static IEnumerable<SingleObject>? orderObjects;
        private static Auftrag? selectedExistingOrder;
        private IObjectSelectionView view;
        private IEnumerable<SingleObject> selectedObjects;
        private Stammdatenkollektiv stamm;

        /// <summary>
        /// Returns null when the dialog closes without Ok, since only View_ClickOk sets
        /// orderObjects. After Ok the result can still hold an empty object list, and SelectedOrder
        /// is null for a new order.
        /// </summary>
        public static OrderSelectionResult? SelectObjectsForOrder(Stammdatenkollektiv stamm, IEnumerable<SingleObject> selectedObjects)
        {
            // Cleared first so a result left by an earlier dialog cannot come back from this one.
            selectedExistingOrder = null;
            orderObjects = null;

            var v = new ObjectSelectionView();
            // The controller needs no local use after this, because the view's ClickOk
            // subscription keeps it reachable while the dialog runs.
            var c = new ObjectSelectionController(v, stamm, selectedObjects);
            v.ShowDialog();
            if (orderObjects == null) return null;
            else return new OrderSelectionResult()
            {
                Objects = orderObjects,
                SelectedOrder = selectedExistingOrder
            };
        }

        private ObjectSelectionController(IObjectSelectionView view, Stammdatenkollektiv stamm, IEnumerable<SingleObject> selectedObject)
        {
            this.view = view;
            this.selectedObjects = selectedObject;
            this.stamm = stamm;
            InitializeData();
            // Subscribed only after the lists are filled.
            view.ClickOk += View_ClickOk;
        }

        /// <summary>
        /// Collects the checked items of each list whose include box is ticked, pipes first and
        /// then shafts. It then sorts them together by Objektbezeichnung using culture-aware string
        /// comparison.
        /// </summary>
        private void View_ClickOk()
        {
            var pipes = view.IncludePipes.Checked;
            var shafts = view.IncludeShafts.Checked;

            List<SingleObject> resultObjes = new();
            if (pipes)
            {
                foreach (CheckedListBoxItem item in view.Pipes.CheckedItems)
                {
                    resultObjes.Add(item.Item);
                }
            }

            if (shafts)
            {
                foreach (CheckedListBoxItem item in view.Shafts.CheckedItems)
                {
                    resultObjes.Add(item.Item);
                }
            }

            resultObjes.Sort((x, y) => x.Abwasser.Objektbezeichnung.CompareTo(y.Abwasser.Objektbezeichnung));
            orderObjects = resultObjes;

            // The radio button can only be checked when orders exist, and then index 0 is
            // preselected, so SelectedItem holds an order here.
            if (view.ExistingOrder.Checked == true)
            {
                var order = ((InternalComboBoxItem)view.Orders.SelectedItem).Order;
                selectedExistingOrder = order;
            }
        }

        private void InitializeData()
        {
            // ToDictionary throws on a repeated Objektbezeichnung, so names must be unique per
            // kind in both the selection and the master data. In the master data, Objektart 1 is
            // taken as pipe and 2 as shaft.
            var pipes = selectedObjects.Where(x => x.IsObjectPipe).ToDictionary(x => x.Abwasser.Objektbezeichnung);
            var shafts = selectedObjects.Where(x => x.IsObjectShaft).ToDictionary(x => x.Abwasser.Objektbezeichnung);
            var stammPipes = stamm.AbwassertechnischeAnlagen.Where(x => x.Objektart == 1).ToDictionary(x => x.Objektbezeichnung);
            var stammShafts = stamm.AbwassertechnischeAnlagen.Where(x => x.Objektart == 2).ToDictionary(x => x.Objektbezeichnung);

            // Enumerates a copy so values can be replaced inside the loop. A selected shaft whose
            // name also exists in the master data is replaced by a new SingleObject built from
            // that master record.
            foreach (var s in shafts.ToList())
            {
                if (stammShafts.ContainsKey(s.Key))
                {
                    var tmp = new SingleObject();
                    tmp.UpdateAbwasser(stammShafts[s.Key], true);
                    shafts[s.Key] = tmp;
                }
            }

            foreach (var s in pipes.ToList())
            {
                if (stammPipes.ContainsKey(s.Key))
                {
                    var tmp = new SingleObject();
                    tmp.UpdateAbwasser(stammPipes[s.Key], true);
                    pipes[s.Key] = tmp;
                }
            }

            view.Pipes.SuspendLayout();
            view.Pipes.Items.Clear();
            foreach (var p in pipes)
            {
                // Each entry is added already checked, so by default every object is included.
                view.Pipes.Items.Add(new CheckedListBoxItem(p.Value), true);
            }
            view.Pipes.ResumeLayout();

            view.Shafts.SuspendLayout();
            view.Shafts.Items.Clear();
            foreach (var p in shafts)
            {
                view.Shafts.Items.Add(new CheckedListBoxItem(p.Value), true);
            }
            view.Shafts.ResumeLayout();

            // With no orders, the existing-order controls stay disabled and unwired, so
            // SelectedOrder can only come out null.
            if (stamm.Auftrags.Count == 0)
            {
                view.ExistingOrder.Enabled = false;
                view.Orders.Enabled = false;
            }
            else
            {
                view.Orders.DisplayMember = "Name";
                view.Orders.DataSource = stamm.Auftrags.Select(x => new InternalComboBoxItem(x)).ToList();
                view.Orders.SelectedIndex = 0;
                // The designer starts the combo box disabled. It follows the radio button from
                // here on.
                view.ExistingOrder.CheckedChanged += (_, e) => view.Orders.Enabled = view.ExistingOrder.Checked;
            }

            // Unticking a box greys out its list, and View_ClickOk then skips that list entirely.
            view.IncludePipes.CheckedChanged += (_, e) => view.Pipes.Enabled = view.IncludePipes.Checked;
            view.IncludeShafts.CheckedChanged += (_, e) => view.Shafts.Enabled = view.IncludeShafts.Checked;
        }

        /// <summary>
        /// Wraps a SingleObject for the checked list box, which shows ToString, that is, the
        /// object's Objektbezeichnung.
        /// </summary>
        private class CheckedListBoxItem
        {
            public string Name { get; private set; }

            public SingleObject Item { get; set; }

            public CheckedListBoxItem(SingleObject o)
            {
                Item = o;
                Name = o.Abwasser.Objektbezeichnung;
            }

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Combo box entry shown through DisplayMember Name. An order without an
        /// Auftragsbezeichnung shows its Auftragskennung instead.
        /// </summary>
        private class InternalComboBoxItem
        {
            public string Name { get; private set; }
            public Auftrag Order { get; set; }

            public InternalComboBoxItem(Auftrag a)
            {
                Order = a;
                Name = Order.AuftragsbezeichnungIsSet ? Order.Auftragsbezeichnung : $"<Not set. Id={Order.Auftragskennung}";
            }
        }
    }
}
