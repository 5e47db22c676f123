// Stand-in for the BricsCAD .NET API (TD_Mgd, Teigha.Geometry): matrices, planes, coordinate systems.
using System;

namespace Teigha.Geometry
{
    /// <summary>4x4 affine matrix, row major, applied to column vectors.</summary>
    public struct Matrix3d
    {
        readonly double[] m;
        internal Matrix3d(double[] values) { m = values; }
        public Matrix3d(double[] values, bool copy) { m = (double[])values.Clone(); }
        double[] M => m ?? IdentityArray();
        static double[] IdentityArray() => new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        public static Matrix3d Identity => new Matrix3d(IdentityArray());
        public double this[int row, int col] => M[row * 4 + col];
        public double[] ToArray() => (double[])M.Clone();

        internal Point3d Apply(Point3d p)
        {
            var a = M;
            return new Point3d(a[0] * p.X + a[1] * p.Y + a[2] * p.Z + a[3],
                               a[4] * p.X + a[5] * p.Y + a[6] * p.Z + a[7],
                               a[8] * p.X + a[9] * p.Y + a[10] * p.Z + a[11]);
        }
        internal Vector3d Apply(Vector3d p)
        {
            var a = M;
            return new Vector3d(a[0] * p.X + a[1] * p.Y + a[2] * p.Z,
                                a[4] * p.X + a[5] * p.Y + a[6] * p.Z,
                                a[8] * p.X + a[9] * p.Y + a[10] * p.Z);
        }

        public static Matrix3d operator *(Matrix3d a, Matrix3d b) => a.PostMultiplyBy(b);
        /// <summary>this × b (b is applied first).</summary>
        public Matrix3d PostMultiplyBy(Matrix3d b)
        {
            var x = M; var y = b.M; var r = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++) r[i * 4 + j] += x[i * 4 + k] * y[k * 4 + j];
            return new Matrix3d(r);
        }
        public Matrix3d PreMultiplyBy(Matrix3d b) => b.PostMultiplyBy(this);

        public static Matrix3d Displacement(Vector3d v) { var r = IdentityArray(); r[3] = v.X; r[7] = v.Y; r[11] = v.Z; return new Matrix3d(r); }
        public static Matrix3d Scaling(double f, Point3d c)
        {
            var r = new double[] { f, 0, 0, c.X * (1 - f), 0, f, 0, c.Y * (1 - f), 0, 0, f, c.Z * (1 - f), 0, 0, 0, 1 };
            return new Matrix3d(r);
        }
        public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
        {
            var u = axis.GetNormal(); double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            var r = new double[] {
                t*u.X*u.X + c,     t*u.X*u.Y - s*u.Z, t*u.X*u.Z + s*u.Y, 0,
                t*u.X*u.Y + s*u.Z, t*u.Y*u.Y + c,     t*u.Y*u.Z - s*u.X, 0,
                t*u.X*u.Z - s*u.Y, t*u.Y*u.Z + s*u.X, t*u.Z*u.Z + c,     0,
                0, 0, 0, 1 };
            return Displacement(center.GetAsVector()) * new Matrix3d(r) * Displacement(center.GetAsVector().Negate());
        }
        public static Matrix3d Mirroring(Plane plane)
        {
            var n = plane.Normal.GetNormal();
            var r = new double[] { 1 - 2 * n.X * n.X, -2 * n.X * n.Y, -2 * n.X * n.Z, 0, -2 * n.X * n.Y, 1 - 2 * n.Y * n.Y, -2 * n.Y * n.Z, 0, -2 * n.X * n.Z, -2 * n.Y * n.Z, 1 - 2 * n.Z * n.Z, 0, 0, 0, 0, 1 };
            var o = plane.PointOnPlane.GetAsVector();
            return Displacement(o) * new Matrix3d(r) * Displacement(o.Negate());
        }
        public static Matrix3d Mirroring(Line3d line)
            => Rotation(Math.PI, line.Direction, line.PointOnLine);
        public static Matrix3d AlignCoordinateSystem(Point3d fromOrigin, Vector3d fromX, Vector3d fromY, Vector3d fromZ, Point3d toOrigin, Vector3d toX, Vector3d toY, Vector3d toZ)
            => CoordinateSystem3dTo(toOrigin, toX, toY, toZ) * CoordinateSystem3dTo(fromOrigin, fromX, fromY, fromZ).Inverse();
        static Matrix3d CoordinateSystem3dTo(Point3d o, Vector3d x, Vector3d y, Vector3d z)
            => new Matrix3d(new double[] { x.X, y.X, z.X, o.X, x.Y, y.Y, z.Y, o.Y, x.Z, y.Z, z.Z, o.Z, 0, 0, 0, 1 });
        public static Matrix3d PlaneToWorld(Vector3d normal) => PlaneToWorld(new Plane(Point3d.Origin, normal));
        public static Matrix3d PlaneToWorld(Plane plane)
        {
            var z = plane.Normal.GetNormal();
            var x = ArbitraryX(z); var y = z.CrossProduct(x);
            return CoordinateSystem3dTo(plane.PointOnPlane, x, y, z);
        }
        public static Matrix3d WorldToPlane(Vector3d normal) => PlaneToWorld(normal).Inverse();
        public static Matrix3d WorldToPlane(Plane plane) => PlaneToWorld(plane).Inverse();
        /// <summary>The arbitrary axis algorithm of the drawing format.</summary>
        internal static Vector3d ArbitraryX(Vector3d n)
        {
            n = n.GetNormal();
            return (Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64 ? Vector3d.YAxis.CrossProduct(n) : Vector3d.ZAxis.CrossProduct(n)).GetNormal();
        }

        public Matrix3d Inverse()
        {
            var a = M; var inv = new double[16]; var t = (double[])a.Clone();
            for (int i = 0; i < 4; i++) inv[i * 5] = 1;
            for (int c = 0; c < 4; c++)
            {
                int p = c; for (int r = c + 1; r < 4; r++) if (Math.Abs(t[r * 4 + c]) > Math.Abs(t[p * 4 + c])) p = r;
                if (Math.Abs(t[p * 4 + c]) < 1e-300) throw new InvalidOperationException("singular matrix");
                for (int k = 0; k < 4; k++) { (t[c * 4 + k], t[p * 4 + k]) = (t[p * 4 + k], t[c * 4 + k]); (inv[c * 4 + k], inv[p * 4 + k]) = (inv[p * 4 + k], inv[c * 4 + k]); }
                var d = t[c * 4 + c];
                for (int k = 0; k < 4; k++) { t[c * 4 + k] /= d; inv[c * 4 + k] /= d; }
                for (int r = 0; r < 4; r++) if (r != c) { var f = t[r * 4 + c]; for (int k = 0; k < 4; k++) { t[r * 4 + k] -= f * t[c * 4 + k]; inv[r * 4 + k] -= f * inv[c * 4 + k]; } }
            }
            return new Matrix3d(inv);
        }
        public double GetScale() => new Vector3d(M[0], M[4], M[8]).Length;
        public Vector3d Translation => new Vector3d(M[3], M[7], M[11]);
        public CoordinateSystem3d CoordinateSystem3d => new CoordinateSystem3d(new Point3d(M[3], M[7], M[11]), new Vector3d(M[0], M[4], M[8]), new Vector3d(M[1], M[5], M[9]));
        public bool IsEqualTo(Matrix3d o) { for (int i = 0; i < 16; i++) if (Math.Abs(M[i] - o.M[i]) > 1e-10) return false; return true; }
        public override string ToString() => string.Join(",", M);
    }

    public struct Matrix2d
    {
        readonly double a, b, c, d, tx, ty; readonly bool set;
        Matrix2d(double a, double b, double c, double d, double tx, double ty) { this.a = a; this.b = b; this.c = c; this.d = d; this.tx = tx; this.ty = ty; set = true; }
        public static Matrix2d Identity => new Matrix2d(1, 0, 0, 1, 0, 0);
        internal Point2d Apply(Point2d p) => set ? new Point2d(a * p.X + b * p.Y + tx, c * p.X + d * p.Y + ty) : p;
        internal Vector2d Apply(Vector2d p) => set ? new Vector2d(a * p.X + b * p.Y, c * p.X + d * p.Y) : p;
        public static Matrix2d Displacement(Vector2d v) => new Matrix2d(1, 0, 0, 1, v.X, v.Y);
        public static Matrix2d Rotation(double ang, Point2d c)
        {
            double cs = Math.Cos(ang), sn = Math.Sin(ang);
            return new Matrix2d(cs, -sn, sn, cs, c.X - cs * c.X + sn * c.Y, c.Y - sn * c.X - cs * c.Y);
        }
        public static Matrix2d Scaling(double f, Point2d c) => new Matrix2d(f, 0, 0, f, c.X * (1 - f), c.Y * (1 - f));
        Matrix2d Full => set ? this : Identity;
        /// <summary>l * r applies r first, then l.</summary>
        public static Matrix2d operator *(Matrix2d l, Matrix2d r)
        {
            l = l.Full; r = r.Full;
            return new Matrix2d(l.a * r.a + l.b * r.c, l.a * r.b + l.b * r.d, l.c * r.a + l.d * r.c, l.c * r.b + l.d * r.d, l.a * r.tx + l.b * r.ty + l.tx, l.c * r.tx + l.d * r.ty + l.ty);
        }
        public Matrix2d Inverse()
        {
            var m = Full; double det = m.a * m.d - m.b * m.c;
            return new Matrix2d(m.d / det, -m.b / det, -m.c / det, m.a / det, (m.b * m.ty - m.d * m.tx) / det, (m.c * m.tx - m.a * m.ty) / det);
        }
        public CoordinateSystem2d CoordinateSystem2d { get { var m = Full; return new CoordinateSystem2d(new Point2d(m.tx, m.ty), new Vector2d(m.a, m.c), new Vector2d(m.b, m.d)); } }
    }

    public struct CoordinateSystem2d
    {
        public CoordinateSystem2d(Point2d origin, Vector2d xAxis, Vector2d yAxis) { Origin = origin; Xaxis = xAxis; Yaxis = yAxis; }
        public Point2d Origin { get; }
        public Vector2d Xaxis { get; }
        public Vector2d Yaxis { get; }
    }

    public class Plane
    {
        public Plane() : this(Point3d.Origin, Vector3d.ZAxis) { }
        public Plane(Point3d origin, Vector3d normal) { PointOnPlane = origin; Normal = normal.GetNormal(); }
        public Plane(Point3d origin, Vector3d u, Vector3d v) : this(origin, u.CrossProduct(v)) { }
        public Plane(Point3d p1, Point3d p2, Point3d p3) : this(p1, p1.GetVectorTo(p2).CrossProduct(p1.GetVectorTo(p3))) { }
        public Point3d PointOnPlane { get; }
        public Vector3d Normal { get; }
        public double DistanceTo(Point3d p) => Math.Abs(PointOnPlane.GetVectorTo(p).DotProduct(Normal));
        internal Point3d IntersectWithLine(Point3d p, Vector3d dir)
        {
            var den = dir.DotProduct(Normal);
            if (Math.Abs(den) < 1e-15) return p;
            var t = p.GetVectorTo(PointOnPlane).DotProduct(Normal) / den;
            return p.Add(dir.MultiplyBy(t));
        }
    }

    public struct CoordinateSystem3d
    {
        public CoordinateSystem3d(Point3d origin, Vector3d xAxis, Vector3d yAxis) { Origin = origin; Xaxis = xAxis; Yaxis = yAxis; }
        public Point3d Origin { get; }
        public Vector3d Xaxis { get; }
        public Vector3d Yaxis { get; }
        public Vector3d Zaxis => Xaxis.CrossProduct(Yaxis);
    }
}
