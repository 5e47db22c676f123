/*
 * Lets the user pick, for each data column, a character index at which a decimal point is
 * inserted, and returns those indexes. InsertDecimalPoints stores the controller and any earlier
 * choices in static fields before building the form, because the constructor reads them. The left
 * grid has one row per column. The right grid spreads each value of the first valid row over
 * one-character cells so positions can be counted. On OK the grid is validated and copied into the
 * static result, which is returned, or null if OK was not used.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Windows.Forms;


namespace _123ASCII
{
    public partial class DecimalPointInsertion : Form
    {

        static _123ASCIIController _myController;

        List<List<string>> _table;
        List<bool> _comments;

        static int[] _ReturnValue;
        static int[] _InputValue;

        /// <summary>
        /// Reset on each call, and set only by a successful OK, so cancelling never returns the
        /// values of an earlier run.
        /// </summary>
        static bool returnData = false;

        public static int[] InsertDecimalPoints(_123ASCIIController controller, int[] decimalPlaces)
        {
            _myController = controller;
            _InputValue = decimalPlaces;
            returnData = false;
            new DecimalPointInsertion().ShowDialog();

            if (!returnData) return null;
            else return _ReturnValue;
        }

        public DecimalPointInsertion()
        {
            InitializeComponent();

            _table = _myController.GetTable();
            _comments = _myController.GetCommentMask();

            _ReturnValue = new int[_myController.MaxNumberOfColumns];

            //Setup data grid with values
            for (int i = 0; i < _myController.MaxNumberOfColumns; i++)
            {
                int index = 0;
                // Missing or non-positive input shows as an unchecked box with empty text; input
                // {3, -1} gives column 1 checked with "3" and column 2 unchecked.
                if (_InputValue != null && _InputValue.Length > i)
                    index = _InputValue[i];
                bool val = index > 0;
                string str = (val ? index.ToString() : "");
                dataGridViewWorkingDataGrid.Rows.Add(i + 1, val, str);

                //WindowsForm is using index from 0-n-1. Therefor add 1 to row header
                dataGridViewWorkingDataGrid.Rows[i].HeaderCell.Value = (i + 1).ToString();
            }

            //================ Index-Table

            //Find a valid table to determine max number of elements per column



            List<string> maxList = _myController.FindFirstValidRow();
            // Width is the longest value in the first valid row; one cell column is made per
            // character, headed 0, 1, 2 and so on.
            int width = 0;
            foreach (string str in maxList)
                if (str.Length > width) width = str.Length;

            //Create columns that are 1 chr wide each
            //The for is zero based because it loops down to the column we needd, not as index reference
            for (int i = 0; i < width; i++)
            {
                DataGridViewColumn col = new DataGridViewTextBoxColumn();
                col.Width = 25;
                // The header equals the string index passed to Insert, so the point goes before
                // the character under it: index 2 on 12345 gives 12.345.
                col.HeaderText = i.ToString();                      //The column number
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
                this.dataGridViewIndexes.Columns.Add(col);

            }

            //Add row data to rows, starting from row 1 but counting +1 for the row header number
            int rowNr = 1;
            // Each value becomes one row, labelled with its 1-based column number to match the
            // left grid.
            foreach (string str in maxList)
            {
                List<string> s = new List<string>();

                for (int j = 0; j < str.Length; j++)
                {
                    s.Add(str.Substring(j, 1));
                }

                //=======================
                dataGridViewIndexes.Rows.Add(s.ToArray());
                dataGridViewIndexes.Rows[rowNr - 1].HeaderCell.Value = rowNr.ToString();
                rowNr++;

            }

            dataGridViewIndexes.RowHeadersWidth = 50;

            SetGermanText();
            return;
        }


        void SetGermanText()
        {
            this.SuspendLayout();
            this.Text = "Definition Dezimalpunkt";
            dataGridViewWorkingDataGrid.Columns[0].HeaderText = "Spalte";
            dataGridViewWorkingDataGrid.Columns[1].HeaderText = "Punkt";
            dataGridViewWorkingDataGrid.Columns[2].HeaderText = "Index";
            this.buttonCancel.Text = "Abbruch";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < _myController.MaxNumberOfColumns; i++)
            {
                try
                {
                    // Only checked rows must hold an integer; missing, empty or non-numeric text
                    // throws, and the first bad row is reported while the dialog stays open.
                    if ((bool)dataGridViewWorkingDataGrid.Rows[i].Cells[1].Value)
                        int.Parse((string)dataGridViewWorkingDataGrid.Rows[i].Cells[2].Value);
                }
                catch (Exception)
                {
                    MessageBox.Show("Row number " + (i + 1) + " has invalid value");
                    return;
                }
            }



            //all is ok
            for (int i = 0; i < _myController.MaxNumberOfColumns; i++)
            {
                DataGridViewRow row = dataGridViewWorkingDataGrid.Rows[i];
                if (!(bool)row.Cells[1].Value)
                {
                    // -1 marks no point, and the controller's insertion skips any index of 0 or
                    // below.
                    _ReturnValue[i] = -1;
                }
                else _ReturnValue[i] = int.Parse((string)row.Cells[2].Value);
            }
            returnData = true;
            this.Close();
        }

        private void DecimalPointInsertion_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // returnData stays false, so the caller gets null.
            this.Close();
        }

        private void dataGridViewWorkingDataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            //return for header cells
            if (e.RowIndex == -1 || e.ColumnIndex == -1) return;

            // Unchecking a point clears its index text.
            if(!(bool)dataGridViewWorkingDataGrid.Rows[e.RowIndex].Cells[1].Value)
                dataGridViewWorkingDataGrid.Rows[e.RowIndex].Cells[2].Value = "";
        }

        private void dataGridViewWorkingDataGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A checkbox edit is otherwise committed only when the cell loses focus; committing
            // here raises CellValueChanged at once, so the index text is cleared on the click.
            if(e.ColumnIndex == 1)
                dataGridViewWorkingDataGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
    }
}
