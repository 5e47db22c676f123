// Stand-in for the BricsCAD .NET API (TD_Mgd, Teigha.Geometry): points, vectors, tolerance, scale.
using System;
using System.Collections.Generic;

namespace Teigha.Geometry
{
    public struct Tolerance
    {
        public Tolerance(double equalVector, double equalPoint) { EqualVector = equalVector; EqualPoint = equalPoint; }
        public double EqualVector { get; }
        public double EqualPoint { get; }
        public static Tolerance Global { get; set; } = new Tolerance(1e-12, 1e-10);
    }

    public struct Point2d
    {
        public Point2d(double x, double y) { X = x; Y = y; }
        public Point2d(double[] xy) : this(xy[0], xy[1]) { }
        public double X { get; }
        public double Y { get; }
        public static Point2d Origin => new Point2d(0, 0);
        public double this[int i] => i == 0 ? X : Y;
        public Vector2d GetVectorTo(Point2d p) => new Vector2d(p.X - X, p.Y - Y);
        public double GetDistanceTo(Point2d p) => GetVectorTo(p).Length;
        public Point2d Add(Vector2d v) => new Point2d(X + v.X, Y + v.Y);
        public Point2d Subtract(Vector2d v) => new Point2d(X - v.X, Y - v.Y);
        public Vector2d GetAsVector() => new Vector2d(X, Y);
        public Point3d Convert3d(Plane plane) => new Point3d(X, Y, 0).TransformBy(Matrix3d.PlaneToWorld(plane));
        public Point2d TransformBy(Matrix2d m) => m.Apply(this);
        public Point2d RotateBy(double angle, Point2d center) => center.Add(center.GetVectorTo(this).RotateBy(angle));
        public bool IsEqualTo(Point2d p) => IsEqualTo(p, Tolerance.Global);
        public bool IsEqualTo(Point2d p, Tolerance t) => GetDistanceTo(p) <= t.EqualPoint;
        public double[] ToArray() => new[] { X, Y };
        public static Point2d operator +(Point2d p, Vector2d v) => p.Add(v);
        public static Point2d operator -(Point2d p, Vector2d v) => p.Subtract(v);
        public static Vector2d operator -(Point2d a, Point2d b) => b.GetVectorTo(a);
        public static Point2d operator *(Matrix2d m, Point2d p) => m.Apply(p);
        /// <summary>
        /// == here compares X and Y exactly, unlike the platform's Point2d, where == compares
        /// within Tolerance.Global; points that differ by rounding are unequal here but equal
        /// there.
        /// </summary>
        public static bool operator ==(Point2d a, Point2d b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(Point2d a, Point2d b) => !(a == b);
        public override bool Equals(object o) => o is Point2d p && p == this;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 31);
        public override string ToString() => Fmt.Join(X, Y);
    }

    public struct Vector2d
    {
        public Vector2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public static Vector2d XAxis => new Vector2d(1, 0);
        public static Vector2d YAxis => new Vector2d(0, 1);
        public double Length => Math.Sqrt(X * X + Y * Y);
        public double LengthSqrd => X * X + Y * Y;
        /// <summary>Angle from the X axis, 0..2π.</summary>
        public double Angle { get { var a = Math.Atan2(Y, X); return a < 0 ? a + 2 * Math.PI : a; } }
        public Vector2d Add(Vector2d v) => new Vector2d(X + v.X, Y + v.Y);
        public Vector2d Subtract(Vector2d v) => new Vector2d(X - v.X, Y - v.Y);
        public Vector2d MultiplyBy(double f) => new Vector2d(X * f, Y * f);
        public Vector2d DivideBy(double f) => new Vector2d(X / f, Y / f);
        public Vector2d Negate() => new Vector2d(-X, -Y);
        public Vector2d GetNormal() { var l = Length; return l == 0 ? this : DivideBy(l); }
        public Vector2d GetPerpendicularVector() => new Vector2d(-Y, X);
        public double DotProduct(Vector2d v) => X * v.X + Y * v.Y;
        public Vector2d RotateBy(double a) => new Vector2d(X * Math.Cos(a) - Y * Math.Sin(a), X * Math.Sin(a) + Y * Math.Cos(a));
        /// <summary>Unsigned angle 0..π.</summary>
        public double GetAngleTo(Vector2d v) { var d = Length * v.Length; return d == 0 ? 0 : Math.Acos(Math.Max(-1, Math.Min(1, DotProduct(v) / d))); }
        public bool IsParallelTo(Vector2d v) => IsParallelTo(v, Tolerance.Global);
        public bool IsParallelTo(Vector2d v, Tolerance t) { var a = GetNormal(); var b = v.GetNormal(); return Math.Abs(a.X * b.Y - a.Y * b.X) <= t.EqualVector; }
        public bool IsCodirectionalTo(Vector2d v) => IsCodirectionalTo(v, Tolerance.Global);
        public bool IsCodirectionalTo(Vector2d v, Tolerance t) => IsParallelTo(v, t) && DotProduct(v) > 0;
        public bool IsPerpendicularTo(Vector2d v) => Math.Abs(GetNormal().DotProduct(v.GetNormal())) <= Tolerance.Global.EqualVector;
        public bool IsZeroLength() => Length <= Tolerance.Global.EqualVector;
        public bool IsEqualTo(Vector2d v) => IsEqualTo(v, Tolerance.Global);
        public bool IsEqualTo(Vector2d v, Tolerance t) => Subtract(v).Length <= t.EqualVector;
        public Vector3d Convert3d() => new Vector3d(X, Y, 0);
        public Vector2d TransformBy(Matrix2d m) => m.Apply(this);
        public static Vector2d operator +(Vector2d a, Vector2d b) => a.Add(b);
        public static Vector2d operator -(Vector2d a, Vector2d b) => a.Subtract(b);
        public static Vector2d operator -(Vector2d a) => a.Negate();
        public static Vector2d operator *(Vector2d a, double f) => a.MultiplyBy(f);
        public static Vector2d operator *(double f, Vector2d a) => a.MultiplyBy(f);
        public static Vector2d operator /(Vector2d a, double f) => a.DivideBy(f);
        /// <summary>
        /// == compares the components exactly in this stub, unlike the platform's Vector2d, where
        /// == compares within Tolerance.Global.
        /// </summary>
        public static bool operator ==(Vector2d a, Vector2d b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(Vector2d a, Vector2d b) => !(a == b);
        public override bool Equals(object o) => o is Vector2d p && p == this;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 31);
        public override string ToString() => Fmt.Join(X, Y);
    }

    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Point3d(double[] xyz) : this(xyz[0], xyz[1], xyz.Length > 2 ? xyz[2] : 0) { }
        public Point3d(Plane plane, Point2d p) : this() { this = new Point3d(p.X, p.Y, 0).TransformBy(Matrix3d.PlaneToWorld(plane)); }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Point3d Origin => new Point3d(0, 0, 0);
        public double this[int i] => i == 0 ? X : i == 1 ? Y : Z;
        public Vector3d GetVectorTo(Point3d p) => new Vector3d(p.X - X, p.Y - Y, p.Z - Z);
        public double DistanceTo(Point3d p) => GetVectorTo(p).Length;
        public Point3d Add(Vector3d v) => new Point3d(X + v.X, Y + v.Y, Z + v.Z);
        public Point3d Subtract(Vector3d v) => new Point3d(X - v.X, Y - v.Y, Z - v.Z);
        public Vector3d GetAsVector() => new Vector3d(X, Y, Z);
        public Point3d TransformBy(Matrix3d m) => m.Apply(this);
        public Point3d RotateBy(double angle, Vector3d axis, Point3d center) => TransformBy(Matrix3d.Rotation(angle, axis, center));
        public Point3d ScaleBy(double f, Point3d center) => TransformBy(Matrix3d.Scaling(f, center));
        public Point3d MultiplyBy(double f) => new Point3d(X * f, Y * f, Z * f);
        public Point2d Convert2d(Plane plane) { var p = TransformBy(Matrix3d.WorldToPlane(plane)); return new Point2d(p.X, p.Y); }
        public Point3d Project(Plane plane, Vector3d dir) => plane.IntersectWithLine(this, dir);
        public Point3d OrthoProject(Plane plane) => Project(plane, plane.Normal);
        public bool IsEqualTo(Point3d p) => IsEqualTo(p, Tolerance.Global);
        public bool IsEqualTo(Point3d p, Tolerance t) => DistanceTo(p) <= t.EqualPoint;
        public double[] ToArray() => new[] { X, Y, Z };
        public static Point3d operator +(Point3d p, Vector3d v) => p.Add(v);
        public static Point3d operator -(Point3d p, Vector3d v) => p.Subtract(v);
        public static Vector3d operator -(Point3d a, Point3d b) => b.GetVectorTo(a);
        public static Point3d operator *(Matrix3d m, Point3d p) => m.Apply(p);
        /// <summary>
        /// == here requires X, Y and Z to match exactly, unlike the platform's Point3d, where ==
        /// compares within Tolerance.Global; two points 1e-12 apart are unequal here but equal
        /// there.
        /// </summary>
        public static bool operator ==(Point3d a, Point3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3d a, Point3d b) => !(a == b);
        public override bool Equals(object o) => o is Point3d p && p == this;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 31) ^ (Z.GetHashCode() * 17);
        public override string ToString() => Fmt.Join(X, Y, Z);
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Vector3d(double[] xyz) : this(xyz[0], xyz[1], xyz[2]) { }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public double this[int i] => i == 0 ? X : i == 1 ? Y : Z;
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public double LengthSqrd => X * X + Y * Y + Z * Z;
        public Vector3d Add(Vector3d v) => new Vector3d(X + v.X, Y + v.Y, Z + v.Z);
        public Vector3d Subtract(Vector3d v) => new Vector3d(X - v.X, Y - v.Y, Z - v.Z);
        public Vector3d MultiplyBy(double f) => new Vector3d(X * f, Y * f, Z * f);
        public Vector3d DivideBy(double f) => new Vector3d(X / f, Y / f, Z / f);
        public Vector3d Negate() => new Vector3d(-X, -Y, -Z);
        public Vector3d GetNormal() { var l = Length; return l == 0 ? this : DivideBy(l); }
        public double DotProduct(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;
        public Vector3d CrossProduct(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        public Vector3d TransformBy(Matrix3d m) => m.Apply(this);
        public Vector3d RotateBy(double angle, Vector3d axis) => TransformBy(Matrix3d.Rotation(angle, axis, Point3d.Origin));
        /// <summary>Unsigned angle 0..π.</summary>
        public double GetAngleTo(Vector3d v) { var d = Length * v.Length; return d == 0 ? 0 : Math.Acos(Math.Max(-1, Math.Min(1, DotProduct(v) / d))); }
        /// <summary>Angle 0..2π measured counterclockwise about the reference vector.</summary>
        public double GetAngleTo(Vector3d v, Vector3d reference) { var a = GetAngleTo(v); return CrossProduct(v).DotProduct(reference) < 0 ? 2 * Math.PI - a : a; }
        public Vector3d GetPerpendicularVector() => Math.Abs(X) < 0.9 ? CrossProduct(XAxis).GetNormal() : CrossProduct(YAxis).GetNormal();
        public Vector2d Convert2d(Plane plane) { var v = TransformBy(Matrix3d.WorldToPlane(plane)); return new Vector2d(v.X, v.Y); }
        public bool IsParallelTo(Vector3d v) => IsParallelTo(v, Tolerance.Global);
        public bool IsParallelTo(Vector3d v, Tolerance t) => GetNormal().CrossProduct(v.GetNormal()).Length <= t.EqualVector;
        public bool IsCodirectionalTo(Vector3d v) => IsParallelTo(v) && DotProduct(v) > 0;
        public bool IsPerpendicularTo(Vector3d v) => Math.Abs(GetNormal().DotProduct(v.GetNormal())) <= Tolerance.Global.EqualVector;
        public bool IsZeroLength() => Length <= Tolerance.Global.EqualVector;
        public bool IsUnitLength() => Math.Abs(Length - 1) <= Tolerance.Global.EqualVector;
        public bool IsEqualTo(Vector3d v) => IsEqualTo(v, Tolerance.Global);
        public bool IsEqualTo(Vector3d v, Tolerance t) => Subtract(v).Length <= t.EqualVector;
        public static Vector3d operator +(Vector3d a, Vector3d b) => a.Add(b);
        public static Vector3d operator -(Vector3d a, Vector3d b) => a.Subtract(b);
        public static Vector3d operator -(Vector3d a) => a.Negate();
        public static Vector3d operator *(Vector3d a, double f) => a.MultiplyBy(f);
        public static Vector3d operator *(double f, Vector3d a) => a.MultiplyBy(f);
        public static Vector3d operator *(Matrix3d m, Vector3d v) => m.Apply(v);
        public static Vector3d operator /(Vector3d a, double f) => a.DivideBy(f);
        /// <summary>
        /// == compares components exactly in this stub, unlike the platform's Vector3d, where ==
        /// compares within Tolerance.Global.
        /// </summary>
        public static bool operator ==(Vector3d a, Vector3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3d a, Vector3d b) => !(a == b);
        public override bool Equals(object o) => o is Vector3d p && p == this;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 31) ^ (Z.GetHashCode() * 17);
        public override string ToString() => Fmt.Join(X, Y, Z);
    }

    public struct Scale3d
    {
        public Scale3d(double f) : this(f, f, f) { }
        public Scale3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public override string ToString() => Fmt.Join(X, Y, Z);
    }

    public class Point2dCollection : List<Point2d>
    {
        public Point2dCollection() { }
        public Point2dCollection(Point2d[] pts) : base(pts) { }
    }

    public class Point3dCollection : List<Point3d>, IDisposable
    {
        /// <summary>
        /// Dispose does nothing in this stub, unlike the platform's Point3dCollection, which wraps
        /// native storage that Dispose releases.
        /// </summary>
        public void Dispose() { }
        public Point3dCollection() { }
        public Point3dCollection(Point3d[] pts) : base(pts) { }
    }

    public class Int32Collection : List<int>, IDisposable { public void Dispose() { } }
    public class DoubleCollection : List<double>
    {
        public DoubleCollection() { }
        public DoubleCollection(double[] v) : base(v) { }
    }

    public class IntegerCollection : List<int> { }

    internal static class Fmt
    {
        internal static string Join(params double[] v) => "(" + string.Join(",", Array.ConvertAll(v, d => d.ToString("0.##########", System.Globalization.CultureInfo.InvariantCulture))) + ")";
    }
}
