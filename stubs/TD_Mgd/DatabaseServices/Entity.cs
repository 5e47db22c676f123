// Stand-in for the BricsCAD .NET API (TD_Mgd, Teigha.DatabaseServices): entities and curves, with the
// geometry (parameters, distances, closest points, splitting) computed from their segments.
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public abstract class Entity : DBObject
    {
        string layer; // none until set: appended, the entity takes the drawing's current layer (CLAYER)
        Color color = Color.FromColorIndex(ColorMethod.ByLayer, 256);
        string linetype = "ByLayer";
        double linetypeScale = 1;
        LineWeight lineWeight = LineWeight.ByLayer;
        bool visible = true;

        /// <summary>Draws the entity into a draw context (recorded there).</summary>
        public bool WorldDraw(Teigha.GraphicsInterface.WorldDraw wd) => wd.Geometry.Draw(this);

        public string Layer
        {
            get => layer ?? "0";
            set
            {
                AssertWrite();
                if (Db != null && !((LayerTable)Db.Lookup(Db.LayerTableId.H)).Has(value)) throw new Teigha.Runtime.Exception(ErrorStatus.KeyNotFound, "layer '" + value + "' not found");
                layer = value;
            }
        }
        public ObjectId LayerId
        {
            get => Db == null ? ObjectId.Null : ((LayerTable)Db.Lookup(Db.LayerTableId.H))[Layer];
            set { AssertWrite(); layer = ((LayerTableRecord)value.Db.Lookup(value.H)).Name; }
        }
        public Color Color { get => color; set { AssertWrite(); color = value; } }
        public void SetLayerId(ObjectId layerId, bool doSubents) => LayerId = layerId;
        public int ColorIndex { get => color.ColorIndex; set { AssertWrite(); color = Color.FromColorIndex(value == 256 ? ColorMethod.ByLayer : value == 0 ? ColorMethod.ByBlock : ColorMethod.ByAci, (short)value); } }
        public string Linetype { get => linetype; set { AssertWrite(); linetype = value; } }
        public ObjectId LinetypeId
        {
            get => Db == null ? ObjectId.Null : ((LinetypeTable)Db.Lookup(Db.LinetypeTableId.H))[linetype];
            set { AssertWrite(); linetype = ((LinetypeTableRecord)value.Db.Lookup(value.H)).Name; }
        }
        public double LinetypeScale { get => linetypeScale; set { AssertWrite(); linetypeScale = value; } }
        public LineWeight LineWeight { get => lineWeight; set { AssertWrite(); lineWeight = value; } }
        public bool Visible { get => visible; set { AssertWrite(); visible = value; } }
        /// <summary>
        /// Unlike the other property setters here, this one skips the write-open check, whereas in
        /// the real API setting any entity property on an object that is not open for write throws.
        /// </summary>
        public Transparency Transparency { get; set; }
        public HyperLinkCollection Hyperlinks { get; } = new HyperLinkCollection();
        public string PlotStyleName { get; set; } = "ByLayer";
        public ObjectId BlockId => OwnerId;
        public string BlockName => Db?.Lookup(OwnerId.H) is BlockTableRecord b ? b.Name : "";
        /// <summary>
        /// Always the identity matrix in this stub, whereas the real Ecs follows the entity's
        /// normal and differs from the identity for entities lying outside the XY plane.
        /// </summary>
        public Matrix3d Ecs => Matrix3d.Identity;
        public virtual bool IsPlanar => true;

        public void SetDatabaseDefaults() => SetDatabaseDefaults(HostApplicationServices.WorkingDatabase);
        public void SetDatabaseDefaults(Database db)
        {
            if (db == null) return;
            layer = CurrentLayer(db);
            color = db.Cecolor;
        }
        internal void TakeCurrentLayer() { if (layer == null) layer = CurrentLayer(Db); }
        static string CurrentLayer(Database db) => ((LayerTableRecord)db.Lookup(db.Clayer.H)).Name;
        internal virtual void OnAppended(BlockTableRecord owner) { }

        public void TransformBy(Matrix3d m) { AssertWrite(); Transform(m); }
        /// <summary>Each entity type moves its own geometry.</summary>
        protected internal abstract void Transform(Matrix3d m);
        public Entity GetTransformedCopy(Matrix3d m) { var c = (Entity)Clone(); c.Transform(m); return c; }

        /// <summary>The points whose bounding box is the extents.</summary>
        protected internal abstract IEnumerable<Point3d> ExtentPoints();
        public Extents3d GeometricExtents
        {
            get
            {
                if (!TryGetExtents(out var e)) throw new Teigha.Runtime.Exception(ErrorStatus.InvalidInput, "entity has no extents");
                return e;
            }
        }
        public Extents3d? Bounds => TryGetExtents(out var e) ? e : null;
        internal bool TryGetExtents(out Extents3d e)
        {
            var pts = ExtentPoints().ToList();
            e = pts.Count == 0 ? default : Extents3d.Of(pts);
            return pts.Count > 0;
        }

        public void IntersectWith(Entity other, Intersect mode, Point3dCollection points, IntPtr a, IntPtr b) => EntityIntersections.Intersect(this, other, mode, null, points);
        public void IntersectWith(Entity other, Intersect mode, Plane projectionPlane, Point3dCollection points, IntPtr a, IntPtr b) => EntityIntersections.Intersect(this, other, mode, projectionPlane, points);
        public virtual void Explode(DBObjectCollection entitySet) => throw new Teigha.Runtime.Exception(ErrorStatus.NotApplicable, GetType().Name + " cannot be exploded");
        public void ExplodeGeometry(DBObjectCollection entitySet) => Explode(entitySet);
        /// <summary>A highlight overrule registered on the entity's class takes the call.</summary>
        public void Highlight() { var o = Overrule.Find<HighlightOverrule>(this); if (o != null) o.Highlight(this, default, true); else IsHighlighted = true; }
        public void Unhighlight() { var o = Overrule.Find<HighlightOverrule>(this); if (o != null) o.Unhighlight(this, default, true); else IsHighlighted = false; }
        internal bool IsHighlighted { get; set; }
        /// <summary>
        /// An empty body here: nothing is redrawn, whereas the real Draw regenerates the entity's
        /// graphics.
        /// </summary>
        public void Draw() { }
        public void RecordGraphicsModified(bool setModified) { }
        public void List() => HostApplicationServices.Current?.WriteLine(Describe());
        /// <summary>What LIST prints about the entity's geometry.</summary>
        public virtual string Describe() => GetType().Name;
        protected internal override void CopyDeep(DBObject source) { }
    }

    public class HyperLink
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string SubLocation { get; set; }
    }
    public class HyperLinkCollection : System.Collections.ObjectModel.Collection<HyperLink> { }

    public struct FullSubentityPath { public ObjectId[] GetObjectIds() => new ObjectId[0]; }

    public class HighlightOverrule : Overrule
    {
        public virtual void Highlight(Entity entity, FullSubentityPath subId, bool highlightAll) => entity.IsHighlighted = true;
        public virtual void Unhighlight(Entity entity, FullSubentityPath subId, bool highlightAll) => entity.IsHighlighted = false;
    }

    /// <summary>One piece of a curve: a straight or circular segment, run by a local parameter 0..1.</summary>
    internal abstract class Piece
    {
        public abstract Point3d At(double t);
        public abstract Vector3d Derivative(double t);
        public abstract double Length { get; }
        public abstract double Closest(Point3d p);
        public virtual double DistanceToT(double d) => Length == 0 ? 0 : d / Length;
    }
    internal sealed class LinePiece : Piece
    {
        public readonly Point3d A, B;
        public LinePiece(Point3d a, Point3d b) { A = a; B = b; }
        public override Point3d At(double t) => A.Add(A.GetVectorTo(B).MultiplyBy(t));
        public override Vector3d Derivative(double t) => A.GetVectorTo(B);
        public override double Length => A.DistanceTo(B);
        public override double Closest(Point3d p) { var d = A.GetVectorTo(B); return d.LengthSqrd == 0 ? 0 : Math.Max(0, Math.Min(1, A.GetVectorTo(p).DotProduct(d) / d.LengthSqrd)); }
    }
    internal sealed class ArcPiece : Piece
    {
        public readonly Point3d Center; public readonly Vector3d U, V; public readonly double Radius, Start, Sweep;
        /// <summary>Sweep is signed: positive is counterclockwise about U×V.</summary>
        public ArcPiece(Point3d c, Vector3d u, Vector3d v, double r, double start, double sweep) { Center = c; U = u; V = v; Radius = r; Start = start; Sweep = sweep; }
        public override Point3d At(double t) { var a = Start + Sweep * t; return Center.Add(U.MultiplyBy(Radius * Math.Cos(a))).Add(V.MultiplyBy(Radius * Math.Sin(a))); }
        public override Vector3d Derivative(double t) { var a = Start + Sweep * t; return U.MultiplyBy(-Radius * Math.Sin(a) * Sweep).Add(V.MultiplyBy(Radius * Math.Cos(a) * Sweep)); }
        public override double Length => Math.Abs(Sweep) * Radius;
        public override double Closest(Point3d p)
        {
            var w = Center.GetVectorTo(p); var a = Math.Atan2(w.DotProduct(V), w.DotProduct(U));
            double best = 0, bd = double.MaxValue;
            for (int k = -2; k <= 2; k++)
            {
                var t = Math.Max(0, Math.Min(1, (a + 2 * Math.PI * k - Start) / Sweep));
                var d = At(t).DistanceTo(p); if (d < bd) { bd = d; best = t; }
            }
            return best;
        }
        /// <summary>The arc of a polyline segment from a to b with the given bulge, in the plane z = elevation.</summary>
        public static Piece FromBulge(Point2d a, Point2d b, double bulge, double z)
        {
            var pa = new Point3d(a.X, a.Y, z); var pb = new Point3d(b.X, b.Y, z);
            if (Math.Abs(bulge) < 1e-12 || a.IsEqualTo(b)) return new LinePiece(pa, pb);
            var theta = 4 * Math.Atan(bulge); var chord = a.GetDistanceTo(b); var r = chord / (2 * Math.Sin(Math.Abs(theta) / 2));
            var mid = new Point2d((a.X + b.X) / 2, (a.Y + b.Y) / 2); var n = a.GetVectorTo(b).GetNormal().GetPerpendicularVector();
            var h = r * Math.Cos(theta / 2) * Math.Sign(bulge); var c = mid.Add(n.MultiplyBy(h));
            var start = c.GetVectorTo(a).Angle;
            return new ArcPiece(new Point3d(c.X, c.Y, z), Vector3d.XAxis, Vector3d.YAxis, r, start, theta);
        }
    }

    public abstract class Curve : Entity
    {
        internal abstract List<Piece> Pieces();
        /// <summary>Curve parameter of piece i at local t; polylines use i + t.</summary>
        internal virtual double ToParam(int i, double t) => i + t;
        internal virtual void FromParam(double p, out int i, out double t)
        {
            var n = Pieces().Count; if (n == 0) { i = 0; t = 0; return; }
            i = (int)Math.Floor(p); if (i >= n) i = n - 1; if (i < 0) i = 0; t = p - i;
        }
        public virtual double StartParam => ToParam(0, 0);
        public virtual double EndParam => ToParam(Math.Max(0, Pieces().Count - 1), Pieces().Count == 0 ? 0 : 1);
        public virtual Point3d StartPoint { get => Pieces().Count == 0 ? new Point3d() : Pieces()[0].At(0); set => throw new Teigha.Runtime.Exception(ErrorStatus.NotApplicable); }
        public virtual Point3d EndPoint { get { var p = Pieces(); return p.Count == 0 ? new Point3d() : p[p.Count - 1].At(1); } set => throw new Teigha.Runtime.Exception(ErrorStatus.NotApplicable); }
        public virtual bool Closed { get => false; set { } }
        /// <summary>
        /// Always false in this stub, whereas the real API reports closed periodic curves such as
        /// circles and ellipses as periodic.
        /// </summary>
        public bool IsPeriodic => false;
        public double Length => Pieces().Sum(x => x.Length);
        /// <summary>The curve as a spline through points sampled along it.</summary>
        public Spline Spline => new Spline(new Point3dCollection(Sample().Concat(new[] { EndPoint }).ToArray()), 3, 0);
        public virtual double Area => Math.Abs(SignedArea());
        internal double SignedArea()
        {
            var pts = Sample().ToList(); double a = 0;
            for (int i = 0; i < pts.Count; i++) { var p = pts[i]; var q = pts[(i + 1) % pts.Count]; a += p.X * q.Y - q.X * p.Y; }
            return a / 2;
        }
        internal IEnumerable<Point3d> Sample()
        {
            foreach (var pc in Pieces()) { var n = pc is ArcPiece ? 32 : 1; for (int k = 0; k < n; k++) yield return pc.At((double)k / n); }
        }

        void Check(double p) { if (p < StartParam - 1e-9 || p > EndParam + 1e-9) throw new Teigha.Runtime.Exception(ErrorStatus.InvalidInput, "parameter " + p + " is off the curve"); }
        public Point3d GetPointAtParameter(double p) { Check(p); FromParam(p, out var i, out var t); return Pieces()[i].At(t); }
        public double GetDistanceAtParameter(double p)
        {
            Check(p); FromParam(p, out var i, out var t); var ps = Pieces();
            return ps.Take(i).Sum(x => x.Length) + ps[i].Length * t;
        }
        public double GetParameterAtDistance(double d)
        {
            if (d < -1e-9 || d > Length + 1e-9) throw new Teigha.Runtime.Exception(ErrorStatus.InvalidInput, "distance " + d + " is off the curve");
            var ps = Pieces();
            for (int i = 0; i < ps.Count; i++) { if (d <= ps[i].Length + 1e-12 || i == ps.Count - 1) return ToParam(i, Math.Min(1, ps[i].DistanceToT(d))); d -= ps[i].Length; }
            return StartParam;
        }
        public Point3d GetPointAtDist(double d) => GetPointAtParameter(GetParameterAtDistance(d));
        public double GetDistAtPoint(Point3d p) => GetDistanceAtParameter(GetParameterAtPoint(p));
        public double GetParameterAtPoint(Point3d p)
        {
            var ps = Pieces();
            for (int i = 0; i < ps.Count; i++) { var t = ps[i].Closest(p); if (ps[i].At(t).DistanceTo(p) < 1e-6) return ToParam(i, t); }
            throw new Teigha.Runtime.Exception(ErrorStatus.InvalidInput, "point " + p + " is not on the curve");
        }
        /// <summary>
        /// The extend flag is ignored: the nearest point is sought only on the curve's own pieces,
        /// whereas the real method with extend set also searches the curve's extension.
        /// </summary>
        public Point3d GetClosestPointTo(Point3d p, bool extend)
        {
            var ps = Pieces(); Point3d best = StartPoint; var bd = double.MaxValue;
            foreach (var pc in ps) { var q = pc.At(pc.Closest(p)); var d = q.DistanceTo(p); if (d < bd) { bd = d; best = q; } }
            return best;
        }
        /// <summary>
        /// The direction is dropped and the plain nearest point is returned, whereas the real
        /// overload projects the curve along that direction before measuring.
        /// </summary>
        public Point3d GetClosestPointTo(Point3d p, Vector3d direction, bool extend) => GetClosestPointTo(p, extend);
        public Vector3d GetFirstDerivative(double p) { Check(p); FromParam(p, out var i, out var t); return Pieces()[i].Derivative(t); }
        public Vector3d GetFirstDerivative(Point3d p) => GetFirstDerivative(GetParameterAtPoint(p));
        /// <summary>
        /// Always the zero vector here, whereas the real method returns the curve's actual second
        /// derivative, which is nonzero on an arc for instance.
        /// </summary>
        public Vector3d GetSecondDerivative(double p) => new Vector3d();
        /// <summary>
        /// Always the plane through the start point with the Z axis as normal, whereas the real
        /// method computes the plane the curve lies in and throws for a non-planar curve.
        /// </summary>
        public Plane GetPlane() => new Plane(StartPoint, Vector3d.ZAxis);

        /// <summary>Appends curves that continue this one end to start.</summary>
        public virtual void JoinEntities(Entity[] others) => throw new Teigha.Runtime.Exception(ErrorStatus.NotImplementedYet, "join of " + GetType().Name);
        public virtual void ReverseCurve() => throw new Teigha.Runtime.Exception(ErrorStatus.NotImplementedYet);
        public DBObjectCollection GetSplitCurves(Point3dCollection points)
            => GetSplitCurves(new DoubleCollection(points.Select(GetParameterAtPoint).ToArray()));
        public virtual DBObjectCollection GetSplitCurves(DoubleCollection parameters)
        {
            var r = new DBObjectCollection();
            var ps = parameters.Where(p => p > StartParam + 1e-9 && p < EndParam - 1e-9).OrderBy(p => p).Distinct().ToList();
            // a closed polyline is cut like an open one from its start to its end (over its closing segment):
            // one point gives two pieces, which JoinEntities puts together again starting at that point
            ps.Insert(0, StartParam); ps.Add(EndParam);
            for (int k = 0; k + 1 < ps.Count; k++) r.Add(SubCurve(ps[k], ps[k + 1]));
            return r;
        }
        /// <summary>The part of the curve between two parameters, of the same type.</summary>
        internal virtual Curve SubCurve(double p0, double p1) => throw new Teigha.Runtime.Exception(ErrorStatus.NotImplementedYet, "split of " + GetType().Name);
        public virtual DBObjectCollection GetOffsetCurves(double offset) => throw new Teigha.Runtime.Exception(ErrorStatus.NotImplementedYet, "offset of " + GetType().Name);
        public Point3dCollection IntersectWith(Entity other) { var r = new Point3dCollection(); EntityIntersections.IntersectWith(this, other, Intersect.OnBothOperands, r, IntPtr.Zero, IntPtr.Zero); return r; }
        protected internal override IEnumerable<Point3d> ExtentPoints() => Sample().Concat(new[] { EndPoint });
    }

    public enum Intersect { OnBothOperands = 0, ExtendThis = 1, ExtendArgument = 2, ExtendBoth = 3 }

    public static class EntityIntersections
    {
        /// <summary>Intersections of straight pieces of two curves in the XY plane (arcs are sampled).</summary>
        public static void IntersectWith(this Entity self, Entity other, Intersect mode, Point3dCollection points, long a, long b) => self.IntersectWith(other, mode, points, IntPtr.Zero, IntPtr.Zero);
        public static void IntersectWith(this Entity self, Entity other, Intersect mode, Point3dCollection points, IntPtr a, IntPtr b) => Intersect(self, other, mode, null, points);

        /// <summary>Intersections of the straight pieces (arcs sampled) seen along the plane's normal (XY without a plane);
        /// the points lie on self. Extending modes prolong the first and last piece of that operand.</summary>
        internal static void Intersect(Entity self, Entity other, Intersect mode, Plane plane, Point3dCollection points)
        {
            if (!(self is Curve c1) || !(other is Curve c2)) return;
            // Intersections come from straight chords between sampled points, so any found on arcs
            // are approximate, whereas the real IntersectWith computes exact intersections of the
            // true geometry.
            var s1 = c1.Sample().Concat(new[] { c1.EndPoint }).ToList(); var s2 = c2.Sample().Concat(new[] { c2.EndPoint }).ToList();
            var n = plane?.Normal ?? Vector3d.ZAxis; var u = n.CrossProduct(Vector3d.XAxis);
            if (u.Length < 1e-9) u = n.CrossProduct(Vector3d.YAxis);
            var v = n.CrossProduct(u);
            Func<Vector3d, Vector3d, double> cross = (x, y) => x.DotProduct(u) * y.DotProduct(v) - x.DotProduct(v) * y.DotProduct(u);
            bool ext1 = mode == Teigha.DatabaseServices.Intersect.ExtendThis || mode == Teigha.DatabaseServices.Intersect.ExtendBoth;
            bool ext2 = mode == Teigha.DatabaseServices.Intersect.ExtendArgument || mode == Teigha.DatabaseServices.Intersect.ExtendBoth;
            Func<double, bool, bool, bool> within = (t, first, last) => (t >= -1e-9 || first) && (t <= 1 + 1e-9 || last);
            for (int i = 0; i + 1 < s1.Count; i++)
                for (int j = 0; j + 1 < s2.Count; j++)
                {
                    Vector3d r = s1[i].GetVectorTo(s1[i + 1]), q = s2[j].GetVectorTo(s2[j + 1]), d = s1[i].GetVectorTo(s2[j]);
                    var den = cross(r, q);
                    if (Math.Abs(den) < 1e-12) continue;
                    double t = cross(d, q) / den, w = cross(d, r) / den;
                    if (!within(t, ext1 && i == 0, ext1 && i + 2 == s1.Count) || !within(w, ext2 && j == 0, ext2 && j + 2 == s2.Count)) continue;
                    var p = s1[i] + r * t;
                    if (!points.Cast<Point3d>().Any(x => x.IsEqualTo(p, new Tolerance(1e-9, 1e-6)))) points.Add(p);
                }
        }
    }
}
