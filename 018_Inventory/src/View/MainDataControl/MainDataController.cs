using Inventory.CAD.GeometryAssignment.Data;
using Inventory.Filters;
using Inventory.CAD;
using Inventory.View.DocumentsForms;
using Inventory.View.Orders;
using Inventory.View.Orders.ObjectsSelection;
using Inventory.View.ShaftInspectionStatus;
using Inventory.View.StatusDataControl;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Ownerships;

namespace Inventory.View.MainDataControl;

/// <summary>
/// Tab Stamm: fills the object grid from the chosen master data set, filtered globally and by
/// owner, and passes the selected objects on to the commands of the view.
/// </summary>
public class MainDataController : IMainData
{
    private readonly Manager _manager;
    private readonly IMainDataView view;
    private readonly MainStatusMediator mediator;
    private readonly MainTabDGVManager dgvManager;
    private readonly Dictionary<string, int> autocompleteObjectNames = new();
    private bool pauseEvents = false;

    /// <summary>
    /// Raised with the selected objects when the user wants to draw their geometry in CAD.
    /// </summary>
    public event Action<DataManagerEventArgs> AssignGeometryNeeded;

    public MainDataController(Manager m, SelectedTabController tabController, MainStatusMediator mediator, IMainDataView view, MainFormStatusText status)
    {
        _manager = m;
        this.view = view;
        this.mediator = mediator;
        dgvManager = new MainTabDGVManager(view.DataGridViewMain, status);

        dgvManager.RepopulateDataRequest += loadData;
        dgvManager.SelectedObjectChanged += () => mediator.SetMainObjects(dgvManager.GetSelectedObjects());

        view.ComboBoxDataSelection.SelectedIndexChanged += (_, __) => { if (!pauseEvents) loadData(); };
        view.ComboBoxOwner.SelectedIndexChanged += (_, __) => { if (!pauseEvents) loadData(); };
        view.TextBoxAutocomplete.TextChanged += (_, __) =>
        {
            view.LabelCount = "";
            var text = view.TextBoxAutocomplete.Text;
            if (autocompleteObjectNames.ContainsKey(text))
            {
                view.LabelCount = " Zählen: " + autocompleteObjectNames[text];
                dgvManager.SelectObject(text);
            }
        };

        view.CreateStatus += () =>
            ShaftInspectionStatusController.CreateStatusForObjects(
                GetAllSelectedMainObjects().Where(x => x.Objektart == AbwassertechnischeAnlagen.Objektarts.Shaft).ToList(),
                _manager.IsybauManager);
        view.StartDocumentsManager += () =>
        {
            var ab = GetFirstSelectedMainObject();
            if (ab != null) DocumentsController.Show(ab);
        };
        // A new order: the dialog offers the selected objects and lets them go into an existing order.
        view.CreateNewOrder += () =>
        {
            var stamm = _manager.IsybauManager.Identifikation?.Datenkollektive?.Stammdatenkollektiv.FirstOrDefault(x => x.Kennung == view.ComboBoxDataSelection.SelectedItem as string);
            if (stamm == null) return;
            var result = ObjectSelectionController.SelectObjectsForOrder(stamm, GetAllSelectedMainObjects().Select(x => { var so = new SingleObject(); so.UpdateAbwasser(x, true); return so; }).ToList());
            if (result == null) return;
            if (result.CreateNewOrder) MainOrderViewController.Start(stamm, result.Objects);
            else MainOrderViewController.StartWithExistingOrder(result.SelectedOrder, result.Objects);
        };
        view.AssignGeometry += () =>
        {
            var selected = GetAllSelectedMainObjects().ToList();
            if (selected.Count == 0) return;
            var args = GeometryDataManager.CreateEventArgs(selected);
            AssignGeometryNeeded?.Invoke(args);
            // What the plug-in's assignment form applied (CreateGeometry set) goes into the ISYBAU data.
            GeometryDataManager.CreateGeometry(args, _manager.IsybauManager.Identifikation);
        };

        _manager.StructureChanged += refresh;
        DataFilter.Instance.FilterChanged += refresh;

        // Objects selected on the condition tab are selected here by name.
        tabController.ActivatedMain += () =>
        {
            var statuses = mediator.SelectedStatusObjects;
            mediator.ClearMain();
            if (statuses != null)
                dgvManager.SelectObjects(statuses.Select(x => x.Objektbezeichnung).ToList());
        };
    }

    /// <summary>
    /// Rebuilds the data-set and owner choices after new data or a new filter, then loads once.
    /// </summary>
    private void refresh()
    {
        pauseEvents = true;
        var selected = view.ComboBoxDataSelection.SelectedItem as string;
        view.ComboBoxDataSelection.Items.Clear();
        var id = _manager.IsybauManager.Identifikation;
        if (id?.Datenkollektive?.Stammdatenkollektiv != null)
            view.ComboBoxDataSelection.Items.AddRange(id.Datenkollektive.Stammdatenkollektiv.Select(x => (object)x.Kennung).ToArray());
        if (view.ComboBoxDataSelection.Items.Count > 0)
            view.ComboBoxDataSelection.SelectedIndex = selected == null ? 0 : Math.Max(0, view.ComboBoxDataSelection.Items.IndexOf(selected));
        view.ButtonCreateStatusVisible = DataFilter.Instance.CurrentMainObject == MainObjects.SHAFT;
        pauseEvents = false;
        loadData();
        updateOwners();
    }

    /// <summary>
    /// "all" first, then "no owners" when some object has none, then each owner.
    /// </summary>
    private void updateOwners()
    {
        pauseEvents = true;
        var c = view.ComboBoxOwner;
        c.DataSource = null;
        c.ValueMember = "Value";
        c.DisplayMember = "Key";
        var list = new List<KeyValuePair<string, OwnershipType?>> { new("all", null) };
        var groups = dgvManager.GetOwnersForCurrentSelection();
        if (groups.Any(x => x.Value == null))
            list.Add(new("no owners", null));
        list.AddRange(groups.Where(x => x.Value != null));
        c.DataSource = list;
        pauseEvents = false;
    }

    private StatusDataController.OwnerSelection getSelectedOwners()
    {
        var ret = new StatusDataController.OwnerSelection();
        if (view.ComboBoxOwner.SelectedIndex > 0)
        {
            if (view.ComboBoxOwner.SelectedValue == null)
                ret.DisplayWithoutOwners();
            else
                ret.DisplayFromGroup(new[] { ((OwnershipType?)view.ComboBoxOwner.SelectedValue).Value });
        }
        return ret;
    }

    private void loadData()
    {
        var id = _manager.IsybauManager.Identifikation;
        if (id == null) return;
        dgvManager.LoadData(id, view.ComboBoxDataSelection.SelectedItem as string, getSelectedOwners());

        view.TextBoxAutocomplete.AutoCompleteCustomSource.Clear();
        autocompleteObjectNames.Clear();
        for (int i = 0; i < view.DataGridViewMain.RowCount; i++)
        {
            if (view.DataGridViewMain[dgvManager.ObjectNameColumn, i].Value is not string name) continue;
            autocompleteObjectNames.TryGetValue(name, out int count);
            autocompleteObjectNames[name] = count + 1;
        }
        view.TextBoxAutocomplete.AutoCompleteCustomSource.AddRange(autocompleteObjectNames.Keys.ToArray());
    }

    [Obsolete("Parameter not used anymore")]
    public void LoadData(Isybau2015.Identifikation id) { }

    public void StartColumnSelectionObjects() => dgvManager.StartColumnReorderingForm();

    public AbwassertechnischeAnlagen GetFirstSelectedMainObject() => GetAllSelectedMainObjects().FirstOrDefault();

    public IEnumerable<AbwassertechnischeAnlagen> GetAllSelectedMainObjects() => dgvManager.GetSelectedObjects();
}
