namespace CadPlugin.HatchToolbars.Data.TableDatas 
{
    /// <summary>
    /// Klasa reprezentuje definicję kolumny toolbaru.
    /// </summary>
    class TableColumn
    {
        /// <summary>
        /// Pobiera rodzaj kolumny dla kolumn w toolbarze.
        /// </summary>
        public ColumnType Column { get; private set; }
        /// <summary>
        /// Pobiera nazwę kolumny dla kolumn w toolbarze.
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// Pobiera identyfikator kolumny dla kolumn w toolbarze.
        /// </summary>
        public string ColumnId { get; private set; }
        
        /// <summary>
        /// Konstruktor klasy TableColumn.
        /// </summary>
        /// <param name="columnId">Identyfikator kolumny.</param>
        /// <param name="type">Rodzaj kolumny.</param>
        /// <param name="name">Nazwa kolumny.</param>
        public TableColumn(string columnId, ColumnType type, string name)
        {
            // ColumnId is the NOD key of the form "Column<n>". Name is the text shown to the user.
            ColumnId = columnId;
            Column = type;
            Name = name;
        }

        /// <summary>
        /// Klonuje obecny obiekt.
        /// </summary>
        /// <returns>Sklonowany obiekt.</returns>
        public TableColumn Clone()
        {
            // All three fields are immutable strings or enum values, so this copy is fully
            // independent of the source.
            var output = new TableColumn(this.ColumnId, this.Column, this.Name);
            return output;
        }
    }
}
