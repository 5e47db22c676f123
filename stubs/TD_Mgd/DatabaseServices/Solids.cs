// Stand-in for the BricsCAD .NET API (TD_Mgd, Teigha.DatabaseServices): hatches, faces, meshes, splines,
// helices, solids and raster images. Solids are not modelled as boundary representations: a solid keeps
// the swept/lofted profiles and paths it was made from and its extents follow from them.
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public enum HatchPatternType { UserDefined = 0, PreDefined = 1, CustomDefined = 2 }
    [Flags] public enum HatchLoopTypes { Default = 0, External = 1, Polyline = 2, Derived = 4, Textbox = 8, Outermost = 16, NotClosed = 32, SelfIntersecting = 64, TextIsland = 128, Duplicate = 256 }
    public enum HatchStyle { Normal = 0, Outer = 1, Ignore = 2 }

    public class Hatch : Entity
    {
        /// <summary>A boundary loop: entities, or polyline vertices with bulges.</summary>
        class Loop { public HatchLoopTypes Type; public ObjectIdCollection Ids = new ObjectIdCollection(); public List<Point2d> Points = new List<Point2d>(); public List<double> Bulges = new List<double>(); }
        List<Loop> loops = new List<Loop>();
        List<Point3d> evaluated = new List<Point3d>();
        public HatchPatternType PatternType { get; private set; }
        public string PatternName { get; private set; } = "";
        public double PatternScale { get; set; } = 1;
        public double PatternAngle { get; set; }
        public bool PatternDouble { get; set; }
        public double PatternSpace { get; set; } = 1;
        public double Elevation { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public bool Associative { get; set; }
        public HatchStyle HatchStyle { get; set; }
        public int NumberOfLoops => loops.Count;
        public void SetHatchPattern(HatchPatternType type, string name) { AssertWrite(); PatternType = type; PatternName = name; }
        public void AppendLoop(HatchLoopTypes type, ObjectIdCollection ids) { AssertWrite(); loops.Add(new Loop { Type = type, Ids = new ObjectIdCollection(ids.ToArray()) }); }
        public void AppendLoop(HatchLoopTypes type, Point2dCollection vertices, DoubleCollection bulges) { AssertWrite(); loops.Add(new Loop { Type = type, Points = vertices.ToList(), Bulges = bulges.ToList() }); }
        public void RemoveLoopAt(int index) { AssertWrite(); loops.RemoveAt(index); }
        public HatchLoopTypes LoopTypeAt(int index) => loops[index].Type;
        public ObjectIdCollection GetAssociatedObjectIdsAt(int index) => loops[index].Ids;
        /// <summary>The boundary of a polyline loop, as the vertices it was given.</summary>
        public Point2dCollection GetLoopVerticesAt(int index) => new Point2dCollection(loops[index].Points.ToArray());
        /// <summary>Outer loops (the first, external, outermost) add their area, the others cut it out.</summary>
        public double Area => Math.Abs(loops.Select((l, i) => (i == 0 || (l.Type & (HatchLoopTypes.External | HatchLoopTypes.Outermost)) != 0 ? 1 : -1) * LoopArea(l)).Sum());
        static double LoopArea(Loop l)
        {
            if (l.Ids.Count > 0) return l.Ids.Where(i => !i.IsErased).Sum(i => i.Db.Lookup(i.H) is Curve c ? c.Area : 0);
            var pl = new Polyline();
            for (int i = 0; i < l.Points.Count; i++) pl.AddVertexAt(i, l.Points[i], i < l.Bulges.Count ? l.Bulges[i] : 0, 0, 0);
            pl.Closed = true;
            return pl.Area;
        }
        /// <summary>Takes the boundary points from the loops.</summary>
        public void EvaluateHatch(bool underEstimateNumLines)
        {
            AssertWrite();
            evaluated = loops.SelectMany(l => l.Ids.Where(i => !i.IsErased).SelectMany(i => ((Entity)i.Db.Lookup(i.H)).ExtentPoints())
                .Concat(l.Points.Select(p => new Point3d(p.X, p.Y, Elevation)))).ToList();
        }
        /// <summary>
        /// Only the evaluated boundary points move; loop vertices, Elevation and Normal stay as
        /// they were, whereas the real TransformBy moves the whole hatch, its boundary included.
        /// </summary>
        protected internal override void Transform(Matrix3d m) { evaluated = evaluated.Select(p => p.TransformBy(m)).ToList(); }
        protected internal override IEnumerable<Point3d> ExtentPoints() => evaluated;
        protected internal override void CopyDeep(DBObject source) { loops = loops.ToList(); evaluated = evaluated.ToList(); }
        public override string Describe() => $"HATCH {PatternName}, {loops.Count} loop(s)" + (evaluated.Count > 0 ? ", extents " + GeometricExtents : "");
    }

    public class Face : Entity
    {
        Point3d[] v = new Point3d[4];
        public Face() { }
        /// <summary>
        /// The four edge flags are dropped and IsEdgeVisibleAt always answers true, whereas the
        /// real Face keeps each edge's visibility as given.
        /// </summary>
        public Face(Point3d p0, Point3d p1, Point3d p2, Point3d p3, bool e0, bool e1, bool e2, bool e3) { v = new[] { p0, p1, p2, p3 }; }
        public Face(Point3d p0, Point3d p1, Point3d p2, bool e0, bool e1, bool e2, bool e3) : this(p0, p1, p2, p2, e0, e1, e2, e3) { }
        public Point3d GetVertexAt(short i) => v[i];
        public void SetVertexAt(short i, Point3d p) { AssertWrite(); v[i] = p; }
        public bool IsEdgeVisibleAt(short i) => true;
        protected internal override void Transform(Matrix3d m) { v = v.Select(p => p.TransformBy(m)).ToArray(); }
        protected internal override IEnumerable<Point3d> ExtentPoints() => v;
        protected internal override void CopyDeep(DBObject source) { v = (Point3d[])v.Clone(); }
        public override string Describe() => "3DFACE " + string.Join(" ", v.Select(p => p.ToString()));
    }

    /// <summary>A 2D solid (SOLID): four corners, filled in the order 0-1-3-2.</summary>
    public class Solid : Entity
    {
        Point3d[] v = new Point3d[4];
        public Solid() { }
        public Solid(Point3d p0, Point3d p1, Point3d p2, Point3d p3) { v = new[] { p0, p1, p2, p3 }; }
        public Point3d GetPointAt(short i) => v[i];
        public void SetPointAt(short i, Point3d p) { AssertWrite(); v[i] = p; }
        protected internal override void Transform(Matrix3d m) { v = v.Select(p => p.TransformBy(m)).ToArray(); }
        protected internal override IEnumerable<Point3d> ExtentPoints() => v;
        protected internal override void CopyDeep(DBObject source) { v = (Point3d[])v.Clone(); }
        public override string Describe() => "SOLID " + string.Join(" ", v.Select(p => p.ToString()));
    }

    /// <summary>A subdivision mesh: vertices and a face list (count, then that many vertex indices, per face).</summary>
    public class SubDMesh : Entity
    {
        public Point3dCollection Vertices { get; private set; } = new Point3dCollection();
        public Int32Collection FaceArray { get; private set; } = new Int32Collection();
        public int SmoothLevel { get; private set; }
        public void SetSubDMesh(Point3dCollection vertexArray, Int32Collection indexArray, int smoothLevel)
        {
            AssertWrite();
            Vertices = new Point3dCollection(vertexArray.ToArray()); FaceArray = new Int32Collection(); FaceArray.AddRange(indexArray); SmoothLevel = smoothLevel;
        }
        protected internal override void Transform(Matrix3d m) { Vertices = new Point3dCollection(Vertices.Select(p => p.TransformBy(m)).ToArray()); }
        protected internal override IEnumerable<Point3d> ExtentPoints() => Vertices;
        protected internal override void CopyDeep(DBObject source) { Vertices = new Point3dCollection(Vertices.ToArray()); var f = new Int32Collection(); f.AddRange(FaceArray); FaceArray = f; }
        public override string Describe() => $"MESH {Vertices.Count} vertices, faces " + string.Join(" ", FaceArray);
    }

    public class PolyFaceMeshVertex : Entity
    {
        public PolyFaceMeshVertex() { }
        public PolyFaceMeshVertex(Point3d p) { Position = p; }
        public Point3d Position { get; set; }
        protected internal override void Transform(Matrix3d m) => Position = Position.TransformBy(m);
        protected internal override IEnumerable<Point3d> ExtentPoints() => new[] { Position };
    }

    /// <summary>A face of a mesh: 1-based vertex indices (negative = invisible edge, 0 = unused).</summary>
    public class FaceRecord : Entity
    {
        short[] idx = new short[4];
        public FaceRecord() { }
        public FaceRecord(short v0, short v1, short v2, short v3) { idx = new[] { v0, v1, v2, v3 }; }
        public short GetVertexAt(short i) => idx[i];
        /// <summary>
        /// Unlike SetVertexAt on Face, this setter makes no write-open check, whereas the real
        /// FaceRecord throws when it is not open for write.
        /// </summary>
        public void SetVertexAt(short i, short v) { idx[i] = v; }
        protected internal override void Transform(Matrix3d m) { }
        protected internal override IEnumerable<Point3d> ExtentPoints() => new Point3d[0];
    }

    public class PolyFaceMesh : Entity, System.Collections.IEnumerable
    {
        List<PolyFaceMeshVertex> vertices = new List<PolyFaceMeshVertex>();
        List<FaceRecord> faces = new List<FaceRecord>();
        public int NumVertices => vertices.Count;
        public int NumFaces => faces.Count;
        public ObjectId AppendVertex(PolyFaceMeshVertex v) { AssertWrite(); vertices.Add(v); return Db == null ? ObjectId.Null : Db.AddOwned(v, ObjectId); }
        public ObjectId AppendFaceRecord(FaceRecord f) { AssertWrite(); faces.Add(f); return Db == null ? ObjectId.Null : Db.AddOwned(f, ObjectId); }
        internal override void OnAppended(BlockTableRecord owner) { foreach (var e in vertices.Cast<Entity>().Concat(faces)) if (e.Database == null) Db.AddOwned(e, ObjectId); }
        /// <summary>One Face per face record.</summary>
        public override void Explode(DBObjectCollection set)
        {
            foreach (var f in faces)
            {
                var p = Enumerable.Range(0, 4).Select(i => f.GetVertexAt((short)i)).Select(i => i == 0 ? (short?)null : Math.Abs(i)).ToList();
                var pts = p.Select(i => i == null ? (Point3d?)null : vertices[i.Value - 1].Position).ToList();
                var last = pts[3] ?? pts[2].Value;
                set.Add(new Face(pts[0].Value, pts[1].Value, pts[2].Value, last, true, true, true, true));
            }
        }
        protected internal override void Transform(Matrix3d m) { foreach (var v in vertices) v.Transform(m); }
        protected internal override IEnumerable<Point3d> ExtentPoints() => vertices.Select(v => v.Position);
        protected internal override void CopyDeep(DBObject source) { vertices = vertices.Select(v => (PolyFaceMeshVertex)v.Clone()).ToList(); faces = faces.Select(f => (FaceRecord)f.Clone()).ToList(); }
        public System.Collections.IEnumerator GetEnumerator() => vertices.Cast<Entity>().Concat(faces).Select(e => e.ObjectId).ToList().GetEnumerator();
        public override string Describe() => $"POLYFACE MESH, {vertices.Count} vertices, {faces.Count} faces";
    }

    /// <summary>A spline run through its fit points (the stand-in follows the fit polygon).</summary>
    public class Spline : Curve
    {
        protected List<Point3d> fit = new List<Point3d>();
        public Spline() { }
        public Spline(Point3dCollection fitPoints, int order, double fitTolerance) { fit.AddRange(fitPoints); Degree = order; }
        /// <summary>
        /// The start and end tangents are ignored here, whereas the real constructor uses them to
        /// shape the spline at its ends.
        /// </summary>
        public Spline(Point3dCollection fitPoints, Vector3d startTangent, Vector3d endTangent, int order, double fitTolerance) : this(fitPoints, order, fitTolerance) { }
        public int Degree { get; set; } = 3;
        public int NumFitPoints => fit.Count;
        /// <summary>
        /// Equal to the fit point count, and GetControlPointAt returns fit points, whereas on a
        /// real spline the control points generally differ from the fit points.
        /// </summary>
        public int NumControlPoints => fit.Count;
        public Point3d GetFitPointAt(int i) => fit[i];
        public void SetFitPointAt(int i, Point3d p) { AssertWrite(); fit[i] = p; }
        public void InsertFitPointAt(int i, Point3d p) { AssertWrite(); fit.Insert(i, p); }
        public void RemoveFitPointAt(int i) { AssertWrite(); fit.RemoveAt(i); }
        public Point3d GetControlPointAt(int i) => fit[i];
        public Curve ToPolyline() => new Polyline2d(Poly2dType.SimplePoly, new Point3dCollection(fit.ToArray()), 0, false, 0, 0, null);
        /// <summary>
        /// Straight segments between fit points take the place of the curve, so lengths, points and
        /// parameters follow the fit polygon, whereas a real spline is a smooth curve through its
        /// fit points.
        /// </summary>
        internal override List<Piece> Pieces() { var r = new List<Piece>(); for (int i = 0; i + 1 < fit.Count; i++) r.Add(new LinePiece(fit[i], fit[i + 1])); return r; }
        public override void ReverseCurve() { AssertWrite(); fit.Reverse(); }
        protected internal override void Transform(Matrix3d m) { fit = fit.Select(p => p.TransformBy(m)).ToList(); }
        protected internal override void CopyDeep(DBObject source) { fit = fit.ToList(); }
        public override string Describe() => "SPLINE through " + string.Join(" ", fit.Select(p => p.ToString()));
    }

    public enum ConstrainType { TurnHeight = 0, Turns = 1, Height = 2 }

    /// <summary>A helix about the Z axis through the origin, from StartPoint upwards; the curve parameter is the turned angle.</summary>
    public class Helix : Spline
    {
        Point3d start = new Point3d(1, 0, 0);
        public override Point3d StartPoint { get => fit.Count > 0 ? fit[0] : start; set { AssertWrite(); start = value; } }
        public Point3d AxisPoint { get; set; }
        public Vector3d AxisVector { get; set; } = Vector3d.ZAxis;
        public ConstrainType Constrain { get; set; }
        public double BaseRadius { get; set; } = 1;
        public double TopRadius { get; set; } = 1;
        public double Height { get; set; } = 1;
        public double Turns { get; set; } = 1;
        public double TurnHeight { get => Turns == 0 ? 0 : Height / Turns; set => Turns = value == 0 ? 0 : Height / value; }
        /// <summary>True turns counterclockwise.</summary>
        public bool Twist { get; set; } = true;
        const int PerTurn = 72;
        public void CreateHelix()
        {
            AssertWrite();
            fit.Clear();
            var n = Math.Max(2, (int)Math.Ceiling(Math.Abs(Turns) * PerTurn));
            var a0 = Math.Atan2(start.Y, start.X); var sign = Twist ? 1 : -1;
            for (int k = 0; k <= n; k++)
            {
                var f = (double)k / n; var r = BaseRadius + (TopRadius - BaseRadius) * f; var a = a0 + sign * 2 * Math.PI * Turns * f;
                fit.Add(new Point3d(r * Math.Cos(a), r * Math.Sin(a), start.Z + Height * f));
            }
        }
        internal override double ToParam(int i, double t) => (i + t) * 2 * Math.PI * Turns / Math.Max(1, fit.Count - 1);
        internal override void FromParam(double p, out int i, out double t)
        {
            var x = p / (2 * Math.PI * Turns) * Math.Max(1, fit.Count - 1); i = Math.Min(fit.Count - 2, (int)Math.Floor(x)); if (i < 0) i = 0; t = x - i;
        }
        public override string Describe() => $"HELIX turns {Turns:0.####}, radius {BaseRadius:0.####}, height {Height:0.####}, from {StartPoint} to {EndPoint}";
    }

    public enum SweepOptionsAlignOption { NoAlignment = 0, AlignSweepEntityToPath = 1, TranslateSweepEntityToPath = 2, TranslatePathToSweepEntity = 3 }
    public class SweepOptions { internal SweepOptionsAlignOption Align; internal Point3d BasePoint; }
    public class SweepOptionsBuilder
    {
        public SweepOptionsBuilder() { }
        public SweepOptionsBuilder(SweepOptions o) { Align = o.Align; BasePoint = o.BasePoint; }
        public SweepOptionsAlignOption Align { get; set; }
        public Point3d BasePoint { get; set; }
        public double TwistAngle { get; set; }
        public double ScaleFactor { get; set; } = 1;
        public bool Bank { get; set; }
        /// <summary>
        /// TwistAngle, ScaleFactor and Bank are not carried into the SweepOptions, so a sweep
        /// ignores them, whereas the real builder passes them on and the sweep twists, scales and
        /// banks the profile.
        /// </summary>
        public SweepOptions ToSweepOptions() => new SweepOptions { Align = Align, BasePoint = BasePoint };
    }
    public class LoftOptions { }
    public class LoftOptionsBuilder { public LoftOptions ToLoftOptions() => new LoftOptions(); }
    public enum BooleanOperationType { BoolUnite = 0, BoolIntersect = 1, BoolSubtract = 2 }

    public class Solid3d : Entity
    {
        /// <summary>The shapes the solid is made of: point clouds of their outlines, and whether each is cut away.</summary>
        List<Tuple<string, List<Point3d>, bool>> parts = new List<Tuple<string, List<Point3d>, bool>>();
        public bool IsNull => !parts.Any(p => !p.Item3);
        public IEnumerable<string> History => parts.Select(p => (p.Item3 ? "minus " : "") + p.Item1);
        static List<Point3d> Pts(Entity e) => e.ExtentPoints().ToList();
        /// <summary>Sweeps the profile along the path: the outline is the profile carried to every path point.</summary>
        public void CreateSweptSolid(Entity sweepEntity, Entity pathEntity, SweepOptions options)
        {
            AssertWrite();
            if (!(pathEntity is Curve path)) throw new Teigha.Runtime.Exception(ErrorStatus.InvalidInput, "path must be a curve");
            if (path.Length <= 0) throw new Teigha.Runtime.Exception(ErrorStatus.DegenerateGeometry, "path has no length");
            var prof = Pts(sweepEntity); var basePt = options.BasePoint;
            var outline = new List<Point3d>();
            var size = prof.Select(p => p.DistanceTo(basePt)).DefaultIfEmpty(0).Max();
            // The outline is each path point pushed both ways along the diagonal by the profile's
            // largest distance from the base point, a box-like cloud, whereas the real method
            // builds the swept body itself.
            foreach (var p in path.ExtentPoints()) { outline.Add(p.Add(new Vector3d(size, size, size))); outline.Add(p.Add(new Vector3d(-size, -size, -size))); }
            parts.Clear(); parts.Add(Tuple.Create("sweep of " + sweepEntity.GetType().Name + " along " + path.GetType().Name + $" (length {path.Length:0.###})", outline, false));
        }
        public void CreateExtrudedSolid(Entity profile, Vector3d direction, SweepOptions options)
        {
            AssertWrite(); var p = Pts(profile); parts.Clear(); parts.Add(Tuple.Create("extrusion", p.Concat(p.Select(x => x.Add(direction))).ToList(), false));
        }
        public void CreateLoftedSolid(Entity[] crossSections, Entity[] guideCurves, Entity pathCurve, LoftOptions options)
        {
            AssertWrite(); parts.Clear(); parts.Add(Tuple.Create($"loft of {crossSections.Length} sections", crossSections.SelectMany(Pts).ToList(), false));
        }
        /// <summary>A frustum centred on the origin along Z.</summary>
        public void CreateFrustum(double height, double xRadius, double yRadius, double topXRadius)
        {
            AssertWrite(); var r = Math.Max(Math.Max(xRadius, yRadius), topXRadius);
            parts.Clear(); parts.Add(Tuple.Create($"frustum h={height:0.###} r={xRadius:0.###}/{topXRadius:0.###}", new List<Point3d> { new Point3d(-r, -r, -height / 2), new Point3d(r, r, height / 2) }, false));
        }
        /// <summary>A sphere centred on the origin.</summary>
        public void CreateSphere(double radius) { AssertWrite(); parts.Clear(); parts.Add(Tuple.Create($"sphere r={radius:0.###}", new List<Point3d> { new Point3d(-radius, -radius, -radius), new Point3d(radius, radius, radius) }, false)); }
        public void CreateBox(double x, double y, double z) { AssertWrite(); parts.Clear(); parts.Add(Tuple.Create("box", new List<Point3d> { new Point3d(-x / 2, -y / 2, -z / 2), new Point3d(x / 2, y / 2, z / 2) }, false)); }
        public void BooleanOperation(BooleanOperationType op, Solid3d other)
        {
            AssertWrite(); other.AssertWrite();
            if (op == BooleanOperationType.BoolUnite) parts.AddRange(other.parts);
            else if (op == BooleanOperationType.BoolSubtract) parts.AddRange(other.parts.Select(p => Tuple.Create(p.Item1, p.Item2, !p.Item3)));
            else parts = parts.Concat(other.parts).ToList();
            other.parts = new List<Tuple<string, List<Point3d>, bool>>();
        }
        protected internal override void Transform(Matrix3d m) { parts = parts.Select(p => Tuple.Create(p.Item1, p.Item2.Select(x => x.TransformBy(m)).ToList(), p.Item3)).ToList(); }
        protected internal override IEnumerable<Point3d> ExtentPoints() => parts.Where(p => !p.Item3).SelectMany(p => p.Item2);
        protected internal override void CopyDeep(DBObject source) { parts = parts.ToList(); }
        /// <summary>The volume of the solid as the stand-in knows it: the boxes around its parts' outlines, the cut ones taken away.</summary>
        public Solid3dMassProperties MassProperties => new Solid3dMassProperties(parts.Sum(p => (p.Item3 ? -1 : 1) * BoxVolume(p.Item2)));
        static double BoxVolume(List<Point3d> pts) => (pts.Max(p => p.X) - pts.Min(p => p.X)) * (pts.Max(p => p.Y) - pts.Min(p => p.Y)) * (pts.Max(p => p.Z) - pts.Min(p => p.Z));
        public override string Describe() => "3DSOLID " + (IsNull ? "(empty)" : string.Join("; ", History) + ", extents " + GeometricExtents);
    }

    public struct Solid3dMassProperties
    {
        public Solid3dMassProperties(double volume) { Volume = volume; }
        public double Volume { get; }
    }

    public class RasterImageDef : DBObject
    {
        public string SourceFileName { get; set; } = "";
        public string ActiveFileName => SourceFileName;
        public bool IsLoaded { get; private set; }
        public Vector2d Size { get; private set; }
        /// <summary>Reads the picture size from the file (missing art loads as a 1×1 blank).</summary>
        public void Load()
        {
            var path = HostApplicationServices.ResolvePath(SourceFileName);
            try { using (var img = System.Drawing.Image.FromFile(path)) Size = new Vector2d(img.Width, img.Height); }
            catch (System.Exception) { Size = new Vector2d(1, 1); }
            IsLoaded = true;
        }
        public void Unload(bool modifyDatabase) { IsLoaded = false; }
        public static ObjectId GetImageDictionary(Database db) => db.ImageDictionaryId;
        public static ObjectId CreateImageDictionary(Database db)
        {
            if (!db.ImageDictionaryId.IsNull) return db.ImageDictionaryId;
            var nod = (DBDictionary)db.Lookup(db.NamedObjectsDictionaryId.H);
            var was = nod.IsWriteEnabled; nod.UpgradeOpen();
            db.ImageDictionaryId = nod.SetAt("ACAD_IMAGE_DICT", new DBDictionary());
            if (!was) nod.DowngradeOpen();
            return db.ImageDictionaryId;
        }
    }

    public class RasterImage : Entity
    {
        CoordinateSystem3d orientation = new CoordinateSystem3d(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis);
        public ObjectId ImageDefId { get; set; }
        public CoordinateSystem3d Orientation { get => orientation; set { AssertWrite(); orientation = value; } }
        public bool ShowImage { get; set; } = true;
        public double Rotation => Math.Atan2(orientation.Xaxis.Y, orientation.Xaxis.X);
        public void AssociateRasterDef(RasterImageDef def) { AssertWrite(); ImageDefId = def.ObjectId; }
        protected internal override void Transform(Matrix3d m) { orientation = new CoordinateSystem3d(orientation.Origin.TransformBy(m), orientation.Xaxis.TransformBy(m), orientation.Yaxis.TransformBy(m)); }
        protected internal override IEnumerable<Point3d> ExtentPoints()
        {
            var o = orientation.Origin; return new[] { o, o.Add(orientation.Xaxis), o.Add(orientation.Xaxis).Add(orientation.Yaxis), o.Add(orientation.Yaxis) };
        }
        public override string Describe() => $"IMAGE at {orientation.Origin}, size {orientation.Xaxis.Length:0.###}×{orientation.Yaxis.Length:0.###}";
    }
}
