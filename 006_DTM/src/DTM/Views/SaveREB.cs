/*
 * Edits a RebExportSettings object for the REB export. The checkboxes mirror its Export flags. The
 * surfaces grid is bound directly to settings.Horizonts. The positions grid is filled by hand from
 * a private list of RebPosition objects. Two static fields carry horizon output names and the
 * position list from one dialog instance to the next, and initializeSettings applies them again to
 * the new settings. Edits in the surfaces grid run refreshPosition, which rebuilds the combo
 * sources from the exported horizons and trims the positions; OK writes everything back through
 * updateSettings and keeps the positions for the next dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DTM.Save;

namespace DTM.DTM.Views
{
    public partial class SaveREB : Form
    {
        /// <summary>
        /// Supplied by the caller; because the surfaces grid is bound to its Horizonts list,
        /// ShouldExport and ExportName edits go straight into it.
        /// </summary>
        private RebExportSettings settings;

        /// <summary>
        /// Static, so it outlives the dialog; buttonOk_Click sets it to this instance's positions
        /// list, and initializeSettings adds back its entries whose horizons still exist.
        /// </summary>
        private static List<RebPosition> lastPositions;
        /// <summary>
        /// Static name/output-name pairs; initializeSettings first copies its OutputName values
        /// onto the horizons of the new settings with the same Name, then rebuilds it; the position
        /// grid handler looks up selected names in it.
        /// </summary>
        private static List<HorizontItem> horizonts;

        /// <summary>
        /// Backs the positions grid row by row: refreshPositionDGV rebuilds the rows in this order,
        /// so a grid row index is also the list index.
        /// </summary>
        private List<RebPosition> positions = new List<RebPosition>();

        /// <summary>
        /// Guards against re-entry: shortening a cell value raises CellValueChanged again, and the
        /// nested call returns at once while this is set.
        /// </summary>
        private bool valueUpdating = false;

        public SaveREB(RebExportSettings settings)
        {
            InitializeComponent();
            this.settings = settings;
            ColumnExportName.ToolTipText = "2 characters allowed only!";
            dataGridViewExportSurfaces.CellValueChanged += DataGridViewExportSurfaces_CellValueChanged;
            dataGridViewPositions.CellValueChanged += DataGridViewPositions_CellValueChanged1;
            dataGridViewPositions.SelectionChanged += DataGridViewPositions_SelectionChanged;
            dataGridViewPositions.AutoGenerateColumns = false;
            // An empty handler means grid data errors, such as a combo value missing from the
            // column's current DataSource, are dropped instead of showing the grid's default error
            // dialog.
            dataGridViewPositions.DataError += DataGridViewPositions_DataError;
            dataGridViewExportSurfaces.CellContentClick += DataGridViewExportSurfaces_CellContentClick;
            initializeSettings();
            refreshPositionsState();
            dataGridViewPositions.CurrentCellChanged += DataGridViewPositions_CurrentCellChanged;
        }


        private void DataGridViewPositions_CurrentCellChanged(object? sender, EventArgs e)
        {
        }

        private void DataGridViewPositions_SelectionChanged(object? sender, EventArgs e)
        {
            refreshPositionsState();
        }

        /// <summary>
        /// Enables the row buttons from the current cell, e.g. with 3 rows and row 2 current, Up is
        /// enabled and Down is disabled; with no current cell all three are off.
        /// </summary>
        private void refreshPositionsState()
        {
            var dgv = dataGridViewPositions;
            if (dgv.CurrentCell == null)
            {
                buttonDelete.Enabled = false;
                buttonPositionUp.Enabled = false;
                buttonPositionDown.Enabled = false;
            }
            else
            {
                buttonDelete.Enabled = true;
                buttonPositionUp.Enabled = dgv.CurrentCell.RowIndex > 0;
                buttonPositionDown.Enabled = dgv.CurrentCell.RowIndex < dgv.Rows.Count - 1;
            }
        }

        /// <summary>
        /// Writes a cell edit back into positions at the same row index.
        /// </summary>
        private void DataGridViewPositions_CellValueChanged1(object? sender, DataGridViewCellEventArgs e)
        {
            if (valueUpdating)
                return;

            if (e.ColumnIndex == ColumnTextOutput.Index)
            {
                valueUpdating = true;
                var cell = dataGridViewPositions[e.ColumnIndex, e.RowIndex];
                // Pos-Nr. is cut to 7 characters, so "ABCDEFGHI" becomes "ABCDEFG"; that
                // assignment re-raises this event, which the flag stops.
                if (cell.Value != null && cell.Value.ToString().Length > 7)
                    cell.Value = cell.Value.ToString().Substring(0, 7);
                positions[e.RowIndex].Text = (string)cell.Value ?? "";
                valueUpdating = false;
            }

            if (e.ColumnIndex == ColumnHorizont1.Index)
            {
                // The combo value is a horizon Name (ValueMember), and First throws if that name
                // is not in horizonts.
                var horizont = horizonts.First(x => x.Name == dataGridViewPositions[e.ColumnIndex, e.RowIndex].Value as string);
                positions[e.RowIndex].Name1 = horizont.Name;
                positions[e.RowIndex].OutputName1 = horizont.OutputName;
            }

            if (e.ColumnIndex == ColumnHorizont2.Index)
            {
                string name = dataGridViewPositions[e.ColumnIndex, e.RowIndex].Value as string;
                // The blank entry at the top of the lower combo means no lower horizon, stored as
                // empty strings.
                if (string.IsNullOrEmpty(name))
                {
                    positions[e.RowIndex].Name2 = "";
                    positions[e.RowIndex].OutputName2 = "";
                    return;
                }

                var horizont = horizonts.First(x => x.Name == name);
                positions[e.RowIndex].Name2 = horizont.Name;
                positions[e.RowIndex].OutputName2 = horizont.OutputName;
            }
        }

        /// <summary>
        /// Commits the checkbox at once, so CellValueChanged fires on the click and refreshPosition
        /// sees the new ShouldExport value right away.
        /// </summary>
        private void DataGridViewExportSurfaces_CellContentClick(object? sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == ColumnExport.Index)
            {
                dataGridViewExportSurfaces.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void DataGridViewPositions_DataError(object? sender, DataGridViewDataErrorEventArgs e)
        {
        }

        private void DataGridViewExportSurfaces_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
        {
            if (valueUpdating)
                return;

            if (e.ColumnIndex == ColumnExportName.Index)
            {
                valueUpdating = true;
                var cell = dataGridViewExportSurfaces[e.ColumnIndex, e.RowIndex];
                // Kennzahl is cut to 2 characters, e.g. "ABC" becomes "AB".
                if (cell.Value != null && cell.Value.ToString().Length > 2)
                    cell.Value = cell.Value.ToString().Substring(0, 2);
                valueUpdating = false;
            }


            // Any surface edit pushes ShouldExport and ExportName changes into the positions and
            // their combos.
            refreshPosition();
            refreshPositionsState();
        }

        private void initializeSettings()
        {
            // With no horizons the result is preset to Cancel, but setup still continues.
            if (settings.Horizonts.Count == 0)
                DialogResult = System.Windows.Forms.DialogResult.Cancel;

            if (horizonts != null)
            {
                foreach (var hi in horizonts)
                {
                    var en = settings.Horizonts.FirstOrDefault(x => x.Name == hi.Name);
                    if (en == null)
                        continue;

                    en.ExportName = hi.OutputName;
                }
            }

            checkBox00.Checked = settings.Export00;
            checkBox45.Checked = settings.Export45;
            checkBox49.Checked = settings.Export49;
            checkBox57.Checked = settings.Export57;
            checkBox58.Checked = settings.Export58;
            checkBox59.Checked = settings.Export59;
            checkBox99.Checked = settings.Export99;
            textBoxKWXY.Text = settings.KWXY.ToStringInvariant("0.000");
            textBoxKWZ.Text = settings.KWZ.ToStringInvariant("0.000");

            // Rebuilt from all horizons; each combo gets its own list from ToList, and the lower
            // one gets a blank item first.
            horizonts = settings.Horizonts.Select(x => new HorizontItem(x.Name) { OutputName = x.ExportName }).ToList();
            ColumnHorizont1.DataSource = horizonts.ToList();
            ColumnHorizont2.DataSource = new List<HorizontItem>() { new HorizontItem("") }.Concat(horizonts.ToList()).ToList();

            ColumnExport.DataPropertyName = "ShouldExport";
            ColumnName.DataPropertyName = "Name";
            ColumnExportName.DataPropertyName = "ExportName";
            ColumnTextOutput.DataPropertyName = "Text";


            // Cell values are horizon names, matching what refreshPositionDGV writes, while the
            // drop-downs show the output names.
            ColumnHorizont1.ValueMember = "Name";
            ColumnHorizont2.ValueMember = "Name";

            ColumnHorizont1.DisplayMember = "OutputName";
            ColumnHorizont2.DisplayMember = "OutputName";

            dataGridViewExportSurfaces.AutoGenerateColumns = false;
            dataGridViewExportSurfaces.DataSource = settings.Horizonts;



            // A saved position is kept only if its upper horizon exists and its lower one is empty
            // or exists; its output names then overwrite the horizons' ExportName values.
            if (lastPositions != null)
            {
                foreach (var lp in lastPositions)
                {
                    if (settings.Horizonts.FirstOrDefault(x => x.Name == lp.Name1) != null &&
                        (lp.Name2 == "" || settings.Horizonts.FirstOrDefault(x => x.Name == lp.Name2) != null))
                    {
                        var h1 = settings.Horizonts.FirstOrDefault(x => x.Name == lp.Name1);
                        h1.ExportName = lp.OutputName1;

                        if (lp.Name2 != "")
                        {
                            h1 = settings.Horizonts.FirstOrDefault(x => x.Name == lp.Name2);
                            h1.ExportName = lp.OutputName2;
                        }

                        positions.Add(lp);
                    }
                }

                // Drops kept positions whose upper horizon is not marked for export, and narrows
                // the combos to exported horizons.
                refreshPosition();
            }

        }

        /// <summary>
        /// Copies the dialog state into settings; Positions is replaced with the current list
        /// contents.
        /// </summary>
        private void updateSettings()
        {
            settings.Export00 = checkBox00.Checked;
            settings.Value00 = textBoxComment.Text;
            settings.Export45 = checkBox45.Checked;
            settings.Export49 = checkBox49.Checked;
            settings.Export57 = checkBox57.Checked;
            settings.Export58 = checkBox58.Checked;
            settings.Export59 = checkBox59.Checked;
            settings.Export99 = checkBox99.Checked;
            settings.Positions.Clear();
            settings.Positions.AddRange(positions);
        }

        /// <summary>
        /// Example: horizon B is unchecked; position (A,B) becomes (A,"") and position (B,…) is
        /// removed. Every remaining position then takes its output names from the horizons' current
        /// ExportName.
        /// </summary>
        private void refreshPosition()
        {
            horizonts = settings.Horizonts.Where(x => x.ShouldExport).Select(x => new HorizontItem(x.Name) { OutputName = x.ExportName }).ToList();
            ColumnHorizont1.DataSource = horizonts.ToList();
            ColumnHorizont2.DataSource = new List<HorizontItem>() { new HorizontItem("") }.Concat(horizonts.ToList()).ToList();

            foreach (var horizont in settings.Horizonts)
            {
                // Loops over a copy, because positions can be removed inside the loop.
                foreach (var pos in positions.ToList())
                {
                    if (!horizont.ShouldExport)
                    {
                        if (pos.Name1 == horizont.Name)
                            positions.Remove(pos);
                        else if (pos.Name2 == horizont.Name)
                        {
                            pos.Name2 = "";
                            pos.OutputName2 = "";
                        }
                    }


                    if (pos.Name1 == horizont.Name)
                        pos.OutputName1 = horizont.ExportName;
                    else if (pos.Name2 == horizont.Name)
                        pos.OutputName2 = horizont.ExportName;
                }
            }
            refreshPositionDGV();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            updateSettings();
            lastPositions = positions;
            // Built from all horizons, not only exported ones, so the next dialog can restore
            // every output name.
            horizonts = settings.Horizonts.Select(x => new HorizontItem(x.Name) { OutputName = x.ExportName }).ToList();



            DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }


        /// <summary>
        /// A new position takes the first exported horizon as its upper horizon and has no lower
        /// horizon.
        /// </summary>
        private void buttonAddPosition_Click(object sender, EventArgs e)
        {
            if (!settings.Horizonts.Where(x => x.ShouldExport).Any())
            {
                MessageBox.Show("Mindestens einen Horizont anwählen!");
                return;
            }


            var first = settings.Horizonts.First(x => x.ShouldExport);
            positions.Add(new RebPosition()
            {
                Name1 = first.Name,
                Name2 = "",
                OutputName1 = first.ExportName,
                OutputName2 = ""
            });


            try
            {

                refreshPositionDGV();
                refreshPositionsState();
            }
            catch (Exception)
            { }


        }

        /// <summary>
        /// After removal the selection stays at the same index, or moves to the new last row; e.g.
        /// deleting row 2 of 3 selects row 1. An emptied list leaves nothing selected.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            int pos = dataGridViewPositions?.CurrentCell?.RowIndex ?? -1;
            if (pos >= 0)
            {
                positions.RemoveAt(pos);
                refreshPositionDGV();
                if (pos < positions.Count)
                    dataGridViewPositions.CurrentCell = dataGridViewPositions[0, pos];
                else if (pos == positions.Count && pos > 0)
                    dataGridViewPositions.CurrentCell = dataGridViewPositions[0, positions.Count - 1];
                refreshPositionsState();
            }
        }

        /// <summary>
        /// Needs a current row above 0, which refreshPositionsState ensures by enabling Up only
        /// then; row 2 moves to 1 and the selection follows it.
        /// </summary>
        private void buttonPositionUp_Click(object sender, EventArgs e)
        {
            int pos = dataGridViewPositions.CurrentCell.RowIndex;
            var rp = positions[pos];
            positions.RemoveAt(pos);
            positions.Insert(pos - 1, rp);
            refreshPositionDGV();
            dataGridViewPositions.CurrentCell = dataGridViewPositions[0, pos - 1];
            refreshPositionsState();
        }

        /// <summary>
        /// Needs a current row above the last, as Down is enabled only then.
        /// </summary>
        private void buttonPositionDown_Click(object sender, EventArgs e)
        {
            int pos = dataGridViewPositions.CurrentCell.RowIndex;
            var rp = positions[pos];
            positions.RemoveAt(pos);
            positions.Insert(pos + 1, rp);
            refreshPositionDGV();
            dataGridViewPositions.CurrentCell = dataGridViewPositions[0, pos + 1];
            refreshPositionsState();
        }

        /// <summary>
        /// Combo cells get Name values, which must be in the column's current DataSource, or the
        /// silent DataError handler takes them.
        /// </summary>
        private void refreshPositionDGV()
        {
            dataGridViewPositions.Rows.Clear();
            foreach (var p in positions)
                dataGridViewPositions.Rows.Add(p.Text, p.Name1, p.Name2);
        }

        private void checkBox59_CheckedChanged(object sender, EventArgs e)
        {
            // Clearing the current cell first leaves no selected row while the grids are turned on
            // or off.
            dataGridViewPositions.CurrentCell = null;

            var enabled = checkBox59.Checked;
            dataGridViewExportSurfaces.Enabled = enabled;
            dataGridViewPositions.Enabled = enabled;
            buttonAddPosition.Enabled = enabled;
            if (!enabled)
                buttonDelete.Enabled = false;
            refreshPosition();
        }
    }
}
