/*
 * Plane and space geometry on Teigha point and vector types: midpoints, distances, triangle areas,
 * point-in-triangle and point-in-polygon tests, segment intersection, triangle overlap and a
 * ray–triangle hit test. None of it touches the drawing database or any shared state. The triangle
 * overlap test is built in layers: DoesTrianglesIntersect2d checks edge pairs through
 * DoesLineIntersectTriangleEdges and DoLineSegmentsIntersect, then falls back to PointInTriangle,
 * which rests on signPlane. The polygon helpers are extension methods on List<Point2d> that treat
 * the list as a closed ring, joining the last point back to the first.
 */
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Document = Bricscad.ApplicationServices.Document;
using Bricscad.ApplicationServices;
using static Utility.Helper;

using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;


namespace Utility
{
    public static partial class Helper
    {
        /// <summary>
        /// Gets the midpoint of the given line.
        /// </summary>
        public static Point2d GetLineMidPoint(LineInfo line)
        {
            // A unit normal to the line is built so that a perpendicular line through the start
            // point can be offset by half the line's length; where that offset perpendicular
            // crosses the line is the midpoint.
            Vector2d perpendicularA = line.GetVector2d();
            perpendicularA = perpendicularA.GetPerpendicularVector();
            perpendicularA = perpendicularA.GetNormal();

            LineInfo normalLine = new LineInfo(ToPoint3d_Em(line.StartPoint2D + (perpendicularA * 100)), line.StartPoint);
            var vertPerpLine = normalLine.GetOffsetLine2d((line.StartPoint2D.GetDistanceTo(line.EndPoint2D) / 2));
            Point2d[] intersections = line.GetLine2d().IntersectWith(vertPerpLine);
            // The two lines are perpendicular, so one crossing is expected; index 0 is taken
            // without a check.
            return intersections[0];
        }

        public static Point3d GetLineMidPoint3d(Point3d point1, Point3d point2)
        {
            // Steps from point2 toward point1 by half their distance; e.g. point2 (0,0,0) and
            // point1 (4,0,0) give direction (1,0,0), distance 4 and result (2,0,0).
            var dir = point1 - point2;
            dir = dir.GetNormal();
            return point2 + dir * DistanceBetween3dPoints(point1, point2) / 2;
        }

        /// <summary>
        /// Checks if two 2d triangles overlapps
        /// </summary>
        public static bool DoesTrianglesIntersect2d(Point2d v1, Point2d v2, Point2d v3,
                                        Point2d u1, Point2d u2, Point2d u3)
        {
            // All nine edge pairs are tested first; any hit means the outlines cross.
            if (DoesLineIntersectTriangleEdges(v1, v2, u1, u2, u3))
                return true;
            if (DoesLineIntersectTriangleEdges(v2, v3, u1, u2, u3))
                return true;
            if (DoesLineIntersectTriangleEdges(v3, v1, u1, u2, u3))
                return true;

            // With no crossing edges the triangles are either apart or one lies wholly inside the
            // other, so one vertex of each tested against the other triangle settles it. Parallel
            // or collinear edges report no crossing, so touching along an edge is also decided
            // here.
            if (PointInTriangle(v1, u1, u2, u3))
                return true;

            if(PointInTriangle(u1, v1, v2, v3))
                return true;

            return false;
        }

        public static bool DoesLineIntersectTriangleEdges(Point2d l1, Point2d l2,
                                       Point2d u1, Point2d u2, Point2d u3)
        {
            // Tests the segment against the edges u1–u2, u2–u3 and u3–u1 in turn, stopping at the
            // first hit.
            if (DoLineSegmentsIntersect(l1.X, l1.Y, l2.X, l2.Y, u1.X, u1.Y, u2.X, u2.Y))
                return true;
            if (DoLineSegmentsIntersect(l1.X, l1.Y, l2.X, l2.Y, u2.X, u2.Y, u3.X, u3.Y))
                return true;
            if (DoLineSegmentsIntersect(l1.X, l1.Y, l2.X, l2.Y, u3.X, u3.Y, u1.X, u1.Y))
                return true;

            return false;
        }

        // Returns a value whose sign gives the orientation of the three points,
        // and 0 if all three are collinear.
        private static double signPlane(Point2d p1, Point2d p2, Point2d p3)
        {
            return (p1.X - p3.X) * (p2.Y - p3.Y) - (p2.X - p3.X) * (p1.Y - p3.Y);
        }

        /// <summary>
        /// If pt is in the triangle, it returns true.
        /// </summary>
        public static bool PointInTriangle(Point2d pt, Point2d v1, Point2d v2, Point2d v3)
        {
            // Each flag records on which side of one edge the point lies; e.g. triangle
            // (0,0),(1,0),(0,1) and point (0.2,0.2) give 0.2, 0.6 and 0.2, all non-negative, so
            // the flags match and the point is inside.
            bool b1 = signPlane(pt, v1, v2) < 0.0;
            bool b2 = signPlane(pt, v2, v3) < 0.0;
            bool b3 = signPlane(pt, v3, v1) < 0.0;

            // Equal flags mean the point is on the same side of all three edges, which works for
            // either winding; a zero value, a point on an edge line, counts as non-negative.
            return ((b1 == b2) && (b2 == b3));
        }

        /// <summary>
        /// Checks if the line segment intersects
        /// </summary>
        public static bool DoLineSegmentsIntersect(double p0_x, double p0_y, double p1_x, double p1_y, double p2_x, double p2_y, double p3_x, double p3_y)
        {
            double s1_x, s1_y, s2_x, s2_y;
            // s1 and s2 are the direction vectors of the first and second segment.
            s1_x = p1_x - p0_x; s1_y = p1_y - p0_y;
            s2_x = p3_x - p2_x; s2_y = p3_y - p2_y;

            double s, t;
            // d is the cross product of the two directions; the parameter along the second segment
            // is s/d and along the first t/d, so the checks below compare the numerators with d,
            // using d's sign, instead of dividing.
            double d = -s2_x * s1_y + s1_x * s2_y;
            // If d is 0, segments are parallel or collinear

            if (d == 0) //parallel
                return false;
            bool dIsPositive = d > 0;
            double dx = p0_x - p2_x, dy = p0_y - p2_y;
            s = s1_x * dy - s1_y * dx;

            // Rejects when s has the wrong sign relative to d, i.e. the crossing falls before the
            // start of the second segment.
            if (s < 0 == dIsPositive)
                return false;

            t = s2_x * dy - s2_y * dx;

            // Same check for t, the numerator of the parameter along the first segment.
            if (t < 0 == dIsPositive)
                return false;

            // Rejects a parameter beyond 1. Example: (0,0)-(2,2) against (0,2)-(2,0) gives d = -8
            // and s = t = -4, so both parameters are 0.5 and the segments cross.
            if (s > d == dIsPositive || t > d == dIsPositive)
                return false; // No collision

            return true;
        }

        public static bool DoLineSegmentsIntersect(Point2d p0, Point2d p1, Point2d p2, Point2d p3)
        {
            return DoLineSegmentsIntersect(p0.X, p0.Y, p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y);
        }

        public static bool IsPointInPolygon(this List<Point2d> polygon, Point2d testPoint)
        {
            bool result = false;
            // j trails i by one position, starting at the last vertex, so each pass examines edge
            // j–i and the closing edge is included.
            int j = polygon.Count() - 1;
            for (int i = 0; i < polygon.Count(); i++)
            {
                // The half-open test keeps only edges that straddle the horizontal through the
                // test point, which also makes the two Y values differ before the division below.
                if (polygon[i].Y < testPoint.Y && polygon[j].Y >= testPoint.Y || polygon[j].Y < testPoint.Y && polygon[i].Y >= testPoint.Y)
                {
                    // The edge's X at the test point's height is compared with testPoint.X; each
                    // crossing to the left flips the result, so an odd count means inside. For
                    // square (0,0),(2,0),(2,2),(0,2) and point (1,1) only the left edge counts and
                    // the result is true. An empty list gives false.
                    if (polygon[i].X + (testPoint.Y - polygon[i].Y) / (polygon[j].Y - polygon[i].Y) * (polygon[j].X - polygon[i].X) < testPoint.X)
                    {
                        result = !result;
                    }
                }
                j = i;
            }
            return result;
        }

        public static bool IsPointOnLine(Point2d endPoint1, Point2d endPoint2, Point2d checkPoint)
        {
            // A bounding-box check followed by an exact comparison of the slope from endPoint1 to
            // checkPoint with the slope of the segment; no tolerance is applied.
            return checkPoint.X >= Math.Min(endPoint1.X, endPoint2.X) && checkPoint.X <= Math.Max(endPoint1.X, endPoint2.X)
                && checkPoint.Y >= Math.Min(endPoint1.Y, endPoint2.Y) && checkPoint.Y <= Math.Max(endPoint1.Y, endPoint2.Y)
                && (((double)checkPoint.Y - (double)endPoint1.Y) / (double)(checkPoint.X - endPoint1.X)) == ((double)(endPoint2.Y - endPoint1.Y) / (double)(endPoint2.X - endPoint1.X));
        }

        public static bool IsPointOnPolygonBorder(this List<Point2d> polygon, Point2d testPoint)
        {
            for (int i = 0; i < polygon.Count(); i++)
            {
                // The modulo wraps the last vertex back to the first, so the closing edge is
                // tested too.
                if (IsPointOnLine(polygon[i], polygon[(i + 1) % polygon.Count()], testPoint))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the midpoint od a two given points
        /// </summary>
        public static Point2d GetMidDistancePoint(this Point2d point1, Point2d point2)
        {
            return new Point2d((point1.X + point2.X) / 2, (point1.Y + point2.Y) / 2);
        }

        public static double DistanceFromPointToLineSegment(Point2d p1, Point2d p2, Point2d pt)
        {
            Point2d pn;
            double pdX = p2.X - p1.X; //point delta
            double pdY = p2.Y - p1.Y;
            // Both ends coincide, so the answer is the plain distance from pt to p1.
            if (pdX == 0 && pdY == 0) //meaning it's the same point, pn = p1(2) is the same as p1(1)
            {
                pn = new Point2d(p1.X, p1.Y);
                pdX = pt.X - p1.X;
                pdY = pt.Y - p1.Y;
                return Math.Sqrt(pdX * pdX + pdY * pdY);
            }

            // Projects pt onto the segment's line; e.g. p1 (0,0), p2 (4,0), pt (2,3) give 0.5,
            // foot (2,0) and distance 3.
            var ans = (((pt.X - p1.X) * pdX + (pt.Y - p1.Y) * pdY) / (pdX * pdX + pdY * pdY)); //ans is parameter along the line length, 0-1

            // Outside 0–1 the nearest point is the matching endpoint; pt (-1,1) on the same
            // segment gives -0.25 and distance √2 to p1.
            if (ans < 0)
            {
                pn = new Point2d(p1.X, p1.Y);
                pdX = pt.X - p1.X;
                pdY = pt.Y - p1.Y;
            }
            else if (ans > 1)
            {
                pn = new Point2d(p2.X, p2.Y);
                pdX = pt.X - p2.X;
                pdY = pt.Y - p2.Y;
            }
            else
            {
                pn = new Point2d(p1.X + ans * pdX, p1.Y + ans * pdY);
                pdX = pt.X - pn.X;
                pdY = pt.Y - pn.Y;
            }
            return Math.Sqrt(pdX * pdX + pdY * pdY);
        }

        public static double MinDistanceFromPointToPolygonBorder(this List<Point2d> polygon, Point2d testPoint)
        {
            // 99999 is the starting minimum, so an empty polygon, or one whose edges are all
            // farther, returns 99999.
            double minimumDistance = 99999;
            for (int i = 0; i < polygon.Count(); i++)
            {
                var calcLenght = DistanceFromPointToLineSegment(polygon[i], polygon[(i + 1) % polygon.Count()], testPoint);
                if (minimumDistance > calcLenght)
                {
                    minimumDistance = calcLenght;
                }
            }
            return minimumDistance;
        }

        public static double DistanceBetween3dPoints(Point3d firstPoint, Point3d secondPoint)
        {
            var xDif = firstPoint.X - secondPoint.X;
            var yDif = firstPoint.Y - secondPoint.Y;
            var zDif = firstPoint.Z - secondPoint.Z;
            var doubleDistance = Math.Sqrt(xDif * xDif + yDif * yDif + zDif * zDif);
            return doubleDistance;
        }

        public static double TriangleAreaByPoints2D(Point2d p1, Point2d p2, Point2d p3)
        {
            var A = p1;
            var B = p2;
            var C = p3;
            // Shoelace formula with the sign removed; (0,0),(4,0),(0,3) gives |12|/2 = 6.
            var area = Math.Abs((A.X * (B.Y - C.Y) + B.X * (C.Y - A.Y) + C.X * (A.Y - B.Y)) / 2);
            return area;
        }

        public static double TriangleAreaByPoints3D(Point3d p1, Point3d p2, Point3d p3)
        {
            var a = p1;
            var b = p2;
            var c = p3;
            // Half the length of the cross product of two edge vectors is the triangle's area,
            // whatever the vertex order.
            var vec = a - b;
            vec = vec.CrossProduct(a - c);
            return vec.Length / 2;
        }

        public static void RayIntersectsTriangle(Vector3d rayDirection, Point3d rayPosition, Point3d vertex1,
            Point3d vertex2, Point3d vertex3, out double? result)
        {
            // Follows the Möller–Trumbore scheme: two edges from vertex1, a determinant, two
            // barycentric coordinates and a distance along the ray.
            var edge1 = new LineInfo(vertex2, vertex1).GetVector3d();
            var edge2 = new LineInfo(vertex3, vertex1).GetVector3d();

            var directionCrossEdge2 = rayDirection.CrossProduct(edge2);


            var det = edge1.DotProduct(directionCrossEdge2);

            // A determinant this close to zero means the ray runs parallel to the triangle's
            // plane; float.Epsilon is the smallest positive float, so only near-exact zeros are
            // caught.
            if (det > -float.Epsilon && det < float.Epsilon)
            {
                result = null;
                return;
            }

            var inverseDet = 1.0 / det;

            var rayToVertex1 = rayPosition - vertex1;

            var u = rayToVertex1.DotProduct(directionCrossEdge2);
            u *= inverseDet;
            // u outside 0–1 puts the hit beyond an edge.
            if (u < 0 || u > 1)
            {
                result = null;
                return;
            }

            var toVertex1CrossEdge1 = rayToVertex1.CrossProduct(edge1);

            var v = rayDirection.DotProduct(toVertex1CrossEdge1);
            v *= inverseDet;
            // v must be non-negative and u+v at most 1 for the hit to lie inside the triangle.
            if (v < 0 || u + v > 1)
            {
                result = null;
                return;
            }

            var finalResult = edge2.DotProduct(toVertex1CrossEdge1);
            finalResult *= inverseDet;
            // A negative distance means the triangle lies behind the ray origin, reported as null
            // like a miss.
            if (finalResult < 0)
            {
                result = null;
            }
            else
            {
                result = finalResult;
            }
        }


    }
}
