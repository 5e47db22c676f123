/*
 * Forwards each call unchanged to the static method of the same name on Helper, so a point list, a
 * point, a handle or an angle can call the helper as its own method. These wrappers only change
 * the call syntax and add no logic. The two point conversions go to ToPoint2d_Em and ToPoint3d_Em
 * instead of Helper.
 */
using System.Collections.Generic;
using Teigha.Colors;
using Teigha.Geometry;

namespace Utility
{
    /// <summary>
    /// Extension forms of the Helper methods, as the vehicle classes (and 021) call them. They live
    /// apart from Helper, whose plain static forms (same signatures) are called by simple name.
    /// </summary>
    public static class HelperExtensions
    {
        public static long DrawPolylineWithElevation(this List<Point3d> points, string layerName, Color color, double elevation = 0)
            => Helper.DrawPolylineWithElevation(points, layerName, color, elevation);

        public static void EditPolylineWithElevation(this List<Point3d> points, Color color, long handle)
            => Helper.EditPolylineWithElevation(points, color, handle);

        public static long DrawPolyline(this List<Point3d> points, Color color) => Helper.DrawPolyline(points, color);

        /// <summary>
        /// The receiver is the solid's first corner, and the other three corners follow in the
        /// order Helper.DrawSolid takes them.
        /// </summary>
        public static long DrawSolid(this Point3d point1, Point3d point2, Point3d point3, Point3d point4, Color color, string layerName)
            => Helper.DrawSolid(point1, point2, point3, point4, color, layerName);

        public static void EditSolid(this Point3d point1, Point3d point2, Point3d point3, Point3d point4, long handle)
            => Helper.EditSolid(point1, point2, point3, point4, handle);

        public static void EraseObject(this long handle) => Helper.EraseObject(handle);

        public static double DegreeToRad(this double degree) => Helper.DegreeToRad(degree);

        /// <summary>
        /// The int overload lets whole degrees call it without a cast, and both overloads forward
        /// to Helper.DegreeToRad.
        /// </summary>
        public static double DegreeToRad(this int degree) => Helper.DegreeToRad(degree);

        public static Point2d ToPoint2d(this Point3d point) => point.ToPoint2d_Em();

        public static Point3d ToPoint3d(this Point2d point) => point.ToPoint3d_Em();
    }
}
