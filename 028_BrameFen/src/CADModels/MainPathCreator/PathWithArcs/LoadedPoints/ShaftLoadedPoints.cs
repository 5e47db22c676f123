using Teigha.Geometry;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.LoadedPoints
{
    /// <summary>
    /// Points loaded for a shaft. Each is nullable, so any of them may be absent.
    /// </summary>
    public class ShaftLoadedPoints : ILoadedPoints
    {
        public Point3d? InRAP { get; set; }
        public Point3d? SMP2 { get; set; }
        public Point3d? SMP { get; set; }
        public Point3d? OutRAP { get; set; }
        public Point3d? DMP { get; set; }
    }
}
