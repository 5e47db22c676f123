/*
 * An extension method that collects the intersection points of two polylines into a new
 * collection. Each call goes through one static lock, so calls made through this helper never run
 * at the same time.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Autotrack.Helpers
{
    public static class PolylineIntersection
    {
        public static Point3dCollection IntersectWith(this Polyline source, Polyline argument, Intersect intersect = Intersect.OnBothOperands)
        {
            lock (sharedLock)
            {
                Point3dCollection point3Ds = new Point3dCollection();
                source.IntersectWith(argument, intersect, point3Ds, 0, 0);
                return point3Ds;
            }
        }
        static object sharedLock = new object();
    }
}
