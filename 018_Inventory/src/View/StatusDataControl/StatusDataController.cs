/*
 * Drives a status tab made of a left grid of inspected objects, two right grids of pipe and shaft
 * condition rows, filter combo boxes, an autocomplete box and photo/video opening through the
 * MediaManager singleton. A DataFilter change runs _manager_FileLoaded, which rebuilds the
 * collective, year, month and owner lists and then calls loadData. loadData fills the left grid
 * through leftManager and rebuilds the name-count dictionary used by the autocomplete box. A
 * selection in the left grid fills the matching right grid and the film label, and is also pushed
 * to MainStatusMediator. The shared pauseEvents flag stops combo box handlers from reloading while
 * the code itself is changing those controls.
 */
using Inventory.Filters;
using Inventory.View.MediaDisplayControl;
using Inventory.View.StatusDataControl.DamageCalculatorManagers;
using Inventory.View.StatusDataControl.MediaDisplay;
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Isybau2015.Models;
using Isybau2015.Ownerships;
using FirstPreview.View.StatusDataControl;
using MyLog;
using ZustandsDataLoad;

namespace Inventory.View.StatusDataControl;
///<summary> Controls all-new top left tab "Data Status" view and controllers
/// Acts as mediator between managers and IStatusDataView
///</summary>
public class StatusDataController : IStatusData {
    private readonly SlidingHandler slider;
    /// <summary>
    /// Read-through to the slider's own state, so it always reflects the live SlidingHandler rather
    /// than a stored copy.
    /// </summary>
    private FirstPreview.View.StatusDataControl.SliderState currentSliderState => slider.CurrentSliderState;
    /// <summary>
    /// Maps every object name shown in the left grid to the number of rows that carry it. loadData
    /// rebuilds it, and the text box handler reads it to show a count and select the object.
    /// </summary>
    private Dictionary<string, int> autocompleteObjectNames = new();
    private readonly LeftDGVManager leftManager;
    private readonly RightDGVPipeManager rightPipeManager;
    private readonly RightDGVShaftManager rightShaftManager;
    private readonly DGVColumnCalculator textBoxColumnCalculator;
    private readonly Manager _manager;
    /// <summary>
    /// loadData re-initializes this for the chosen collective. It then turns an object name plus a
    /// direction character, or an id, into a film name.
    /// </summary>
    private FilmNameManager filmManager;
    private readonly IStatusDataView view;
    private readonly MainStatusMediator mediator;
    private readonly SelectedTabController tabController;

    /// <summary>
    /// True while the code itself clears or sets combo boxes and grid rows. The filter handlers
    /// then skip loadData, so a rebuild does not start another rebuild halfway through.
    /// </summary>
    private bool pauseEvents = false;

    /// <summary>
    /// Only wires managers and events; no data is loaded here. The first load comes from
    /// DataFilter.FilterChanged running _manager_FileLoaded.
    /// </summary>
    public StatusDataController(Manager m, SelectedTabController tabController, MainStatusMediator mediator, IStatusDataView view, MainFormStatusText status) {
        _manager = m;
        this.view = view;
        this.mediator = mediator;
        this.tabController = tabController;

        textBoxColumnCalculator = new DGVColumnCalculator(view.DGVLeft);
        textBoxColumnCalculator = new DGVColumnCalculator(view.DGVRightPipe);
        textBoxColumnCalculator = new DGVColumnCalculator(view.DGVRightShaft);

        filmManager = new FilmNameManager();

        // The view starts out showing the current media folder, and disposing the view closes any
        // media still open.
        view.FolderPath = MediaManager.Instance.MediaFolder;
        ((Control)view).Disposed += (_, __) => {
            MediaManager.Instance.CloseMedia();
        };

        leftManager = new LeftDGVManager(view.DGVLeft, status);
        // The left manager asks for a film by id, and the answer comes straight from filmManager.
        leftManager.FilmNameNeeded += (vid) => {
            var filmName = filmManager.GetFilmNameById(vid);
            return filmName;
        };

        // The direction is the first character of the pipe's Inspektionsrichtung. When the
        // selected element is not a Rohrleitung, the cast gives null and 'O' is used.
        Func<string> getSelectedFilmName = () => {
            var name = leftManager.SelectedObject.Objektbezeichnung;
            char dir = (leftManager.SelectedObject.OptischeInspektion.Auswahlelement as Rohrleitung)?.Inspektionsrichtung[0] ?? 'O';
            var filmName = filmManager.GetFilmName(name, dir);
            return filmName;
        };

        rightPipeManager = new RightDGVPipeManager(view.DGVRightPipe, status);
        rightShaftManager = new RightDGVShaftManager(view.DGVRightShaft, status);
        rightPipeManager.FilmNameNeeded += getSelectedFilmName;
        rightShaftManager.FilmNameNeeded += getSelectedFilmName;

        slider = new SlidingHandler(view.ButtonToggleSlide, view.DGVLeft, leftManager.ObjectNameColumn, leftManager.ColumnVisibility, view.DGVRightPipe, view.DGVRightShaft, true);

        // Captured by both the selection handler and the TextChanged handler. It is true while the
        // selection handler writes the object name into the text box. This stops TextChanged from
        // calling SelectObject again and re-entering the selection handler.
        bool updatingFlag = false;
        // Both right grids are emptied first so the grid for the other object kind never keeps
        // stale rows. Then only the grid matching the selected object is filled. Clearing the text
        // box fires TextChanged with an empty string, which matches no key.
        leftManager.SelectionChanged += () => {
            rightPipeManager.PopulateData(null);
            rightShaftManager.PopulateData(null);
            view.TextBoxAutocomplete.Text = "";

            if (leftManager.SelectedObject != null) {
                if (PipeHelper.IsObjectPipe(leftManager.SelectedObject)) {
                    Rohrleitung opticalElement = leftManager.SelectedObject.OptischeInspektion.Auswahlelement as Rohrleitung;
                    rightPipeManager.PopulateData(opticalElement.RZustands);
                }
                if (ShaftHelper.IsObjectShaft(leftManager.SelectedObject)) {
                    Knoten opticalElement = leftManager.SelectedObject.OptischeInspektion.Auswahlelement as Knoten;
                    rightShaftManager.PopulateData(opticalElement.KZustands);
                }

                updatingFlag = true;
                view.TextBoxAutocomplete.Text = leftManager.SelectedObject.Objektbezeichnung;
                updatingFlag = false;

                // When no inspection direction is found, 'a' is passed to the film lookup.
                char dir = (PipeHelper.GetInspektionDirection(leftManager.SelectedObject) ?? "a")[0];
                string filmName = filmManager.GetFilmName(leftManager.SelectedObject.Objektbezeichnung, dir);
                // An empty or missing film name is shown as "Keiner".
                if (string.IsNullOrEmpty(filmName)) {
                    filmName = "Keiner";
                }
                view.LabelFilmName = $"Filmname: {filmName}";
            }
        };
        // Tries the text as typed, then in upper case, then in lower case. A later match
        // overwrites an earlier one, so if both "AB1" and "ab1" are keys and "ab1" is typed, the
        // lower-case key wins. The label shows how many rows carry that name.
        view.TextBoxAutocomplete.TextChanged += (_, __) => {
            view.LabelCount = "";
            var text = view.TextBoxAutocomplete.Text;
            string foundKey = null;
            if (autocompleteObjectNames.ContainsKey(text))
                foundKey = text;

            text = text.ToUpper();
            if (autocompleteObjectNames.ContainsKey(text))
                foundKey = text;

            text = text.ToLower();
            if (autocompleteObjectNames.ContainsKey(text))
                foundKey = text;

            if (!string.IsNullOrEmpty(foundKey)) {
                view.LabelCount = $" Zählen: {autocompleteObjectNames[foundKey]}";
                // Skipped while the selection handler itself is filling the box, so a selection is
                // not re-selected.
                if (!updatingFlag)
                    leftManager.SelectObject(foundKey);
            }

        };
        // Entering a grid gives it focus, and leaving hands focus back to the whole view; the same
        // is done for both right grids.
        view.DGVLeft.MouseEnter += (e, _) => FormMain.ControlFocus((Control)e);
        view.DGVLeft.MouseLeave += (e, _) => FormMain.ControlFocus((Control)view);

        view.DGVRightPipe.MouseEnter += (e, _) => FormMain.ControlFocus((Control)e);
        view.DGVRightPipe.MouseLeave += (e, _) => FormMain.ControlFocus((Control)view);

        view.DGVRightShaft.MouseEnter += (e, _) => FormMain.ControlFocus((Control)e);
        view.DGVRightShaft.MouseLeave += (e, _) => FormMain.ControlFocus((Control)view);

        // Both the MediaManager folder and the displayed path change only when the dialog is
        // confirmed with OK.
        view.ButtonChangeFolderClick += () => {
            var fd = new FolderBrowserDialog();
            fd.SelectedPath = MediaManager.Instance.MediaFolder;
            if (fd.ShowDialog() == DialogResult.OK) {
                MediaManager.Instance.MediaFolder = fd.SelectedPath;
                view.FolderPath = fd.SelectedPath;
            }
        };
        // Set up double click - foto, video open events DGVLeft, DGVRightPipe, DGVRightShaft
        view.DGVLeft.CellDoubleClick += DGVLeft_CellDoubleClick;

        // The right grids respond to both single and double clicks, while the left grid responds
        // only to double clicks.
        view.DGVRightPipe.CellDoubleClick += DGVRightPipe_CellDoubleClick;
        view.DGVRightPipe.CellClick += DGVRightPipe_CellClick;

        view.DGVRightShaft.CellDoubleClick += DGVRightShaft_CellDoubleClick;
        view.DGVRightShaft.CellClick += DGVRightShaft_CellClick;

        // Refills the right grids from the current left selection without clearing them first. It
        // runs when a right manager asks for repopulation and after a damage calculation.
        Action rightManagerPopulate = () => {
            if (leftManager.SelectedObject != null) {
                if (Isybau2015.PipeHelper.IsObjectPipe(leftManager.SelectedObject)) {
                    Rohrleitung opticalElement = leftManager.SelectedObject.OptischeInspektion.Auswahlelement as Rohrleitung;
                    rightPipeManager.PopulateData(opticalElement.RZustands);
                }
                if (Isybau2015.ShaftHelper.IsObjectShaft(leftManager.SelectedObject)) {
                    Knoten opticalElement = leftManager.SelectedObject.OptischeInspektion.Auswahlelement as Knoten;
                    rightShaftManager.PopulateData(opticalElement.KZustands);
                }
            }
        };
        // Reloads the left grid, not the right ones. The owner list is rebuilt first so
        // GetSelectedOwners reads the current entries, and nothing happens while no Identifikation
        // is loaded.
        Action rightManagerRepopulate = () => {
            if (_manager.IsybauManager.Identifikation != null) {
                UpdateOwnersComboBox();
                var zusName = view.ComboBoxDataSelection.SelectedItem as string;
                OwnerSelection owners = GetSelectedOwners();

                leftManager.PopulateData(_manager.IsybauManager.Identifikation, zusName, owners);
            }
        };
        rightPipeManager.RepopulateDataRequest += rightManagerPopulate;
        rightShaftManager.RepopulateDataRequest += rightManagerPopulate;
        leftManager.RepopulateDataRequest += rightManagerRepopulate;

        // The collective and owner combos only trigger a reload when the change did not come from
        // code.
        view.ComboBoxDataSelection.SelectedIndexChanged += (a, _) => {
            if (!pauseEvents)
                loadData();
        };
        // Index 0 is the "Alle" entry added by _manager_FileLoaded, and every other item is a year
        // boxed as int and parsed back from its text. StatusFilter is updated even while
        // pauseEvents is set, so the SelectedIndex = 0 done during a rebuild still resets the year
        // filter.
        view.ComboBoxYears.SelectedIndexChanged += (a, _) => {
            if (view.ComboBoxYears.SelectedIndex == 0)
                StatusFilter.Instance.SetAllYears();
            else
                StatusFilter.Instance.SetYears(new int[] { int.Parse(view.ComboBoxYears.SelectedItem.ToString()) });
            if (!pauseEvents) {
                loadData();
            }
        };
        view.ComboBoxMonths.SelectedIndexChanged += (a, _) => {
            if (view.ComboBoxMonths.SelectedIndex == 0)
                StatusFilter.Instance.SetAllMonths();
            else
                StatusFilter.Instance.SetMonths(new int[] { int.Parse(view.ComboBoxMonths.SelectedItem.ToString()) });
            if (!pauseEvents) {
                loadData();
            }
        };
        view.ComboBoxOwners.SelectedIndexChanged += (a, _) => {
            if (!pauseEvents)
                loadData();
        };
        // Runs the calculation on the collectives whose Kennung equals the selected combo text,
        // using the first match. ToArray never yields null, so the Length check is what cancels
        // with a message when nothing matches.
        view.ButtonDamageCalculationClick += () => {
            if (_manager.IsybauManager.Identifikation != null) {
                var selObjects = leftManager.SelectedObjects;
                var zusName = view.ComboBoxDataSelection.SelectedItem as string;
                var zus = _manager.IsybauManager.Identifikation.Datenkollektive.Zustandsdatenkollektiv.Select((s) => s).Where((q) => q.Kennung == zusName).ToArray();
                if (zus == null || zus.Length == 0) {
                    MyTraceSource.Verbose("Selected ZUS name can't be found in ZUS collection. Cancel starting DC");
                    MyTraceSource.Warning($"ZUS <{zusName}> can't be found!");
                    MessageBox.Show($"Unable to find ZUS <{zusName}>");
                    return;
                }

                // When PrepareData returns null, the modal run is skipped, but the grids are
                // refreshed either way so any changed results show.
                var data = DamageCalculatorDataManager.PrepareData(zus[0], leftManager.SelectedObjects);
                if (data != null)
                    DamageCalculatorFacade.RunCalculationsModal(_manager.IsybauManager.Identifikation, data);

                // Refresh data
                leftManager.RefreshDisplayedData();
                rightManagerPopulate();
            }
        };

        // The in-progress filter is stored at once, and the reload follows only when not paused.
        view.InProgressOnly.CheckedChanged += (a, _) => {
            StatusFilter.Instance.ShowInProgressOnly = view.InProgressOnly.Checked;
            if (!pauseEvents)
                loadData();
        };
        // Every filter change does a full rebuild of combos, owners and grid.
        DataFilter.Instance.FilterChanged += _manager_FileLoaded;

        
        // When the status tab becomes active, the objects chosen elsewhere are taken from the
        // mediator. The mediator is cleared, and the same names are selected in the left grid.
        tabController.ActivatedStatus += () => {
            var id = mediator.SelectedMainObjects;
            mediator.ClearStatus();
            if (id == null) return;
            leftManager.SelectObjects(id.Select(x => x.Objektbezeichnung).ToList());
        };
        // A second SelectionChanged subscriber, registered after the first, so it runs after the
        // right grids and label are updated. It reports the selection back to the mediator.
        leftManager.SelectionChanged += () =>
            mediator.SetStatusObjects(leftManager.SelectedObjects);
    }
    public InspizierteAbwassertechnischeAnlagen GetSelectedStatus() {
        return leftManager.SelectedObject;
    }
    public IEnumerable<InspizierteAbwassertechnischeAnlagen> GetSelectedStatuses() {
        return leftManager.SelectedObjects;
    }
    /// <summary>
    /// Rebuilds every filter list from the loaded Identifikation. pauseEvents is held true so that
    /// clearing items and setting SelectedIndex do not each start a load.
    /// </summary>
    private void _manager_FileLoaded() {
        pauseEvents = true;
        view.ComboBoxDataSelection.Items.Clear();
        view.ComboBoxYears.Items.Clear();
        view.ComboBoxMonths.Items.Clear();

        Identifikation id = _manager.IsybauManager.Identifikation;
        if (id != null && id.Datenkollektive != null && id.Datenkollektive.Zustandsdatenkollektiv != null) {
            // Years and months are collected across every collective, not only the selected one.
            view.ComboBoxDataSelection.Items.AddRange(id.Datenkollektive.Zustandsdatenkollektiv.Select(x => x.Kennung).ToArray());

            HashSet<int> years = new HashSet<int>();
            HashSet<int> months = new HashSet<int>();

            foreach (Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektiv zus in id.Datenkollektive.Zustandsdatenkollektiv) {
                foreach (var obj in zus.InspizierteAbwassertechnischeAnlagens) {

                    // Objects without an optical inspection, or with an empty formatted date or
                    // type, add no year or month.
                    if (obj.OptischeInspektion == null || obj.OptischeInspektion.InspektionsdatumFormatted == "" || obj.AnlagentypFormatted == "")
                        continue;

                    // In PIPE mode only Anlagentyp 1 and 2 count; in every other mode only 3
                    // counts.
                    if (DataFilter.Instance.CurrentMainObject == MainObjects.PIPE) {
                        if (obj.Anlagentyp != 1 && obj.Anlagentyp != 2)
                            continue;
                    }
                    else {
                        if (obj.Anlagentyp != 3)
                            continue;
                    }

                    if (!years.Contains(obj.OptischeInspektion.Inspektionsdatum.Year))
                        years.Add(obj.OptischeInspektion.Inspektionsdatum.Year);
                    if (!months.Contains(obj.OptischeInspektion.Inspektionsdatum.Month))
                        months.Add(obj.OptischeInspektion.Inspektionsdatum.Month);
                }
            }
            // "Alle" sits at index 0, followed by values in descending order. For example, years
            // {2019, 2021, 2020} give "Alle", 2021, 2020, 2019, and setting index 0 fires the
            // handler that clears the year filter.
            view.ComboBoxYears.Items.Add("Alle");
            view.ComboBoxYears.Items.AddRange(years.OrderByDescending((t) => t).Select((t1) => (object)t1).ToArray());
            view.ComboBoxYears.SelectedIndex = 0;
            view.ComboBoxMonths.Items.Add("Alle");
            view.ComboBoxMonths.Items.AddRange(months.OrderByDescending((t) => t).Select((t1) => (object)t1).ToArray());
            view.ComboBoxMonths.SelectedIndex = 0;
        }

        // At this point the owner list is built from the rows shown before the reload.
        UpdateOwnersComboBox();

        slider.FilterChanged();

        pauseEvents = false;

        // loadData sets and clears pauseEvents on its own, so the flag must already be false here.
        loadData();

        // The list above came from the rows shown before this reload; the owners offered are
        // those of the rows now loaded.
        pauseEvents = true;
        UpdateOwnersComboBox();
        pauseEvents = false;
    }
    /// <summary>
    /// Unbinds before rebinding so the old item list and the new one are not mixed while the index
    /// is set. Entries are "all" first, then a single "no owners" entry if any group has a null
    /// value, then every non-null group. GetSelectedOwners relies on "all" being at index 0.
    /// </summary>
    private void UpdateOwnersComboBox() {
        var c = view.ComboBoxOwners;
        // Hack to avoid index mismatch
        c.DataSource = null;

        c.ValueMember = "Value";
        c.DisplayMember = "Key";

        Dictionary<string, OwnershipType?> list = new();
        list.Add("all", null);
        var groups = leftManager.GetOwnersForCurrentSelection();
        foreach (var e in groups) {
            if (e.Value == null) {
                list.Add("no owners", null);
                break;
            }
        }
        foreach (var e in groups) {
            if (e.Value != null)
                list.Add(e.Key, e.Value.Value);
        }
        // Bound as key/value pairs, so Key is displayed and Value becomes SelectedValue.
        c.DataSource = list.ToList();
    }
    /// <summary>
    /// Clicks on header cells report -1 and are ignored. A photo cell's value is the file name. A
    /// video cell's value is a second count, empty meaning 0, and the film opens at that second
    /// only if a film name is found for the selected object.
    /// </summary>
    private void DGVRightPipe_CellClick(object sender, DataGridViewCellEventArgs e) {
        if (e.ColumnIndex == -1 || e.RowIndex == -1)
            return;

        DataGridViewColumn col = view.DGVRightPipe.Columns[e.ColumnIndex];
        string columnName = col.Name;
        DataGridView dataGridView = sender as DataGridView;

        if (rightPipeManager.IsFotoColumn(columnName)) {
            string fileName = view.DGVRightPipe[e.ColumnIndex, e.RowIndex].Value as string;

            String infoAdditional = createMediaAdditionalInfo();
            MediaManager.Instance.ShowMedia(fileName, MediaDisplayType.FOTO, infoAdditional);
        }
        else if (rightPipeManager.IsVideoColumn(columnName)) {
            var selectedObjName = leftManager.GetSelectedObjectName();
            var filmName = filmManager.GetFilmName(selectedObjName, (PipeHelper.GetInspektionDirection(leftManager.SelectedObject) ?? "a")[0]);
            var timeString = view.DGVRightPipe[e.ColumnIndex, e.RowIndex].Value as string;
            if (string.IsNullOrEmpty(timeString)) timeString = "0";
            if (!string.IsNullOrEmpty(filmName)) {
                int second = int.Parse(timeString);
                string infoAdditional = createMediaAdditionalInfo();
                MediaManager.Instance.ShowMedia(filmName, MediaDisplayType.VIDEO, infoAdditional, second);
            }
        }
    }
    /// <summary>
    /// Shaft grids only open photos; there is no video column handling here.
    /// </summary>
    private void DGVRightShaft_CellClick(object sender, DataGridViewCellEventArgs e) {
        if (e.ColumnIndex == -1 || e.RowIndex == -1)
            return;

        DataGridViewColumn col = view.DGVRightShaft.Columns[e.ColumnIndex];
        string columnName = col.Name;
        DataGridView dataGridView = sender as DataGridView;

        if (rightShaftManager.IsFotoColumn(columnName)) {
            string fileName = view.DGVRightShaft[e.ColumnIndex, e.RowIndex].Value as string;
            String infoAdditional = createMediaAdditionalInfo();
            MediaManager.Instance.ShowMedia(fileName, MediaDisplayType.FOTO, infoAdditional);
        }
    }

    /// <summary>
    /// Opens the selected object's film from second 0, whatever the clicked cell holds.
    /// </summary>
    private void DGVLeft_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
        if (e.ColumnIndex == -1 || e.RowIndex == -1)
            return;

        DataGridViewColumn col = view.DGVLeft.Columns[e.ColumnIndex];
        string columnName = col.Name;

        if (leftManager.IsVideoColumn(columnName)) {
            var selectedObjName = leftManager.GetSelectedObjectName();
            var filmName = filmManager.GetFilmName(selectedObjName, (PipeHelper.GetInspektionDirection(leftManager.SelectedObject) ?? "a")[0]);
            var timeString = view.DGVLeft[e.ColumnIndex, e.RowIndex].Value as string;
            if (string.IsNullOrEmpty(timeString)) timeString = "0";
            if (!string.IsNullOrEmpty(filmName)) {
                int second = 0;
                String infoAdditional = createMediaAdditionalInfo();
                MediaManager.Instance.ShowMedia(filmName, MediaDisplayType.VIDEO, infoAdditional, second);
            }
        }
    }
    /// <summary>
    /// Behaves like the single-click handler: the photo path comes from the cell, and the video
    /// position comes from the cell in seconds.
    /// </summary>
    private void DGVRightPipe_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
        if (e.ColumnIndex == -1 || e.RowIndex == -1)
            return;

        DataGridViewColumn col = view.DGVRightPipe.Columns[e.ColumnIndex];
        string columnName = col.Name;

        if (rightPipeManager.IsFotoColumn(columnName)) {
            string fileName = view.DGVRightPipe[e.ColumnIndex, e.RowIndex].Value as string;
            string infoAdditional = createMediaAdditionalInfo();
            MediaManager.Instance.ShowMedia(fileName, MediaDisplayType.FOTO, infoAdditional);
        }
        else if (rightPipeManager.IsVideoColumn(columnName)) {
            var selectedObjName = leftManager.GetSelectedObjectName();
            var filmName = filmManager.GetFilmName(selectedObjName, (PipeHelper.GetInspektionDirection(leftManager.SelectedObject) ?? "a")[0]);
            var timeString = view.DGVRightPipe[e.ColumnIndex, e.RowIndex].Value as string;
            if (string.IsNullOrEmpty(timeString)) timeString = "0";
            if (!string.IsNullOrEmpty(filmName)) {
                int second = int.Parse(timeString);
                string infoAdditional = createMediaAdditionalInfo();
                MediaManager.Instance.ShowMedia(filmName, MediaDisplayType.VIDEO, infoAdditional, second);
            }
        }
    }
    /// <summary>
    /// Same photo handling as the single-click shaft handler.
    /// </summary>
    private void DGVRightShaft_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
        if (e.ColumnIndex == -1 || e.RowIndex == -1)
            return;

        DataGridViewColumn col = view.DGVRightShaft.Columns[e.ColumnIndex];
        string columnName = col.Name;

        if (rightShaftManager.IsFotoColumn(columnName)) {
            string fileName = view.DGVRightShaft[e.ColumnIndex, e.RowIndex].Value as string;
            string infoAdditional = createMediaAdditionalInfo();
            MediaManager.Instance.ShowMedia(fileName, MediaDisplayType.FOTO, infoAdditional);
        }
    }

    /// <summary>
    /// Builds a fixed-width caption. PadLeft(10).PadRight(20) turns "S12" into 7 spaces, "S12" and
    /// 10 spaces, so the fields line up. The station distance and code always come from the pipe
    /// grid, even when a shaft photo is shown.
    /// </summary>
    private string createMediaAdditionalInfo() {
        var oName = leftManager.GetSelectedObjectName().PadLeft(10).PadRight(20);
        var oStationDistance = rightPipeManager.GetSelectedStationDistance().PadLeft(8).PadRight(12);
        var oStationKode = rightPipeManager.GetSelectedStationKode().PadLeft(5).PadRight(7);
        var infoAdditional = $"Name: {oName} | Station distance: {oStationDistance} | Kode: {oStationKode}";
        return infoAdditional;
    }
    [Obsolete("Parameter is not used anymore!")]
    public void LoadData(Identifikation id) {
    }
    /// <summary>
    /// Describes the owner filter for leftManager.PopulateData: all rows, rows without owner, or
    /// rows of the listed ownership types. DisplayWithoutOwners keeps whatever filter was already
    /// set. DisplayFromGroup copies the group into a new list.
    /// </summary>
    public class OwnerSelection {
        public OwnerSelection() {
            DisplayAll = true;
            DisplayNoOwners = false;
            filter = null;
        }
        public bool DisplayAll { get; private set; }
        public bool DisplayNoOwners { get; private set; }
        public IEnumerable<OwnershipType> filter { get; private set; }
        public void ShowAll() {
            DisplayAll = true;
            DisplayNoOwners = false;
            filter = null;
        }
        public void DisplayWithoutOwners() {
            DisplayAll = false;
            DisplayNoOwners = true;
        }
        public void DisplayFromGroup(IEnumerable<OwnershipType> group) {
            DisplayAll = false;
            DisplayNoOwners = false;
            filter = group.ToList();
        }
    }
    /// <summary>
    /// An index of 0 or less, meaning nothing or "all", selects everything. Any later entry with a
    /// null value is the "no owners" entry, and any other entry filters by its single ownership
    /// type.
    /// </summary>
    private OwnerSelection GetSelectedOwners() {
        OwnerSelection ret = new OwnerSelection();
        if (view.ComboBoxOwners.SelectedIndex <= 0) {
            ret.ShowAll();
        }
        else {
            if (view.ComboBoxOwners.SelectedValue == null)
                ret.DisplayWithoutOwners();
            else {
                ret.DisplayFromGroup(new OwnershipType[] { ((OwnershipType?)view.ComboBoxOwners.SelectedValue).Value });
            }
        }
        return ret;
    }

    /// <summary>
    /// When nothing is chosen yet, the first collective is selected while paused, so this does not
    /// recurse. The selected object's name is kept so it can be re-selected after the grid is
    /// rebuilt. filmManager is initialized before the grid is filled so that film-name requests
    /// during population resolve against the new collective.
    /// </summary>
    private void loadData() {
        pauseEvents = true;
        if (view.ComboBoxDataSelection.SelectedIndex == -1) {
            if (view.ComboBoxDataSelection.Items.Count > 0)
                view.ComboBoxDataSelection.SelectedIndex = 0;
        }
        String selectedItem = null;
        if (leftManager.SelectedObject != null)
            selectedItem = leftManager.SelectedObject.Objektbezeichnung;

        string zustand = view.ComboBoxDataSelection.SelectedItem as string;
        // Load ZUK Zustandskollektiv data in top left DGVLeft

        filmManager.Initialize(_manager.IsybauManager.Identifikation, zustand);

        view.DGVLeft.Rows.Clear();
        if (_manager.IsybauManager.Identifikation != null) {
            OwnerSelection owners = GetSelectedOwners();
            leftManager.PopulateData(_manager.IsybauManager.Identifikation, zustand, owners);
            slider.ApplyCurrentColumnState();
        }

        // Fill autocomplete textbox 
        view.TextBoxAutocomplete.AutoCompleteCustomSource.Clear();
        autocompleteObjectNames.Clear();

        // Counts rows per name; for example, a name found in three rows gets the value 3, and each
        // name is added once to the autocomplete source.
        for (int i = 0; i < view.DGVLeft.RowCount; i++) {
            var objName = view.DGVLeft[leftManager.ObjectNameColumn, i].Value as string;
            if (objName == null)
                continue;

            if (!autocompleteObjectNames.ContainsKey(objName))
                autocompleteObjectNames.Add(objName, 0);
            autocompleteObjectNames[objName]++;
        }
        view.TextBoxAutocomplete.AutoCompleteCustomSource.AddRange(autocompleteObjectNames.Keys.ToArray());

        // Events are released before re-selecting, so the restored selection refills the right
        // grids and the label as usual.
        pauseEvents = false;
        if (!string.IsNullOrEmpty(selectedItem))
            leftManager.SelectObject(selectedItem);
    }

    /// <summary>
    /// These three methods open the column reordering form of the left grid, the pipe grid or the
    /// shaft grid.
    /// </summary>
    public void StartColumnSelectionObjects() {
        leftManager.StartColumnReorderingForm();
    }

    public void StartColumnSelectionStationsPipes() {
        rightPipeManager.StartColumnReorderingForm();
    }

    public void StartColumnSelectionStationsShafts() {
        rightShaftManager.StartColumnReorderingForm();
    }
}
