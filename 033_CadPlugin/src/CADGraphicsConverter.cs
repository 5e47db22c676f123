/*
 * Copies coordinates between host geometry types and MyUtilities types of the same shape. Each
 * conversion builds a new value component by component, so Point2d, Point3d, Vector2d and Vector3d
 * map one to one in both directions. The two GetDistanceTo overloads measure between a MyUtilities
 * point and a host point in either order by converting the host point and delegating to
 * MyUtilities.
 */
using MyUtilities.Geometry;

public static class CADGraphicsConverter
{
    /// <summary>
    /// Unqualified Point2d and similar names here are the MyUtilities types from the using
    /// directive; host types are written out as Teigha.Geometry.
    /// </summary>
    public static Point2d FromCADPoint(this Teigha.Geometry.Point2d v)
    {
        return new Point2d(v.X, v.Y);
    }
    public static Point3d FromCADPoint(this Teigha.Geometry.Point3d v)
    {
        return new Point3d(v.X, v.Y, v.Z);
    }
    public static Vector2d FromCADVector(this Teigha.Geometry.Vector2d v)
    {
        return new Vector2d(v.X, v.Y);
    }
    public static Vector3d FromCADVector(this Teigha.Geometry.Vector3d v)
    {
        return new Vector3d(v.X, v.Y, v.Z);
    }


    public static Teigha.Geometry.Point2d ToCADPoint(this Point2d v)
    {
        return new Teigha.Geometry.Point2d(v.X, v.Y);
    }
    public static Teigha.Geometry.Point3d ToCADPoint(this Point3d v)
    {
        return new Teigha.Geometry.Point3d(v.X, v.Y, v.Z);
    }
    public static Teigha.Geometry.Vector2d ToCADVector(this Vector2d v)
    {
        return new Teigha.Geometry.Vector2d(v.X, v.Y);
    }
    public static Teigha.Geometry.Vector3d ToCADVector(this Vector3d v)
    {
        return new Teigha.Geometry.Vector3d(v.X, v.Y, v.Z);
    }

    /// <summary>Distance from a point to a host point.</summary>
    public static double GetDistanceTo(this Point3d p, Teigha.Geometry.Point3d q) => p.GetDistanceTo(q.FromCADPoint());
    /// <summary>Distance from a host point to a point.</summary>
    public static double GetDistanceTo(this Teigha.Geometry.Point3d p, Point3d q) => p.FromCADPoint().GetDistanceTo(q);
}
