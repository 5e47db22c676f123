/*
 * Places every point into the table cell its X and Y map to, keeping all of them, then walks the
 * table row by row passing over cells that hold at most one point.
 */
using MyUtilities.Geometry;

namespace CadPlugin.PointReduction
{
    internal class ReducePointAfterAdded : IAlgorithm
    {

        void PerformReduction(ReducedPoints data) {
            for (int rowIndex = 0; rowIndex < data.TotalRows; rowIndex++)
            {
                for (int columnIndex = 0; columnIndex < data.TotalColumns; columnIndex++)
                {
                    var ptsOnCords = data.Table[rowIndex, columnIndex];
                    if ((ptsOnCords?.Count ?? 0) <= 1) continue;
                }
            }
        }

        public void ProcessPoints(IEnumerable<Point3d> pts, ReducedPoints data, CalculationSettings settings)
        {
            foreach (var pt in pts)
            {
                var rowIndex = settings.CalculateRowIndex(pt.Y);
                var columnIndex = settings.CalculateColumnIndex(pt.X);
                var ptsOnCords = data.Table[rowIndex, columnIndex];
                // A cell's list is created by its first point; later points in the same cell are
                // appended unconditionally.
                if (ptsOnCords == null)
                    data.Table[rowIndex, columnIndex] = new List<Point3d>() { pt };
                else
                {
                    ptsOnCords.Add(pt);
                }
            }
            PerformReduction(data);
        }
    }
}
