namespace CadPlugin.PointReduction
{
    /// <summary>
    /// One reduction pass: the side length of the square grid cells, and whether the grid is shifted by
    /// half a cell (so that points split by a cell border of the pass before meet in one cell).
    /// </summary>
    internal class PointsTableCellSettings
    {
        public double CellLength { get; }
        public bool ApplyOffset { get; }

        public PointsTableCellSettings(double cellLength, bool applyOffset)
        {
            CellLength = cellLength;
            ApplyOffset = applyOffset;
        }
    }
}
