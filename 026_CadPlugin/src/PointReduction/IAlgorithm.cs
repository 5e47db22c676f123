using MyUtilities.Geometry;

namespace CadPlugin.PointReduction
{
    /// <summary>
    /// Puts points into the grid cells of the reduced points, keeping or dropping each one.
    /// </summary>
    internal interface IAlgorithm
    {
        void ProcessPoints(IEnumerable<Point3d> pts, ReducedPoints data, CalculationSettings settings);
    }
}
