using System.Collections.Generic;
using System.Linq;

namespace CadPlugin.HatchToolbars.Data.TableDatas
{
    /// <summary>
    /// Klasa definiuje atrybuty toolbaru.
    /// </summary>
    class TableSettings
    {
        /// <summary>
        /// Pobiera lub ustawia tytuł toolbaru.
        /// </summary>
        public TableColumn Header { get; private set; }
        /// <summary>
        /// Pobiera lub ustawia kolumny toolbaru.
        /// </summary>
        public IList<TableColumn> Columns { get; private set; }

        /// <summary>
        /// Pobiera liczbę wszystkich kolumn.
        /// </summary>
        public int TotalColumnsCount { get { return Columns.Count + 1; } }
        /// <summary>
        /// Pobiera liczbę kolumn z danymi dostępnymi w tabeli.
        /// </summary>
        public int ValueColumnsCount { get { return Columns.Count; } }

        /// <summary>
        /// Pobiera wartość informującą o tym czy toolbar ma składać się także z wiersza sumarycznego.
        /// </summary>
        public bool ShowSumRow { get; set; }
        
        /// <summary>
        /// Konstruktor klasy TableSettings.
        /// </summary>
        public TableSettings()
        {
            // New tables show the sum row by default.
            this.ShowSumRow = true;
            // The header is a fixed column with id "Header" and is kept apart from Columns.
            // TotalColumnsCount adds 1 for it.
            this.Header = new TableColumn(ToolbarNodManager.HeaderColumn, ColumnType.Header, "Name");
            this.Columns = new List<TableColumn>();
        }
        
        /// <summary>
        /// Wyciąga listę wszystkich kolumn (również tytuł tabeli).
        /// </summary>
        /// <returns>Lista wszystkich kolumn w tabeli.</returns>
        public IList<TableColumn> GetAllColumns()
        {
            // The header always comes first, followed by the value columns in their order.
            return (new TableColumn[] {this.Header}).Concat(this.Columns).ToList();
        }

        /// <summary>
        /// Klonuje dany obiekt.
        /// </summary>
        /// <returns>Sklonowany obiekt.</returns>
        public TableSettings Clone()
        {
            // ShowSumRow is copied from this instance.
            var output = new TableSettings();
            output.ShowSumRow = this.ShowSumRow;
            output.Header = this.Header.Clone();

            foreach (var col in this.Columns)
                output.Columns.Add(col.Clone());

            return output;
        }
    }
}
