/*
 * Provides small conversions on Teigha points and vectors: replacing Z and moving between 2D and
 * 3D, where a 3D-to-2D conversion drops Z. A missing Z argument defaults to 0, so GetWithHeight or
 * GetOnZ without an argument puts a point at Z 0, not at its current Z.
 */
using Teigha.Geometry;

namespace Teigha.Geometry
{
    public static class CADGeometryExtensions
    {
        public static Point3d GetWithHeight(this Point3d pt, double z = 0) => new Point3d(pt.X, pt.Y, z);
        public static Vector3d GetWithZ(this Vector3d v, double z = 0) => new Vector3d(v.X, v.Y, z);

        public static Point3d To3d(this Point2d p, double z = 0) => new Point3d(p.X, p.Y, z);
        public static Vector3d To3d(this Vector2d v, double z = 0) => new Vector3d(v.X, v.Y, z);

        public static Point2d To2d(this Point3d p) => new Point2d(p.X, p.Y);
        public static Vector2d To2d(this Vector3d v) => new Vector2d(v.X, v.Y);

        // The names MyUtilities' own points use, called on CAD points too.
        public static Point2d GetAs2d(this Point3d p) => p.To2d();
        public static Point3d GetAs3d(this Point2d p, double z = 0) => p.To3d(z);
        public static Point3d GetOnZ(this Point3d p, double z = 0) => p.GetWithHeight(z);
    }
}
