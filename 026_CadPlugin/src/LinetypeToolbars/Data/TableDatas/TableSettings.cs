using System.Collections.Generic;
using System.Linq;

namespace CadPlugin.LinetypeToolbars.Data.TableDatas
{
    /// <summary>
    /// Class for handling table settings.
    /// </summary>
    class TableSettings
    {
        /// <summary>
        /// Gets the table header settings <see cref="TableColumn"/> class.
        /// </summary>
        public TableColumn Header { get; private set; }
        /// <summary>
        /// Gets list of columns <see cref="TableColumn"/> class.
        /// </summary>
        public IList<TableColumn> Columns { get; private set; }
        /// <summary>
        /// Gets the total number of columns.
        /// </summary>
        public int TotalColumnsCount => Columns.Count + 1;
        /// <summary>
        /// Gets the number of columns which are not Header type.
        /// </summary>
        public int ValueColumnsCount => Columns.Count;

        /// <summary>
        /// Gets or sets whether the sum row should be shown.
        /// </summary>
        public bool ShowSumRow { get; set; }
        /// <summary>
        /// Creates new instance of <see cref="TableSettings"/> class.
        /// </summary>
        public TableSettings()
        {
            // The sum row is enabled by default. Creating a table with this default also creates
            // its SumRow storage.
            ShowSumRow = true;
            // The Header column is always present and uses the fixed key Header. Because of that,
            // TotalColumnsCount adds 1 to the data columns.
            Header = new TableColumn(ToolbarNodManager.HeaderColumn, ColumnType.Header, "Name");
            Columns = new List<TableColumn>();
        }

        /// <summary>
        /// Gets all columns table includes the Header column as first item in the list.
        /// </summary>
        /// <returns></returns>
        public IList<TableColumn> GetAllColumns()
        {
            // Header always comes first, followed by the data columns in list order. For two data
            // columns this gives three entries.
            return new[] { Header }.Concat(Columns).ToList();
        }

        /// <summary>
        /// Clones the current instance of <see cref="TableSettings"/> class.
        /// </summary>
        /// <returns></returns>
        public TableSettings Clone()
        {
            TableSettings toReturn = new TableSettings();
            toReturn.ShowSumRow = this.ShowSumRow;
            // The Header that the constructor creates is replaced, so a clone keeps the source
            // header rather than the default one.
            toReturn.Header = this.Header.Clone();
            foreach (TableColumn column in this.Columns)
                toReturn.Columns.Add(column.Clone());
            return toReturn;
        }
    }
}
