/*
 * Export settings dialog. Its column grid order is the export order: MoveRow reorders rows, and
 * ApplySettings sends names and ticks as parallel arrays, together with the separator and
 * decimals. Cell edits, row moves and the preview button push all settings to the controller and
 * then redraw a sample row from it. Separator and decimal changes alone do not refresh the
 * preview, so Save applies the settings once more before writing.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BlockExportLib;

namespace BlockExportView
{
    /// <summary>
    /// Columns (ticked ones are exported, top to bottom), separator, decimals, a preview of the first
    /// row and the save button, which hands the settings to the controller and saves the text file.
    /// </summary>
    public class ExportView : Form
    {
        private readonly Controller controller;
        private readonly int rowCount;
        private DataGridView dataGridViewColumns = new DataGridView();
        private DataGridViewTextBoxColumn ColumnName = new DataGridViewTextBoxColumn();
        private DataGridViewCheckBoxColumn ColumnExport = new DataGridViewCheckBoxColumn();
        private Button buttonMoveUp = new Button();
        private Button buttonMoveDown = new Button();
        private TextBox textBoxSeparator = new TextBox();
        private NumericUpDown numericUpDownDecimals = new NumericUpDown();
        private Button buttonPreview = new Button();
        private TextBox textBoxPreview = new TextBox();
        private Button buttonSave = new Button();
        private Button buttonCancel = new Button();

        public ExportView(Controller controller, int rowCount)
        {
            this.controller = controller;
            this.rowCount = rowCount;
            InitializeComponent();
            foreach (var name in controller.GetColumnNames())
                dataGridViewColumns.Rows.Add(name, true);
            // Subscribed after the rows are filled, so the initial Rows.Add calls do not each
            // rebuild the preview.
            dataGridViewColumns.CellValueChanged += (_, _) => UpdatePreview();
            textBoxSeparator.Text = controller.GetSeparator().GetSeparator();
            UpdatePreview();
        }

        private void ApplySettings()
        {
            var rows = dataGridViewColumns.Rows.Cast<DataGridViewRow>().ToList();
            // The checkbox cells hold bool, since every row was added with true.
            controller.SetColumnsAndExportValues(rows.Select(r => (string)r.Cells[0].Value).ToArray(), rows.Select(r => (bool)r.Cells[1].Value).ToArray());
            controller.SetSeparator(textBoxSeparator.Text);
            controller.SetNumberOfDecimalPlaces((int)numericUpDownDecimals.Value);
        }

        private void UpdatePreview()
        {
            ApplySettings();
            // With no rows to export, or no display data, the preview is left empty.
            if (rowCount == 0 || controller.GetOneRowDisplayData().Length == 0)
            {
                textBoxPreview.Text = "";
                return;
            }
            // Shows one "key: value" line per field, then a blank line, then the export line.
            textBoxPreview.Text = string.Join("\r\n", controller.GetOneRowDisplayData().Select(x => x.Key + ": " + x.Value))
                + "\r\n\r\n" + controller.GetOneRowExportPreview();
        }

        private void MoveRow(int step)
        {
            // With no current cell, the index is -1 and nothing moves.
            var index = dataGridViewColumns.CurrentCell?.RowIndex ?? -1;
            // Keeps the target inside the grid: row 0 moving up gives -1 and returns.
            if (index < 0 || index + step < 0 || index + step >= dataGridViewColumns.Rows.Count) return;
            var row = dataGridViewColumns.Rows[index];
            dataGridViewColumns.Rows.RemoveAt(index);
            dataGridViewColumns.Rows.Insert(index + step, row);
            // Selection follows the moved row, so repeated clicks keep moving the same row.
            dataGridViewColumns.CurrentCell = dataGridViewColumns[0, index + step];
            UpdatePreview();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // Needed because separator and decimal edits do not trigger ApplySettings by
            // themselves.
            ApplySettings();
            controller.SaveFile();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            ColumnName.Name = ColumnName.HeaderText = "Spalte";
            ColumnName.ReadOnly = true;
            ColumnName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ColumnExport.Name = ColumnExport.HeaderText = "Export";
            ColumnExport.Width = 60;
            dataGridViewColumns.Name = "dataGridViewColumns";
            dataGridViewColumns.AllowUserToAddRows = false;
            dataGridViewColumns.AllowUserToDeleteRows = false;
            dataGridViewColumns.RowHeadersVisible = false;
            dataGridViewColumns.Columns.AddRange(ColumnName, ColumnExport);
            dataGridViewColumns.Location = new Point(12, 12);
            dataGridViewColumns.Size = new Size(260, 250);
            buttonMoveUp.Name = "buttonMoveUp";
            buttonMoveUp.Text = "▲";
            buttonMoveUp.Location = new Point(280, 12);
            buttonMoveUp.Size = new Size(30, 24);
            buttonMoveUp.Click += (_, _) => MoveRow(-1);
            buttonMoveDown.Name = "buttonMoveDown";
            buttonMoveDown.Text = "▼";
            buttonMoveDown.Location = new Point(280, 42);
            buttonMoveDown.Size = new Size(30, 24);
            buttonMoveDown.Click += (_, _) => MoveRow(1);
            var labelSeparator = new Label { Text = "Trennzeichen", Location = new Point(320, 15), AutoSize = true };
            textBoxSeparator.Name = "textBoxSeparator";
            textBoxSeparator.Location = new Point(420, 12);
            textBoxSeparator.Size = new Size(40, 20);
            var labelDecimals = new Label { Text = "Dezimalstellen", Location = new Point(320, 45), AutoSize = true };
            numericUpDownDecimals.Name = "numericUpDownDecimals";
            numericUpDownDecimals.Location = new Point(420, 42);
            numericUpDownDecimals.Size = new Size(40, 20);
            numericUpDownDecimals.Maximum = 10;
            numericUpDownDecimals.Value = 2;
            buttonPreview.Name = "buttonPreview";
            buttonPreview.Text = "Vorschau";
            buttonPreview.Location = new Point(320, 72);
            buttonPreview.Size = new Size(140, 23);
            buttonPreview.Click += (_, _) => UpdatePreview();
            textBoxPreview.Name = "textBoxPreview";
            textBoxPreview.Multiline = true;
            textBoxPreview.ReadOnly = true;
            textBoxPreview.ScrollBars = ScrollBars.Both;
            textBoxPreview.Location = new Point(320, 101);
            textBoxPreview.Size = new Size(300, 161);
            buttonSave.Name = "buttonSave";
            buttonSave.Text = "Speichern";
            buttonSave.Location = new Point(464, 270);
            buttonSave.Click += buttonSave_Click;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Text = "Abbruch";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(545, 270);
            AcceptButton = buttonSave;
            CancelButton = buttonCancel;
            ClientSize = new Size(632, 305);
            Controls.AddRange(new Control[] { dataGridViewColumns, buttonMoveUp, buttonMoveDown, labelSeparator, textBoxSeparator, labelDecimals, numericUpDownDecimals, buttonPreview, textBoxPreview, buttonSave, buttonCancel });
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Block Export";
        }
    }
}
