/*
 * Stores the points surviving a reduction pass as a row-by-column grid of per-cell lists, and lets
 * the pass's algorithm fill it.
 */
using MyUtilities.Geometry;

namespace CadPlugin.PointReduction
{
    internal class ReducedPoints
    {
        public List<Point3d>[,] Table { get; private set; }
        public int TotalRows { get; private set; } = -1;
        public int TotalColumns { get; private set; } = -1;
        public int TotalPoints { get; private set; } = 0;

        public void SetTable(List<Point3d>[,]? t)
        {
            Table = t;
            // A null table leaves both dimensions at -1, so the loops below do nothing.
            TotalRows = t?.GetLength(0) ?? -1;
            TotalColumns = t?.GetLength(1) ?? -1;
        }

        /// <summary>
        /// Yields row by row, left to right, skipping cells never assigned a list; it reads Table
        /// when enumerated, not when called.
        /// </summary>
        public IEnumerable<Point3d> GetAllTablePoints()
        {
            if (Table == null) yield break;
            for (int rowIndex = 0; rowIndex < TotalRows; rowIndex++)
                for (int columnIndex = 0; columnIndex < TotalColumns; columnIndex++)
                {
                    var points = Table[rowIndex, columnIndex];
                    if (points == null) continue;
                    foreach (var pt in points)
                        yield return pt;
                }
        }
        private int Count()
        {
            int t = 0;
            if (Table != null)
                for (int i = 0; i < TotalRows; i++)
                    for (int j = 0; j < TotalColumns; j++)
                        t += Table[i, j]?.Count ?? 0;
            return t;
        }
        public void AddPoints(IEnumerable<Point3d> pts, CalculationSettings data)
        {
            // Each call discards the previous table and builds an empty one sized by the settings;
            // TotalPoints is only recomputed here.
            SetTable(new List<Point3d>[data.TotalRows, data.TotalColumns]);
            data.Algorithm.ProcessPoints(pts, this, data);
            TotalPoints = Count();
        }
    }
}
