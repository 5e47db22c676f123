/*
 * Shows the loaded Isybau identification in the main grid and backs the object-name search box.
 * When the manager raises StructureChanged, loadData clears the grid, lets GlobalTabDGVManager
 * fill it, then counts how often each object name occurs in the grid's object-name column. Those
 * names become the text box's autocomplete suggestions, and typing an exact name shows its count
 * in the label. A RepopulateDataRequest from the grid manager reloads the grid only and leaves the
 * counts as they are.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Isybau2015;
using System.Windows.Forms;

namespace Inventory.View.GlobalDataControl
{
    public class GlobalDataController : IGlobalData
    {
        readonly IGlobalDataView view;
        readonly Manager _manager;
        readonly GlobalTabDGVManager dgvManager;

        /// <summary>
        /// Distinct object name to number of grid rows carrying it; filled only in loadData.
        /// Example: names S1, S1, S2 give {S1: 2, S2: 1}.
        /// </summary>
        Dictionary<string, int> autocompleteObjectNames = new Dictionary<string, int>();

        public GlobalDataController(Manager m, IGlobalDataView view, MainFormStatusText status)
        {
            _manager = m;
            this.view = view;
            dgvManager = new GlobalTabDGVManager(view.DataGridViewMain, status);

            view.DataGridViewMain.Columns.CollectionChanged += Columns_CollectionChanged;
            view.DataGridViewMain.ColumnRemoved += DataGridViewMain_ColumnRemoved;
            dgvManager.RepopulateDataRequest += () =>
            {
                // Reloads rows only when an identification is loaded; unlike loadData it neither
                // clears rows first nor recounts names.
                if(_manager.IsybauManager.Identifikation != null)
                    dgvManager.LoadData(_manager.IsybauManager.Identifikation);
            };


            view.TextBoxAutocomplete.TextChanged += (_, e) =>
            {
                // Cleared first so text without an exact, case-sensitive match shows nothing: with
                // the counts above, "S" shows nothing and "S1" shows " Zählen: 2".
                view.LabelCount = "";
                var testString = view.TextBoxAutocomplete.Text;
                if (autocompleteObjectNames.ContainsKey(testString))
                {
                    view.LabelCount = " Zählen: " + autocompleteObjectNames[testString].ToString();
                }
            };

            // File Events
            _manager.StructureChanged += _manager_FileLoaded;
            
        }

        private void DataGridViewMain_ColumnRemoved(object sender, DataGridViewColumnEventArgs e)
        {
            System.Diagnostics.Debug.WriteLine("DGV columns removed");
        }

        private void Columns_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            System.Diagnostics.Debug.WriteLine("DGV columns changed");
        }

        /// <summary>
        /// Subscribed to StructureChanged, so every structure change rebuilds grid and suggestions.
        /// </summary>
        private void _manager_FileLoaded()
        {
            loadData();
        }

        [Obsolete("Parameter not used anymore")]
        public void LoadData(Isybau2015.Identifikation id) { }
        private void loadData()
        {
            // Clearing first means a null identification leaves no rows from the previous load.
            view.DataGridViewMain.Rows.Clear();
            if(_manager.IsybauManager.Identifikation != null)
                dgvManager.LoadData(_manager.IsybauManager.Identifikation);

            view.TextBoxAutocomplete.AutoCompleteCustomSource.Clear();
            autocompleteObjectNames.Clear();
            // Runs after loading so it counts what the grid actually shows; cells without a string
            // value are skipped.
            for (int i = 0; i < view.DataGridViewMain.RowCount; i++)
            {
                var cell = view.DataGridViewMain[dgvManager.ObjectNameColumn, i];
                var content = cell.Value as string;
                if (content == null) continue;
                if (!autocompleteObjectNames.ContainsKey(content))
                    autocompleteObjectNames.Add(content, 0);
                autocompleteObjectNames[content] += 1;
            }
            // Each distinct name is suggested once, whatever its count.
            view.TextBoxAutocomplete.AutoCompleteCustomSource.AddRange(autocompleteObjectNames.Keys.ToArray());
        }

        public void StartColumnSelectionObjects()
        {
            dgvManager.StartColumnReorderingForm();
        }
    }
}
