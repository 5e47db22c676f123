// Stand-in for the BricsCAD .NET API (BrxMgd, Bricscad.EditorInput): the editor of a document. See
// EditorInput.cs for the input each prompt reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Bricscad.EditorInput
{
    /// <summary>
    /// Console imitation of the BricsCAD editor: every prompt prints its message through Ask, reads
    /// one typed line from queued or host input, parses it and repeats on bad input. Parsed points
    /// also set lastPoint, which later "@" input is relative to. This context carries only the
    /// typed point in all three positions, and unlike BricsCAD, which returns the entities under
    /// the cursor, both of its entity arrays are always empty.
    /// </summary>
    public class InputPointContext
    {
        internal InputPointContext(Point3d p) { ComputedPoint = RawPoint = LastPoint = p; }
        public Point3d ComputedPoint { get; }
        public Point3d RawPoint { get; }
        public Point3d LastPoint { get; }
        public Point3d ObjectSnappedPoint => ComputedPoint;
        public FullSubentityPath[] GetPickedEntities() => new FullSubentityPath[0];
        public FullSubentityPath[] GetKeyPointEntities() => new FullSubentityPath[0];
    }
    public class PointMonitorEventArgs : EventArgs
    {
        internal PointMonitorEventArgs(InputPointContext c) { Context = c; }
        public InputPointContext Context { get; }
        public string ToolTip { get; private set; } = "";
        public void AppendToolTipText(string text) => ToolTip += text;
    }
    public delegate void PointMonitorEventHandler(object sender, PointMonitorEventArgs e);

    public class Editor
    {
        readonly Document doc;
        ObjectId[] implied = new ObjectId[0];
        ViewTableRecord view = new ViewTableRecord { Width = 150, Height = 100, CenterPoint = new Point2d(75, 50) };
        Point3d lastPoint;
        internal Editor(Document d) { doc = d; }
        public Document Document => doc;
        public Matrix3d CurrentUserCoordinateSystem { get; set; } = Matrix3d.Identity;
        /// <summary>
        /// Always ObjectId.Null in this stub, whereas BricsCAD gives the id of the active viewport.
        /// </summary>
        public ObjectId ActiveViewportId => ObjectId.Null;
        /// <summary>
        /// Always true in this stub, whereas BricsCAD reports whether the editor is actually idle.
        /// </summary>
        public bool IsQuiescent => true;
        public event PointMonitorEventHandler PointMonitor;
        /// <summary>
        /// Never raised in this stub, whereas BricsCAD raises it each time the editor becomes idle.
        /// </summary>
        public event EventHandler EnteringQuiescentState;

        /// <summary>The next input line: queued input first, then the host's line source; null at the end.</summary>
        public string ReadInput() => doc.Pending.Count > 0 ? doc.Pending.Dequeue() : Application.ReadLine();

        public void WriteMessage(string message) => Application.Output.Write(message.Replace("\r", ""));
        public void WriteMessage(string format, params object[] args) => WriteMessage(args == null || args.Length == 0 ? format : string.Format(format, args));

        /// <summary>Prints the prompt, reads a line and echoes it; null when input ended (taken as cancel).</summary>
        string Ask(PromptOptions o)
        {
            Application.Output.Write("\n" + o.FullMessage + ": ");
            var line = ReadInput();
            Application.Output.Write(line ?? "*");
            return line?.Trim();
        }
        static bool TryNumber(string s, out double d) => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        bool TryPoint(string s, out Point3d p)
        {
            p = default;
            var rel = s.StartsWith("@"); if (rel) s = s.Substring(1);
            var parts = s.Split(',');
            if (parts.Length < 2 || parts.Length > 3) return false;
            var v = new double[3];
            for (int i = 0; i < parts.Length; i++) if (!TryNumber(parts[i].Trim(), out v[i])) return false;
            p = new Point3d(v[0], v[1], v[2]);
            if (rel) p = lastPoint.Add(p.GetAsVector());
            return true;
        }
        PromptResult KeywordOrNull(PromptOptions o, string s, out bool handled)
        {
            handled = true;
            if (s == null || s == "*") return new PromptResult(PromptStatus.Cancel, null);
            var k = o.Keywords.Match(s);
            if (k != null) return new PromptResult(PromptStatus.Keyword, k.GlobalName);
            handled = false; return null;
        }
        void Invalid(string what) => Application.Output.Write("\n" + what.TrimStart('\n'));

        public PromptPointResult GetPoint(string message) => GetPoint(new PromptPointOptions(message));
        public PromptPointResult GetPoint(PromptPointOptions o)
        {
            while (true)
            {
                var s = Ask(o);
                var r = KeywordOrNull(o, s, out var done);
                if (done) return new PromptPointResult(r.Status, r.StringResult, default);
                if (s.Length == 0)
                {
                    if (o.Keywords.Default != null) return new PromptPointResult(PromptStatus.Keyword, o.Keywords.Default, default);
                    return new PromptPointResult(PromptStatus.None, "", default);
                }
                if (TryPoint(s, out var p))
                {
                    lastPoint = p;
                    // This fires once, for each accepted point only, whereas BricsCAD raises
                    // PointMonitor on every cursor move during point input.
                    PointMonitor?.Invoke(this, new PointMonitorEventArgs(new InputPointContext(p)));
                    return new PromptPointResult(PromptStatus.OK, s, p);
                }
                if (o.AllowArbitraryInput) return new PromptPointResult(PromptStatus.Keyword, s, default);
                Invalid("Invalid point.");
            }
        }
        public PromptPointResult GetCorner(PromptCornerOptions o) => GetPoint(o);
        public PromptPointResult GetCorner(string message, Point3d basePoint) => GetPoint(new PromptCornerOptions(message, basePoint));

        PromptDoubleResult Number(PromptDoubleOptions o, Func<string, (bool, double)> parse)
        {
            while (true)
            {
                var s = Ask(o);
                var r = KeywordOrNull(o, s, out var done);
                if (done) return new PromptDoubleResult(r.Status, r.StringResult, 0);
                if (s.Length == 0)
                {
                    if (o.UseDefaultValue) return new PromptDoubleResult(PromptStatus.OK, "", o.DefaultValue);
                    if (o.Keywords.Default != null) return new PromptDoubleResult(PromptStatus.Keyword, o.Keywords.Default, 0);
                    if (o.AllowNone) return new PromptDoubleResult(PromptStatus.None, "", 0);
                    Invalid("Requires a value."); continue;
                }
                var (ok, d) = parse(s);
                if (!ok) { if (o.AllowArbitraryInput) return new PromptDoubleResult(PromptStatus.Keyword, s, 0); Invalid("Requires a number."); continue; }
                if (!o.AllowNegative && d < 0) { Invalid("Value must be positive."); continue; }
                if (!o.AllowZero && d == 0) { Invalid("Value must not be zero."); continue; }
                return new PromptDoubleResult(PromptStatus.OK, s, d);
            }
        }
        public PromptDoubleResult GetDouble(string message) => GetDouble(new PromptDoubleOptions(message));
        public PromptDoubleResult GetDouble(PromptDoubleOptions o) => Number(o, s => (TryNumber(s, out var d), d));
        public PromptDoubleResult GetDistance(string message) => GetDistance(new PromptDistanceOptions(message));
        /// <summary>A number, or a point whose distance from the base point is taken.</summary>
        public PromptDoubleResult GetDistance(PromptDistanceOptions o)
            => Number(o, s => TryNumber(s, out var d) ? (true, d) : o.UseBasePoint && TryPoint(s, out var p) ? (true, o.BasePoint.DistanceTo(p)) : (false, 0));
        public PromptDoubleResult GetAngle(PromptAngleOptions o) => Number(o, s => TryNumber(s, out var d) ? (true, d * Math.PI / 180) : (false, 0));
        public PromptIntegerResult GetInteger(string message) => GetInteger(new PromptIntegerOptions(message));
        public PromptIntegerResult GetInteger(PromptIntegerOptions o)
        {
            while (true)
            {
                var s = Ask(o);
                var r = KeywordOrNull(o, s, out var done);
                if (done) return new PromptIntegerResult(r.Status, r.StringResult, 0);
                if (s.Length == 0)
                {
                    if (o.UseDefaultValue) return new PromptIntegerResult(PromptStatus.OK, "", o.DefaultValue);
                    if (o.Keywords.Default != null) return new PromptIntegerResult(PromptStatus.Keyword, o.Keywords.Default, 0);
                    if (o.AllowNone) return new PromptIntegerResult(PromptStatus.None, "", 0);
                    Invalid("Requires an integer value."); continue;
                }
                if (!int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) { Invalid("Requires an integer value."); continue; }
                if ((!o.AllowNegative && i < 0) || (!o.AllowZero && i == 0) || i < o.LowerLimit || i > o.UpperLimit) { Invalid("Value out of range."); continue; }
                return new PromptIntegerResult(PromptStatus.OK, s, i);
            }
        }
        public PromptResult GetKeywords(string message, params string[] globalKeywords)
        {
            var o = new PromptKeywordOptions(message); foreach (var k in globalKeywords) o.Keywords.Add(k); return GetKeywords(o);
        }
        public PromptResult GetKeywords(PromptKeywordOptions o)
        {
            while (true)
            {
                var s = Ask(o);
                var r = KeywordOrNull(o, s, out var done);
                if (done) return r.Status == PromptStatus.Keyword ? new PromptResult(PromptStatus.OK, r.StringResult) : r;
                if (s.Length == 0)
                {
                    if (o.Keywords.Default != null) return new PromptResult(PromptStatus.OK, o.Keywords.Default);
                    if (o.AllowNone) return new PromptResult(PromptStatus.None, "");
                }
                if (o.AllowArbitraryInput && s.Length > 0) return new PromptResult(PromptStatus.OK, s);
                Invalid("Invalid option keyword.");
            }
        }
        public PromptResult GetString(string message) => GetString(new PromptStringOptions(message));
        public PromptResult GetString(PromptStringOptions o)
        {
            var s = Ask(o);
            if (s == null) return new PromptResult(PromptStatus.Cancel, null);
            if (s == "*" ) return new PromptResult(PromptStatus.Cancel, null);
            if (s.Length == 0 && o.UseDefaultValue) return new PromptResult(PromptStatus.OK, o.DefaultValue);
            var k = o.Keywords.Match(s);
            if (k != null) return new PromptResult(PromptStatus.Keyword, k.GlobalName);
            if (!o.AllowSpaces && s.Contains(" ")) s = s.Substring(0, s.IndexOf(' '));
            return new PromptResult(PromptStatus.OK, s);
        }

        /// <summary>The entity of the working drawing with the given hexadecimal handle, or null.</summary>
        Entity ByHandle(string s, Transaction tr)
        {
            if (!long.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var h)) return null;
            if (!doc.Database.TryGetObjectId(new Handle(h), out var id) || id.IsErased) return null;
            return tr.GetObject(id, OpenMode.ForRead) as Entity;
        }
        public PromptEntityResult GetEntity(string message) => GetEntity(new PromptEntityOptions(message));
        public PromptEntityResult GetEntity(PromptEntityOptions o)
        {
            while (true)
            {
                var s = Ask(o);
                var r = KeywordOrNull(o, s, out var done);
                if (done) return new PromptEntityResult(r.Status, r.StringResult, ObjectId.Null, default);
                if (s.Length == 0)
                {
                    if (o.Keywords.Default != null) return new PromptEntityResult(PromptStatus.Keyword, o.Keywords.Default, ObjectId.Null, default);
                    return new PromptEntityResult(o.AllowNone ? PromptStatus.None : PromptStatus.Error, "", ObjectId.Null, default);
                }
                using (var tr = doc.Database.TransactionManager.StartTransaction())
                {
                    var e = ByHandle(s, tr);
                    if (e == null) { Invalid("No entity with handle " + s + "."); continue; }
                    if (o.Allowed.Count > 0 && !o.Allowed.Any(a => a.Item2 ? e.GetType() == a.Item1 : a.Item1.IsInstanceOfType(e))) { Invalid(o.Reject); continue; }
                    // BricsCAD returns the point actually clicked. This stub selects by handle, so
                    // it uses a curve's start point, or else the lower corner of the extents, or
                    // the origin when the entity has no extents.
                    var picked = e.Bounds?.MinPoint ?? default;
                    if (e is Curve c) picked = c.StartPoint;
                    tr.Commit();
                    return new PromptEntityResult(PromptStatus.OK, s, e.ObjectId, picked);
                }
            }
        }
        /// <summary>
        /// Unlike BricsCAD, this cannot pick inside block references. It runs GetEntity on
        /// top-level handles, and the result's transform and containers are fixed values.
        /// </summary>
        public PromptNestedEntityResult GetNestedEntity(PromptNestedEntityOptions o)
        {
            var r = GetEntity(o);
            return new PromptNestedEntityResult(r.Status, r.StringResult, r.ObjectId, r.PickedPoint);
        }

        IEnumerable<Entity> ModelSpace(Transaction tr)
        {
            var bt = (BlockTable)tr.GetObject(doc.Database.BlockTableId, OpenMode.ForRead);
            foreach (ObjectId id in (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead))
                yield return (Entity)tr.GetObject(id, OpenMode.ForRead);
        }
        public PromptSelectionResult GetSelection() => GetSelection(new PromptSelectionOptions(), null);
        public PromptSelectionResult GetSelection(SelectionFilter filter) => GetSelection(new PromptSelectionOptions(), filter);
        public PromptSelectionResult GetSelection(PromptSelectionOptions o) => GetSelection(o, null);
        /// <summary>One line of handles separated by spaces or commas, or ALL.</summary>
        public PromptSelectionResult GetSelection(PromptSelectionOptions o, SelectionFilter filter)
        {
            while (true)
            {
                var s = Ask(o);
                if (s == null || s == "*") return new PromptSelectionResult(PromptStatus.Cancel, null);
                if (s.Length == 0) return new PromptSelectionResult(PromptStatus.Error, null);
                var k = o.Keywords.Match(s);
                if (k != null && o.RaiseKeyword(k.GlobalName)) continue;
                var ids = new List<ObjectId>(); var bad = false;
                using (var tr = doc.Database.TransactionManager.StartTransaction())
                {
                    if (s.Equals("ALL", StringComparison.OrdinalIgnoreCase)) ids.AddRange(ModelSpace(tr).Where(e => filter == null || filter.Matches(e)).Select(e => e.ObjectId));
                    else
                        foreach (var part in s.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            var e = ByHandle(part, tr);
                            if (e == null) { Invalid("No entity with handle " + part + "."); bad = true; continue; }
                            if (filter != null && !filter.Matches(e)) continue;
                            if (!ids.Contains(e.ObjectId)) ids.Add(e.ObjectId);
                        }
                    tr.Commit();
                }
                if (bad && ids.Count == 0) continue;
                if (o.SingleOnly && ids.Count > 1) ids = ids.Take(1).ToList();
                Application.Output.Write($"\n{ids.Count} found");
                return ids.Count == 0 ? new PromptSelectionResult(PromptStatus.Error, null) : new PromptSelectionResult(PromptStatus.OK, SelectionSet.FromObjectIds(ids.ToArray()));
            }
        }
        public PromptSelectionResult SelectAll() => SelectAll(null);
        public PromptSelectionResult SelectAll(SelectionFilter filter)
        {
            using (var tr = doc.Database.TransactionManager.StartTransaction())
            {
                var ids = ModelSpace(tr).Where(e => filter == null || filter.Matches(e)).Select(e => e.ObjectId).ToArray();
                tr.Commit();
                return ids.Length == 0 ? new PromptSelectionResult(PromptStatus.Error, null) : new PromptSelectionResult(PromptStatus.OK, SelectionSet.FromObjectIds(ids));
            }
        }
        public PromptSelectionResult SelectImplied()
            => implied.Length == 0 ? new PromptSelectionResult(PromptStatus.Error, null) : new PromptSelectionResult(PromptStatus.OK, SelectionSet.FromObjectIds(implied));
        public void SetImpliedSelection(ObjectId[] ids) => implied = ids?.Where(i => !i.IsErased).ToArray() ?? new ObjectId[0];
        public void SetImpliedSelection(SelectionSet set) => SetImpliedSelection(set?.GetObjectIds());
        public PromptSelectionResult SelectWindow(Point3d a, Point3d b) => SelectArea(a, b, false);
        public PromptSelectionResult SelectCrossingWindow(Point3d a, Point3d b) => SelectArea(a, b, true);
        public PromptSelectionResult SelectWindow(Point3d a, Point3d b, SelectionFilter f) => SelectArea(a, b, false, f);
        public PromptSelectionResult SelectCrossingWindow(Point3d a, Point3d b, SelectionFilter f) => SelectArea(a, b, true, f);
        /// <summary>Entities whose extents lie inside the window (or touch it, for crossing).</summary>
        PromptSelectionResult SelectArea(Point3d a, Point3d b, bool crossing, SelectionFilter f = null)
        {
            double x0 = Math.Min(a.X, b.X), x1 = Math.Max(a.X, b.X), y0 = Math.Min(a.Y, b.Y), y1 = Math.Max(a.Y, b.Y);
            using (var tr = doc.Database.TransactionManager.StartTransaction())
            {
                var ids = ModelSpace(tr).Where(e => f == null || f.Matches(e)).Where(e =>
                {
                    var x = e.Bounds; if (x == null) return false; var m = x.Value;
                    return crossing ? m.MinPoint.X <= x1 && m.MaxPoint.X >= x0 && m.MinPoint.Y <= y1 && m.MaxPoint.Y >= y0
                                    : m.MinPoint.X >= x0 && m.MaxPoint.X <= x1 && m.MinPoint.Y >= y0 && m.MaxPoint.Y <= y1;
                }).Select(e => e.ObjectId).ToArray();
                tr.Commit();
                return ids.Length == 0 ? new PromptSelectionResult(PromptStatus.Error, null) : new PromptSelectionResult(PromptStatus.OK, SelectionSet.FromObjectIds(ids));
            }
        }

        /// <summary>One input line is the final cursor position of the drag.</summary>
        public PromptResult Drag(Jig jig) => jig.Run(this);
        internal PromptPointResult JigPoint(JigPromptPointOptions o) => GetPoint(o.ToPointOptions());

        public ViewTableRecord GetCurrentView() => new ViewTableRecord { Width = view.Width, Height = view.Height, CenterPoint = view.CenterPoint, Target = view.Target, ViewDirection = view.ViewDirection, ViewTwist = view.ViewTwist };
        public void SetCurrentView(ViewTableRecord v) => view = new ViewTableRecord { Width = v.Width, Height = v.Height, CenterPoint = v.CenterPoint, Target = v.Target, ViewDirection = v.ViewDirection, ViewTwist = v.ViewTwist };
        /// <summary>
        /// Regen, UpdateScreen and the tiled-viewport updates do nothing here, whereas in BricsCAD
        /// they act on the display.
        /// </summary>
        public void Regen() { }
        /// <summary>A temporary vector on screen: the console host has no screen, nothing is kept.</summary>
        public void DrawVector(Point3d from, Point3d to, int color, bool drawHighlighted) { }
        public void UpdateScreen() { }
        public void UpdateTiledViewportsFromDatabase() { }
        public void UpdateTiledViewportsInDatabase() { }
        public void TurnForcedPickOn() { }
        public void TurnForcedPickOff() { }
        /// <summary>
        /// BricsCAD maps a screen pixel through the current view. This stub takes the pixel
        /// coordinates directly as world X and Y, with Z set to zero.
        /// </summary>
        public Point3d PointToWorld(System.Drawing.Point p) => new Point3d(p.X, p.Y, 0);
    }
}
