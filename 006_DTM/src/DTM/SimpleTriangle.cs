/*
 * Holds three 3D corner points plus the id of a related TriangleDtm, and moves all corners by one
 * vector. Translate moves them in place; CreateTranslated moves a copy.
 */
using System.Linq;
using Teigha.Geometry;
using Utility;

namespace DTM.DTM
{
    /// <summary>
    /// Points of triangle
    /// </summary>
    public class SimpleTriangle
    {
        // Id of the triangle from TriangleDtm.
        // Use to find related TriangleDtm
        public int TriangleId { get; set; }

        public Point3d P0 { get; set; }
        public Point3d P1 { get; set; }
        public Point3d P2 { get; set; }

        public SimpleTriangle()
        {
            // All three corners start at the origin, since a parameterless Point3d is (0, 0, 0).
            P2 = P1 = P0 = new Point3d();
        }

        public SimpleTriangle(Point3d p0, Point3d p1, Point3d p2)
        {
            P0 = p0;
            P1 = p1;
            P2 = p2;
        }

        public void Translate(Vector3d dir)
        {
            P0 = P0.Add(dir);
            P1 = P1.Add(dir);
            P2 = P2.Add(dir);
        }

        public static SimpleTriangle CreateTranslated(SimpleTriangle triangle, Vector3d dir)
        {
            // Copies the corners and TriangleId into a new instance before translating, so the
            // source triangle keeps its position.
            var result = new SimpleTriangle(triangle.P0, triangle.P1, triangle.P2) { TriangleId = triangle.TriangleId };
            result.Translate(dir);
            return result;
        }
    }
}
