// Stand-in for TriangleNet (see Mesh.cs): the customised Triangle.NET yields 006's edge type from Mesh.Edges,
// so the type lives with it.
using Teigha.Geometry;

namespace DTM
{
    /// <summary>An edge of the terrain model: its two points and their vertex indices.</summary>
    public class EdgeDtm
    {
        public EdgeDtm(Point3d point1, Point3d point2, int p1, int p2)
        {
            Point1 = point1; Point2 = point2; P1 = p1; P2 = p2;
        }

        public int P1 { get; set; }
        public int P2 { get; set; }
        public Point3d Point1 { get; set; }
        public Point3d Point2 { get; set; }
    }
}
