/*
 * Thins points per grid cell as they arrive: the first point of a cell is always kept, later ones
 * only if their height differs enough from some point already kept there.
 */
using MyUtilities.Geometry;

namespace CadPlugin.PointReduction
{
    internal class ReducePointWhenAdded : IAlgorithm
    {
        void AddTableCellPoint(List<Point3d> pts, Point3d newPoint, CalculationSettings data)
        {
            foreach (var pt in pts)
            {
                var heightDelta = Math.Abs(pt.Z - newPoint.Z);
                if (heightDelta > data.HeightDelta)
                {
                    pts.Add(newPoint);
                    // Returning right after Add also ends the foreach over the list just changed.
                    // Example: HeightDelta 0.3 and kept 10.0: 10.2 is dropped, 10.5 kept, then
                    // 10.1 kept, being 0.4 from 10.5.
                    return; //only first match is needed
                }
            }
        }

        public void ProcessPoints(IEnumerable<Point3d> pts, ReducedPoints data, CalculationSettings settings)
        {
            var i = 0;
            foreach (var pt in pts)
            {
                i++;
                var rowIndex = settings.CalculateRowIndex(pt.Y);
                var columnIndex = settings.CalculateColumnIndex(pt.X);
                var ptsOnCords = data.Table[rowIndex, columnIndex];
                if (ptsOnCords == null)
                    data.Table[rowIndex, columnIndex] = new List<Point3d>() { pt };
                else
                {
                    AddTableCellPoint(ptsOnCords, pt, settings);
                }
            }
        }
    }
}
