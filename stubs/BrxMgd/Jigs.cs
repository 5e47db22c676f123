// Stand-in for the BricsCAD .NET API (BrxMgd, Bricscad.EditorInput): jigs. There is no cursor: the
// host's input line is the position where the user ends the drag.
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;

namespace Bricscad.EditorInput
{
    /// <summary>
    /// Imitates the jig classes: the prompt option types feed JigPrompts, which answers each
    /// acquisition with a single Editor.JigPoint call and keeps that call's result, and Run samples
    /// once and then refreshes the preview from that result.
    /// </summary>
    public enum SamplerStatus { OK = 0, NoChange = 1, Cancel = 2 }
    [Flags]
    public enum UserInputControls { Accept3dCoordinates = 0x80, AcceptMouseUpAsPoint = 0x100, AcceptOtherInputString = 0x800, AnyBlankTerminatesInput = 0x200, DoNotEchoCancelForCtrlC = 0x4, DoNotUpdateLastPoint = 0x8, GovernedByOrthoMode = 0x1, GovernedByUCSDetect = 0x1000, InitialBlankTerminatesInput = 0x400, NoDwgLimitsChecking = 0x10, NoNegativeResponseAccepted = 0x40, NoZDirectionOrtho = 0x2000, NoZeroResponseAccepted = 0x20, NullResponseAccepted = 0x2, UseBasePointElevation = 0x4000 }
    public enum CursorType { Crosshair = 0, RectangularCursor = 1, RubberBand = 2, NoSpecialCursor = 3 }

    public class JigPromptOptions
    {
        public string Message { get; set; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();
        public UserInputControls UserInputControls { get; set; }
        public CursorType Cursor { get; set; }
        public void SetMessageAndKeywords(string messageAndKeywords, string globalKeywords)
        {
            var o = new PromptPointOptions(messageAndKeywords, globalKeywords); Message = o.Message;
            foreach (var k in o.Keywords) Keywords.Add(k.GlobalName, k.LocalName, k.DisplayName);
        }
    }
    public class JigPromptPointOptions : JigPromptOptions
    {
        public JigPromptPointOptions() { }
        public JigPromptPointOptions(string message) { Message = message; }
        public JigPromptPointOptions(string message, string globalKeywords) { SetMessageAndKeywords(message, globalKeywords); }
        public bool UseBasePoint { get; set; }
        public Point3d BasePoint { get; set; }
        internal PromptPointOptions ToPointOptions()
        {
            var o = new PromptPointOptions(Message ?? "") { AllowNone = (UserInputControls & UserInputControls.NullResponseAccepted) != 0, UseBasePoint = UseBasePoint, BasePoint = BasePoint };
            foreach (var k in Keywords) o.Keywords.Add(k.GlobalName, k.LocalName, k.DisplayName);
            o.Keywords.Default = Keywords.Default;
            return o;
        }
    }
    public class JigPromptDistanceOptions : JigPromptPointOptions { public JigPromptDistanceOptions(string message) : base(message) { } }
    public class JigPromptAngleOptions : JigPromptPointOptions { public JigPromptAngleOptions(string message) : base(message) { } }

    public class JigPrompts
    {
        readonly Editor ed;
        internal PromptResult Last;
        internal JigPrompts(Editor ed) { this.ed = ed; }
        public PromptPointResult AcquirePoint(JigPromptPointOptions o) { var r = ed.JigPoint(o); Last = r; return r; }
        public PromptPointResult AcquirePoint(string message) => AcquirePoint(new JigPromptPointOptions(message));
        public PromptDoubleResult AcquireDistance(JigPromptDistanceOptions o)
        {
            var r = ed.JigPoint(o);
            var d = new PromptDoubleResult(r.Status, r.StringResult, r.Status == PromptStatus.OK ? o.BasePoint.DistanceTo(r.Value) : 0); Last = d; return d;
        }
        public PromptDoubleResult AcquireAngle(JigPromptAngleOptions o)
        {
            var r = ed.JigPoint(o); var v = o.BasePoint.GetVectorTo(r.Value);
            var d = new PromptDoubleResult(r.Status, r.StringResult, r.Status == PromptStatus.OK ? Math.Atan2(v.Y, v.X) : 0); Last = d; return d;
        }
    }

    public abstract class Jig
    {
        protected abstract SamplerStatus Sampler(JigPrompts prompts);
        internal abstract void Refresh();
        /// <summary>Samples once; then updates the preview and returns what the user gave.</summary>
        internal PromptResult Run(Editor ed)
        {
            var prompts = new JigPrompts(ed);
            var s = Sampler(prompts);
            var last = prompts.Last ?? new PromptResult(PromptStatus.OK, "");
            if (s == SamplerStatus.Cancel || last.Status == PromptStatus.Cancel) return last is PromptPointResult ? last : new PromptResult(PromptStatus.Cancel, null);
            // In BricsCAD, Editor.Drag calls Sampler again for each cursor move and skips the
            // redraw when it returns NoChange; this stub samples once and refreshes whenever the
            // last prompt is OK, even on NoChange.
            if (last.Status == PromptStatus.OK) Refresh();
            return last;
        }
    }

    public abstract class DrawJig : Jig
    {
        public WorldDraw LastDraw { get; private set; }
        protected abstract bool WorldDraw(WorldDraw draw);
        internal override void Refresh() { LastDraw = new WorldDraw(); WorldDraw(LastDraw); }
        protected virtual void ViewportDraw(ViewportDraw draw) { }
    }

    public abstract class EntityJig : Jig
    {
        protected EntityJig(Entity entity) { Entity = entity; }
        protected Entity Entity { get; }
        public Entity GetEntity() => Entity;
        protected abstract bool Update();
        internal override void Refresh() => Update();
    }
}
