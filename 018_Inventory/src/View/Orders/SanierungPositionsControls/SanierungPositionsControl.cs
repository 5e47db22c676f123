/*
 * Provides a group picker and a checkbox grid of segment positions, and reports user choices
 * through events. SetGroupNames fills and enables the combo box and grid. SetPositions rebuilds
 * one row per SegmentData, each checked and tagged with its segment, and SetSelectedPositions then
 * ticks rows by position id. A checkbox change raises PositionSelectionStateChanged and recounts
 * the label. A combo change raises GroupChanged unless SetSelectedGroup is setting it from code.
 * Unchecked rows are painted light grey.
 */
using Inventory.Positions;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Inventory.View.Orders.SanierungPositionsControls
{
    public partial class SanierungPositionsControl : UserControl, ISanierungPositionsControl
    {
        public const string GroupNameAllPositions = "[All positions]";

        public event Action LoadFile;
        public event Action<string> GroupChanged;

        public event Action<PositionSelectionEventArgs> PositionSelectionStateChanged;

        /// <summary>
        /// Holds the group box caption from the designer, so SetFileName and ClearFileName can
        /// rebuild the title from it.
        /// </summary>
        private string groupBoxDefaultText = null;

        /// <summary>
        /// False only while SetSelectedGroup runs, which keeps a selection made from code from
        /// raising GroupChanged.
        /// </summary>
        private bool userChangedGroup = true;

        public SanierungPositionsControl()
        {
            InitializeComponent();

            // Both inputs stay disabled until SetGroupNames receives at least one group.
            this.dataGridViewPositions.Enabled = false;
            this.comboBoxGroups.Enabled = false;

            if (this.groupBoxDefaultText == null)
                this.groupBoxDefaultText = this.groupBoxFile.Text;

            this.comboBoxGroups.SelectedIndexChanged += (_, e) =>
            {
                if (userChangedGroup)
                {
                    // No selection (index -1) is reported as null; otherwise the selected group
                    // name is reported.
                    this.GroupChanged?.Invoke(comboBoxGroups.SelectedIndex <= -1 
                        ? null
                        : (string) comboBoxGroups.SelectedItem);
                }
            };

            this.dataGridViewPositions.CellValueChanged += DataGridViewPositions_CellValueChanged;

            this.dataGridViewPositions.RowPrePaint += DataGridViewPositions_RowPrePaint;

            this.dataGridViewPositions.CellContentClick += (_, e) =>
            {
                // w/o this line single click does not send the CellValueChanged until double click
                if (dataGridViewPositions.IsCurrentCellInEditMode)
                    dataGridViewPositions.EndEdit();
            };
        }

        private void DataGridViewPositions_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            if (e.RowIndex == -1)
                return;

            // Checked rows get normal text colour and unchecked ones light grey; the Used column
            // must hold a bool.
            if ((bool)this.dataGridViewPositions[0, e.RowIndex].Value)
                this.dataGridViewPositions.Rows[e.RowIndex].DefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            else
                this.dataGridViewPositions.Rows[e.RowIndex].DefaultCellStyle.ForeColor = System.Drawing.Color.LightGray;
        }

        private void DataGridViewPositions_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores the header row and edits outside the Used column.
            if (e.RowIndex == -1 || e.ColumnIndex != this.ColumnIsUsed.Index)
                return;

            // Segment is the row's Tag, or null if the row carries none, and IsSelected is the new
            // checkbox value. Listeners are told before the label is recounted.
            var position = new PositionSelectionEventArgs
            {
                Segment = this.dataGridViewPositions.Rows[e.RowIndex].Tag as SegmentData,
                IsSelected = (bool)this.dataGridViewPositions[e.ColumnIndex, e.RowIndex].Value
            };

            this.PositionSelectionStateChanged?.Invoke(position);

            UpdateSelectedPositionsCount();
        }

        public void SetFileName(string fullFilePath)
        {
            // For a path ending in job.xml, the tooltip shows its folder plus a backslash, and the
            // title becomes the designer caption followed by "(file: ../job.xml)".
            var directory = System.IO.Path.GetDirectoryName(fullFilePath);
            var fileName = System.IO.Path.GetFileName(fullFilePath);

            this.toolTip.SetToolTip(this.groupBoxFile, directory + @"\");
            this.groupBoxFile.Text = $"{this.groupBoxDefaultText} (file: ../{fileName})";
        }

        public void ClearFileName()
        {
            this.groupBoxFile.Text = this.groupBoxDefaultText;
        }

        public void SetGroupNames(IEnumerable<string> groups)
        {
            // groups is enumerated three times, once by ToList and once by each Any call. An empty
            // list disables the combo box and the grid.
            this.comboBoxGroups.DataSource = groups.ToList();
            this.comboBoxGroups.Enabled = groups.Any();
            this.dataGridViewPositions.Enabled = groups.Any();
        }

        public void SetSelectedGroup(string name)
        {
            // Suppresses GroupChanged for the whole method. Clearing the selection before
            // assigning name means a name missing from the list ends with nothing selected instead
            // of the previous group.
            this.userChangedGroup = false;
            if (String.IsNullOrEmpty(name))
                this.comboBoxGroups.SelectedIndex = -1;
            this.comboBoxGroups.SelectedItem = null;
            this.comboBoxGroups.SelectedItem = name;
            this.userChangedGroup = true;
        }

        public void DisableGroups()
        {

        }

        public void SetPositions(IEnumerable<SegmentData> data)
        {
            // Rows are rebuilt from scratch, and null data leaves an empty grid. Mono raises
            // CellValueChanged while a row is added (before its Tag is set); filling is no user pick.
            this.dataGridViewPositions.CellValueChanged -= DataGridViewPositions_CellValueChanged;
            this.dataGridViewPositions.Rows.Clear();

            if (data != null)
            {
                foreach (SegmentData segment in data)
                {
                    // Every new row starts checked, and the quantity is formatted with
                    // ToStringInvariant(2).
                    var rowIndex = this.dataGridViewPositions.Rows.Add(
                        true,
                        segment.GetPositionId(),
                        segment.Title,
                        segment.UnitOfMeasurement,
                        segment.Quantity.ToStringInvariant(2)
                        );

                    // This Tag is what DataGridViewPositions_CellValueChanged later hands to
                    // listeners as Segment.
                    this.dataGridViewPositions.Rows[rowIndex].Tag = segment;
                }
            }
            this.dataGridViewPositions.CellValueChanged += DataGridViewPositions_CellValueChanged;
        }

        public void SetSelectedPositions(IEnumerable<string> positions)
        {
            // Ids are matched by exact string against the Position column; for example, the ids
            // {"01.02"} check that row and uncheck every other.
            var positionsId = new HashSet<string>(positions);

            foreach (DataGridViewRow row in this.dataGridViewPositions.Rows)
            {
                var positionId = row.Cells[this.ColumnPositionId.Index].Value as string;
                row.Cells[this.ColumnIsUsed.Index].Value = positionsId.Contains(positionId);
            }

            // The label shows how many ids were passed in, not how many rows matched.
            UpdateSelectedPositionsCount(positions.Count());
        }

        /// <summary>
        /// A given count is shown as is; otherwise checked rows are counted, so 2 of 5 checked
        /// gives "Selected positions: 2".
        /// </summary>
        private void UpdateSelectedPositionsCount(int? count = null)
        {
            int value = 0;
            if (count.HasValue)
                value = count.Value;
            else
            {
                int index = this.ColumnIsUsed.Index;
                foreach (DataGridViewRow row in this.dataGridViewPositions.Rows)
                {
                    if ((bool)row.Cells[index].Value)
                        value++;
                }
            }

            this.labelSelectedPositions.Text = $"Selected positions: {value}";
        }

        private void buttonLoadXmlFile_Click(object sender, EventArgs e)
        {
            
        }
    }
}
