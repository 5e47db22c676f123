namespace CadPlugin.HatchToolbars.Data
{
    /// <summary>
    /// Klasa generuje i zwraca nazwę ID kolumny dla toolbaru.
    /// </summary>
    class ColumnIdGenerator
    {
        /// <summary>
        /// Ostatnia użyta wartość ID kolumny.
        /// </summary>
        private int current = -1;

        /// <summary>
        /// Konstruktor klasy ColumnIdGenerator.
        /// </summary>
        public ColumnIdGenerator()
        {
            // The counter starts at 0, so the first name handed out is "Column0".
            current = 0;
        }
        /// <summary>
        /// Metoda zwraca ID dla kolejnej kolumny. 
        /// Jest to <see cref="ToolbarNodManager.HeaderColumnPrefix"/> + (kolejny) numer.
        /// </summary>
        /// <returns></returns>
        public string GetNextName()
        {
            // Post-increment hands out the current number and then advances it, so one instance
            // gives "Column0", "Column1", ... in order and never repeats a name.
            var output = ToolbarNodManager.HeaderColumnPrefix + (current++).ToString();
            return output;
        }
    }
}
