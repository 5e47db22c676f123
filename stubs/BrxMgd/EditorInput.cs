// Stand-in for the BricsCAD .NET API (BrxMgd, Bricscad.EditorInput): the editor and its prompts.
// Each prompt prints its message, reads one input line and echoes it: a point "x,y[,z]" (or "@dx,dy"
// relative to the last point), a number, a keyword, a text, an entity by handle, a selection by
// handles ("ALL" = everything that passes the filter); an empty line is Enter, "*" cancels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Bricscad.EditorInput
{
    /// <summary>
    /// Holds the prompt options, results, keywords, selection sets and filters the console editor
    /// uses. Editor builds each prompt line from FullMessage and matches typed words through
    /// KeywordCollection.Match. It wraps each outcome in a PromptResult subclass, and
    /// SelectionFilter tests model-space entities for the selection calls.
    /// </summary>
    public enum PromptStatus { Other = 5028, Modeless = 5027, None = 5000, Keyword = -5005, Cancel = -5002, OK = 5100, Error = -5001 }

    public class Keyword
    {
        internal Keyword(string g, string l, string d) { GlobalName = g; LocalName = l; DisplayName = d; }
        public string GlobalName { get; }
        public string LocalName { get; }
        public string DisplayName { get; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public bool IsReadOnly => false;
    }

    public class KeywordCollection : IEnumerable<Keyword>
    {
        readonly List<Keyword> list = new List<Keyword>();
        public string Default { get; set; }
        public int Count => list.Count;
        public Keyword this[int i] => list[i];
        public void Add(string globalName) => Add(globalName, globalName, globalName);
        public void Add(string globalName, string localName) => Add(globalName, localName, localName);
        public void Add(string globalName, string localName, string displayName) => list.Add(new Keyword(globalName, localName, displayName));
        public void Add(string globalName, string localName, string displayName, bool visible, bool enabled) { Add(globalName, localName, displayName); list[list.Count - 1].Visible = visible; list[list.Count - 1].Enabled = enabled; }
        public void Clear() => list.Clear();
        public string GetDisplayString(bool showNoDefault) => list.Count == 0 ? "" : " [" + string.Join("/", list.Where(k => k.Visible).Select(k => k.DisplayName)) + "]" + (Default != null && !showNoDefault ? " <" + Default + ">" : "");
        /// <summary>The keyword the input names: its global name (with "_"), its local name, or the start of it.</summary>
        internal Keyword Match(string input)
        {
            if (string.IsNullOrEmpty(input)) return null;
            if (input.StartsWith("_")) return list.FirstOrDefault(k => k.Enabled && k.GlobalName.Equals(input.Substring(1), StringComparison.OrdinalIgnoreCase));
            var exact = list.FirstOrDefault(k => k.Enabled && (k.LocalName.Equals(input, StringComparison.OrdinalIgnoreCase) || k.GlobalName.Equals(input, StringComparison.OrdinalIgnoreCase)));
            if (exact != null) return exact;
            var starts = list.Where(k => k.Enabled && k.LocalName.StartsWith(input, StringComparison.OrdinalIgnoreCase)).ToList();
            return starts.Count == 1 ? starts[0] : null;
        }
        public IEnumerator<Keyword> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class PromptOptions
    {
        protected PromptOptions(string message) { Message = message; }
        protected PromptOptions(string messageAndKeywords, string globalKeywords) { SetMessageAndKeywords(messageAndKeywords, globalKeywords); }
        public string Message { get; set; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();
        public bool AppendKeywordsToMessage { get; set; } = true;
        public bool IsReadOnly => false;
        /// <summary>"Text [A/B] &lt;A&gt;" with global names in the second argument.</summary>
        public void SetMessageAndKeywords(string messageAndKeywords, string globalKeywords)
        {
            var open = messageAndKeywords.IndexOf('['); var close = messageAndKeywords.IndexOf(']');
            Message = open < 0 ? messageAndKeywords : messageAndKeywords.Substring(0, open).TrimEnd();
            AppendKeywordsToMessage = true;
            if (open < 0 || close < open) return;
            var locals = messageAndKeywords.Substring(open + 1, close - open - 1).Split('/');
            var globals = (globalKeywords ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < locals.Length; i++) Keywords.Add(i < globals.Length ? globals[i] : locals[i], locals[i], locals[i]);
        }
        internal virtual string DefaultText => null;
        internal string FullMessage => (Message ?? "").Trim().TrimEnd(':').Trim() + (AppendKeywordsToMessage ? Keywords.GetDisplayString(true) : "") + (DefaultText != null ? " <" + DefaultText + ">" : "") + (Keywords.Default != null && DefaultText == null ? " <" + Keywords.Default + ">" : "");
    }

    public class PromptPointOptions : PromptOptions
    {
        public PromptPointOptions(string message) : base(message) { }
        public PromptPointOptions(string message, string globalKeywords) : base(message, globalKeywords) { }
        public bool AllowNone { get; set; }
        public bool UseBasePoint { get; set; }
        public Point3d BasePoint { get; set; }
        public bool UseDashedLine { get; set; }
        public bool AllowArbitraryInput { get; set; }
        public bool LimitsChecked { get; set; }
    }
    public class PromptCornerOptions : PromptPointOptions { public PromptCornerOptions(string message, Point3d basePoint) : base(message) { BasePoint = basePoint; UseBasePoint = true; } }

    public abstract class PromptNumericalOptions : PromptOptions
    {
        protected PromptNumericalOptions(string message) : base(message) { }
        protected PromptNumericalOptions(string message, string globalKeywords) : base(message, globalKeywords) { }
        public bool AllowNone { get; set; }
        public bool AllowNegative { get; set; } = true;
        public bool AllowZero { get; set; } = true;
        public bool AllowArbitraryInput { get; set; }
        public bool UseDefaultValue { get; set; }
    }
    public class PromptDoubleOptions : PromptNumericalOptions
    {
        public PromptDoubleOptions(string message) : base(message) { }
        public PromptDoubleOptions(string message, string globalKeywords) : base(message, globalKeywords) { }
        public double DefaultValue { get; set; }
        internal override string DefaultText => UseDefaultValue ? DefaultValue.ToString(CultureInfo.InvariantCulture) : null;
    }
    public class PromptDistanceOptions : PromptDoubleOptions
    {
        public PromptDistanceOptions(string message) : base(message) { }
        public bool UseBasePoint { get; set; }
        public Point3d BasePoint { get; set; }
        public bool Only2d { get; set; }
        public bool UseDashedLine { get; set; }
    }
    public class PromptAngleOptions : PromptDoubleOptions { public PromptAngleOptions(string message) : base(message) { } public bool UseBasePoint { get; set; } public Point3d BasePoint { get; set; } }
    public class PromptIntegerOptions : PromptNumericalOptions
    {
        public PromptIntegerOptions(string message) : base(message) { }
        public PromptIntegerOptions(string message, string globalKeywords) : base(message, globalKeywords) { }
        public PromptIntegerOptions(string message, string globalKeywords, int lowerLimit, int upperLimit) : base(message, globalKeywords) { LowerLimit = lowerLimit; UpperLimit = upperLimit; }
        public int DefaultValue { get; set; }
        public int LowerLimit { get; set; } = int.MinValue;
        public int UpperLimit { get; set; } = int.MaxValue;
        internal override string DefaultText => UseDefaultValue ? DefaultValue.ToString(CultureInfo.InvariantCulture) : null;
    }
    public class PromptKeywordOptions : PromptOptions
    {
        public PromptKeywordOptions(string message) : base(message) { }
        public PromptKeywordOptions(string message, string globalKeywords) : base(message, globalKeywords) { }
        public bool AllowNone { get; set; }
        public bool AllowArbitraryInput { get; set; }
    }
    public class PromptStringOptions : PromptOptions
    {
        public PromptStringOptions(string message) : base(message) { }
        public PromptStringOptions(string message, string globalKeywords) : base(message, globalKeywords) { }
        public bool AllowSpaces { get; set; }
        public string DefaultValue { get; set; } = "";
        public bool UseDefaultValue { get; set; }
        internal override string DefaultText => UseDefaultValue && !string.IsNullOrEmpty(DefaultValue) ? DefaultValue : null;
    }
    public class PromptEntityOptions : PromptOptions
    {
        internal readonly List<Tuple<Type, bool>> Allowed = new List<Tuple<Type, bool>>();
        internal string Reject = "Invalid selection";
        public PromptEntityOptions(string message) : base(message) { }
        public PromptEntityOptions(string message, string globalKeywords) : base(message, globalKeywords) { }
        public bool AllowNone { get; set; }
        public bool AllowObjectOnLockedLayer { get; set; }
        public void SetRejectMessage(string message) => Reject = message;
        public void AddAllowedClass(Type type, bool exactMatch) => Allowed.Add(Tuple.Create(type, exactMatch));
        public void RemoveAllowedClass(Type type) => Allowed.RemoveAll(a => a.Item1 == type);
    }
    public class PromptNestedEntityOptions : PromptEntityOptions { public PromptNestedEntityOptions(string message) : base(message) { } }
    public class PromptSelectionOptions : PromptOptions
    {
        public PromptSelectionOptions() : base("Select objects") { }
        public string MessageForAdding { get => Message; set => Message = value; }
        public string MessageForRemoval { get; set; }
        public bool SingleOnly { get; set; }
        public bool SinglePickInSpace { get; set; }
        public bool AllowDuplicates { get; set; }
        public bool RejectObjectsOnLockedLayers { get; set; }
        public bool RejectObjectsFromNonCurrentSpace { get; set; }
        public bool AllowSubSelections { get; set; }
        public event SelectionTextInputEventHandler KeywordInput;
        internal bool RaiseKeyword(string k) { if (KeywordInput == null) return false; KeywordInput(this, new SelectionTextInputEventArgs(k)); return true; }
    }
    /// <summary>
    /// AddObjects does nothing in this stub, whereas in BricsCAD it adds the given objects to the
    /// selection being built.
    /// </summary>
    public class SelectionTextInputEventArgs : EventArgs { public SelectionTextInputEventArgs(string input) { Input = input; } public string Input { get; } public void AddObjects(ObjectId[] ids) { } }
    public delegate void SelectionTextInputEventHandler(object sender, SelectionTextInputEventArgs e);

    public class PromptResult
    {
        internal PromptResult(PromptStatus status, string text) { Status = status; StringResult = text; }
        public PromptStatus Status { get; }
        public string StringResult { get; }
        public override string ToString() => Status + " " + StringResult;
    }
    public class PromptPointResult : PromptResult { internal PromptPointResult(PromptStatus s, string t, Point3d v) : base(s, t) { Value = v; } public Point3d Value { get; } }
    public class PromptDoubleResult : PromptResult { internal PromptDoubleResult(PromptStatus s, string t, double v) : base(s, t) { Value = v; } public double Value { get; } }
    public class PromptIntegerResult : PromptResult { internal PromptIntegerResult(PromptStatus s, string t, int v) : base(s, t) { Value = v; } public int Value { get; } }
    public class PromptEntityResult : PromptResult { internal PromptEntityResult(PromptStatus s, string t, ObjectId id, Point3d p) : base(s, t) { ObjectId = id; PickedPoint = p; } public ObjectId ObjectId { get; } public Point3d PickedPoint { get; } }
    public class PromptNestedEntityResult : PromptEntityResult
    {
        internal PromptNestedEntityResult(PromptStatus s, string t, ObjectId id, Point3d p) : base(s, t, id, p) { }
        /// <summary>
        /// Fixed in this stub: the transform is always identity and the container list is always
        /// empty, whereas BricsCAD gives the transform of the containing block references and their
        /// ids.
        /// </summary>
        public Matrix3d Transform => Matrix3d.Identity;
        public ObjectId[] GetContainers() => new ObjectId[0];
    }
    public class PromptSelectionResult : PromptResult { internal PromptSelectionResult(PromptStatus s, SelectionSet v) : base(s, null) { Value = v; } public SelectionSet Value { get; } }

    public enum SelectionMethod { NonGraphical = 0, PickPoint = 1, Window = 2, Crossing = 3, Fence = 4, SubEntity = 5 }
    public class SelectedObject
    {
        /// <summary>
        /// The graphics-system marker is dropped here, and SelectionSet reports every object as
        /// NonGraphical, whereas BricsCAD records how each object was picked.
        /// </summary>
        public SelectedObject(ObjectId id, SelectionMethod method, IntPtr gsMarker) { ObjectId = id; SelectionMethod = method; }
        public ObjectId ObjectId { get; }
        public SelectionMethod SelectionMethod { get; }
    }
    public class SelectionSet : IEnumerable
    {
        readonly List<ObjectId> ids;
        SelectionSet(IEnumerable<ObjectId> ids) { this.ids = ids.ToList(); }
        public static SelectionSet FromObjectIds(ObjectId[] ids) => new SelectionSet(ids);
        public int Count => ids.Count;
        public SelectedObject this[int i] => new SelectedObject(ids[i], SelectionMethod.NonGraphical, IntPtr.Zero);
        public ObjectId[] GetObjectIds() => ids.ToArray();
        public IEnumerator<SelectedObject> GetEnumerator() => ids.Select(i => new SelectedObject(i, SelectionMethod.NonGraphical, IntPtr.Zero)).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Selection filter: DXF type (0), layer (8), block name (2), colour (62), xdata application (1001), grouped by -4 &lt;OR/&lt;AND/&lt;NOT.</summary>
    public class SelectionFilter
    {
        readonly TypedValue[] values;
        public SelectionFilter(TypedValue[] value) { values = value; }
        public TypedValue[] GetFilter() => values;
        internal bool Matches(Entity e) { int i = 0; return Group(e, ref i, "AND", null); }
        bool Group(Entity e, ref int i, string op, string end)
        {
            var results = new List<bool>();
            for (; i < values.Length; i++)
            {
                var v = values[i];
                if (v.TypeCode == -4)
                {
                    var s = ((string)v.Value).ToUpperInvariant();
                    if (s.StartsWith("<")) { i++; results.Add(Group(e, ref i, s.Substring(1), s.Substring(1) + ">")); continue; }
                    if (s == end) break;
                    continue;
                }
                results.Add(Test(e, v));
            }
            switch (op)
            {
                case "OR": return results.Any(x => x);
                case "NOT": return !results.All(x => x);
                case "XOR": return results.Count(x => x) == 1;
                default: return results.All(x => x);
            }
        }
        static bool Test(Entity e, TypedValue v)
        {
            var s = Convert.ToString(v.Value, CultureInfo.InvariantCulture);
            switch (v.TypeCode)
            {
                case 0: return Wild(s, e.GetRXClass().DxfName);
                case 8: return Wild(s, e.Layer);
                case 2: return e is BlockReference b && Wild(s, b.Name);
                case 62: return e.ColorIndex == Convert.ToInt16(v.Value);
                case 1001: return e.GetXDataForApplication(s) != null;
                // This ignores the entity and passes only when the filter asks for 0, whereas
                // BricsCAD compares the value with the entity's space (0 for model, 1 for paper).
                case 67: return Convert.ToInt16(v.Value) == 0;
                // polyline flags: 1 closed, 8 a 3d polyline
                case 70: return !(e is Curve c) || !(c is Polyline || c is Polyline2d || c is Polyline3d) || (c.Closed ? 1 : 0) + (c is Polyline3d ? 8 : 0) == Convert.ToInt32(v.Value);
                // Any group code not listed above passes every entity in this stub, whereas
                // BricsCAD matches it against the entity's data.
                default: return true;
            }
        }
        internal static bool Wild(string pattern, string text)
        {
            foreach (var p in pattern.Split(','))
            {
                var neg = p.StartsWith("~"); var pat = neg ? p.Substring(1) : p;
                var rx = "^" + System.Text.RegularExpressions.Regex.Escape(pat).Replace("\\*", ".*").Replace("\\?", ".").Replace("#", "[0-9]").Replace("@", "[A-Za-z]") + "$";
                if (System.Text.RegularExpressions.Regex.IsMatch(text ?? "", rx, System.Text.RegularExpressions.RegexOptions.IgnoreCase) != neg) return true;
            }
            return false;
        }
    }
}
