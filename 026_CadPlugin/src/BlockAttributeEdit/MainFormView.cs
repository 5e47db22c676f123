/*
 * Windows Forms dialog over a Manager. The constructor runs block selection at once, and each
 * selection or replace rebuilds the grid from manager.Blocks through a new AttributeMapping. Cell
 * edits go straight into the in-memory blocks through SetValue; only OK calls Save to write them
 * to the drawing, and Cancel closes without saving. Grid row index equals the index in
 * manager.Blocks, and column index minus one equals the index in mapping.Tags; FillTable sets this
 * up and the change handler relies on it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CadPlugin.BlockAttributeEdit.Data;
using CadPlugin.BlockAttributeEdit.Mapping;
using CadPlugin.ReplaceUI;

namespace CadPlugin.BlockAttributeEdit.View.MainForm
{
    /// <summary>
    /// Table of the selected blocks (rows) and their attributes (columns): cells are edited in place or
    /// by search and replace; OK writes the changes into the drawing.
    /// </summary>
    public class MainFormView : Form
    {
        private readonly Manager manager;
        private AttributeMapping mapping;
        private DataGridView dataGridViewAttributes = new DataGridView();
        private Button buttonSelectBlocks = new Button();
        private Button buttonReplace = new Button();
        private Button buttonOk = new Button();
        private Button buttonCancel = new Button();

        public MainFormView(Manager manager)
        {
            this.manager = manager;
            InitializeComponent();
            buttonSelectBlocks_Click(null, null);
        }

        private void FillTable()
        {
            // Rebuilt on every fill, since a new selection can bring different tags.
            mapping = new AttributeMapping(manager.Blocks);
            dataGridViewAttributes.Columns.Clear();
            dataGridViewAttributes.Columns.Add(AttributeMapping.BlockColumn, AttributeMapping.BlockColumn);
            dataGridViewAttributes.Columns[0].ReadOnly = true;
            foreach (var tag in mapping.Tags)
                dataGridViewAttributes.Columns.Add(tag, tag);
            foreach (var block in manager.Blocks)
            {
                // Rows.Add returns the new row's index. Cells for tags the block lacks are made
                // read-only, because SetValue ignores tags the block does not have.
                var row = dataGridViewAttributes.Rows[dataGridViewAttributes.Rows.Add(mapping.GetRow(block))];
                foreach (var tag in mapping.Tags.Where(t => !block.Values.ContainsKey(t)))
                    row.Cells[tag].ReadOnly = true;
            }
        }

        private void dataGridViewAttributes_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Skips the header row (-1) and the block-name column 0; an empty cell is stored as
            // "".
            if (e.RowIndex < 0 || e.ColumnIndex < 1) return;
            var value = dataGridViewAttributes[e.ColumnIndex, e.RowIndex].Value as string ?? "";
            manager.Blocks[e.RowIndex].SetValue(mapping.Tags[e.ColumnIndex - 1], value);
        }

        private void buttonSelectBlocks_Click(object sender, EventArgs e)
        {
            manager.SelectBlocks();
            FillTable();
        }

        private void buttonReplace_Click(object sender, EventArgs e)
        {
            using var view = new ReplaceView(mapping.Tags);
            if (view.ShowDialog(this) != DialogResult.OK) return;
            manager.Replace(view.Tag, view.Find, view.ReplaceWith);
            // Refills the grid so the replaced values show.
            FillTable();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            manager.Save();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            dataGridViewAttributes.Name = "dataGridViewAttributes";
            dataGridViewAttributes.AllowUserToAddRows = false;
            dataGridViewAttributes.AllowUserToDeleteRows = false;
            dataGridViewAttributes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridViewAttributes.Location = new Point(12, 41);
            dataGridViewAttributes.Size = new Size(560, 280);
            dataGridViewAttributes.CellValueChanged += dataGridViewAttributes_CellValueChanged;
            buttonSelectBlocks.Name = "buttonSelectBlocks";
            buttonSelectBlocks.Text = "Wähle Blöcke";
            buttonSelectBlocks.Location = new Point(12, 12);
            buttonSelectBlocks.Size = new Size(100, 23);
            buttonSelectBlocks.Click += buttonSelectBlocks_Click;
            buttonReplace.Name = "buttonReplace";
            buttonReplace.Text = "Ersetzen";
            buttonReplace.Location = new Point(118, 12);
            buttonReplace.Size = new Size(100, 23);
            buttonReplace.Click += buttonReplace_Click;
            buttonOk.Name = "buttonOk";
            buttonOk.Text = "OK";
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.Location = new Point(416, 330);
            buttonOk.Click += buttonOk_Click;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Text = "Abbruch";
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(497, 330);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            ClientSize = new Size(584, 365);
            Controls.AddRange(new Control[] { buttonSelectBlocks, buttonReplace, dataGridViewAttributes, buttonOk, buttonCancel });
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Attribute bearbeiten";
        }
    }
}
