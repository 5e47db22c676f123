/*
 * Builds the main window of the inventory application: a tab control whose pages each hold a view,
 * and the constructor wires each view to a controller that works on the shared Manager.Instance.
 * The main-data and status controllers also share a SelectedTabController, a MainStatusMediator
 * and the status-bar text helper, and each tab change is pushed into the tab controller. Every
 * DataGridView in the control tree after InitializeComponent gets double buffering,
 * programmatic-only editing, single-column copy and paste, value spreading across a selection and
 * hover tooltips. Menu and button handlers start exports, format conversions, column selection and
 * the hand-off of selected objects to CAD, which closes the form.
 */
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Inventory.CAD.GeometryAssignment.Data;
using Inventory.CAD;
using Inventory.Filters;
using Inventory.Model.Isybau96;
using Inventory.View.ColumnNameHelp;
using Inventory.View;
using Inventory.View.DataGridViewColumns;
using Inventory.View.FileControl;
using Inventory.View.FileExportManager;
using Inventory.View.FileLoadManager;
using Inventory.View.GlobalDataControl;
using Inventory.View.GlobalFilter;
using Inventory.View.MainDataControl;
using Inventory.View.MainFormViews.Sanierung;
using Inventory.View.StatusDataControl;
using FirstPreview.View.StatusDataControl;
using MyLog;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using Inventory.View.DWAFormat;
using System.Xml.Linq;

namespace Inventory
{
    /// <summary>
    /// Main form; the Windows Forms designer part (InitializeComponent, control fields, Dispose)
    /// sits in the region at the end of the class.
    /// </summary>
    public class FormMain : Form
    {
        /// <summary>
        /// Filter window created once in the constructor and only shown or hidden by
        /// buttonFilter_Click, never recreated.
        /// </summary>
        private Filter filterForm;
        /// <summary>
        /// Column names handed to the filter window through SetColumns at the end of the
        /// constructor.
        /// </summary>
        List<String> columns = new List<string>();
        /// <summary>
        /// Shows the copy and paste messages near the grid, such as the single-column warning.
        /// </summary>
        private ToolTip generalPurposeTooltip = new ToolTip();
        /// <summary>
        /// Shared by all grids for the hover and click tooltips; dgv_CellMouseLeave hides it again.
        /// </summary>
        private ToolTip toolTipCheckBoxColumn = new ToolTip();
        /// <summary>
        /// Cell that was current at the previous click on any grid; a second click on the same cell
        /// starts editing.
        /// </summary>
        DataGridViewCell lastCell = null;
        /// <summary>
        /// Receives the grid the user enters, so column help follows the focused grid.
        /// </summary>
        ColumnNameHelpManager columnHelpManager;

        /// <summary>
        /// Status (Zustand) tab controller; used by the column-selection menu items and the CAD
        /// hand-off.
        /// </summary>
        private readonly IStatusData statusManager;
        private readonly IGlobalData globalManager;
        private readonly IMainData mainManager;
        private readonly SanierungController sanierungManager;
        private readonly FileController fileManager;

        /// <summary>
        /// Receives the selected tab from tabControl_TabIndexChanged; passed to the main-data and
        /// status controllers.
        /// </summary>
        private readonly SelectedTabController tabController;
        private readonly MainStatusMediator mediator;
        private readonly MainFormStatusText statusText;

        /// <summary>
        /// Raised whenever the main-data controller raises AssignGeometryNeeded; the
        /// null-conditional call makes it a no-op when nothing is subscribed.
        /// </summary>
        public Action<DataManagerEventArgs> AssignGeometry;

        /// <summary>
        /// Focuses the control only while its form already holds the focus, so another window is
        /// not pulled away from.
        /// </summary>
        public static void ControlFocus(Control c)
        {
            if (c.FindForm().ContainsFocus) c.Focus();
        }

        /// <summary>
        /// Order matters here: InitializeComponent must run before anything that touches designer
        /// controls (globalFilterView1, statusStripMain, the views), and the grid setup must follow
        /// it so the grids it searches for already exist.
        /// </summary>
        public FormMain()
        {
            columns.Add("Name");
            columns.Add("Type");
            columns.Add("Id");
            filterForm = new Filter(this);
            InitializeComponent();

            int deb = 0;
            while (deb < 20)
            {
                deb++;
            }
            // Grids added to the form after this call get neither double buffering nor the shared
            // handlers.
            EnableDoubleBufferingDGVRecursive(this);

            // The global filter view is bound before the controllers are created, which lets them
            // use DataFilter from the start.
            DataFilter.Instance.Initialize(globalFilterView1);

            columnHelpManager = new ColumnNameHelpManager(this);

            #region project new

            //statusBar
            statusText = new MainFormStatusText(statusStripMain);

            //dataTabChanged
            tabController = new SelectedTabController();

            // One mediator shared by the main-data and status controllers created below.
            mediator = new MainStatusMediator();

            //files
            fileManager = new FileController(
                Manager.Instance,
                fileView);

            //maindata
            mainManager = new MainDataController(
                Manager.Instance, tabController, mediator,
                mainDataView, statusText);

            //status
            statusManager = new StatusDataController(
                Manager.Instance, tabController, mediator,
                statusDataView, statusText);


            //global
            globalManager = new GlobalDataController(
                Manager.Instance,
                globalDataView, statusText);

            //sanierung
            sanierungManager = new SanierungController(
                Manager.Instance,
                sanierungView);

            #endregion

            #region events
            // Subscribed before the FilesLoaded handler, so switching to the Stamm tab after
            // loading also reaches tabController.
            tabControl.SelectedIndexChanged += tabControl_TabIndexChanged;

            // After files are loaded the Stamm tab is selected; the resulting SelectedIndexChanged
            // updates tabController and shows buttonDrawToCad.
            fileManager.FilesLoaded += () =>
            {
                tabControl.SelectedTab = tabPageMainData;
            };

            (mainManager as MainDataController).AssignGeometryNeeded += (e) => AssignGeometry?.Invoke(e);

            // Any change of the data structure in the manager makes the global filter recompute.
            Manager.Instance.StructureChanged += () => DataFilter.Instance.Refresh();

            #endregion

            // The filter window gets its columns and starts hidden; buttonFilter toggles it later.
            filterForm.SetColumns(columns);
            filterForm.Visible = false;

            // The autosave check waits until the form is shown, so any dialog it opens appears
            // over a visible main window.
            Shown += (_, __) => fileManager.CheckAutosave();
        }

        /// <summary>
        /// When order data has changed, the user is asked before closing; Cancel sets e.Cancel and
        /// keeps the form open, including a close started by buttonDrawToCad_Click or the Exit
        /// item.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (Manager.Instance.IsybauManager.OrderDataChanged)
            {
                var s = "Order data may have been changed.\r\nTo keep it please first export isybau file.\r\nContinue closing?";

                if (MessageBox.Show(s,
                        "Unsaved changes exist", MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Warning) == DialogResult.Cancel)
                    e.Cancel = true;
            }

            // Called after the prompt, so FormClosing subscribers already see the user's choice in
            // e.Cancel.
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Walks the whole control tree depth first, so grids nested inside user controls and tab
        /// pages are found as well as direct children.
        /// </summary>
        private void EnableDoubleBufferingDGVRecursive(Control con)
        {
            if (con.Controls != null)
                foreach (Control c in con.Controls)
                {
                    if (c is DataGridView)
                    {
                        EnableDoubleBuffering(c);
                        setCommonDataGridViewHandlers(c as DataGridView);
                        fixCheckBoxColumnSorting(c as DataGridView);
                    }
                    EnableDoubleBufferingDGVRecursive(c);
                }
        }

        //Treats the checkbox column as Indeterminate state for ordering
        private void fixCheckBoxColumnSorting(DataGridView dgv)
        {
            dgv.SortCompare += new DataGridViewSortCompareEventHandler
                (
                    (e1, e2) =>
                    {
                        object cellStateValue1 = e2.CellValue1;
                        object cellStateValue2 = e2.CellValue2;

                        if (cellStateValue1 == null)
                            cellStateValue1 = CheckState.Indeterminate;

                        if (cellStateValue2 == null)
                            cellStateValue2 = CheckState.Indeterminate;

                        if ((cellStateValue1 is bool || cellStateValue1 is CheckState)
                            && (cellStateValue2 is bool || cellStateValue2 is CheckState))
                        {
                            CheckState value1 = CheckState.Indeterminate;
                            CheckState value2 = CheckState.Indeterminate;

                            if (e2.CellValue1 is bool) 
                                value1 = (bool)cellStateValue1 ? CheckState.Checked : CheckState.Unchecked;
                            else 
                                value1 = (CheckState)cellStateValue1;

                            if (cellStateValue2 is bool)
                                value2 = (bool)cellStateValue2 ? CheckState.Checked : CheckState.Unchecked;
                            else
                                value2 = (CheckState)cellStateValue2;

                            // Handled must be set, otherwise the grid ignores SortResult and
                            // compares the raw values itself.
                            e2.SortResult = Comparer<CheckState>.Default.Compare(value1, value2);
                            e2.Handled = true;
                        }
                    }
                );
        }

        /// <summary>
        /// DoubleBuffered is a protected member of Control, so it is set by reflection with
        /// NonPublic; this reduces flicker while large grids repaint.
        /// </summary>
        public static void EnableDoubleBuffering(Control control)
        {
            control.GetType().InvokeMember("DoubleBuffered",
                        System.Reflection.BindingFlags.NonPublic
                      | System.Reflection.BindingFlags.Instance
                      | System.Reflection.BindingFlags.SetProperty,
                         null, control, new object[] { true });
        }

        /// <summary>
        /// Maps the selected page to a tab enum; pages without a mapping, such as the Datei page,
        /// give Tabs.None.
        /// </summary>
        private void tabControl_TabIndexChanged(object sender, EventArgs e)
        {
            TabPage t = tabControl.SelectedTab;
            SelectedTabController.Tabs tab = SelectedTabController.Tabs.None;

            if (t == tabPageMainData)
                tab = SelectedTabController.Tabs.Stamm;
            else if (t == tabPageStatus)
                tab = SelectedTabController.Tabs.Zustand;
            else if (t == tabPageHydraulic)
                tab = SelectedTabController.Tabs.Hydraulik;
            else if (t == tabPageProgress)
                tab = SelectedTabController.Tabs.Bewertung;
            else if (t == tabPageCosts)
                tab = SelectedTabController.Tabs.Sanierung;
            else if (t == tabPageParcels)
                tab = SelectedTabController.Tabs.Liegenschaften;
            else if (t == tabPageGlobal)
                tab = SelectedTabController.Tabs.Admin;

            //changes subscribers
            tabController.Select(tab);

            // Drawing to CAD is offered only on Stamm and Zustand, the two tabs whose selection
            // buttonDrawToCad_Click can read.
            switch (tab)
            { 
                case SelectedTabController.Tabs.Stamm:
                case SelectedTabController.Tabs.Zustand:
                    buttonDrawToCad.Visible = true;
                    break;

                default:
                    buttonDrawToCad.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// With EditProgrammatically the grid never enters edit mode by itself, so the handlers
        /// below (Enter key, double click, second click, combo cell entry) are the only ways to
        /// start editing.
        /// </summary>
        private void setCommonDataGridViewHandlers(DataGridView dgv)
        {
            dgv.EditMode = DataGridViewEditMode.EditProgrammatically;
            dgv.CellClick += dataGridView_CellClick;
            dgv.CellDoubleClick += dataGridView_CellDoubleClick;
            dgv.KeyDown += dataGridView_KeyDown;
            dgv.CellEnter += dataGridViewComboBoxEdit_CellEnter;
            dgv.DataError += dataGridViewGlobal_DataError;
            dgv.KeyDown += deleteDataGridViewCellContent_KeyDown;
            // The built-in cell tooltips are switched off; toolTipCheckBoxColumn replaces them
            // through the mouse enter, up and leave handlers.
            dgv.ShowCellToolTips = false;
            dgv.CellMouseUp += dgv_CellMouseUp;
            dgv.CellMouseLeave += dgv_CellMouseLeave;
            dgv.CellMouseEnter += dgv_CellMouseEnter;
            dgv.SelectionChanged += dgv_SelectionChanged;
            dgv.CellValueChanged += dgv_CellValueChanged;
            dgv.KeyDown += dgv_KeyDown;
            // F1 shows the column help of the grid the user is in.
            dgv.Enter += (_, __) => columnHelpManager.SetSource(dgv);
        }

        /// <summary>
        /// Ctrl+C and Ctrl+V work on cells of a single column only; a mixed selection shows a
        /// tooltip and does nothing.
        /// </summary>
        private void dgv_KeyDown(object sender, KeyEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;

            //Copy
            if (e.KeyCode == Keys.C && Control.ModifierKeys == Keys.Control)
            {
                // No copy while a cell is being edited, so the editing control keeps its own copy
                // behaviour.
                if (dgv.SelectedCells.Count > 0 && !dgv.IsCurrentCellInEditMode)
                {
                    StringBuilder clipboardStr = new StringBuilder();
                    string clip = "";
                    int columnIndex = dgv.SelectedCells[0].ColumnIndex;
                    bool notSameColumn = false;
                    for (int i = 0; i < dgv.SelectedCells.Count; i++)
                    {
                        if (columnIndex != dgv.SelectedCells[i].ColumnIndex)
                        {
                            generalPurposeTooltip.Show("Select cells from only 1 column!", dgv);
                            notSameColumn = true;
                            break;
                        }
                        // One line per selected cell in SelectedCells order; a value that is not a
                        // string becomes an empty line.
                        clipboardStr.AppendLine(dgv.SelectedCells[i].Value as string);
                        clip += (dgv.SelectedCells[i].Value as string) + "\r\n";
                    }

                    if (!notSameColumn)
                    {
                        try
                        {
                            // Clipboard.SetText throws ExternalException when the clipboard cannot
                            // be opened, which is reported as a tooltip.
                            Clipboard.SetText(clipboardStr.ToString(), TextDataFormat.UnicodeText);
                        }
                        catch (ExternalException)
                        {
                            generalPurposeTooltip.Show("Unable to copy text to Clipboard", dgv);
                        }
                    }
                }
            }
            else if (e.KeyCode == Keys.V && Control.ModifierKeys == Keys.Control)
            {
                if (dgv.SelectedCells.Count > 0)
                {
                    int columnIndex = dgv.SelectedCells[0].ColumnIndex;
                    bool notSameColumn = false;
                    for (int i = 0; i < dgv.SelectedCells.Count; i++)
                    {
                        if (columnIndex != dgv.SelectedCells[i].ColumnIndex)
                        {
                            generalPurposeTooltip.Show("Select cells from only 1 column!", dgv);
                            notSameColumn = true;
                            break;
                        }
                    }

                    if (!notSameColumn)
                    {
                        String cbText = Clipboard.GetText();
                        // A trailing line break leaves an empty last element, which is dropped:
                        // "a\r\nb\r\n" splits into "a", "b", "" and pastes 2 lines.
                        String[] lines = cbText.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                        int lineLength = lines.Length;
                        if (cbText.Length > 0 && cbText[cbText.Length - 1] == '\n' && lines[lines.Length - 1] == "")
                            lineLength--;
                        // The start is the smaller row index of the first and last selected cells,
                        // because SelectedCells may list them bottom up.
                        int startRow = dgv.SelectedCells[0].RowIndex;
                        int endRow = dgv.SelectedCells[dgv.SelectedCells.Count - 1].RowIndex;
                        if (startRow > endRow)
                        {
                            int temp = startRow;
                            startRow = endRow;
                            endRow = temp;
                        }
                        Debug.WriteLine("start row: " + startRow + " end row: " + endRow);
                        dgv.CurrentCell = null;
                        // The selection is cleared so each pasted line is not copied to the other
                        // selected cells by dgv_CellValueChanged.
                        dgv.ClearSelection();
                        // Lines are written downward from the start row, beyond the selected range
                        // if the clipboard holds more lines, and stop at the last row.
                        int j = startRow;
                        for (int i = 0; i < lineLength; i++)
                        {
                            dgv[columnIndex, j].Value = lines[i];
                            j++;
                            if (j >= dgv.Rows.Count)
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A value set in one cell is copied to every other selected cell of the same column; e.g.
        /// Delete on one of three selected cells in a column empties all three.
        /// </summary>
        private void dgv_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            var dgv = (DataGridView)sender;
            var c = e.ColumnIndex;
            var v = dgv[e.ColumnIndex, e.RowIndex].Value;

            foreach (DataGridViewCell cell in dgv.SelectedCells)
            {
                if (cell.ColumnIndex == c && cell.RowIndex != e.RowIndex)
                    cell.Value = v;
            }
        }

        private void dgv_SelectionChanged(object sender, EventArgs e)
        {
            var dgv = (DataGridView)sender;
            StringBuilder s = new StringBuilder();
            foreach (DataGridViewCell cell in dgv.SelectedCells)
                s.Append(cell.RowIndex.ToString() + " " + cell.ColumnIndex.ToString() + " ;");
        }

        //CHeckBoxColumn shows on mouse enter why it is chech, uncheck or indeterminate
        private void dgv_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells have index -1 and get no tooltip.
            if ((e.ColumnIndex < 0) || (e.RowIndex < 0))
                return;
            DataGridView dgv = sender as DataGridView;
            DataGridViewColumn clickedColumn = dgv.Columns[e.ColumnIndex];
            DataGridViewCell cell = dgv[e.ColumnIndex, e.RowIndex];
            Rectangle cellRectangle = dgv.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);

            if (clickedColumn is DataGridViewCheckBoxColumn)
            {
                var s = (CheckState)cell.EditedFormattedValue switch
                {
                    CheckState.Indeterminate => "Leer",
                    CheckState.Unchecked => "Nein",
                    CheckState.Checked => "Ja",
                    _ => "Leer"
                };

                toolTipCheckBoxColumn.Show(s, dgv,
                cellRectangle.X + cell.Size.Width / 2 + 10,
                cellRectangle.Y + cell.Size.Height - 2, 2000);
            }
            else if (clickedColumn is DataGridViewComboBoxCustomColumn)
            {
                var dgvCustomColumn = (DataGridViewComboBoxCustomColumn)clickedColumn;
                string explanation = dgvCustomColumn.GetExplanationForSelection(cell.Value as string);

                toolTipCheckBoxColumn.Show(explanation, dgv,
                cellRectangle.X + cell.Size.Width / 2 + 10,
                cellRectangle.Y + cell.Size.Height - 2, 2000);
            }
            else if (clickedColumn is DataGridViewTextBoxColumn)
            {
                var s = cell.Value as string;
                if (!String.IsNullOrEmpty(s))
                    toolTipCheckBoxColumn.Show(s, dgv,
                        cellRectangle.X + cell.Size.Width / 2 + 10,
                        cellRectangle.Y + cell.Size.Height - 2, 2000);
            }
        }

        /// <summary>
        /// Cell tooltips are always off for grids set up in setCommonDataGridViewHandlers, so the
        /// custom tooltip is hidden on every leave.
        /// </summary>
        private void dgv_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            var dgv = sender as DataGridView;

            if (!dgv.ShowCellToolTips)    // need to hide earlier/ other wise will pop up continously
            {
                toolTipCheckBoxColumn.Hide(dgv);
            }
        }

        //checboxColumn shows on left click what is checked, unchecked or indeterminate
        private void dgv_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if ((e.ColumnIndex < 0) || (e.RowIndex < 0))
                return;

            DataGridView dgv = sender as DataGridView;

            if (dgv.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                // Committing first makes EditedFormattedValue report the state after the click,
                // not the one before it.
                dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
                DataGridViewCell cell = dgv[e.ColumnIndex, e.RowIndex];
                Rectangle cellDisplayRectangle = dgv.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);

                var s = (CheckState)cell.EditedFormattedValue switch
                {
                    CheckState.Indeterminate => "Leer",
                    CheckState.Unchecked => "Nein",
                    CheckState.Checked => "Ja",
                    _ => "Leer"
                };

                toolTipCheckBoxColumn.Show(s, dgv,
                cellDisplayRectangle.X + cell.Size.Width / 2 + 10,
                cellDisplayRectangle.Y + cell.Size.Height / 2, 2000);
            }
        }

        //DataGridView form errors (from different dcontrols)
        private void dataGridViewGlobal_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Debug.WriteLine(e.Exception);
        }

        private void dataGridViewMainData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        //ComboBoxColumn on entering cell, it starts editing
        private void dataGridViewComboBoxEdit_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            if (dataGridView.CurrentCell.OwningColumn is DataGridViewComboBoxColumn)
                if (!dataGridView.IsCurrentCellInEditMode)
                    dataGridView.BeginEdit(false);
        }

        //FromMain.DataGridView KeyDown, PRS: ENTER begins editing
        private void dataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            if (e.KeyData == Keys.Enter)
            {
                e.Handled = true;
                if (!dataGridView.IsCurrentCellInEditMode)
                    dataGridView.BeginEdit(true);
            }
        }

        //FromMain.DataGridView DoubleClick, PRS: begins editing
        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            if (!dataGridView.IsCurrentCellInEditMode)
                dataGridView.BeginEdit(true);
        }

        //FromMain.DataGridView CellClick, PRS: begins editing
        private void dataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            if (lastCell == dataGridView.CurrentCell)
            {
                if (dataGridView.CurrentCell != null)
                    if (!dataGridView.IsCurrentCellInEditMode)
                        dataGridView.BeginEdit(true);
            }
            lastCell = dataGridView.CurrentCell;
        }

        //FromMain.DataGridView KeyDown, PRS: DELETE button empties cell content
        private void deleteDataGridViewCellContent_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DataGridView dataGridView = (DataGridView)sender;
                if (dataGridView.CurrentCell != null)
                    dataGridView.CurrentCell.Value = "";
            }
        }

        //FromMain.Button, PRS: Filter... manage filter
        private void buttonFilter_Click(object sender, EventArgs e)
        {
            filterForm.Visible = filterForm.Visible ? false : true;
        }

        private void toolStripMenuItem_StatusTabObject_Click(object sender, EventArgs e)
        {
            statusManager.StartColumnSelectionObjects();
        }

        private void toolStripMenuItem_StatusTabStation_Click(object sender, EventArgs e)
        {
            statusManager.StartColumnSelectionStationsPipes();
        }

        private void toolStripMenuItem_GlobalTab_Click(object sender, EventArgs e)
        {
            globalManager.StartColumnSelectionObjects();
        }

        private void toolStripMenuItem_StatusTab_Click(object sender, EventArgs e)
        {

        }

        private void toolStripMenuItem_MainTab_Click(object sender, EventArgs e)
        {
            mainManager.StartColumnSelectionObjects();
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {

        }

        private void mainTabToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mainManager.StartColumnSelectionObjects();
        }

        private void globalTabToolStripMenuItem_Click(object sender, EventArgs e)
        {
            globalManager.StartColumnSelectionObjects();
        }

        private void objectsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            statusManager.StartColumnSelectionObjects();
        }

        private void stationsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            statusManager.StartColumnSelectionStationsPipes();
        }

        private void stationsShaftsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            statusManager.StartColumnSelectionStationsShafts();
        }

        /// <summary>
        /// Export needs a loaded Identifikation; without one only a message is shown.
        /// </summary>
        private void exportXMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Manager.Instance.IsybauManager.Identifikation is not null)
            {
                FileExportController.Export(Manager.Instance.IsybauManager.Identifikation);
            }
            else
            {
                MessageBox.Show("No file is loaded!");
            }
        }

        private void fileManagerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FileLoadController.ShowFileManager(Manager.Instance.IsybauManager);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The handler is attached only for the lifetime of the modal dialog; every ISYBAU XML file
        /// the dialog creates is added to the recent-file list.
        /// </summary>
        private void toolStripMenuItemDwaToIsybau_Click(object sender, EventArgs e)
        {
            var dwaView = new DwaView();

            var whenFileCreated = new Action<string>((string x) => fileManager.AddFileToRecent(x));
            dwaView.IsybauXmlFileCreated += whenFileCreated;

            dwaView.ShowDialog();

            dwaView.IsybauXmlFileCreated -= whenFileCreated;
        }

        /// <summary>
        /// Collects the Objektbezeichnung values selected on the Zustand or Stamm tab, prepares
        /// drawing data for them and hands it to RunFacade. Nothing happens without a loaded
        /// Identifikation; an empty selection shows a message; a null result from GetData returns
        /// silently. Only after a successful hand-off is the form closed.
        /// </summary>
        private void buttonDrawToCad_Click(object sender, EventArgs e)
        {
            var isybau = Manager.Instance.IsybauManager.Identifikation;
            
            if (isybau is not null)
            {
                IEnumerable<string> selectedIds = new List<string>();

                if(tabControl.SelectedTab == tabPageStatus)
                {
                    var selectedStatuses = statusManager.GetSelectedStatuses();
                    // Select is deferred, so the ids are read from the selection when Any and
                    // GetData enumerate them.
                    selectedIds = selectedStatuses.Select(x => x.Objektbezeichnung);
                }
                if(tabControl.SelectedTab == tabPageMainData)
                { 
                    var selectedObjects = mainManager.GetAllSelectedMainObjects();
                    selectedIds = selectedObjects.Select(x => x.Objektbezeichnung);
                }
                if (selectedIds.Any() == false)
                {
                    MessageBox.Show("No elements for drawing.");
                    return;
                }

                var drawingData = DrawingObjectsPrepare.GetData(Manager.Instance.IsybauManager.Identifikation, selectedIds);
                if (drawingData == null) return;

                RunFacade.SetDrawingData(drawingData);
                Close();
            }
        }

        /// <summary>
        /// Reads the chosen file as lines, parses and converts them and writes the result next to
        /// the input with ".xml" appended, e.g. "net.txt" becomes "net.txt.xml". Any failure in
        /// reading, parsing, converting or saving is logged as a warning and reported in an error
        /// box.
        /// </summary>
        private void toolStripMenuItemIsybau96To2019_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string[] isybauLines = File.ReadAllLines(ofd.FileName);
                    List<Isybau96Item> items = Isybau96Reader.GetItems(isybauLines);
                    Identifikation id = Isybau96To2013.Convert(items);
                    string outputFileName = ofd.FileName + ".xml";

                    IsybauSave.SaveToXMLFile(outputFileName, id, true, true);

                    MessageBox.Show($"Converted successfully!\n<{outputFileName}>", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    MyLog.MyTraceSource.Warning($"Converting Isybau 96 to 2013 failed.\n{ex}");
                    MessageBox.Show("Isybau conversion failed! Check log file for details.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Container for designer components; released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: tab pages in the order Datei, Stamm, Zustand, Hydraulik,
        /// Bewertung, Aufträge, Liegenschaften, Admin, plus the menu, status strip and buttons. The
        /// Filter button and the File Manager item start disabled and the Draw to CAD button starts
        /// hidden; tabControl_TabIndexChanged makes it visible.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageSettings = new System.Windows.Forms.TabPage();
            this.tabPageMainData = new System.Windows.Forms.TabPage();
            this.tabPageStatus = new System.Windows.Forms.TabPage();
            this.tabPageHydraulic = new System.Windows.Forms.TabPage();
            this.dataGridViewHydraulic = new System.Windows.Forms.DataGridView();
            this.tabPageProgress = new System.Windows.Forms.TabPage();
            this.dataGridViewProgress = new System.Windows.Forms.DataGridView();
            this.tabPageCosts = new System.Windows.Forms.TabPage();
            this.tabPageParcels = new System.Windows.Forms.TabPage();
            this.tabPageGlobal = new System.Windows.Forms.TabPage();
            this.buttonFilter = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.fileManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemDwaToIsybau = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.columnSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainTabToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusTabToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.objectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stationsShaftsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.globalTabToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStripMain = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.buttonDrawToCad = new System.Windows.Forms.Button();
            this.globalFilterView1 = new Inventory.View.GlobalFilter.GlobalFilterView();
            this.fileView = new Inventory.View.FileControl.FileView();
            this.mainDataView = new Inventory.View.MainDataControl.MainDataView();
            this.statusDataView = new FirstPreview.View.StatusDataControl.StatusDataView();
            this.sanierungView = new Inventory.View.MainFormViews.Sanierung.SanierungView();
            this.globalDataView = new Inventory.View.GlobalDataControl.GlobalDataView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolStripMenuItemIsybau96To2019 = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl.SuspendLayout();
            this.tabPageSettings.SuspendLayout();
            this.tabPageMainData.SuspendLayout();
            this.tabPageStatus.SuspendLayout();
            this.tabPageHydraulic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewHydraulic)).BeginInit();
            this.tabPageProgress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewProgress)).BeginInit();
            this.tabPageCosts.SuspendLayout();
            this.tabPageGlobal.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.statusStripMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabPageSettings);
            this.tabControl.Controls.Add(this.tabPageMainData);
            this.tabControl.Controls.Add(this.tabPageStatus);
            this.tabControl.Controls.Add(this.tabPageHydraulic);
            this.tabControl.Controls.Add(this.tabPageProgress);
            this.tabControl.Controls.Add(this.tabPageCosts);
            this.tabControl.Controls.Add(this.tabPageParcels);
            this.tabControl.Controls.Add(this.tabPageGlobal);
            this.tabControl.Location = new System.Drawing.Point(12, 87);
            this.tabControl.Margin = new System.Windows.Forms.Padding(5);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(1360, 430);
            this.tabControl.TabIndex = 0;
            // 
            // tabPageSettings
            // 
            this.tabPageSettings.Controls.Add(this.fileView);
            this.tabPageSettings.Location = new System.Drawing.Point(4, 22);
            this.tabPageSettings.Name = "tabPageSettings";
            this.tabPageSettings.Size = new System.Drawing.Size(1352, 404);
            this.tabPageSettings.TabIndex = 7;
            this.tabPageSettings.Text = "Datei";
            this.tabPageSettings.UseVisualStyleBackColor = true;
            // 
            // tabPageMainData
            // 
            this.tabPageMainData.Controls.Add(this.mainDataView);
            this.tabPageMainData.Location = new System.Drawing.Point(4, 22);
            this.tabPageMainData.Name = "tabPageMainData";
            this.tabPageMainData.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMainData.Size = new System.Drawing.Size(1352, 404);
            this.tabPageMainData.TabIndex = 0;
            this.tabPageMainData.Text = "Stamm";
            this.tabPageMainData.UseVisualStyleBackColor = true;
            // 
            // tabPageStatus
            // 
            this.tabPageStatus.Controls.Add(this.statusDataView);
            this.tabPageStatus.Location = new System.Drawing.Point(4, 22);
            this.tabPageStatus.Name = "tabPageStatus";
            this.tabPageStatus.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageStatus.Size = new System.Drawing.Size(1352, 404);
            this.tabPageStatus.TabIndex = 1;
            this.tabPageStatus.Text = "Zustand";
            this.tabPageStatus.UseVisualStyleBackColor = true;
            // 
            // tabPageHydraulic
            // 
            this.tabPageHydraulic.Controls.Add(this.dataGridViewHydraulic);
            this.tabPageHydraulic.Location = new System.Drawing.Point(4, 22);
            this.tabPageHydraulic.Name = "tabPageHydraulic";
            this.tabPageHydraulic.Size = new System.Drawing.Size(1352, 404);
            this.tabPageHydraulic.TabIndex = 2;
            this.tabPageHydraulic.Text = "Hydraulik";
            this.tabPageHydraulic.UseVisualStyleBackColor = true;
            // 
            // dataGridViewHydraulic
            // 
            this.dataGridViewHydraulic.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewHydraulic.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewHydraulic.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewHydraulic.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewHydraulic.Margin = new System.Windows.Forms.Padding(0);
            this.dataGridViewHydraulic.Name = "dataGridViewHydraulic";
            this.dataGridViewHydraulic.RowHeadersVisible = false;
            this.dataGridViewHydraulic.Size = new System.Drawing.Size(1152, 104);
            this.dataGridViewHydraulic.TabIndex = 1;
            // 
            // tabPageProgress
            // 
            this.tabPageProgress.Controls.Add(this.dataGridViewProgress);
            this.tabPageProgress.Location = new System.Drawing.Point(4, 22);
            this.tabPageProgress.Name = "tabPageProgress";
            this.tabPageProgress.Size = new System.Drawing.Size(1352, 404);
            this.tabPageProgress.TabIndex = 3;
            this.tabPageProgress.Text = "Bewertung";
            this.tabPageProgress.UseVisualStyleBackColor = true;
            // 
            // dataGridViewProgress
            // 
            this.dataGridViewProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewProgress.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewProgress.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewProgress.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewProgress.Margin = new System.Windows.Forms.Padding(0);
            this.dataGridViewProgress.Name = "dataGridViewProgress";
            this.dataGridViewProgress.RowHeadersVisible = false;
            this.dataGridViewProgress.Size = new System.Drawing.Size(1152, 104);
            this.dataGridViewProgress.TabIndex = 1;
            // 
            // tabPageCosts
            // 
            this.tabPageCosts.Controls.Add(this.sanierungView);
            this.tabPageCosts.Location = new System.Drawing.Point(4, 22);
            this.tabPageCosts.Name = "tabPageCosts";
            this.tabPageCosts.Size = new System.Drawing.Size(1352, 404);
            this.tabPageCosts.TabIndex = 4;
            this.tabPageCosts.Text = "Aufträge";
            this.tabPageCosts.UseVisualStyleBackColor = true;
            // 
            // tabPageParcels
            // 
            this.tabPageParcels.Location = new System.Drawing.Point(4, 22);
            this.tabPageParcels.Name = "tabPageParcels";
            this.tabPageParcels.Size = new System.Drawing.Size(1352, 404);
            this.tabPageParcels.TabIndex = 6;
            this.tabPageParcels.Text = "Liegenschaften";
            this.tabPageParcels.UseVisualStyleBackColor = true;
            // 
            // tabPageGlobal
            // 
            this.tabPageGlobal.Controls.Add(this.globalDataView);
            this.tabPageGlobal.Location = new System.Drawing.Point(4, 22);
            this.tabPageGlobal.Name = "tabPageGlobal";
            this.tabPageGlobal.Size = new System.Drawing.Size(1352, 404);
            this.tabPageGlobal.TabIndex = 5;
            this.tabPageGlobal.Text = "Admin";
            this.tabPageGlobal.UseVisualStyleBackColor = true;
            // 
            // buttonFilter
            // 
            this.buttonFilter.Enabled = false;
            this.buttonFilter.Location = new System.Drawing.Point(16, 28);
            this.buttonFilter.Name = "buttonFilter";
            this.buttonFilter.Size = new System.Drawing.Size(105, 23);
            this.buttonFilter.TabIndex = 1;
            this.buttonFilter.Text = "Filter...";
            this.buttonFilter.UseVisualStyleBackColor = true;
            this.buttonFilter.Click += new System.EventHandler(this.buttonFilter_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemFile,
            this.settingsToolStripMenuItem1,
            this.reportToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1384, 24);
            this.menuStrip1.TabIndex = 3;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // toolStripMenuItemFile
            // 
            this.toolStripMenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileManagerToolStripMenuItem,
            this.exportXMLToolStripMenuItem,
            this.toolStripSeparator1,
            this.toolStripMenuItemDwaToIsybau,
            this.toolStripMenuItemIsybau96To2019,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
            this.toolStripMenuItemFile.Name = "toolStripMenuItemFile";
            this.toolStripMenuItemFile.Size = new System.Drawing.Size(37, 20);
            this.toolStripMenuItemFile.Text = "File";
            this.toolStripMenuItemFile.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // fileManagerToolStripMenuItem
            // 
            this.fileManagerToolStripMenuItem.Enabled = false;
            this.fileManagerToolStripMenuItem.Name = "fileManagerToolStripMenuItem";
            this.fileManagerToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.fileManagerToolStripMenuItem.Text = "File Manager";
            this.fileManagerToolStripMenuItem.Click += new System.EventHandler(this.fileManagerToolStripMenuItem_Click);
            // 
            // exportXMLToolStripMenuItem
            // 
            this.exportXMLToolStripMenuItem.Name = "exportXMLToolStripMenuItem";
            this.exportXMLToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.exportXMLToolStripMenuItem.Text = "Export XML";
            this.exportXMLToolStripMenuItem.Click += new System.EventHandler(this.exportXMLToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(177, 6);
            // 
            // toolStripMenuItemDwaToIsybau
            // 
            this.toolStripMenuItemDwaToIsybau.Name = "toolStripMenuItemDwaToIsybau";
            this.toolStripMenuItemDwaToIsybau.Size = new System.Drawing.Size(180, 22);
            this.toolStripMenuItemDwaToIsybau.Text = "Dwa to Isybau";
            this.toolStripMenuItemDwaToIsybau.Click += new System.EventHandler(this.toolStripMenuItemDwaToIsybau_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(177, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F4)));
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // settingsToolStripMenuItem1
            // 
            this.settingsToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.columnSelectionToolStripMenuItem});
            this.settingsToolStripMenuItem1.Name = "settingsToolStripMenuItem1";
            this.settingsToolStripMenuItem1.Size = new System.Drawing.Size(61, 20);
            this.settingsToolStripMenuItem1.Text = "Settings";
            // 
            // columnSelectionToolStripMenuItem
            // 
            this.columnSelectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mainTabToolStripMenuItem,
            this.statusTabToolStripMenuItem,
            this.globalTabToolStripMenuItem});
            this.columnSelectionToolStripMenuItem.Name = "columnSelectionToolStripMenuItem";
            this.columnSelectionToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.columnSelectionToolStripMenuItem.Text = "Column selection";
            // 
            // mainTabToolStripMenuItem
            // 
            this.mainTabToolStripMenuItem.Name = "mainTabToolStripMenuItem";
            this.mainTabToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
            this.mainTabToolStripMenuItem.Text = "Main tab";
            this.mainTabToolStripMenuItem.Click += new System.EventHandler(this.mainTabToolStripMenuItem_Click);
            // 
            // statusTabToolStripMenuItem
            // 
            this.statusTabToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.objectsToolStripMenuItem,
            this.stationsToolStripMenuItem,
            this.stationsShaftsToolStripMenuItem});
            this.statusTabToolStripMenuItem.Name = "statusTabToolStripMenuItem";
            this.statusTabToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
            this.statusTabToolStripMenuItem.Text = "Status tab";
            // 
            // objectsToolStripMenuItem
            // 
            this.objectsToolStripMenuItem.Name = "objectsToolStripMenuItem";
            this.objectsToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.objectsToolStripMenuItem.Text = "Objects";
            this.objectsToolStripMenuItem.Click += new System.EventHandler(this.objectsToolStripMenuItem_Click);
            // 
            // stationsToolStripMenuItem
            // 
            this.stationsToolStripMenuItem.Name = "stationsToolStripMenuItem";
            this.stationsToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.stationsToolStripMenuItem.Text = "Stations - Pipes";
            this.stationsToolStripMenuItem.Click += new System.EventHandler(this.stationsToolStripMenuItem_Click);
            // 
            // stationsShaftsToolStripMenuItem
            // 
            this.stationsShaftsToolStripMenuItem.Name = "stationsShaftsToolStripMenuItem";
            this.stationsShaftsToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.stationsShaftsToolStripMenuItem.Text = "Stations - Shafts";
            this.stationsShaftsToolStripMenuItem.Click += new System.EventHandler(this.stationsShaftsToolStripMenuItem_Click);
            // 
            // globalTabToolStripMenuItem
            // 
            this.globalTabToolStripMenuItem.Name = "globalTabToolStripMenuItem";
            this.globalTabToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
            this.globalTabToolStripMenuItem.Text = "Global tab";
            this.globalTabToolStripMenuItem.Click += new System.EventHandler(this.globalTabToolStripMenuItem_Click);
            // 
            // reportToolStripMenuItem
            // 
            this.reportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportCSVToolStripMenuItem});
            this.reportToolStripMenuItem.Name = "reportToolStripMenuItem";
            this.reportToolStripMenuItem.Size = new System.Drawing.Size(54, 20);
            this.reportToolStripMenuItem.Text = "Report";
            // 
            // exportCSVToolStripMenuItem
            // 
            this.exportCSVToolStripMenuItem.Name = "exportCSVToolStripMenuItem";
            this.exportCSVToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.exportCSVToolStripMenuItem.Text = "Export CSV";
            // 
            // statusStripMain
            // 
            this.statusStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            this.statusStripMain.Location = new System.Drawing.Point(0, 535);
            this.statusStripMain.Name = "statusStripMain";
            this.statusStripMain.Size = new System.Drawing.Size(1384, 22);
            this.statusStripMain.TabIndex = 5;
            this.statusStripMain.Text = "statusStrip1";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(118, 17);
            this.toolStripStatusLabel.Text = "toolStripStatusLabel1";
            // 
            // buttonDrawToCad
            // 
            this.buttonDrawToCad.Location = new System.Drawing.Point(201, 27);
            this.buttonDrawToCad.Name = "buttonDrawToCad";
            this.buttonDrawToCad.Size = new System.Drawing.Size(83, 23);
            this.buttonDrawToCad.TabIndex = 6;
            this.buttonDrawToCad.Text = "Draw to CAD";
            this.buttonDrawToCad.UseVisualStyleBackColor = true;
            this.buttonDrawToCad.Visible = false;
            this.buttonDrawToCad.Click += new System.EventHandler(this.buttonDrawToCad_Click);
            // 
            // globalFilterView1
            // 
            this.globalFilterView1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.globalFilterView1.Location = new System.Drawing.Point(696, 30);
            this.globalFilterView1.Name = "globalFilterView1";
            this.globalFilterView1.Size = new System.Drawing.Size(672, 49);
            this.globalFilterView1.TabIndex = 4;
            // 
            // fileView
            // 
            this.fileView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileView.AutosaveLoaded = false;
            this.fileView.Location = new System.Drawing.Point(19, 36);
            this.fileView.Name = "fileView";
            this.fileView.Size = new System.Drawing.Size(1084, 275);
            this.fileView.TabIndex = 0;
            // 
            // mainDataView
            // 
            this.mainDataView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainDataView.Location = new System.Drawing.Point(3, 3);
            this.mainDataView.Name = "mainDataView";
            this.mainDataView.Size = new System.Drawing.Size(1346, 398);
            this.mainDataView.TabIndex = 0;
            // 
            // statusDataView
            // 
            this.statusDataView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusDataView.Location = new System.Drawing.Point(3, 3);
            this.statusDataView.Name = "statusDataView";
            this.statusDataView.Size = new System.Drawing.Size(1346, 398);
            this.statusDataView.TabIndex = 2;
            // 
            // sanierungView
            // 
            this.sanierungView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sanierungView.Location = new System.Drawing.Point(0, 0);
            this.sanierungView.Name = "sanierungView";
            this.sanierungView.Size = new System.Drawing.Size(1352, 404);
            this.sanierungView.TabIndex = 0;
            // 
            // globalDataView
            // 
            this.globalDataView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.globalDataView.Location = new System.Drawing.Point(0, 0);
            this.globalDataView.Name = "globalDataView";
            this.globalDataView.Size = new System.Drawing.Size(1352, 404);
            this.globalDataView.TabIndex = 0;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.HeaderText = "Name";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.HeaderText = "Type";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn3.HeaderText = "Id";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn4.HeaderText = "Column20";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn5.HeaderText = "Name";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn6.HeaderText = "Type";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn7.HeaderText = "Id";
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn8.HeaderText = "Column20";
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn9.HeaderText = "Name";
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            // 
            // dataGridViewTextBoxColumn10
            // 
            this.dataGridViewTextBoxColumn10.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn10.HeaderText = "Type";
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            // 
            // dataGridViewTextBoxColumn11
            // 
            this.dataGridViewTextBoxColumn11.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn11.HeaderText = "Id";
            this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            // 
            // dataGridViewTextBoxColumn12
            // 
            this.dataGridViewTextBoxColumn12.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn12.HeaderText = "Column20";
            this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            // 
            // toolStripMenuItemIsybau96To2019
            // 
            this.toolStripMenuItemIsybau96To2019.Name = "toolStripMenuItemIsybau96To2019";
            this.toolStripMenuItemIsybau96To2019.Size = new System.Drawing.Size(180, 22);
            this.toolStripMenuItemIsybau96To2019.Text = "Isybau 96 to 2013";
            this.toolStripMenuItemIsybau96To2019.Click += new System.EventHandler(this.toolStripMenuItemIsybau96To2019_Click);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1384, 557);
            this.Controls.Add(this.buttonDrawToCad);
            this.Controls.Add(this.statusStripMain);
            this.Controls.Add(this.globalFilterView1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.buttonFilter);
            this.Controls.Add(this.tabControl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "INVENTARY - Kanalmanagement";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.tabControl.ResumeLayout(false);
            this.tabPageSettings.ResumeLayout(false);
            this.tabPageMainData.ResumeLayout(false);
            this.tabPageStatus.ResumeLayout(false);
            this.tabPageHydraulic.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewHydraulic)).EndInit();
            this.tabPageProgress.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewProgress)).EndInit();
            this.tabPageCosts.ResumeLayout(false);
            this.tabPageGlobal.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStripMain.ResumeLayout(false);
            this.statusStripMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Control fields created in InitializeComponent; the constructor and handlers above reach
        /// the tab pages, views and buttons through them.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageMainData;
        private System.Windows.Forms.TabPage tabPageStatus;
        private System.Windows.Forms.TabPage tabPageHydraulic;
        private System.Windows.Forms.TabPage tabPageProgress;
        private System.Windows.Forms.TabPage tabPageCosts;
        private System.Windows.Forms.TabPage tabPageGlobal;
        private System.Windows.Forms.DataGridView dataGridViewHydraulic;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private System.Windows.Forms.DataGridView dataGridViewProgress;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
        private System.Windows.Forms.Button buttonFilter;
        private System.Windows.Forms.TabPage tabPageSettings;
        private System.Windows.Forms.TabPage tabPageParcels;
        private FirstPreview.View.StatusDataControl.StatusDataView statusDataView;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private Inventory.View.GlobalDataControl.GlobalDataView globalDataView;
        private Inventory.View.MainDataControl.MainDataView mainDataView;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFile;
        private System.Windows.Forms.ToolStripMenuItem fileManagerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem columnSelectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mainTabToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem statusTabToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem objectsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stationsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem globalTabToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exportXMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private Inventory.View.GlobalFilter.GlobalFilterView globalFilterView1;
        private System.Windows.Forms.ToolStripMenuItem reportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportCSVToolStripMenuItem;
        private Inventory.View.FileControl.FileView fileView;
        private System.Windows.Forms.StatusStrip statusStripMain;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDwaToIsybau;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Shown only while the Stamm or Zustand tab is selected, as set in
        /// tabControl_TabIndexChanged.
        /// </summary>
        private System.Windows.Forms.Button buttonDrawToCad;
        private Inventory.View.MainFormViews.Sanierung.SanierungView sanierungView;
        private System.Windows.Forms.ToolStripMenuItem stationsShaftsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemIsybau96To2019;

        #endregion
    }
}
