/*
 * Provides two triangle helpers. One tests whether a point is inside a triangle in the XY plane by
 * counting the edges that a horizontal ray crosses. The other finds the centroid of three 2D or 3D
 * points as the mean of their coordinates. The public 3D test drops Z from all four points and
 * passes them to the private 2D version.
 */
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SharedUtilities.Geometry
{
    public class TriangleCalculations
    {
        public static bool IsPointInside(Point3d triangleP1, Point3d triangleP2, Point3d triangleP3, Point3d p)
        {
            var result = IsPointInside(triangleP1.GetAs2d(), triangleP2.GetAs2d(), triangleP3.GetAs2d(), p.GetAs2d());
            return result;
        }

        static bool IsPointInside(Point2d triangleP1, Point2d triangleP2, Point2d triangleP3, Point2d p)
        {
            var _p = p;
            var p0 = triangleP1;
            var p1 = triangleP2;
            var p2 = triangleP3;


            var rightRay = new Ray2d(_p, new Vector2d(1, 0)); // positive X axis ray from testpoint
            var es = new LineSegment2d(p0, p1); // triangle edges as line segments
            var hyp = new LineSegment2d(p1, p2);
            var zu = new LineSegment2d(p2, p0);
            int rayIntersects = 0;

            var intersections = es.IntersectWith(rightRay);
            // An edge counts only when the hit lies on it and its ends sit on opposite sides of
            // the test point's Y. The strict comparison makes a vertex at exactly that height
            // count for just one of its two edges.
            if (intersections.Any()) rayIntersects += (es.IsOn(intersections[0]) && ((p0.Y > _p.Y) != (p1.Y > _p.Y))) ? 1 : 0;

            intersections = hyp.IntersectWith(rightRay);
            // For the triangle (0,0),(4,0),(0,4) and p=(1,1), only this edge from (4,0) to (0,4)
            // is hit, at (3,1), which gives one crossing and so inside.
            if (intersections.Any()) rayIntersects += (hyp.IsOn(intersections[0]) && ((p1.Y > _p.Y) != (p2.Y > _p.Y))) ? 1 : 0;

            intersections = zu.IntersectWith(rightRay);
            if (intersections.Any()) rayIntersects += (zu.IsOn(intersections[0]) && ((p2.Y > _p.Y) != (p0.Y > _p.Y))) ? 1 : 0;

            // if p is in triangle, should intersect an odd number of times (a vertex counts for one edge only)
            bool result = rayIntersects > 0 && (rayIntersects % 2 == 1); // true = in, false = out

            return result;
        }

        /// <summary>
        /// For example, (0,0),(3,0),(0,3) give (1,1).
        /// </summary>
        public static Point2d GetCenterOfGravity(Point2d p1, Point2d p2, Point2d p3)
        {
            var x = p1.X + p2.X + p3.X;
            var y = p1.Y + p2.Y + p3.Y;

            x = x / 3;
            y = y / 3;

            return new Point2d(x, y);
        }

        public static Point3d GetCenterOfGravity(Point3d p1, Point3d p2, Point3d p3)
        {
            var x = p1.X + p2.X + p3.X;
            var y = p1.Y + p2.Y + p3.Y;
            var z = p1.Z + p2.Z + p3.Z;

            x = x / 3;
            y = y / 3;
            z = z / 3;

            return new Point3d(x, y, z);
        }
    }
}
