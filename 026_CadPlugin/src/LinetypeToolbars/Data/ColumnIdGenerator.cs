namespace CadPlugin.LinetypeToolbars.Data
{
    /// <summary>
    /// Helper which generates unique column ids.
    /// </summary>
    class ColumnIdGenerator
    {
        /// <summary>
        /// The -1 is never observed because the constructor resets the counter to 0.
        /// </summary>
        private int current = -1;

        /// <summary>
        /// Creates new instance of <see cref="ColumnIdGenerator"/>.
        /// </summary>
        public ColumnIdGenerator()
        {
            current = 0;
        }

        /// <summary>
        /// Gets next column name.
        /// </summary>
        /// <returns>The new column name.</returns>
        public string GetNextName()
        {
            // Names run Column0, Column1, and so on. Readers stop at the first missing name, so
            // ids must stay contiguous from zero.
            string toReturn = $"{ToolbarNodManager.HeaderColumnPrefix}{current++}";
            return toReturn;
        }
    }
}
