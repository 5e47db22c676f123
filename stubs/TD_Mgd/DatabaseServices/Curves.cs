// Stand-in for the BricsCAD .NET API (TD_Mgd, Teigha.DatabaseServices): lines, arcs, circles, polylines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public class Line : Curve
    {
        Point3d a, b;
        public Line() { }
        public Line(Point3d start, Point3d end) { a = start; b = end; }
        public override Point3d StartPoint { get => a; set { AssertWrite(); a = value; } }
        public override Point3d EndPoint { get => b; set { AssertWrite(); b = value; } }
        public Vector3d Delta => a.GetVectorTo(b);
        public double Angle => new Vector2d(b.X - a.X, b.Y - a.Y).Angle;
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Thickness { get; set; }
        internal override List<Piece> Pieces() => new List<Piece> { new LinePiece(a, b) };
        internal override double ToParam(int i, double t) => t * a.DistanceTo(b);
        internal override void FromParam(double p, out int i, out double t) { i = 0; var l = a.DistanceTo(b); t = l == 0 ? 0 : p / l; }
        internal override Curve SubCurve(double p0, double p1) => new Line(GetPointAtParameter(p0), GetPointAtParameter(p1));
        public override void ReverseCurve() { AssertWrite(); (a, b) = (b, a); }
        protected internal override void Transform(Matrix3d m) { a = a.TransformBy(m); b = b.TransformBy(m); }
        public override DBObjectCollection GetOffsetCurves(double d)
        {
            var n = new Vector3d(b.Y - a.Y, a.X - b.X, 0).GetNormal().MultiplyBy(d);
            return new DBObjectCollection { new Line(a.Add(n), b.Add(n)) };
        }
        public override string Describe() => $"LINE from {a} to {b}, length {Length:0.####}";
    }

    public class Circle : Curve
    {
        Point3d center; double radius; Vector3d normal = Vector3d.ZAxis;
        public Circle() { }
        public Circle(Point3d center, Vector3d normal, double radius) { this.center = center; this.normal = normal; this.radius = radius; }
        public Point3d Center { get => center; set { AssertWrite(); center = value; } }
        public double Radius { get => radius; set { AssertWrite(); if (value <= 0) throw new Teigha.Runtime.Exception(ErrorStatus.InvalidInput, "radius must be positive"); radius = value; } }
        public double Diameter { get => 2 * radius; set => Radius = value / 2; }
        public Vector3d Normal { get => normal; set { AssertWrite(); normal = value.GetNormal(); } }
        public double Circumference => 2 * Math.PI * radius;
        public override bool Closed { get => true; set { } }
        public override double Area => Math.PI * radius * radius;
        public double Thickness { get; set; }
        internal override List<Piece> Pieces() { var u = Matrix3d.ArbitraryX(normal); return new List<Piece> { new ArcPiece(center, u, normal.CrossProduct(u), radius, 0, 2 * Math.PI) }; }
        internal override double ToParam(int i, double t) => t * 2 * Math.PI;
        internal override void FromParam(double p, out int i, out double t) { i = 0; t = p / (2 * Math.PI); }
        /// <summary>
        /// A non-uniform scale is not refused here. The new radius is measured along the circle's
        /// in-plane X direction only, so scaling x by 2 and y by 1 turns radius 5 into 10. The host
        /// API throws for circles and arcs scaled non-uniformly.
        /// </summary>
        protected internal override void Transform(Matrix3d m) { var e = center.Add(Matrix3d.ArbitraryX(normal).MultiplyBy(radius)); center = center.TransformBy(m); normal = normal.TransformBy(m).GetNormal(); radius = center.DistanceTo(e.TransformBy(m)); }
        public override DBObjectCollection GetOffsetCurves(double d) => new DBObjectCollection { new Circle(center, normal, radius + d) };
        public override string Describe() => $"CIRCLE center {center}, radius {radius:0.####}";
    }

    public class Ellipse : Curve
    {
        Point3d center; Vector3d normal = Vector3d.ZAxis, major = Vector3d.XAxis; double ratio = 1, start, end = 2 * Math.PI;
        public Point3d Center => center;
        public Vector3d Normal => normal;
        public Vector3d MajorAxis => major;
        public Vector3d MinorAxis => normal.CrossProduct(major).MultiplyBy(ratio);
        public double RadiusRatio => ratio;
        /// <summary>
        /// start and end serve both as angles and as the parameters of the form cos a, sin a on the
        /// scaled axes. In the host API StartAngle is the geometric angle from the major axis, and
        /// it differs from StartParam when the ratio is not 1. For example, at ratio 0.5 the
        /// parameter 45° lies at the geometric angle atan(0.5), about 26.6°.
        /// </summary>
        public double StartAngle => start;
        public double EndAngle => end;
        public void Set(Point3d center, Vector3d unitNormal, Vector3d majorAxis, double radiusRatio, double startAngle, double endAngle)
        { AssertWrite(); this.center = center; normal = unitNormal.GetNormal(); major = majorAxis; ratio = radiusRatio; start = startAngle; end = endAngle; }
        public override bool Closed { get => Math.Abs(end - start - 2 * Math.PI) < 1e-9; set { } }
        public override double Area => Math.PI * major.Length * major.Length * ratio;
        // Unit radius on the scaled axes: a point at angle a is center + major cos a + minor sin a.
        internal override List<Piece> Pieces() => new List<Piece> { new ArcPiece(center, major, MinorAxis, 1, start, end - start) };
        internal override double ToParam(int i, double t) => start + t * (end - start);
        internal override void FromParam(double p, out int i, out double t) { i = 0; t = (p - start) / (end - start); }
        protected internal override void Transform(Matrix3d m) { var a = center.Add(major).TransformBy(m); center = center.TransformBy(m); normal = normal.TransformBy(m).GetNormal(); major = center.GetVectorTo(a); }
        public override string Describe() => $"ELLIPSE center {center}, major axis {major}, ratio {ratio:0.####}";
    }

    public class Arc : Curve
    {
        Point3d center; double radius, start, end; Vector3d normal = Vector3d.ZAxis;
        public Arc() { }
        public Arc(Point3d center, double radius, double startAngle, double endAngle) : this(center, Vector3d.ZAxis, radius, startAngle, endAngle) { }
        public Arc(Point3d center, Vector3d normal, double radius, double startAngle, double endAngle) { this.center = center; this.normal = normal; this.radius = radius; start = startAngle; end = endAngle; }
        public Point3d Center { get => center; set { AssertWrite(); center = value; } }
        public double Radius { get => radius; set { AssertWrite(); radius = value; } }
        public double StartAngle { get => start; set { AssertWrite(); start = value; } }
        public double EndAngle { get => end; set { AssertWrite(); end = value; } }
        public Vector3d Normal { get => normal; set { AssertWrite(); normal = value.GetNormal(); } }
        public double TotalAngle { get { var s = end - start; while (s <= 0) s += 2 * Math.PI; return s; } }
        public double Thickness { get; set; }
        internal override List<Piece> Pieces() { var u = Matrix3d.ArbitraryX(normal); return new List<Piece> { new ArcPiece(center, u, normal.CrossProduct(u), radius, start, TotalAngle) }; }
        internal override double ToParam(int i, double t) => start + t * TotalAngle;
        internal override void FromParam(double p, out int i, out double t) { i = 0; t = (p - start) / TotalAngle; }
        protected internal override void Transform(Matrix3d m)
        {
            var ps = StartPoint.TransformBy(m); var pe = EndPoint.TransformBy(m);
            // The radius is taken from the transformed start point alone, so here an arc under a
            // non-uniform scale keeps its circular shape instead of being refused as in the host
            // API.
            center = center.TransformBy(m); normal = normal.TransformBy(m).GetNormal(); radius = center.DistanceTo(ps);
            var u = Matrix3d.ArbitraryX(normal); var v = normal.CrossProduct(u);
            double Ang(Point3d p) { var w = center.GetVectorTo(p); return Math.Atan2(w.DotProduct(v), w.DotProduct(u)); }
            start = Ang(ps); end = Ang(pe);
        }
        internal override Curve SubCurve(double p0, double p1) => new Arc(center, normal, radius, p0, p1);
        public override string Describe() => $"ARC center {center}, radius {radius:0.####}, from {start * 180 / Math.PI:0.##}° to {end * 180 / Math.PI:0.##}°";
    }

    public enum SegmentType { Line = 0, Arc = 1, Coincident = 2, Point = 3, Empty = 4 }

    /// <summary>Lightweight polyline: 2d vertices with bulges and widths at an elevation.</summary>
    public class Polyline : Curve
    {
        struct V { public Point2d P; public double Bulge, Sw, Ew; }
        List<V> vs = new List<V>();
        bool closed; double elevation; Vector3d normal = Vector3d.ZAxis;
        public Polyline() { }
        public Polyline(int vertices) { }
        public int NumberOfVertices => vs.Count;
        public override bool Closed { get => closed; set { AssertWrite(); closed = value; } }
        public double Elevation { get => elevation; set { AssertWrite(); elevation = value; } }
        public Vector3d Normal { get => normal; set { AssertWrite(); normal = value; } }
        public double Thickness { get; set; }
        public bool Plinegen { get; set; }
        public double ConstantWidth { get => vs.Count == 0 ? 0 : vs[0].Sw; set { AssertWrite(); for (int i = 0; i < vs.Count; i++) vs[i] = new V { P = vs[i].P, Bulge = vs[i].Bulge, Sw = value, Ew = value }; } }
        public bool HasBulges => vs.Any(v => v.Bulge != 0);
        public bool IsOnlyLines => !HasBulges;

        public void AddVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth)
        {
            AssertWrite();
            if (index < 0 || index > vs.Count) throw new Teigha.Runtime.Exception(ErrorStatus.InvalidIndex);
            vs.Insert(index, new V { P = pt, Bulge = bulge, Sw = startWidth, Ew = endWidth });
        }
        public void RemoveVertexAt(int index) { AssertWrite(); vs.RemoveAt(Idx(index)); }
        public override void JoinEntities(Entity[] others)
        {
            AssertWrite();
            foreach (var o in others)
            {
                // Only lightweight polylines that share an end point can be joined here, and a
                // Line or Arc throws "not joinable". The host's Polyline.JoinEntities also joins
                // lines and arcs that touch an end.
                if (!(o is Polyline p) || p.vs.Count == 0 || vs.Count == 0) throw new Teigha.Runtime.Exception(ErrorStatus.InvalidInput, "not joinable");
                // a curve ending where this one starts goes in front (two pieces of a loop give the loop from the piece's start)
                if (p.vs[p.vs.Count - 1].P.IsEqualTo(vs[0].P)) { vs.InsertRange(0, p.vs.Take(p.vs.Count - 1)); continue; }
                if (!p.vs[0].P.IsEqualTo(vs[vs.Count - 1].P)) throw new Teigha.Runtime.Exception(ErrorStatus.InvalidInput, "not joinable");
                var last = vs[vs.Count - 1]; last.Bulge = p.vs[0].Bulge; last.Ew = p.vs[0].Ew; vs[vs.Count - 1] = last;
                vs.AddRange(p.vs.Skip(1));
            }
        }
        public void Reset(bool reuse, int vertices) { AssertWrite(); if (!reuse) vs.Clear(); else if (vertices < vs.Count) vs.RemoveRange(vertices, vs.Count - vertices); }
        int Idx(int i) { if (i < 0 || i >= vs.Count) throw new Teigha.Runtime.Exception(ErrorStatus.InvalidIndex, "vertex " + i); return i; }
        public Point2d GetPoint2dAt(int i) => vs[Idx(i)].P;
        public Point3d GetPoint3dAt(int i) { var p = vs[Idx(i)].P; return new Point3d(p.X, p.Y, elevation); }
        public void SetPointAt(int i, Point2d p) { AssertWrite(); var v = vs[Idx(i)]; v.P = p; vs[i] = v; }
        public double GetBulgeAt(int i) => vs[Idx(i)].Bulge;
        public void SetBulgeAt(int i, double b) { AssertWrite(); var v = vs[Idx(i)]; v.Bulge = b; vs[i] = v; }
        public double GetStartWidthAt(int i) => vs[Idx(i)].Sw;
        public double GetEndWidthAt(int i) => vs[Idx(i)].Ew;
        public void SetStartWidthAt(int i, double w) { AssertWrite(); var v = vs[Idx(i)]; v.Sw = w; vs[i] = v; }
        public void SetEndWidthAt(int i, double w) { AssertWrite(); var v = vs[Idx(i)]; v.Ew = w; vs[i] = v; }
        int Segments => vs.Count < 2 ? 0 : closed ? vs.Count : vs.Count - 1;
        public SegmentType GetSegmentType(int i)
        {
            if (i >= Segments) return SegmentType.Empty;
            var a = vs[i].P; var b = vs[(i + 1) % vs.Count].P;
            return a.IsEqualTo(b) ? SegmentType.Coincident : vs[i].Bulge != 0 ? SegmentType.Arc : SegmentType.Line;
        }
        public LineSegment2d GetLineSegment2dAt(int i) => new LineSegment2d(vs[Idx(i)].P, vs[(i + 1) % vs.Count].P);
        public LineSegment3d GetLineSegmentAt(int i) => new LineSegment3d(GetPoint3dAt(i), GetPoint3dAt((i + 1) % vs.Count));
        public CircularArc3d GetArcSegmentAt(int i)
        {
            if (!(Pieces()[i] is ArcPiece a)) throw new Teigha.Runtime.Exception(ErrorStatus.NotApplicable, "segment " + i + " is not an arc");
            return a.Sweep > 0 ? new CircularArc3d(a.Center, Vector3d.ZAxis, Vector3d.XAxis, a.Radius, a.Start, a.Start + a.Sweep)
                               : new CircularArc3d(a.Center, Vector3d.ZAxis.Negate(), Vector3d.XAxis, a.Radius, -a.Start, -a.Start - a.Sweep);
        }
        public CircularArc2d GetArcSegment2dAt(int i)
        {
            if (!(Pieces()[i] is ArcPiece a)) throw new Teigha.Runtime.Exception(ErrorStatus.NotApplicable, "segment " + i + " is not an arc");
            var c = new Point2d(a.Center.X, a.Center.Y);
            return a.Sweep > 0 ? new CircularArc2d(c, a.Radius, a.Start, a.Start + a.Sweep, Vector2d.XAxis, false)
                               : new CircularArc2d(c, a.Radius, a.Start + a.Sweep, a.Start, Vector2d.XAxis, true);
        }
        internal override List<Piece> Pieces()
        {
            var r = new List<Piece>();
            for (int i = 0; i < Segments; i++) r.Add(ArcPiece.FromBulge(vs[i].P, vs[(i + 1) % vs.Count].P, vs[i].Bulge, elevation));
            return r;
        }
        public override Point3d StartPoint { get => vs.Count == 0 ? new Point3d() : GetPoint3dAt(0); set => SetPointAt(0, new Point2d(value.X, value.Y)); }
        public override Point3d EndPoint { get => vs.Count == 0 ? new Point3d() : closed ? GetPoint3dAt(0) : GetPoint3dAt(vs.Count - 1); set => SetPointAt(vs.Count - 1, new Point2d(value.X, value.Y)); }
        public override double EndParam => Segments;
        public override void ReverseCurve()
        {
            AssertWrite();
            var n = vs.Count; if (n < 2) return;
            var r = new List<V>();
            // Vertex k of the reversed polyline starts the segment that ended at old vertex n-1-k.
            for (int k = 0; k < n; k++)
            {
                var old = vs[n - 1 - k]; int seg = closed ? (n - 2 - k + n) % n : n - 2 - k;
                var b = seg >= 0 ? -vs[seg].Bulge : 0;
                r.Add(new V { P = old.P, Bulge = b, Sw = seg >= 0 ? vs[seg].Ew : 0, Ew = seg >= 0 ? vs[seg].Sw : 0 });
            }
            vs = r;
        }
        internal override Curve SubCurve(double p0, double p1)
        {
            var pl = new Polyline { elevation = elevation, normal = normal };
            FromParam(p0, out var i0, out var t0); FromParam(p1, out var i1, out var t1);
            if (t1 == 0 && i1 > i0) { i1--; t1 = 1; }
            for (int i = i0; i <= i1; i++)
            {
                var ta = i == i0 ? t0 : 0; var tb = i == i1 ? t1 : 1;
                var p = Pieces()[i].At(ta); var theta = 4 * Math.Atan(vs[i].Bulge) * (tb - ta);
                pl.vs.Add(new V { P = new Point2d(p.X, p.Y), Bulge = Math.Tan(theta / 4), Sw = vs[i].Sw, Ew = vs[i].Ew });
            }
            var e = Pieces()[i1].At(t1); pl.vs.Add(new V { P = new Point2d(e.X, e.Y) });
            return pl;
        }
        /// <summary>Offsets straight-segment polylines (positive to the right of the direction, as the host does for counterclockwise input).</summary>
        public override DBObjectCollection GetOffsetCurves(double d)
        {
            // Any bulged segment makes the offset throw NotImplementedYet here, while the host
            // also offsets polylines with arc segments. The result also keeps no widths or bulges:
            // each vertex is the meeting point of two offset neighbour segments.
            if (HasBulges) throw new Teigha.Runtime.Exception(ErrorStatus.NotImplementedYet, "offset of arc segments");
            var lines = new List<Tuple<Point2d, Vector2d>>();
            for (int i = 0; i < Segments; i++)
            {
                var a = vs[i].P; var b = vs[(i + 1) % vs.Count].P; var dir = a.GetVectorTo(b).GetNormal();
                var n = new Vector2d(dir.Y, -dir.X).MultiplyBy(d); lines.Add(Tuple.Create(a.Add(n), dir));
            }
            var r = new Polyline { closed = closed, elevation = elevation };
            for (int i = 0; i < vs.Count; i++)
            {
                Tuple<Point2d, Vector2d> prev = i > 0 ? lines[i - 1] : closed ? lines[lines.Count - 1] : null;
                Tuple<Point2d, Vector2d> next = i < lines.Count ? lines[i] : null;
                Point2d p;
                if (prev == null) p = next.Item1;
                else if (next == null) p = prev.Item1.Add(prev.Item2.MultiplyBy(vs[i - 1].P.GetDistanceTo(vs[i].P)));
                else p = new Line2d(prev.Item1, prev.Item2).IntersectWith(new Line2d(next.Item1, next.Item2)).DefaultIfEmpty(next.Item1).First();
                r.vs.Add(new V { P = p });
            }
            return new DBObjectCollection { r };
        }
        public override void Explode(DBObjectCollection set)
        {
            foreach (var pc in Pieces())
                if (pc is ArcPiece a) { var s = a.Sweep > 0 ? a.Start : a.Start + a.Sweep; set.Add(new Arc(a.Center, a.Radius, s, s + Math.Abs(a.Sweep))); }
                else { var l = (LinePiece)pc; set.Add(new Line(l.A, l.B)); }
        }
        protected internal override void Transform(Matrix3d m)
        {
            for (int i = 0; i < vs.Count; i++)
            {
                var p = new Point3d(vs[i].P.X, vs[i].P.Y, elevation).TransformBy(m);
                var v = vs[i]; v.P = new Point2d(p.X, p.Y); vs[i] = v;
            }
            if (vs.Count > 0) elevation = new Point3d(0, 0, elevation).TransformBy(m).Z;
            if (m[0, 0] * m[1, 1] - m[0, 1] * m[1, 0] < 0) for (int i = 0; i < vs.Count; i++) { var v = vs[i]; v.Bulge = -v.Bulge; vs[i] = v; }
        }
        protected internal override void CopyDeep(DBObject source) { vs = new List<V>(vs); }
        public override string Describe() => $"LWPOLYLINE {(closed ? "closed" : "open")}, elevation {elevation:0.####}, length {Length:0.####}, vertices " + string.Join(" ", vs.Select(v => v.P + (v.Bulge != 0 ? "b" + v.Bulge.ToString("0.####", System.Globalization.CultureInfo.InvariantCulture) : "")));
    }

    public enum Poly2dType { SimplePoly = 0, FitCurvePoly = 1, QuadSplinePoly = 2, CubicSplinePoly = 3 }
    public enum Poly3dType { SimplePoly = 0, QuadSplinePoly = 1, CubicSplinePoly = 2 }
    public enum Vertex2dType { SimpleVertex = 0, SplineControlVertex = 1, SplineFitVertex = 2, CurveFitVertex = 3 }
    public enum Vertex3dType { SimpleVertex = 0, ControlVertex = 1, FitVertex = 2 }

    public class Vertex2d : Entity
    {
        Point3d position; double bulge, sw, ew;
        public Vertex2d() { }
        public Vertex2d(Point3d position, double bulge, double startWidth, double endWidth, double tangent) { this.position = position; this.bulge = bulge; sw = startWidth; ew = endWidth; }
        public Point3d Position { get => position; set { AssertWrite(); position = value; } }
        public double Bulge { get => bulge; set { AssertWrite(); bulge = value; } }
        public double StartWidth { get => sw; set { AssertWrite(); sw = value; } }
        public double EndWidth { get => ew; set { AssertWrite(); ew = value; } }
        public Vertex2dType VertexType { get; set; }
        protected internal override void Transform(Matrix3d m) => position = position.TransformBy(m);
        protected internal override IEnumerable<Point3d> ExtentPoints() => new[] { position };
    }

    public class PolylineVertex3d : Entity
    {
        Point3d position;
        public PolylineVertex3d() { }
        public PolylineVertex3d(Point3d position) { this.position = position; }
        public Point3d Position { get => position; set { AssertWrite(); position = value; } }
        public Vertex3dType VertexType { get; set; }
        protected internal override void Transform(Matrix3d m) => position = position.TransformBy(m);
        protected internal override IEnumerable<Point3d> ExtentPoints() => new[] { position };
    }

    /// <summary>Base of the old-style polylines whose vertices are database objects of their own.</summary>
    public abstract class VertexPolyline<TV> : Curve, IEnumerable where TV : Entity
    {
        internal List<TV> Vertices = new List<TV>();
        bool closed;
        public override bool Closed { get => closed; set { AssertWrite(); closed = value; } }
        public ObjectId AppendVertex(TV v)
        {
            AssertWrite();
            Vertices.Add(v);
            return Db == null ? ObjectId.Null : Db.AddOwned(v, ObjectId);
        }
        public void InsertVertexAt(TV before, TV v) { AssertWrite(); Vertices.Insert(Vertices.IndexOf(before), v); if (Db != null) Db.AddOwned(v, ObjectId); }
        internal override void OnAppended(BlockTableRecord owner) { foreach (var v in Vertices) if (v.Database == null) Db.AddOwned(v, ObjectId); }
        protected internal override void OnErased(bool erasing) { foreach (var v in Vertices) if (v.Database != null && v.IsErased != erasing) { v.UpgradeOpen(); v.Erase(erasing); } }
        internal IEnumerable<TV> Live => Vertices.Where(v => !v.IsErased);
        internal abstract Point3d PosOf(TV v);
        internal virtual double BulgeOf(TV v) => 0;
        internal override List<Piece> Pieces()
        {
            var l = Live.ToList(); var r = new List<Piece>(); var n = l.Count < 2 ? 0 : closed ? l.Count : l.Count - 1;
            for (int i = 0; i < n; i++)
            {
                var a = PosOf(l[i]); var b = PosOf(l[(i + 1) % l.Count]);
                r.Add(BulgeOf(l[i]) == 0 ? new LinePiece(a, b) : ArcPiece.FromBulge(new Point2d(a.X, a.Y), new Point2d(b.X, b.Y), BulgeOf(l[i]), a.Z));
            }
            return r;
        }
        public override double EndParam => Pieces().Count;
        public override void ReverseCurve() { AssertWrite(); Vertices.Reverse(); }
        protected internal override void Transform(Matrix3d m) { foreach (var v in Vertices) v.Transform(m); }
        protected internal override void CopyDeep(DBObject source) { Vertices = Vertices.Select(v => (TV)v.Clone()).ToList(); }
        public IEnumerator GetEnumerator() => Live.Select(v => v.ObjectId).ToList().GetEnumerator();
        /// <summary>
        /// Only straight segments are exploded here, so a bulged segment of a 2d polyline adds
        /// nothing to the set. The host gives an Arc for each such segment.
        /// </summary>
        public override void Explode(DBObjectCollection set) { foreach (var pc in Pieces()) if (pc is LinePiece l) set.Add(new Line(l.A, l.B)); }
    }

    public class Polyline2d : VertexPolyline<Vertex2d>
    {
        double elevation;
        public Polyline2d() { }
        public Polyline2d(Poly2dType type, Point3dCollection vertices, double elevation, bool closed, double startWidth, double endWidth, DoubleCollection bulges)
        {
            this.elevation = elevation; Closed = closed; PolyType = type;
            for (int i = 0; i < vertices.Count; i++) Vertices.Add(new Vertex2d(vertices[i], bulges != null && i < bulges.Count ? bulges[i] : 0, startWidth, endWidth, 0));
        }
        /// <summary>
        /// PolyType and the vertex types are only stored. A fit-curve or spline polyline is
        /// measured, exploded and described through its vertices as if it were simple, whereas in
        /// the host its geometry follows the fitted curve or spline.
        /// </summary>
        public Poly2dType PolyType { get; set; }
        public double Elevation { get => elevation; set { AssertWrite(); elevation = value; } }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Thickness { get; set; }
        public double ConstantWidth { get; set; }
        public double DefaultStartWidth { get; set; }
        public double DefaultEndWidth { get; set; }
        internal override Point3d PosOf(Vertex2d v) => new Point3d(v.Position.X, v.Position.Y, elevation);
        internal override double BulgeOf(Vertex2d v) => v.Bulge;
        public override string Describe() => $"POLYLINE (2d) {(Closed ? "closed" : "open")}, elevation {elevation:0.####}, vertices " + string.Join(" ", Live.Select(v => PosOf(v).ToString()));
    }

    public class Polyline3d : VertexPolyline<PolylineVertex3d>
    {
        public Polyline3d() { }
        public Polyline3d(Poly3dType type, Point3dCollection vertices, bool closed) { PolyType = type; Closed = closed; foreach (var p in vertices) Vertices.Add(new PolylineVertex3d(p)); }
        public Poly3dType PolyType { get; set; }
        internal override Point3d PosOf(PolylineVertex3d v) => v.Position;
        internal override Curve SubCurve(double p0, double p1)
        {
            var pts = new Point3dCollection { GetPointAtParameter(p0) };
            for (int i = (int)Math.Floor(p0) + 1; i < p1 - 1e-9; i++) pts.Add(GetPointAtParameter(i));
            pts.Add(GetPointAtParameter(p1));
            return new Polyline3d(Poly3dType.SimplePoly, pts, false);
        }
        public override string Describe() => $"POLYLINE (3d) {(Closed ? "closed" : "open")}, length {Length:0.####}, vertices " + string.Join(" ", Live.Select(v => v.Position.ToString()));
    }
}
