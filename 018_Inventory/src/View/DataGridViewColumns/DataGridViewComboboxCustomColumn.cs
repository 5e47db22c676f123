/*
 * Provides a grid column of custom combo cells and supplies their list data. GetDataSource starts
 * from the table set with SetDataSource and lets DataSourceNeeded handlers swap it for a given
 * row. GetExplanationForSelection looks a key up in the stored table.
 */
using System.Data;
using System.Drawing.Drawing2D;

namespace Inventory.View.DataGridViewColumns
{
    public class DataSourceNeededEventArgs
    {
        public int RowIndex { get; set; }
        public DataTable? DataSource { get; set; }

        public DataSourceNeededEventArgs(int row, DataTable? dataSource)
        {
            RowIndex = row;
            DataSource = dataSource;
        }
    }

    public class DataGridViewComboBoxCustomColumn : DataGridViewColumn
    {
        /// <summary>
        /// Handlers may replace args.DataSource, and whatever the table holds after all handlers
        /// have run is what the cell uses.
        /// </summary>
        public event Action<DataSourceNeededEventArgs>? DataSourceNeeded;

        public DataGridViewComboBoxCustomColumn() : base(new DataGridViewComboBoxCustomCell())
        {

        }


        private DataTable _DataSource;


        /// <summary>
        /// The table is set only through SetDataSource.
        /// </summary>
        DataTable? DataSource { get; set; } = null;

        public void SetDataSource(DataTable table) => DataSource = table;



        /// <summary>
        /// A row index of -1 means no specific row.
        /// </summary>
        public DataTable? GetDataSource(int rowIndex = -1)
        {
            var args = new DataSourceNeededEventArgs(rowIndex, DataSource);
            DataSourceNeeded?.Invoke(args);

            return args.DataSource;
        }

        internal void InvokeDataSourceNeeded(DataSourceNeededEventArgs args)
        {
            DataSourceNeeded?.Invoke(args);
        }


        /// <summary>
        /// Returns the column 1 text of the first row whose column 0 equals the selection. For
        /// example, rows ("A","Alpha") and ("B",null) give "Alpha" for "A" and "" for "B". Only the
        /// stored table is searched, not tables supplied by handlers.
        /// </summary>
        public string GetExplanationForSelection(string selection)
        {
            if (string.IsNullOrEmpty(selection))
                return "";

            if (DataSource != null)
            {
                foreach (DataRow row in DataSource.Rows)
                {
                    if ((string)row[0] == selection)
                    {
                        if (row[1] is string exp)
                            return exp;
                        break;
                    }
                }

            }
            return "";
        }
    }
}
