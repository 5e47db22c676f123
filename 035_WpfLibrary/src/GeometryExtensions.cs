/*
 * Extension methods that convert between the MyUtilities Point3d and Point2d types and the WPF
 * Point, Vector, Point3D and Vector3D types, plus small vector arithmetic on them. Conversions
 * from 3D to 2D drop Z and those from 2D to 3D set Z to 0, so a round trip loses any height.
 */
using System.Windows;
using System.Windows.Media.Media3D;
using Point = System.Windows.Point;
using Vector = System.Windows.Vector;
using MyUtilities.Geometry;

namespace WpfLibrary;

public static class GeometryExtensions {
    #region Points

    public static Point3D GetAsPoint(this Point3d point) {
        return new Point3D(point.X, point.Y, point.Z);
    }

    public static System.Windows.Point GetAsPoint(this Point2d point) {
        return new System.Windows.Point(point.X, point.Y);
    }

    public static Point3d GetAsPoint3d(this Point3D pt) {
        return new Point3d(pt.X, pt.Y, pt.Z);
    }

    public static Point Add(this Point p, Vector v) {
        Point result = new Point(p.X + v.X, p.Y + v.Y);
        return result;
    }

    #endregion

    #region Points 2D

    public static Vector GetAsVector(this Point p) {
        return new Vector(p.X, p.Y);
    }

    /// <summary>
    /// Points from p1 towards p2, that is, p2 minus p1: from (1, 1) to (4, 5) gives (3, 4).
    /// </summary>
    public static Vector GetVectorTo(this Point p1, Point p2) {
        return new Vector(p2.X - p1.X, p2.Y - p1.Y);
    }

    #endregion

    #region Vectors 2D

    public static Point GetAsPoint(this Vector v) {
        return new Point(v.X, v.Y);
    }

    public static Vector Negate(this Vector v) {
        return new Vector(-v.X, -v.Y);
    }

    public static Vector Add(this Vector v1, Vector v2) {
        return new Vector(v1.X + v2.X, v1.Y + v2.Y);
    }

    #endregion

    #region Points 3D

    public static Point3D GetAs3d(this Point p) {
        return new Point3D(p.X, p.Y, 0);
    }

    public static Point3D GetOnZ(this Point3D p, double z) {
        return new Point3D(p.X, p.Y, z);
    }

    /// <summary>
    /// Discards Z, unlike the Point3d overload of the same name, which keeps all three coordinates.
    /// </summary>
    public static Point GetAsPoint(this Point3D p) {
        return new Point(p.X, p.Y);
    }

    #endregion

    #region Vectors 3D

    public static Vector3D GetAs3d(this Vector v) {
        return new Vector3D(v.X, v.Y, 0);
    }

    /// <summary>
    /// Gives p2 minus p1; CameraWrapper.Refresh uses it for the look direction from the camera
    /// position to the target.
    /// </summary>
    public static Vector3D GetVectorTo(this Point3D p1, Point3D p2) {
        return new Vector3D(p2.X - p1.X, p2.Y - p1.Y, p2.Z - p1.Z);
    }

    public static Vector GetAsVector(this Vector3D v) {
        return new Vector(v.X, v.Y);
    }

    public static Point3D Add(this Point3D p, Vector3D v) {
        return new Point3D(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
    }

    public static Vector3D NegateVector(this Vector3D v) {
        return new Vector3D(-v.X, -v.Y, -v.Z);
    }

    public static Vector3D Add(this Vector3D v1, Vector3D v2) {
        return new Vector3D(v1.X + v2.X, v1.Y + v2.Y, v1.Z + v2.Z);
    }

    public static Vector3D GetAsVector3d(this Point3D p) {
        return new(p.X,p.Y, p.Z);
    }
    #endregion Vectors 3D
}
