using MyUtilities.Geometry;

namespace CadPlugin.PointReduction
{
    /// <summary>
    /// The grid laid over the points: origin at the lower left of their extents (half a cell further
    /// out with an offset), cell size, and the row and column counts that cover all points.
    /// </summary>
    internal class CalculationSettings
    {
        public IAlgorithm Algorithm { get; }
        public double HeightDelta { get; }
        public Points AllPoints { get; private set; }
        public double TableWidth { get; private set; }
        public double TableHeight { get; private set; }
        public int TotalRows { get; private set; }
        public int TotalColumns { get; private set; }
        double minX, minY, maxX, maxY, originX, originY;

        public CalculationSettings(IAlgorithm algorithm, double heightDelta, double tableWidth, double tableHeight)
        {
            Algorithm = algorithm;
            HeightDelta = heightDelta;
            TableWidth = tableWidth;
            TableHeight = tableHeight;
        }

        /// <summary>Takes the extents of the points and lays the grid without offset.</summary>
        public void Initialize(Points allPoints)
        {
            AllPoints = allPoints;
            minX = allPoints.AllPoints.Min(p => p.X);
            minY = allPoints.AllPoints.Min(p => p.Y);
            maxX = allPoints.AllPoints.Max(p => p.X);
            maxY = allPoints.AllPoints.Max(p => p.Y);
            SetFieldLength(TableWidth, false);
        }

        public void SetFieldLength(double cellLength, bool applyOffset)
        {
            TableWidth = TableHeight = cellLength;
            var offset = applyOffset ? cellLength / 2 : 0;
            originX = minX - offset;
            originY = minY - offset;
            TotalColumns = CalculateColumnIndex(maxX) + 1;
            TotalRows = CalculateRowIndex(maxY) + 1;
        }

        public int CalculateRowIndex(double y) => (int)((y - originY) / TableHeight);
        public int CalculateColumnIndex(double x) => (int)((x - originX) / TableWidth);
    }
}
