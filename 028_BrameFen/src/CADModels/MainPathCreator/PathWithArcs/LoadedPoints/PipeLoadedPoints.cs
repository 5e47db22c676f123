/*
 * Points loaded for a pipe, as an ordered list of segments. Each segment has a start, an end and
 * an optional middle point.
 */
using Teigha.Geometry;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.LoadedPoints
{
    public class PipeLoadedSegment
    {
        public Point3d Start { get; set; }
        public Point3d? Middle { get; set; }
        public Point3d End { get; set; }
    }
    public class PipeLoadedPoints : ILoadedPoints
    {
        public List<PipeLoadedSegment> Segments { get; } = new List<PipeLoadedSegment>();
    }
}
