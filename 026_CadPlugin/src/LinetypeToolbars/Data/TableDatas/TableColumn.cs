namespace CadPlugin.LinetypeToolbars.Data.TableDatas
{
    /// <summary>
    /// Class for handling the information about single column.
    /// </summary>
    class TableColumn
    {
        /// <summary>
        /// Gets the type of the column.
        /// </summary>
        public ColumnType Column { get; private set; }
        /// <summary>
        /// Gets the name of the column.
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// Gets the column identifier.
        /// </summary>
        public string ColumnId { get; private set; }

        /// <summary>
        /// Creates new instance of <see cref="TableColumn"/> class.
        /// </summary>
        /// <param name="columnId">The column identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="name">The column name.</param>
        public TableColumn(string columnId,ColumnType type, string name)
        {
            // ColumnId is the storage key, such as Header or Column0, that ties this column to its
            // record in HeaderColumns.
            ColumnId = columnId;
            Column = type;
            Name = name;
        }

        /// <summary>
        /// Clones TableColumn and returns the new instance as result.
        /// </summary>
        /// <returns></returns>
        public TableColumn Clone()
        {
            // All three members are strings or an enum, so a shallow copy through the constructor
            // gives a fully independent instance.
            TableColumn toReturn = new TableColumn(ColumnId,Column,Name);
            return toReturn;
        }
    }
}
