/*
 * Loaded points for a fake shaft, holding only an OutRAP point.
 */
using Teigha.Geometry;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.LoadedPoints
{
    public class FakeShaftLoadedPoints : ILoadedPoints
    {
        public Point3d OutRAP { get; set; }
    }
}
