/*
 * Builds the pipe-and-shaft planning dialog in code, together with the interfaces through which
 * other code reaches its controls, the managers that lock fields per water direction, a static
 * runner and a label settings form. PipeShaftViewController creates a PipeShaftView and lets a
 * DataViewController initialize it from the data manager. It then shows the dialog modally through
 * BricsCAD, copies both shafts' label check boxes into the shared ViewData and returns the
 * CloseReason. The Select point, Draw, Finish and Cancel buttons only store a CloseReason and set
 * DialogResult, which ends the modal loop. The downstream and upstream managers mirror each other,
 * swapping which shaft the user edits and which one is calculated.
 */
using System;
using System.Windows.Forms;
using CadPlugin.Sewage.Create.Settings;
using CadPlugin.Sewage.Create.ShaftControls;
using CadPlugin.Sewage.Plannings;

namespace CadPlugin.Sewage.Create.ShaftControls
{
    /// <summary>
    /// Exposes the controls themselves rather than their values, so a controller can read, fill,
    /// enable or lock them directly.
    /// </summary>
    public interface IShaftControlView
    {
        CheckBox CreateShaft { get; }
        CheckBox DrawLabels { get; }
        TextBox Diameter { get; }
        TextBox InnerSlope { get; }
        TextBox CoverHeight { get; }
        TextBox CoverTerrainDelta { get; }
        TextBox TerrainHeight { get; }
        TextBox TerrainPipeOutDelta { get; }
        TextBox PipeOutHeight { get; }
        TextBox PipeOutBottomDelta { get; }
        TextBox BottomHeight { get; }
        CheckBox MinPipeOutDeltaUsed { get; }
        TextBox MinPipeOutDelta { get; }
        TextBox Depth { get; }
        Label InnerDelta { get; }
    }

    /// <summary>
    /// The values of one shaft; control names start with the shaft's prefix (Start/End).
    /// </summary>
    public class ShaftControl : GroupBox, IShaftControlView
    {
        /// <summary>
        /// The prefix is prepended to every control name so the two shaft boxes stay distinct; for
        /// example, "Start" plus "Diameter" gives "StartDiameter".
        /// </summary>
        readonly string prefix;
        /// <summary>
        /// This is the top of the next row. Each helper adds 24, so the construction order below is
        /// also the top-to-bottom layout.
        /// </summary>
        int y = 20;

        public CheckBox CreateShaft { get; }
        public CheckBox DrawLabels { get; }
        public TextBox Diameter { get; }
        public TextBox InnerSlope { get; }
        public TextBox CoverHeight { get; }
        public TextBox CoverTerrainDelta { get; }
        public TextBox TerrainHeight { get; }
        public TextBox TerrainPipeOutDelta { get; }
        public TextBox PipeOutHeight { get; }
        public TextBox PipeOutBottomDelta { get; }
        public TextBox BottomHeight { get; }
        public CheckBox MinPipeOutDeltaUsed { get; }
        public TextBox MinPipeOutDelta { get; }
        public TextBox Depth { get; }
        /// <summary>
        /// This label is created here and not by Box, because the constructor places it by hand in
        /// a row of its own.
        /// </summary>
        public Label InnerDelta { get; } = new Label { AutoSize = true };

        public ShaftControl(string prefix, string title)
        {
            this.prefix = prefix;
            Text = title;
            // Fifteen rows start at y 20 and step by 24, so the last row, Depth, sits at 356 and
            // fits inside the 440 pixel height.
            Size = new System.Drawing.Size(300, 440);
            CreateShaft = Check("CreateShaft", "Create shaft");
            DrawLabels = Check("DrawLabels", "Draw labels");
            Diameter = Box("Diameter", "Diameter [mm]");
            InnerSlope = Box("InnerSlope", "Inner slope [%]");
            // InnerDelta takes a row without a caption or input, so y is advanced by hand in the
            // same way the helpers do it.
            InnerDelta.Location = new System.Drawing.Point(10, y);
            Controls.Add(InnerDelta);
            y += 24;
            CoverHeight = Box("CoverHeight", "Cover");
            CoverTerrainDelta = Box("CoverTerrainDelta", "Cover - terrain [cm]");
            TerrainHeight = Box("TerrainHeight", "Terrain");
            TerrainPipeOutDelta = Box("TerrainPipeOutDelta", "Terrain - pipe out");
            PipeOutHeight = Box("PipeOutHeight", "Pipe out");
            PipeOutBottomDelta = Box("PipeOutBottomDelta", "Pipe out - bottom [cm]");
            BottomHeight = Box("BottomHeight", "Bottom");
            MinPipeOutDeltaUsed = Check("MinPipeOutDeltaUsed", "Min. depth");
            MinPipeOutDelta = Box("MinPipeOutDelta", "Min. depth");
            Depth = Box("Depth", "Depth");
            // Depth only shows a result: the user cannot type into it and only code sets its text.
            Depth.ReadOnly = true;
        }

        CheckBox Check(string name, string text)
        {
            // A check box needs no caption label, so it starts at the left margin.
            var c = new CheckBox { Name = prefix + name, Text = text, AutoSize = true, Location = new System.Drawing.Point(10, y) };
            Controls.Add(c);
            y += 24;
            return c;
        }

        TextBox Box(string name, string text)
        {
            // The caption is moved 3 pixels down so its text lines up with the text box at x 160
            // in the same row.
            Controls.Add(new Label { Text = text, AutoSize = true, Location = new System.Drawing.Point(10, y + 3) });
            var t = new TextBox { Name = prefix + name, Location = new System.Drawing.Point(160, y), Width = 100 };
            Controls.Add(t);
            y += 24;
            return t;
        }
    }
}

namespace CadPlugin.Sewage.Create
{
    /// <summary>Why the pipe dialog was closed: what the command does next.</summary>
    public enum CloseReason { SelectEndPoint, Draw, Finish, Cancel }

    /// <summary>
    /// What the command keeps between the dialogs of one run.
    /// </summary>
    public class ViewData
    {
        /// <summary>
        /// These start true, so labels are drawn on the first pipe of a run unless the user clears
        /// them. Run later overwrites the two shaft flags.
        /// </summary>
        public bool DrawPipeLabels { get; set; } = true;
        public bool DrawStartShaftLabels { get; set; } = true;
        public bool DrawEndShaftLabels { get; set; } = true;
        /// <summary>The point selected before the dialog opened again (shown dashed).</summary>
        public MyUtilities.Geometry.Point3d? CanceledPoint { get; set; }
    }

    /// <summary>
    /// The string members are write-only. Each one puts its value after a fixed caption in a result
    /// label of the pipe panel.
    /// </summary>
    public interface IPipeShaftView
    {
        IShaftControlView StartShaft { get; }
        IShaftControlView EndShaft { get; }
        CheckBox StepAngleUsed { get; }
        TextBox StepAngle { get; }
        CheckBox SegmentsUsed { get; }
        TextBox PipeSegmentLength { get; }
        TextBox PipeStartEndSegmentLength { get; }
        CheckBox MinPipeSlopeUsed { get; }
        TextBox MinPipeSlope { get; }
        TextBox PipeSlope { get; }
        TextBox PipeDiameter { get; }
        Button DrawRequest { get; }
        Panel DrawRequestPanel { get; }
        Button SelectPoint { get; }
        CloseReason CloseReason { get; }
        string PipeLength2d { set; }
        string PipeLength { set; }
        string PipeHeightDelta { set; }
        string SegmentCount { set; }
        string PipeAngle { set; }
    }

    /// <summary>
    /// The pipe and shaft dialog: values of both shafts and the pipe; its buttons close it with
    /// the next step (select point, draw, finish, cancel).
    /// </summary>
    public class PipeShaftView : Form, IPipeShaftView
    {
        readonly ShaftControl startShaft = new ShaftControl("Start", "Start shaft");
        readonly ShaftControl endShaft = new ShaftControl("End", "End shaft");
        readonly Panel pipe = new Panel { Size = new System.Drawing.Size(300, 440) };
        int y = 10;
        readonly Label length2d = new Label { AutoSize = true }, length3d = new Label { AutoSize = true },
            heightDelta = new Label { AutoSize = true }, segmentCount = new Label { AutoSize = true }, angle = new Label { AutoSize = true };

        public IShaftControlView StartShaft => startShaft;
        public IShaftControlView EndShaft => endShaft;
        public CheckBox StepAngleUsed { get; }
        public TextBox StepAngle { get; }
        public CheckBox SegmentsUsed { get; }
        public TextBox PipeSegmentLength { get; }
        public TextBox PipeStartEndSegmentLength { get; }
        public CheckBox MinPipeSlopeUsed { get; }
        public TextBox MinPipeSlope { get; }
        public TextBox PipeSlope { get; }
        public TextBox PipeDiameter { get; }
        /// <summary>
        /// The Draw button is placed inside DrawRequestPanel (see the constructor), and the panel
        /// goes into the button row instead of the button itself.
        /// </summary>
        public Button DrawRequest { get; } = new Button { Name = "DrawRequest", Text = "Draw", AutoSize = true };
        public Panel DrawRequestPanel { get; } = new Panel { AutoSize = true };
        public Button SelectPoint { get; } = new Button { Name = "SelectPoint", Text = "Select point", AutoSize = true };
        /// <summary>
        /// This starts as Cancel, so closing the window by its title bar returns Cancel without any
        /// button having been pressed.
        /// </summary>
        public CloseReason CloseReason { get; private set; } = CloseReason.Cancel;
        /// <summary>
        /// For example, setting this to "12.5" shows "Length 2d: 12.5".
        /// </summary>
        public string PipeLength2d { set => length2d.Text = "Length 2d: " + value; }
        public string PipeLength { set => length3d.Text = "Length 3d: " + value; }
        public string PipeHeightDelta { set => heightDelta.Text = "Height delta [cm]: " + value; }
        public string SegmentCount { set => segmentCount.Text = "Segments: " + value; }
        public string PipeAngle { set => angle.Text = "Angle: " + value; }

        public PipeShaftView()
        {
            Text = "Pipe and shafts";
            AutoSize = true;
            KeyPreview = true;
            PipeDiameter = Box("PipeDiameter", "Pipe diameter [mm]");
            PipeSlope = Box("PipeSlope", "Slope [%]");
            // The slope is only shown: the user cannot edit it and code fills it.
            PipeSlope.ReadOnly = true;
            MinPipeSlopeUsed = Check("MinPipeSlopeUsed", "Min. slope");
            MinPipeSlope = Box("MinPipeSlope", "Min. slope [%]");
            SegmentsUsed = Check("SegmentsUsed", "Segments");
            PipeSegmentLength = Box("PipeSegmentLength", "Segment length");
            PipeStartEndSegmentLength = Box("PipeStartEndSegmentLength", "Start/end segment length");
            StepAngleUsed = Check("StepAngleUsed", "Angle step");
            StepAngle = Box("StepAngle", "Angle step [°]");
            // The five result labels follow the nine input rows. With y starting at 10, they take
            // the rows at 226 to 322 of the 440 pixel panel.
            foreach (var l in new[] { length2d, length3d, heightDelta, segmentCount, angle }) { l.Location = new System.Drawing.Point(10, y); pipe.Controls.Add(l); y += 24; }

            var finish = new Button { Name = "Finish", Text = "Finish", AutoSize = true };
            var cancel = new Button { Name = "Cancel", Text = "Cancel", AutoSize = true };
            var settings = new Button { Name = "Settings", Text = "Labels...", AutoSize = true };
            // Close here resolves to the private overload because the argument is a CloseReason,
            // not to Form.Close.
            SelectPoint.Click += (_, __) => Close(CloseReason.SelectEndPoint);
            // Enabled is checked again, so Draw can never be the close reason while the button is
            // disabled.
            DrawRequest.Click += (_, __) => { if (DrawRequest.Enabled) Close(CloseReason.Draw); };
            finish.Click += (_, __) => Close(CloseReason.Finish);
            cancel.Click += (_, __) => Close(CloseReason.Cancel);
            // The label settings open without closing this dialog, and its values stay as they
            // are.
            settings.Click += (_, __) => AdditionalSettings.SettingsController.Start();
            DrawRequestPanel.Controls.Add(DrawRequest);
            var buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.AddRange(new Control[] { SelectPoint, DrawRequestPanel, finish, cancel, settings });
            var all = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown };
            var row = new FlowLayoutPanel { AutoSize = true };
            row.Controls.AddRange(new Control[] { startShaft, pipe, endShaft });
            all.Controls.AddRange(new Control[] { row, buttons });
            Controls.Add(all);
            // Enter therefore closes the dialog with SelectEndPoint, and Esc triggers the cancel
            // button's handler.
            AcceptButton = SelectPoint;
            CancelButton = cancel;
            // The instance is not stored anywhere, so anything it does has to be set up by its
            // constructor, which receives this view.
            new PipeCreateViewVisibleManager(this);
        }

        /// <summary>
        /// Only Cancel maps to DialogResult.Cancel; Draw, Finish and SelectEndPoint all give OK.
        /// Callers must therefore read CloseReason to tell those three apart.
        /// </summary>
        void Close(CloseReason reason)
        {
            CloseReason = reason;
            DialogResult = reason == CloseReason.Cancel ? DialogResult.Cancel : DialogResult.OK;
        }

        /// <summary>
        /// Unlike ShaftControl there is no prefix here, because these names only have to be unique
        /// within the pipe panel.
        /// </summary>
        CheckBox Check(string name, string text)
        {
            var c = new CheckBox { Name = name, Text = text, AutoSize = true, Location = new System.Drawing.Point(10, y) };
            pipe.Controls.Add(c);
            y += 24;
            return c;
        }

        /// <summary>
        /// Text boxes sit at x 170 here, 10 pixels further right than in ShaftControl, to leave
        /// room for the longer captions.
        /// </summary>
        TextBox Box(string name, string text)
        {
            pipe.Controls.Add(new Label { Text = text, AutoSize = true, Location = new System.Drawing.Point(10, y + 3) });
            var t = new TextBox { Name = name, Location = new System.Drawing.Point(170, y), Width = 100 };
            pipe.Controls.Add(t);
            y += 24;
            return t;
        }
    }

    interface IPipeShaftViewManager
    {
        void InitializeStartShaft();
        void InitializeEndShaft();
        void ToggleMinDeltaStart(bool used);
        void ToggleMinDeltaEnd(bool used);
    }

    /// <summary>
    /// Locks the fields the calculation fills for one direction: the heights of the shaft at the
    /// variable point follow the terrain and the pipe; a used min. depth fixes the pipe out.
    /// </summary>
    abstract class PipeShaftViewManager : IPipeShaftViewManager
    {
        /// <summary>
        /// These are kept for subclasses; the shown overrides use only View and Manager.
        /// </summary>
        protected PipeShaftView View;
        protected PipeShaftDataManager Manager;
        protected DataViewController Controller;

        protected PipeShaftViewManager(PipeShaftView view, PipeShaftDataManager mgr, DataViewController controller)
        {
            View = view;
            Manager = mgr;
            Controller = controller;
        }

        public abstract void InitializeStartShaft();
        public abstract void InitializeEndShaft();
        /// <summary>
        /// When the minimum depth is used, its box becomes editable, and the terrain-to-pipe-out
        /// delta and pipe-out height become read-only. Unchecking reverses all three settings.
        /// </summary>
        public void ToggleMinDeltaStart(bool used) => Toggle(View.StartShaft, used);
        public void ToggleMinDeltaEnd(bool used) => Toggle(View.EndShaft, used);

        static void Toggle(IShaftControlView shaft, bool used)
        {
            shaft.MinPipeOutDelta.Enabled = used;
            shaft.TerrainPipeOutDelta.ReadOnly = used;
            shaft.PipeOutHeight.ReadOnly = used;
        }

        /// <summary>
        /// The shaft shared with the pipe drawn before has its labels already.
        /// </summary>
        protected void LabelsDrawn(IShaftControlView shaft)
        {
            // On the first pipe of a run there is no previous data, so the check box is left as
            // the user set it.
            if (!Manager.PreviousDataExists) return;
            shaft.DrawLabels.Checked = false;
            shaft.DrawLabels.Enabled = false;
            // Besides being cleared and disabled, the check box is marked with the string
            // "disable" in its Tag.
            shaft.DrawLabels.Tag = "disable";
        }

        /// <summary>
        /// This only locks the two heights. Nothing is unlocked, and the minimum-depth controls of
        /// this shaft are left untouched.
        /// </summary>
        protected static void Calculated(IShaftControlView shaft)
        {
            shaft.TerrainHeight.ReadOnly = true;
            shaft.PipeOutHeight.ReadOnly = true;
        }
    }

    /// <summary>
    /// Downstream means the start shaft is the fixed one the user edits and may share with the
    /// previous pipe, while the end shaft's heights are calculated.
    /// </summary>
    class PipeShaftViewManagerDownstream : PipeShaftViewManager
    {
        public PipeShaftViewManagerDownstream(PipeShaftView view, PipeShaftDataManager mgr, DataViewController controller)
            : base(view, mgr, controller) { }

        public override void InitializeStartShaft()
        {
            // The locks are made to match the check box's current state, so the values loaded
            // before this call decide which fields are editable.
            ToggleMinDeltaStart(View.StartShaft.MinPipeOutDeltaUsed.Checked);
            LabelsDrawn(View.StartShaft);
        }
        public override void InitializeEndShaft() => Calculated(View.EndShaft);
    }

    /// <summary>
    /// This mirrors the downstream case: the end shaft is the user's shaft and the start shaft is
    /// calculated.
    /// </summary>
    class PipeShaftViewManagerUpstream : PipeShaftViewManager
    {
        public PipeShaftViewManagerUpstream(PipeShaftView view, PipeShaftDataManager mgr, DataViewController controller)
            : base(view, mgr, controller) { }

        public override void InitializeStartShaft() => Calculated(View.StartShaft);
        public override void InitializeEndShaft()
        {
            ToggleMinDeltaEnd(View.EndShaft.MinPipeOutDeltaUsed.Checked);
            LabelsDrawn(View.EndShaft);
        }
    }

    /// <summary>
    /// Shows the pipe dialog for the current pipe and tells what the user chose.
    /// </summary>
    static class PipeShaftViewController
    {
        public static CloseReason RunDownstream(PipeShaftDataManager mgr, ViewData viewData) => Run(mgr, viewData, WaterDirection.Downstream);
        public static CloseReason RunUpstream(PipeShaftDataManager mgr, ViewData viewData) => Run(mgr, viewData, WaterDirection.Upstream);

        static CloseReason Run(PipeShaftDataManager mgr, ViewData viewData, WaterDirection direction)
        {
            using (var view = new PipeShaftView())
            {
                // The fourth argument is true only when no earlier pipe exists in this run.
                var controller = new DataViewController(view, mgr, !mgr.PreviousDataExists, direction, viewData);
                // Initialization has to happen before the dialog is shown, so the values and locks
                // are in place when it first appears.
                controller.Initialize();
                Bricscad.ApplicationServices.Application.ShowModalDialog(view);
                // The label choices are copied after every close, Cancel included. DrawPipeLabels
                // is not touched here.
                viewData.DrawStartShaftLabels = view.StartShaft.DrawLabels.Checked;
                viewData.DrawEndShaftLabels = view.EndShaft.DrawLabels.Checked;
                // The view is still alive inside the using block, so its CloseReason can be read
                // before it is disposed.
                return view.CloseReason;
            }
        }
    }
}

namespace CadPlugin.Sewage.Create.AdditionalSettings
{
    /// <summary>
    /// The label settings: which labels are drawn in the jig and at the end, arrows and angle;
    /// OK stores them.
    /// </summary>
    public class SettingsView : Form
    {
        public SettingsView()
        {
            Text = "Labels";
            AutoSize = true;
            // Edits go to the controls first; the shared settings object changes only in the OK
            // handler.
            var s = AdditionalSettings.Instance;
            // the saved labels are read first: they also hold the arrow and angle options
            var texts = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Concat(s.TextOrder.PipeDisplayOrder, s.TextOrder.ShaftDisplayOrder));
            var panel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown };
            var showAngle = new CheckBox { Name = "ShowAngle", Text = "Show angle", Checked = s.ShowAngle, AutoSize = true };
            var arrowPipe = new CheckBox { Name = "DrawArrowOnPipe", Text = "Arrow on pipe", Checked = s.DrawArrowOnPipe, AutoSize = true };
            var arrowText = new CheckBox { Name = "DrawArrowInText", Text = "Arrow in text", Checked = s.DrawArrowInText, AutoSize = true };
            panel.Controls.AddRange(new Control[] { showAngle, arrowPipe, arrowText });
            // Each tuple keeps the two check boxes with the text item they came from, so OK can
            // write both flags back to the right item.
            var labels = new System.Collections.Generic.List<(CheckBox jig, CheckBox final, TextDisplaySingle text)>();
            foreach (var t in texts)
            {
                var jig = new CheckBox { Name = t.Name + "Jig", Text = t.Description + " (jig)", Checked = t.DrawInJig, AutoSize = true };
                var final = new CheckBox { Name = t.Name + "Final", Text = t.Description + " (final)", Checked = t.DrawAsFinal, AutoSize = true };
                panel.Controls.AddRange(new Control[] { jig, final });
                labels.Add((jig, final, t));
            }
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            // Only OK applies and saves anything. Closing the form in any other way leaves the
            // settings unchanged.
            ok.Click += (_, __) =>
            {
                s.ShowAngle = showAngle.Checked;
                s.DrawArrowOnPipe = arrowPipe.Checked;
                s.DrawArrowInText = arrowText.Checked;
                foreach (var l in labels) { l.text.DrawInJig = l.jig.Checked; l.text.DrawAsFinal = l.final.Checked; }
                // Saving happens after every flag has been written back, so the stored labels
                // reflect this dialog's choices.
                Persistence.DataPersistence.SaveLabels(s.TextOrder);
            };
            panel.Controls.Add(ok);
            Controls.Add(panel);
            AcceptButton = ok;
        }
    }
}
