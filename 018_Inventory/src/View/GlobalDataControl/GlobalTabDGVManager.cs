/*
 * Shows one grid row for each AbwassertechnischeAnlagen in the first Stammdatenkollektiv of an
 * Identifikation, with property columns and location columns. The grid stores no cell values:
 * LoadData sets RowCount, and DataGridView_CellValueNeeded maps each column index to a field of
 * that row's object. ColumnGroupsManager decides which columns are visible and in what order.
 * initializeColumns applies this at construction and again after the reordering dialog is
 * accepted, then raises RepopulateDataRequest.
 */
using System.Windows.Forms;
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Inventory.Model.ColumnsGroups;
using Inventory.View.DataGridViewColumnReorderingControl;

namespace Inventory.View.GlobalDataControl
{
    public class GlobalTabDGVManager
    {
        #region Properties, events, fields

        ColumnGroupsManager columnsManager;

        private readonly DataGridView dataGridView;
        /// <summary>
        /// Parallel to the grid rows: index i holds the object for row i, and it is null until
        /// LoadData finds data.
        /// </summary>
        private AbwassertechnischeAnlagen[] displayedData;
        private Identifikation identifikation;

        /// <summary>
        /// Column objects keyed by column name; the constructor adds them to the grid in
        /// AllColumnNames order.
        /// </summary>
        private Dictionary<string, DataGridViewColumn> allColumns = new();

        private MainFormStatusText statusText { get; set; }

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event Action RepopulateDataRequest = () => { };

        #endregion

        #region Constructor and public methods

        public GlobalTabDGVManager(DataGridView dgv, MainFormStatusText status)
        {
            statusText = status;
            dataGridView = dgv;

            dgv.Columns.Clear();
            // Adding a column needs three matching changes: a name here, a column in allColumns
            // below, and a case at the same position in getValueForCell, because values are looked
            // up by the column's index in the grid's collection.
            AllColumnNames = new List<string>
            {
                IsybauColumns.AdminLiegenBezeichnung.Name,
                IsybauColumns.AdminLiegenSchaftsnummer.Name,
                IsybauColumns.AbwasserLageStrassenschluessel.Name,
                IsybauColumns.AbwasserLageStrassename.Name,
                IsybauColumns.AbwasserLageOrtsteilschluessel.Name,
                IsybauColumns.AbwasserLageOrtsteilname.Name,
                IsybauColumns.AbwasserLageOberflaeche.Name,
                IsybauColumns.AbwasserLageKommentar.Name,
                IsybauColumns.AbwasserLageUeber.Name,
            };
            columnsManager = new ColumnGroupsManager();
            columnsManager.Load(AllColumnNames, AllColumnNames.Take(1), "Global", null);
            var inf = IsybauColumns.AdminLiegenBezeichnung;
            allColumns.Add(inf.Name, DGVColumnFactory.CreateTextBoxColumn(inf));
            // Freezing keeps the name column in place during horizontal scrolling.
            allColumns[inf.Name].Frozen = true;
            inf = IsybauColumns.AdminLiegenSchaftsnummer;
            allColumns.Add(inf.Name, DGVColumnFactory.CreateTextBoxColumn(inf));
            //Location - Stadt -
            inf = IsybauColumns.AbwasserLageStrassenschluessel;
            allColumns.Add(inf.Name, DGVColumnFactory.CreateTextBoxColumn(inf));
            inf = IsybauColumns.AbwasserLageStrassename;
            allColumns.Add(inf.Name, DGVColumnFactory.CreateTextBoxColumn(inf));
            inf = IsybauColumns.AbwasserLageOrtsteilschluessel;
            allColumns.Add(inf.Name, DGVColumnFactory.CreateTextBoxColumn(inf));
            inf = IsybauColumns.AbwasserLageOrtsteilname;
            allColumns.Add(inf.Name, DGVColumnFactory.CreateTextBoxColumn(inf));
            inf = IsybauColumns.AbwasserLageOberflaeche;
            // The surface column is a combo box fed by the G106 reference table, and the
            // flood-area column is a check box; only text box columns are made read-only below.
            allColumns.Add(inf.Name, DGVColumnFactory.CreateComboBoxColumn(inf, Isybau2015.ReferenceTables.G.G106.Instance));
            inf = IsybauColumns.AbwasserLageKommentar;
            allColumns.Add(inf.Name, DGVColumnFactory.CreateTextBoxColumn(inf));
            inf = IsybauColumns.AbwasserLageUeber;
            allColumns.Add(inf.Name, DGVColumnFactory.CreateCheckBoxColumn(inf));

            foreach (var el in allColumns)
            {
                if (el.Value is DataGridViewTextBoxColumn)
                    el.Value.ReadOnly = true;
                el.Value.SortMode = DataGridViewColumnSortMode.Automatic;
            }

            dataGridView.Invalidated += delegate (object? _, InvalidateEventArgs __)
            {
                System.Diagnostics.Debug.WriteLine("Global DGV redrawn");
            };

            foreach (var name in AllColumnNames)
            {
                var inf2 = allColumns[name];
                inf2.MinimumWidth = 70;
                inf2.SortMode = DataGridViewColumnSortMode.Automatic;
                dataGridView.Columns.Add(inf2);
            }
            initializeColumns();

            foreach (DataGridViewColumn column in dgv.Columns) column.SortMode = DataGridViewColumnSortMode.Automatic;

            dataGridView.CellValueNeeded += DataGridView_CellValueNeeded;
            dataGridView.CellValuePushed += DataGridView_CellValuePushed;

            dataGridView.CellMouseEnter += delegate (object? _, DataGridViewCellEventArgs e)
            {
                // Shows the description of the column under the pointer and hides it again on
                // leave.
                status.ShowIsybauColumnDescription(dataGridView, e.ColumnIndex);
            };
            dataGridView.CellMouseLeave += delegate (object? _, DataGridViewCellEventArgs __)
            {
                status.HideMessage();
            };
        }

        void OnRepopulateDataRequest()
        {
            RepopulateDataRequest();
        }

        public ICollection<string> AllColumnNames { get; private set; }
        public string ObjectNameColumn => IsybauColumns.AdminLiegenBezeichnung.Name;

        #region Event handlers

        private void DataGridView_CellValuePushed(object? sender, DataGridViewCellValueEventArgs e)
        {
        }

        /// <summary>
        /// A null result leaves e.Value as the grid supplied it.
        /// </summary>
        private void DataGridView_CellValueNeeded(object? sender, DataGridViewCellValueEventArgs e)
        {
            object? value = getValueForCell(e.RowIndex, e.ColumnIndex);
            if (value != null)
                e.Value = value;
        }


        #endregion

        #region Contex menu controlls

        /// <summary>
        /// Each visible column is given its position in the manager's list as DisplayIndex, and
        /// hidden columns are given positions from the visible count upward. With columns A, B, C
        /// and visible [C, A], A is assigned 1, B is hidden at 2, and C is assigned 0. Only
        /// DisplayIndex changes, never the collection index, so the mapping in getValueForCell
        /// still holds.
        /// </summary>
        void initializeColumns()
        {
            var visibleColumns = columnsManager.VisibleColumnNames().ToList();
            var visibleColumnsSet = new HashSet<string>(visibleColumns);

            dataGridView.SuspendLayout();

            int failedIndex = visibleColumns.Count;
            foreach (DataGridViewColumn dgvCol in dataGridView.Columns)
            {
                var colName = dgvCol.Name;
                var idx = visibleColumns.IndexOf(colName);
                if (idx > -1)
                {
                    dgvCol.Visible = true;
                    dgvCol.DisplayIndex = idx;
                }
                else
                {
                    dgvCol.Visible = false;
                    dgvCol.DisplayIndex = failedIndex++;
                }
            }

            dataGridView.ResumeLayout(false);
            dataGridView.Invalidate();
            // Raised after the layout change so the owner can reload the rows.
            OnRepopulateDataRequest();
        }

        #endregion

        /// <summary>
        /// Only a DialogResult.OK answer saves the column groups and applies them to the grid
        /// again.
        /// </summary>
        public void StartColumnReorderingForm()
        {
            var form = new DataGridViewColumnReorderingController();
            if (form.OpenForm(columnsManager.ColumnGroups, "[Global] Columns for objects") == DialogResult.OK)
            {
                columnsManager.Save();
                initializeColumns();
            }
        }

        #endregion

        #region Loading data

        /// <summary>
        /// Rows and references are cleared first, so a null id, or one without a first
        /// Stammdatenkollektiv that has an AbwassertechnischeAnlagen list, leaves an empty grid.
        /// Otherwise the row count equals that list's count, and displayedData holds its elements
        /// at the same indices.
        /// </summary>
        public void LoadData(Identifikation id)
        {
            dataGridView.RowCount = 0;
            displayedData = null;
            identifikation = null;

            try
            {
                if (id == null || id?.Datenkollektive.Stammdatenkollektiv == null || id.Datenkollektive.Stammdatenkollektiv.Count == 0 || id.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen == null)
                    return;

                identifikation = id;
                displayedData = new AbwassertechnischeAnlagen[id.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen.Count];
                dataGridView.RowCount = id.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen.Count;

                for (int i = 0; i < displayedData.Length; i++)
                {
                    displayedData[i] = id.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen[i];
                }
            }
            finally
            {
            }
        }

        #region Getting cells values

        /// <summary>
        /// Negative indices belong to header cells and yield no value. Columns 0 and 1 show the
        /// same property name and number on every row, taken from the admin data, and fall back to
        /// bracketed placeholder text when the Liegenschaft or the value is null. Columns 2 to 8
        /// read the row's Lage, so a row without one leaves them empty.
        /// </summary>
        private object? getValueForCell(int row, int column)
        {
            if (row == -1 || column == -1)
                return null;

            var gwaID = dataGridView.Columns[column].Name;

            var aw = displayedData[row];
            switch (column)
            {
                case 0:
                    //Header
                    return identifikation.Admindaten.Liegenschaft?.Liegenschaftsbezeichnung ?? "[Liegenchaft bezeichnung]";
                case 1:
                    return identifikation.Admindaten.Liegenschaft?.Liegenschaftsnummer ?? "[Liegenschaft nummer]";
            }

            //Location
            if (aw.Lage == null)
                return null;
            var lage = aw.Lage;
            switch (column)
            {
                case 2:
                    return lage.StrassenschluesselFormatted;
                case 3:
                    return lage.Strassenname;
                case 4:
                    return lage.OrtsteilschluesselFormatted;
                case 5:
                    return lage.Ortsteilname;
                case 6:
                    return lage.LageOberflaecheComboBoxValue;
                case 7:
                    return lage.KommentarLage;
                case 8:
                    // Three states: Indeterminate when the formatted value is null or empty,
                    // otherwise Checked or Unchecked from the boolean.
                    CheckState ueberschwemmungsgebiet = CheckState.Indeterminate;
                    if(!string.IsNullOrEmpty(lage.UeberschwemmungsgebietFormatted))
                        ueberschwemmungsgebiet = lage.Ueberschwemmungsgebiet ? CheckState.Checked : CheckState.Unchecked;
                    return ueberschwemmungsgebiet;
            }

            // Any column index above 8 yields no value.
            return null;
        }

        #endregion

        #endregion
    }
}
