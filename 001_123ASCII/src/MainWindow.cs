/*
 * Shows the parsed ASCII table read-only in a virtual grid so the user can choose or define a mask
 * for it. ChooseMask opens the window modally and, once it closes, returns the static Controller
 * that the button handlers set. Load asks MaskManager for a mask and closes only when one comes
 * back; Cancel clears the mask and closes. Because Controller is static, the mask from an earlier
 * dialog is passed back into MaskManager as the starting point.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace _123ASCII
{
    public partial class MainWindow : Form
    {
        static MaskController Controller;
        List<string>[] data;

        public static MaskController ChooseMask()
        {
           MainWindow mw = new MainWindow();
           mw.ShowDialog();
            return Controller;
        }

        /// <summary>
        /// Rows are string lists of different lengths; a column past a row's last value shows as
        /// empty. For example, a row with 3 values gets "" in column 5.
        /// </summary>
        private void dataGridView1_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.ColumnIndex == -1) //its a row header
            {
                e.Value = e.RowIndex;
            }
            else
            {
                List<string> d = data[e.RowIndex];
                if (d.Count <= e.ColumnIndex) e.Value = "";
                else
                    e.Value = d[e.ColumnIndex];
            }
        }

        Padding padding = new Padding(1, 2, 2, 2);

        public MainWindow()
        {
            InitializeComponent();
            // Creates one column for each index up to MaxNumberOfColumns, so the widest row fits.
            for (int i = 0; i < Program.ASCIIController.MaxNumberOfColumns; i++)
            {
                dataGridView1.Columns.Add("Column" + i, "Column " + i);
            }

            foreach (DataGridViewColumn c in dataGridView1.Columns)
            {
                c.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            }

            // The table is copied to an array once, and CellValueNeeded reads rows from it by
            // index, so RowCount must equal data.Length.
            data = Program.ASCIIController.GetTable().ToArray();

            dataGridView1.VirtualMode = true;
            dataGridView1.RowCount = data.Length;
            dataGridView1.RowHeadersWidth = 50;
            dataGridView1.ColumnCount = Program.ASCIIController.MaxNumberOfColumns;
            dataGridView1.CellValueNeeded += dataGridView1_CellValueNeeded;

            SetGermanText();
        }

        private void SetGermanText()
        {
            this.SuspendLayout();
            this.Text = "123ASCII Datei Einlesen - Schritt 2";
            this.buttonLoad.Text = "Laden";
            this.buttonCancel.Text = "Abbruch";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void buttonMaskDef_Click(object sender, EventArgs e)
        {
            string dropOut = "";
            dropOut = dropOut ?? "";
            Controller = MaskManager.ShowMaskManager(Program.Layers, Program.ASCIIController, Controller);
            if (Controller != null) dropOut = "Ja"; else dropOut = "Nein";
        }

        private void buttonLoad_Click(object sender, EventArgs e)
        {
            Controller = MaskManager.ShowMaskManager(Program.Layers, Program.ASCIIController, Controller);
            // A null result keeps the dialog open with an error message, so the user can try again
            // or cancel.
            if (Controller == null)
            {
                string mes = "Maske nicht gewählt!";
                MessageBox.Show(mes, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Clearing Controller makes ChooseMask return null.
            Controller = null;
            Close();
        }

        private void dataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only the row header cells of data rows are drawn here. The background is painted,
            // then the row index is written left-aligned and vertically centred, and setting
            // Handled stops the grid's default header painting.
            if (e.ColumnIndex == -1 && e.RowIndex > -1)
            {
                e.PaintBackground(e.CellBounds, true);
                using (System.Drawing.SolidBrush b = new System.Drawing.SolidBrush(System.Drawing.Color.Black))
                {
                    var stringFormat = new System.Drawing.StringFormat();
                    stringFormat.Alignment = System.Drawing.StringAlignment.Near;
                    stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;

                    e.Graphics.DrawString(e.RowIndex.ToString(),
                        e.CellStyle.Font,
                            b, e.CellBounds, stringFormat);
                }
                e.Handled = true;
            }
        }
    }
}
