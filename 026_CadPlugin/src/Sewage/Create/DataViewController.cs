/*
 * Binds a pipe-and-shaft editing form to a PipeShaftDataManager, copying stored values into the
 * form and turning user edits back into manager updates. Each numeric box is applied on Enter or
 * focus loss: it is converted from display units to stored units and passed to the manager.
 * DataViewStateManager then says whether to recalculate or drop the selected point, and
 * RefreshView redraws every field. The water direction decides which pipe end is the user-selected
 * free point. Callers construct the controller and then call Initialize, which attaches all
 * control handlers.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using MyUtilities.Geometry;

using CadPlugin.Sewage.Plannings;
using CadPlugin.Sewage.Create.Settings;

namespace CadPlugin.Sewage.Create
{
    internal class DataViewController
    {
        /// <summary>
        /// Form being edited; the constructor casts it to both PipeShaftView and Form, so the
        /// object passed in must be both.
        /// </summary>
        public IPipeShaftView View { get; private set; }
        
        /// <summary>
        /// Holds all pipe and shaft values; every handler reads Manager.Data at the time it runs
        /// rather than keeping a copy.
        /// </summary>
        public PipeShaftDataManager Manager { get; set; }

        /// <summary>
        /// Settings read by the constructor and written back when the form closes, such as whether
        /// shaft labels are drawn; Initialize also resets CanceledPoint here.
        /// </summary>
        ViewData ViewData;

        /// <summary>
        /// Direction-specific helper chosen in the constructor; it receives the min-delta toggles
        /// and completes each shaft's initialization.
        /// </summary>
        IPipeShaftViewManager ViewManager;

        /// <summary>
        /// Lower bound for the pipe segment length, applied both when the user types a shorter
        /// length and in Initialize to the stored value.
        /// </summary>
        public static double MinimumSegmentLength = 0.1;

        /// <summary>
        /// When true, step-angle use starts disabled and both CreateShaft boxes stay enabled;
        /// otherwise the step-angle box mirrors the stored pipe and Initialize locks one shaft's
        /// create box.
        /// </summary>
        bool firstRun = false;

        /// <summary>
        /// Downstream pairs with the end point as the free point, upstream with the start point;
        /// every switch in this class follows that pairing.
        /// </summary>
        WaterDirection direction;

        /// <summary>
        /// Created on first use by InitializeGlobalDataError and shared by all validation;
        /// CheckData clears all of its markers on each call.
        /// </summary>
        ErrorProvider globalError = null;
        /// <summary>
        /// Warning marker for the end shaft minimum delta box, created on the first edit of that
        /// box; other code reaches it through ?. because it may still be null.
        /// </summary>
        ErrorProvider minDeltaError = null;

        /// <summary>
        /// Copied from the free point's set flag in the constructor.
        /// </summary>
        public bool PointWasSelected;
        /// <summary>
        /// Last saved text of the box being edited. Being static, one value is shared by all boxes
        /// and all controller instances. Null makes the next comparison count as a change.
        /// </summary>
        private static string focusedTextBoxContent = null;

        /// <summary>
        /// Picks the direction's view manager and free point flag, seeds checkboxes from stored
        /// data and hooks the closing checks; no field handlers are attached until Initialize.
        /// </summary>
        public DataViewController(IPipeShaftView view, PipeShaftDataManager mgr,
            bool firstRun, WaterDirection direction,
            ViewData viewData)
        {
            this.firstRun = firstRun;
            this.ViewData = viewData;
            View = view;
            Manager = mgr;
            this.direction = direction;
            switch (direction)
            {
                case WaterDirection.Downstream:
                    this.PointWasSelected = mgr.Data.EndPointSet;
                    ViewManager = new PipeShaftViewManagerDownstream((PipeShaftView)view, mgr, this);
                    break;
                case WaterDirection.Upstream:
                    this.PointWasSelected = mgr.Data.StartPointSet;
                    ViewManager = new PipeShaftViewManagerUpstream((PipeShaftView)view, mgr, this);
                    break;
            }

            // On a first run the step-angle toggle is unavailable; on later runs it shows whether
            // the stored pipe uses angle stepping.
            if(firstRun)
                view.StepAngleUsed.Enabled = false;
            else
                view.StepAngleUsed.Checked = Manager.Data.Pipe.AngleSteppingUsed;

            view.StartShaft.DrawLabels.Checked = ViewData.DrawStartShaftLabels;
            view.EndShaft.DrawLabels.Checked = ViewData.DrawEndShaftLabels;

            ((Form)view).FormClosing += (_, e) =>
            {
                //saves the state of drawLabels checkboxes
                ViewData.DrawStartShaftLabels = view.StartShaft.DrawLabels.Checked;
                ViewData.DrawEndShaftLabels = view.EndShaft.DrawLabels.Checked;

                //show dialog when form is being closed if any data is drawn but not finished
                if (view.CloseReason == CloseReason.Finish)
                {
                    // Finishing while the free point is set means a point was picked but no pipe
                    // drawn; answering Cancel sets e.Cancel so the form stays open.
                    bool downstreamCondition = direction == WaterDirection.Downstream && Manager.Data.EndPointSet;
                    bool upstreamCondition = direction == WaterDirection.Upstream && Manager.Data.StartPointSet;
                    if ( downstreamCondition || upstreamCondition)
                    {
                        DialogResult result = MessageBox.Show("Point is selected, but pipe is not drawn.\n Proceed?",
                            "", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                        if (result == DialogResult.Cancel)
                            e.Cancel = true;
                    }
                }

                if (view.CloseReason == CloseReason.Cancel)
                {
                    // Any entry in DataHistory counts as pipes already drawn, so cancelling asks
                    // for confirmation; a null or empty history closes without asking.
                    bool pipeWasDrawnCondition = Manager.DataHistory != null && Manager.DataHistory.Count() > 0;
                    if (pipeWasDrawnCondition)
                    {
                        DialogResult result = MessageBox.Show("Draw pipes and shafts will be deleted.\n Proceed?",
                            "", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                        if (result == DialogResult.Cancel)
                            e.Cancel = true;
                    }
                }

            };
        }

        /// <summary>
        /// Creates the shared provider only once, so markers set earlier remain reachable and can
        /// be cleared later.
        /// </summary>
        void InitializeGlobalDataError()
        {
            if (globalError != null) return;
            globalError = new ErrorProvider();
            globalError.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        /// <summary>
        /// True when x differs from the saved text. Null input always counts as changed. If the
        /// saved text is null, any non-null x differs too, which is how ClearFocusedText forces the
        /// next edit to be applied.
        /// </summary>
        bool HasFocusedTextChanged(string x)
        {
            if (x == null) return true;
            bool retVal = x != focusedTextBoxContent;
            return retVal;
        }

        /// <summary>
        /// GotFocus handler: records the text on entry, so leaving a box without editing it applies
        /// nothing. A sender that is not a TextBox leaves the saved text null.
        /// </summary>
        void SaveFocusedText(object o, EventArgs e)
        {
            focusedTextBoxContent = null;
            TextBox t = o as TextBox;
            if (t == null) return;
            focusedTextBoxContent = t.Text;
        }

        /// <summary>
        /// Forgets the saved text, so the next handler call on any box applies its value even if
        /// unchanged.
        /// </summary>
        void ClearFocusedText()
        {
            focusedTextBoxContent = null;
        }

        /// <summary>
        /// Validates one box, then the whole form through CheckData. The marker set here survives
        /// only on the early return, because CheckData clears the provider and re-marks every
        /// invalid box it covers. A false result makes callers skip the update.
        /// </summary>
        bool CheckTextBoxValue(TextBox t)
        {
            InitializeGlobalDataError();
            globalError.SetError(t, null);
            System.Diagnostics.Debug.WriteLine("Checking value: "+ t.Text);
            bool TextBoxValueValid = t.Text.IsValidString();
            if (!TextBoxValueValid)
            {
                globalError.SetError(t, "Invalid value");
                return false;
            }
            if (!CheckData())
                return false;
            return true;
        }

        /// <summary>
        /// Hooks the start shaft controls: the create checkbox, every numeric box and the minimum
        /// pipe-out delta toggle, then lets the view manager finish its part.
        /// </summary>
        void InitializeStartShaft()
        {
           
            // Unchecking stores the current shaft before removing it, so checking again can
            // restore the same values. Both paths then recalculate and refresh the whole view.
            View.StartShaft.CreateShaft.CheckedChanged += (_,__) =>
            {
                bool shaftCreated = View.StartShaft.CreateShaft.Checked;
                if (shaftCreated)
                {
                    Manager.Data.RestoreStartShaft();

                    // Labels are re-enabled only while the end shaft label box's Tag is not the
                    // string "disable".
                    if (View.EndShaft.DrawLabels.Tag as string != "disable")
                        View.StartShaft.DrawLabels.Enabled = true;
                }
                else
                {
                    Manager.Data.SaveCurrentStartShaft();
                    Manager.CreateStartShaft(false);

                    View.StartShaft.DrawLabels.Enabled = false;
                }

                Recalculate();
                RefreshView();

            };  
            
            // Converts a typed start shaft value to stored units and applies it. Diameter is typed
            // in mm, inner slope in percent and the two small deltas in cm: 250 for Diameter
            // stores 0.25, and 15 for CoverTerrainDelta stores 0.15. Heights and the
            // terrain-to-pipe-out delta pass unchanged. The state manager's answer then decides on
            // recalculation or dropping the selected point.
            Action<double, ShaftFields> startShaftUpdate = (d, type) =>
            {
                switch (type)
                {
                    case ShaftFields.Diameter:
                        d /= 1000; break;

                    case ShaftFields.InnerSlope:
                    case ShaftFields.CoverTerrainDelta:
                    case ShaftFields.PipeOutBottomDelta:
                        d /= 100; break;
                }
                Manager.UpdateStartShaft(d, type);
                ActionsRequired actions = DataViewStateManager.StartShaftValueChanged(type, Manager.Data);
                if (actions.Recalculate)
                {
                    Recalculate();
                }
                if (actions.CancelEndPoint)
                {
                    CancelSelectedPoint();
                }
            };

            //update startshaft when min checkbox checkedchanged is fired - due to changed items in factory (delta height to actual heights)
            View.StartShaft.MinPipeOutDelta.Enabled = View.StartShaft.MinPipeOutDeltaUsed.Checked;
            // Enabled comes from the checkbox's state before Checked is loaded from data. Checked
            // is loaded before the handler below is attached, so loading it runs no handler.
            View.StartShaft.MinPipeOutDeltaUsed.Checked = Manager.Data.ApplyStartShaftPipeOutDelta;
            // First of two CheckedChanged handlers on this box. They run in subscription order, so
            // the shaft flag and the minimum-rule check are done before the second handler
            // reapplies or clears the delta box.
            View.StartShaft.MinPipeOutDeltaUsed.CheckedChanged += (object sender, EventArgs __) =>
            {
                ((ShaftData)Manager.Data.StartShaft).MinPipeOutDeltaUsed = View.StartShaft
                    .MinPipeOutDeltaUsed
                    .Checked;

                // With this box as sender, if both the pipe slope rule and the end shaft rule are
                // off, the pipe slope rule is switched back on.
                MinValue_CheckedChanged((CheckBox)sender);
                ViewManager.ToggleMinDeltaStart(View.StartShaft.MinPipeOutDeltaUsed.Checked);
            };
           
            //a function for editting startshaft when enter or focus is lost
            Action<TextBox> startShaftHandler = (t) =>
            {
                // Shared apply step for all start shaft boxes; unchanged text or text failing
                // validation returns before anything is stored.
                string newText = t.Text;
                if (!HasFocusedTextChanged(newText))
                    return;
                if (!CheckTextBoxValue(t))
                    return;
                double val = newText.ParseInvariantDouble();
                // Each branch compares the box by reference and only the box that raised the event
                // matches, so one update runs per call.
                if (t == View.StartShaft.Diameter)
                    startShaftUpdate(val, ShaftFields.Diameter);
                if (t == View.StartShaft.InnerSlope)
                    startShaftUpdate(val, ShaftFields.InnerSlope);
                if (t == View.StartShaft.CoverHeight)
                    startShaftUpdate(val, ShaftFields.Cover);
                if (t == View.StartShaft.CoverTerrainDelta)
                    startShaftUpdate(val, ShaftFields.CoverTerrainDelta);
                if (t == View.StartShaft.TerrainHeight)
                    startShaftUpdate(val, ShaftFields.Terrain);
                if (t == View.StartShaft.TerrainPipeOutDelta)
                    startShaftUpdate(val, ShaftFields.TerrainPipeOutDelta);
                // A typed pipe-out height also rewrites the stored minimum delta as terrain minus
                // that height before the height is applied; for example, terrain 100.00 and
                // pipe-out 98.50 give 1.50.
                if (t == View.StartShaft.PipeOutHeight)
                {
                    ((ShaftData)Manager.Data.StartShaft).MinPipeOutDelta
                        = Manager.Data.StartShaft.TerrainHeight - val;
                    startShaftUpdate(val, ShaftFields.PipeOut);
                }
                if (t == View.StartShaft.PipeOutBottomDelta)
                    startShaftUpdate(val, ShaftFields.PipeOutBottomDelta);
                if (t == View.StartShaft.BottomHeight)
                    startShaftUpdate(val, ShaftFields.Bottom);
                // The typed minimum is stored and the same number is applied as the
                // terrain-to-pipe-out delta, so both fields take it.
                if (t == View.StartShaft.MinPipeOutDelta)
                {
                    ((ShaftData)Manager.Data.StartShaft).MinPipeOutDelta = val;
                    startShaftUpdate(val, ShaftFields.TerrainPipeOutDelta);
                }
                // Redraws every field even when no recalculation was requested, so boxes derived
                // from the edited value show the manager's current numbers.
                RefreshView();
            };

            //connect the function to events
            EventHandler defaultHandler = (o, __) =>
            {
                TextBox t = (TextBox)o;
                startShaftHandler(t);
            };
            // KeyDown fires before the key changes the text, so the saved copy is the text as it
            // stood before this key. After Enter it is the value just applied, which keeps the
            // following focus loss from applying it again.
            KeyEventHandler keyHandler = (o, e) =>
            {
                TextBox t = (TextBox)o;
                if (e.KeyCode == Keys.Enter)
                    startShaftHandler(t);
                focusedTextBoxContent = t.Text;
            };

            // Every numeric start shaft box gets the same three handlers: save the text on entry,
            // apply it on leave and apply it on Enter.
            View.StartShaft.Diameter.GotFocus += SaveFocusedText;
            View.StartShaft.Diameter.LostFocus += defaultHandler;
            View.StartShaft.Diameter.KeyDown += keyHandler;

            View.StartShaft.InnerSlope.GotFocus += SaveFocusedText;
            View.StartShaft.InnerSlope.LostFocus += defaultHandler;
            View.StartShaft.InnerSlope.KeyDown += keyHandler;

            View.StartShaft.CoverHeight.GotFocus += SaveFocusedText;
            View.StartShaft.CoverHeight.LostFocus += defaultHandler;
            View.StartShaft.CoverHeight.KeyDown += keyHandler;

            View.StartShaft.CoverTerrainDelta.GotFocus += SaveFocusedText;
            View.StartShaft.CoverTerrainDelta.LostFocus += defaultHandler;
            View.StartShaft.CoverTerrainDelta.KeyDown += keyHandler;

            View.StartShaft.TerrainHeight.GotFocus += SaveFocusedText;
            View.StartShaft.TerrainHeight.LostFocus += defaultHandler;
            View.StartShaft.TerrainHeight.KeyDown += keyHandler;

            View.StartShaft.TerrainPipeOutDelta.GotFocus += SaveFocusedText;
            View.StartShaft.TerrainPipeOutDelta.LostFocus += defaultHandler;
            View.StartShaft.TerrainPipeOutDelta.KeyDown += keyHandler;

            View.StartShaft.PipeOutHeight.GotFocus += SaveFocusedText;
            View.StartShaft.PipeOutHeight.LostFocus += defaultHandler;
            View.StartShaft.PipeOutHeight.KeyDown += keyHandler;

            View.StartShaft.PipeOutBottomDelta.GotFocus += SaveFocusedText;
            View.StartShaft.PipeOutBottomDelta.LostFocus += defaultHandler;
            View.StartShaft.PipeOutBottomDelta.KeyDown += keyHandler;

            View.StartShaft.BottomHeight.GotFocus += SaveFocusedText;
            View.StartShaft.BottomHeight.LostFocus += defaultHandler;
            View.StartShaft.BottomHeight.KeyDown += keyHandler;

            View.StartShaft.MinPipeOutDelta.GotFocus += SaveFocusedText;
            View.StartShaft.MinPipeOutDelta.LostFocus += defaultHandler;
            View.StartShaft.MinPipeOutDelta.KeyDown += keyHandler;


            //startshaft minpipeoutdelta events
            View.StartShaft.MinPipeOutDeltaUsed.CheckedChanged += (_, __) =>
            {
                TextBox t = View.StartShaft.MinPipeOutDelta;
                bool isChecked = View.StartShaft.MinPipeOutDeltaUsed.Checked;
                if (isChecked)
                {
                    startShaftHandler(t);
                }
                else
                {
                    minDeltaError?.SetError(t, null);
                    ClearFocusedText();
                }
            };

            ViewManager.InitializeStartShaft();
        }

        /// <summary>
        /// Mirrors InitializeStartShaft for the end shaft. It also ties the min delta toggle to the
        /// shaft's existence and warns when a typed minimum delta is below the shaft's inner slope
        /// drop.
        /// </summary>
        void InitializeEndShaft()
        {
            // Same save-then-remove and restore pairing as the start shaft; the min delta toggle
            // is enabled only while the shaft exists.
            View.EndShaft.CreateShaft.CheckedChanged += (_,__) =>
            {
                bool shaftCreated = View.EndShaft.CreateShaft.Checked;
                if (shaftCreated)
                {
                    View.EndShaft.MinPipeOutDeltaUsed.Enabled = true;
                    Manager.Data.RestoreEndShaft();

                    if (View.EndShaft.DrawLabels.Tag as string != "disable")
                        View.EndShaft.DrawLabels.Enabled = true;
                }
                else
                {
                    View.EndShaft.MinPipeOutDeltaUsed.Enabled = false;
                    Manager.Data.SaveCurrentEndShaft();

                     Manager.CreateEndShaft(false);

                    View.EndShaft.DrawLabels.Enabled = false;
                }

                Recalculate();
                RefreshView();
            };
            
            // Same unit conversion as the start shaft: mm for diameter, percent for inner slope
            // and cm for the two small deltas.
            Action<double, ShaftFields> endShaftUpdate = (d, type) =>
            {
                switch (type)
                {
                    case ShaftFields.Diameter:
                        d /= 1000; break;

                    case ShaftFields.InnerSlope:
                    case ShaftFields.CoverTerrainDelta:
                    case ShaftFields.PipeOutBottomDelta:
                        d /= 100; break;
                }
                Manager.UpdateEndShaft(d, type);
                ActionsRequired actions = DataViewStateManager.EndShaftValueChanged(type, Manager.Data);
                if (actions.Recalculate)
                {
                    Recalculate();
                }
                if (actions.CancelEndPoint)
                {
                    CancelSelectedPoint();
                }
               
            };

            //update endshaft when min checkbox checkedchanged is fired - due to changed items in factory (delta height to actual heights)
            View.EndShaft.MinPipeOutDeltaUsed.CheckedChanged += (object sender, EventArgs __) =>
            {
                ((ShaftData)Manager.Data.EndShaft).MinPipeOutDeltaUsed = View.EndShaft
                    .MinPipeOutDeltaUsed
                    .Checked;

                // With this box as sender, if both rules end up off, the pipe slope rule is
                // checked instead.
                MinValue_CheckedChanged((CheckBox)sender);
                ViewManager.ToggleMinDeltaEnd(View.EndShaft.MinPipeOutDeltaUsed.Checked);
            };
            View.EndShaft.MinPipeOutDelta.Enabled = Manager.Data.ApplyEndShaftPipeOutDelta;
            View.EndShaft.MinPipeOutDeltaUsed.Checked = Manager.Data.ApplyEndShaftPipeOutDelta;

            //a function for editting endshaft when enter or focus is lost
            Action<TextBox> endShaftHandler = (t) =>
            {
                // Same flow as the start shaft handler; only the minimum delta branch adds a
                // warning.
                string newText = t.Text;
                if (!HasFocusedTextChanged(newText))
                    return;
                if (!CheckTextBoxValue(t))
                    return;
                double val = newText.ParseInvariantDouble();
                if (t == View.EndShaft.Diameter)
                    endShaftUpdate(val, ShaftFields.Diameter);
                if (t == View.EndShaft.InnerSlope)
                    endShaftUpdate(val, ShaftFields.InnerSlope);
                if (t == View.EndShaft.CoverHeight)
                    endShaftUpdate(val, ShaftFields.Cover);
                if (t == View.EndShaft.CoverTerrainDelta)
                    endShaftUpdate(val, ShaftFields.CoverTerrainDelta);
                if (t == View.EndShaft.TerrainHeight)
                    endShaftUpdate(val, ShaftFields.Terrain);
                if (t == View.EndShaft.MinPipeOutDelta)
                {
                    // The warning provider is built once, with a warning icon and no blinking; on
                    // later edits its old markers are cleared first.
                    if (minDeltaError == null)
                    {
                        minDeltaError = new ErrorProvider();
                        minDeltaError.Icon = System.Drawing.SystemIcons.Warning;
                        minDeltaError.BlinkStyle = ErrorBlinkStyle.NeverBlink;
                    }
                    else
                        minDeltaError.Clear();

                    // A minimum delta below the shaft's inner slope drop only warns. For example,
                    // with a drop of 0.02, typing 0.01 shows the marker, yet 0.01 is still stored
                    // and applied.
                    if (val < Manager.Data.EndShaft.InnerSlopeDeltaH)
                    {
                        string msg = "Delta is too small. Pipe in height will be above terrain!";
                        minDeltaError.Clear();
                        minDeltaError.SetError(t, msg);
                    }
                    
                    ((ShaftData)Manager.Data.EndShaft).MinPipeOutDelta = val;
                    endShaftUpdate(val, ShaftFields.TerrainPipeOutDelta);
                }
                // As for the start shaft, the stored minimum delta becomes terrain minus the typed
                // pipe-out height before that height is applied.
                if (t == View.EndShaft.PipeOutHeight)
                {
                    ((ShaftData)Manager.Data.EndShaft).MinPipeOutDelta
                        = Manager.Data.EndShaft.TerrainHeight - val;
                    endShaftUpdate(val, ShaftFields.PipeOut);
                }
                if (t == View.EndShaft.PipeOutBottomDelta)
                    endShaftUpdate(val, ShaftFields.PipeOutBottomDelta);
                if (t == View.EndShaft.BottomHeight)
                    endShaftUpdate(val, ShaftFields.Bottom);
                RefreshView();
            };

            //connect the function to events
            EventHandler defaultHandler = (o, __) =>
            {
                TextBox t = (TextBox)o;
                endShaftHandler(t);
            };
            // Same key handling as for the start shaft: apply on Enter, then save the text.
            KeyEventHandler keyHandler = (o, e) =>
            {
                TextBox t = (TextBox)o;
                if (e.KeyCode == Keys.Enter)
                    endShaftHandler(t);

                focusedTextBoxContent = t.Text;
            };

            View.EndShaft.Diameter.GotFocus += SaveFocusedText;
            View.EndShaft.Diameter.LostFocus += defaultHandler;
            View.EndShaft.Diameter.KeyDown += keyHandler;

            View.EndShaft.InnerSlope.GotFocus += SaveFocusedText;
            View.EndShaft.InnerSlope.LostFocus += defaultHandler;
            View.EndShaft.InnerSlope.KeyDown += keyHandler;

            View.EndShaft.CoverHeight.GotFocus += SaveFocusedText;
            View.EndShaft.CoverHeight.LostFocus += defaultHandler;
            View.EndShaft.CoverHeight.KeyDown += keyHandler;

            View.EndShaft.CoverTerrainDelta.GotFocus += SaveFocusedText;
            View.EndShaft.CoverTerrainDelta.LostFocus += defaultHandler;
            View.EndShaft.CoverTerrainDelta.KeyDown += keyHandler;

            View.EndShaft.TerrainHeight.GotFocus += SaveFocusedText;
            View.EndShaft.TerrainHeight.LostFocus += defaultHandler;
            View.EndShaft.TerrainHeight.KeyDown += keyHandler;

            View.EndShaft.TerrainPipeOutDelta.GotFocus += SaveFocusedText;
            View.EndShaft.TerrainPipeOutDelta.LostFocus += defaultHandler;
            View.EndShaft.TerrainPipeOutDelta.KeyDown += keyHandler;

            View.EndShaft.PipeOutHeight.GotFocus += SaveFocusedText;
            View.EndShaft.PipeOutHeight.LostFocus += defaultHandler;
            View.EndShaft.PipeOutHeight.KeyDown += keyHandler;

            View.EndShaft.PipeOutBottomDelta.GotFocus += SaveFocusedText;
            View.EndShaft.PipeOutBottomDelta.LostFocus += defaultHandler;
            View.EndShaft.PipeOutBottomDelta.KeyDown += keyHandler;

            View.EndShaft.BottomHeight.GotFocus += SaveFocusedText;
            View.EndShaft.BottomHeight.LostFocus += defaultHandler;
            View.EndShaft.BottomHeight.KeyDown += keyHandler;

            View.EndShaft.MinPipeOutDelta.GotFocus += SaveFocusedText;
            View.EndShaft.MinPipeOutDelta.LostFocus += defaultHandler;
            View.EndShaft.MinPipeOutDelta.KeyDown += keyHandler;

            //endshaft minpipeoutdelta events
            View.EndShaft.MinPipeOutDeltaUsed.CheckedChanged += (_, __) =>
            {
                TextBox t = View.EndShaft.MinPipeOutDelta;
                bool isChecked = View.EndShaft.MinPipeOutDeltaUsed.Checked;
                if (isChecked)
                {
                    endShaftHandler(t);
                }
                else
                {
                    minDeltaError?.SetError(t, null);
                    ClearFocusedText();
                }
            };
            ViewManager.InitializeEndShaft();
        }

        /// <summary>
        /// Hooks the pipe-level controls: the segment and step-angle toggles, the minimum slope
        /// toggle and the numeric pipe boxes. Unlike shaft edits, invalid pipe text also drops the
        /// selected point.
        /// </summary>
        void InitializePipe()
        {
            // The segment length boxes are editable only while segments are used; the state
            // manager decides what the toggle requires.
            View.SegmentsUsed.CheckedChanged += (_, __) =>
            {
                bool segmentsUsed = View.SegmentsUsed.Checked;
                Manager.ToggleSegmentsCreation(segmentsUsed);
                View.PipeSegmentLength.Enabled = segmentsUsed;
                View.PipeStartEndSegmentLength.Enabled = segmentsUsed;
                ActionsRequired actions = DataViewStateManager.PipeValueChanged(PipeFields.SegmentsUsed, Manager.Data);
                if (actions.Recalculate)
                {
                    Recalculate();
                }
                if (actions.CancelEndPoint)
                {
                    CancelSelectedPoint();
                }
                RefreshView();
            };

            // The StepAngle box follows the toggle, and the manager is updated before the state
            // manager is asked what to redo.
            View.StepAngleUsed.CheckedChanged += (_, __) =>
            {
                bool anglesteppingUsed = View.StepAngleUsed.Checked;
                View.StepAngle.Enabled = anglesteppingUsed;
                Manager.ToggleStepAngleUsed(anglesteppingUsed);
                
                ActionsRequired actions = DataViewStateManager.PipeValueChanged(PipeFields.StepAngleUsed, Manager.Data);
                if (actions.Recalculate)
                {
                    Recalculate();
                }
                if (actions.CancelEndPoint)
                {
                    CancelSelectedPoint();
                }
                RefreshView();
            };

            // This handler is attached before the stored flag is loaded on the statement below, so
            // a stored value that differs from the box runs it once during initialization.
            View.MinPipeSlopeUsed.CheckedChanged += (object sender, EventArgs __) =>
            {
                View.MinPipeSlope.Enabled = View.MinPipeSlopeUsed.Checked;
                Manager.Data.ApplyMinPipeSlope = View.MinPipeSlopeUsed.Checked;
                MinValue_CheckedChanged((CheckBox)sender);
            };
            View.MinPipeSlopeUsed.Checked = Manager.Data.ApplyMinPipeSlope;

            // Diameter is typed in mm and minimum slope in percent: 200 becomes 0.2 and 1.5
            // becomes 0.015. Segment lengths and the step angle pass unchanged.
            Action<double, PipeFields> pipeUpdate = (d, type) =>
            {
                switch (type)
                {
                    case PipeFields.Diameter:
                        d /= 1000; break;

                    case PipeFields.MinSlope:
                        d /= 100; break;
                }
                Manager.UpdatePipe(d, type);
                ActionsRequired actions = DataViewStateManager.PipeValueChanged(type, Manager.Data);
                if (actions.Recalculate)
                {
                    Recalculate();
                }
                if (actions.CancelEndPoint)
                {
                    CancelSelectedPoint();
                }
            };

            // a function for editting pipe when enter or focus is lost
            Action<TextBox> pipeHandler = (t) =>
            {
                string newText = t.Text;
                if (!HasFocusedTextChanged(newText))
                    return;
                // Invalid pipe input also disables the draw request and clears the free point flag
                // through CancelSelectedPoint.
                if (!CheckTextBoxValue(t))
                {
                    CancelSelectedPoint();
                    return;
                }
                double val = newText.ParseInvariantDouble();

                if (t == View.PipeDiameter)
                    pipeUpdate(val, PipeFields.Diameter);
                if (t == View.MinPipeSlope)
                {
                    pipeUpdate(val, PipeFields.MinSlope);
                }
                if (t == View.PipeSegmentLength)
                {
                    // Lengths under MinimumSegmentLength are raised to it and written back into
                    // the box, so typing 0.05 stores 0.1.
                    if (val < MinimumSegmentLength)
                    {
                        val = MinimumSegmentLength;
                        t.Text = val.ToStringInvariant(2);
                    }
                    pipeUpdate(val, PipeFields.SegmentLength);
                }
                if (t == View.PipeStartEndSegmentLength)
                    pipeUpdate(val, PipeFields.StartEndSegmentLength);
                if (t == View.StepAngle)
                    pipeUpdate(val, PipeFields.StepAngle);
                RefreshView();
            };

            //connect the function to events
            EventHandler defaultHandler = (o, __) =>
            {
                TextBox t = (TextBox)o;
                pipeHandler(t);
            };
            KeyEventHandler keyHandler = (o, e) =>
            {
                TextBox t = (TextBox)o;
                if (e.KeyCode == Keys.Enter)
                    pipeHandler(t);

                focusedTextBoxContent = t.Text;
            };

            View.PipeDiameter.GotFocus += SaveFocusedText;
            View.PipeDiameter.LostFocus += defaultHandler;
            View.PipeDiameter.KeyDown += keyHandler;

            View.MinPipeSlope.GotFocus += SaveFocusedText;
            View.MinPipeSlope.LostFocus += defaultHandler;
            View.MinPipeSlope.KeyDown += keyHandler;
            
            View.PipeSegmentLength.GotFocus += SaveFocusedText;
            View.PipeSegmentLength.LostFocus +=  defaultHandler;
            View.PipeSegmentLength.KeyDown += keyHandler;

            View.PipeStartEndSegmentLength.GotFocus += SaveFocusedText;
            View.PipeStartEndSegmentLength.LostFocus += defaultHandler;
            View.PipeStartEndSegmentLength.KeyDown += keyHandler;

            View.StepAngle.GotFocus += SaveFocusedText;
            View.StepAngle.LostFocus += defaultHandler;
            View.StepAngle.KeyDown += keyHandler;
        }
        /// <summary>
        /// Shared by the pipe slope and end shaft min delta toggles, at least one of which must
        /// stay checked. If both are off, the other box is checked again, which raises its
        /// CheckedChanged and re-enters here with one box on. Otherwise, while the free point is
        /// unset, the two related boxes show "-" unless their rule is active. Then the state
        /// manager is consulted and the view refreshed.
        /// </summary>
        void MinValue_CheckedChanged(CheckBox sender)
        {
            if (!View.MinPipeSlopeUsed.Checked && !View.EndShaft.MinPipeOutDeltaUsed.Checked)
            {
                if (sender == View.MinPipeSlopeUsed)
                    View.EndShaft.MinPipeOutDeltaUsed.Checked = true;
                else
                    View.MinPipeSlopeUsed.Checked = true;
            }
            else
            {
                // if the point was not selected, set "-" instead
                // of values
                bool pointSelected = false;
                switch (direction)
                {
                    case WaterDirection.Downstream:
                        pointSelected = Manager.Data.EndPointSet;
                        break;
                    case WaterDirection.Upstream:
                        pointSelected = Manager.Data.StartPointSet;
                        break;
                }
                if (!pointSelected)
                {
                    View.EndShaft.TerrainPipeOutDelta.Text = "-";
                    View.MinPipeSlope.Text = "-";
                    if (Manager.Data.ApplyMinPipeSlope)
                    {
                        View.MinPipeSlope.Text = Manager.Data.MinPipeSlope.ToStringInvariant(2);
                    }
                    if (Manager.Data.ApplyEndShaftPipeOutDelta)
                    {
                        // Shown as terrain height minus pipe-out height; for example, 100.00 and
                        // 98.20 give 1.80.
                        double val = Manager.Data.EndShaft.TerrainHeight - Manager.Data.EndShaft.PipeOutHeight;
                        View.EndShaft.TerrainPipeOutDelta.Text = val.ToStringInvariant(2);
                    }

                }
                // Always reported as a MinSlope change, whichever toggle triggered it.
                ActionsRequired actions = DataViewStateManager.PipeValueChanged(PipeFields.MinSlope, Manager.Data);
                if (actions.Recalculate)
                {
                    Recalculate();
                }
                if (actions.CancelEndPoint)
                {
                    CancelSelectedPoint();
                }

                RefreshView();
            }
        }

        /// <summary>
        /// Fills the view before any handler is attached, then hooks all handlers, locks one
        /// shaft's create box on later runs and checks whether drawing is allowed. Each call
        /// attaches another set of handlers.
        /// </summary>
        public void Initialize()
        {
            RefreshView();
            InitializeStartShaft();
            InitializeEndShaft();
            InitializePipe();
            // After the first run the shaft at the end that is not selected is locked: the start
            // shaft downstream and the end shaft upstream.
            if(!firstRun)
            {
                switch(direction)
                {
                    case WaterDirection.Downstream:
                        View.StartShaft.CreateShaft.Enabled = false;
                        break;
                    case WaterDirection.Upstream:
                        View.EndShaft.CreateShaft.Enabled = false;
                        break;
                }
            }
            View.StartShaft.CreateShaft.Checked = Manager.Data.StartShaft != null;
            View.EndShaft.CreateShaft.Checked = Manager.Data.EndShaft != null;
            // CanceledPoint ends up holding the free point when it is set, and null otherwise.
            ViewData.CanceledPoint = null;
            switch (direction)
            {
                case WaterDirection.Downstream:
                    if (!Manager.Data.EndPointSet)
                    {
                        CancelSelectedPoint();
                    }
                    else
                        ViewData.CanceledPoint = Manager.Data.EndPoint;
                    break;
                case WaterDirection.Upstream:
                    if (!Manager.Data.StartPointSet)
                    {
                        CancelSelectedPoint();
                    }
                    else
                        ViewData.CanceledPoint = Manager.Data.StartPoint;
                    break;
            }
            // Stored lengths below the minimum are raised before CheckData runs, so 0.05 becomes
            // 0.1; the box itself is not rewritten here.
            if (Manager.Data.Pipe.SegmentLength < MinimumSegmentLength)
                ((PipeData)Manager.Data.Pipe).SegmentLength = MinimumSegmentLength;
            // The result is ignored; the call is made to mark invalid boxes.
            CheckData();
        }

        /// <summary>
        /// Clears the free point's set flag, disables the draw request and shows a hint on its
        /// panel. It returns at once if drawing is already disabled, so repeated calls neither
        /// reset flags nor attach more hover handlers.
        /// </summary>
        void CancelSelectedPoint()
        {
            if (!View.DrawRequest.Enabled)
                return;
            View.DrawRequest.Enabled = false;
            switch (direction)
            {
                case WaterDirection.Downstream:
                    Manager.Data.EndPointSet = false;
                    break;
                case WaterDirection.Upstream:
                    Manager.Data.StartPointSet = false;
                    break;
            }
            // The pipe slope cannot be shown while no point is set.
            View.PipeSlope.Text = "-";
            var toolTip = new ToolTip();
            toolTip.ShowAlways = true;
            string msg = "Please select End point first.";
            if (direction == WaterDirection.Upstream)
                msg = "Please select start point first";
            toolTip.SetToolTip(View.DrawRequestPanel, msg);
            var color = System.Drawing.Color.Black;
            // Hovering shows the hint at the panel's right edge, halfway down, and turns the
            // select-point control red; leaving hides the hint and restores black.
            View.DrawRequestPanel.MouseLeave += (_, __) =>
            {
                toolTip.Hide(View.DrawRequestPanel);
                View.SelectPoint.ForeColor = color;
            };
            View.DrawRequestPanel.MouseEnter += (_, __) =>
            {
                toolTip.Show(msg, View.DrawRequestPanel, View.DrawRequestPanel.Width, View.DrawRequestPanel.Height / 2);
                View.SelectPoint.ForeColor = System.Drawing.Color.Red;
            };
        }


        /// <summary>
        /// Copies every stored value into the view in display units, the inverse of the update
        /// conversions. Once Initialize has attached handlers, any checkbox value set here that
        /// actually changes raises its CheckedChanged handler.
        /// </summary>
        void RefreshView()
        {
            Func<double, string> format = d1 =>
            {
                return d1.ToStringInvariant(2);
            };
            
            //functinos are used to avoid copying code in multiple pieces
            Func<double, string> doubleToCm = (val) =>
            {
                string stringVal = "";
                val = val * 100;
                double roundedValue = Math.Round(val);
                if( Math.Abs(roundedValue - val) >= 0.01)
                    stringVal = format(val);
                else
                    stringVal = ((int)roundedValue).ToString();
                return stringVal;
            };
            Action<IShaftData, ShaftControls.IShaftControlView> shaftDataToView = (data, view) =>
            {
                if (data != null)
                {
                    view.CreateShaft.Checked = true;
                    // Diameter is shown in mm and truncated toward zero, so 0.25 shows 250.
                    int val = (int)(data.Diameter * 1000);
                    view.Diameter.Text = val.ToString();
                    double innerSlopePerc = data.InnerSlope * 100;
                    view.InnerSlope.Text = format(innerSlopePerc);
                    view.CoverHeight.Text = format(data.CoverHeight);
                    
                    // Cover-to-terrain and pipe-out-to-bottom deltas are shown in cm; the
                    // terrain-to-pipe-out delta uses the same units as the heights.
                    double delta = data.CoverHeight - data.TerrainHeight;
                    view.CoverTerrainDelta.Text = doubleToCm(delta);
                    
                    view.TerrainHeight.Text = format(data.TerrainHeight);

                    delta = data.TerrainHeight - data.PipeOutHeight;
                    view.TerrainPipeOutDelta.Text = format(delta);

                    view.PipeOutHeight.Text = format(data.PipeOutHeight);

                    delta = data.PipeOutHeight - data.BottomHeight;
                    view.PipeOutBottomDelta.Text = doubleToCm(delta);

                    view.BottomHeight.Text = format(data.BottomHeight);

                    // Depth is terrain minus bottom, for example 100.00 and 97.50 give 2.50.
                    double depth = data.TerrainHeight - data.BottomHeight;
                    view.Depth.Text = format(depth);
                    // The inner slope drop is shown times 100 and labelled in cm.
                    double innerDelta = data.InnerSlopeDeltaH*100;
                    view.InnerDelta.Text = "Delta: " + format(innerDelta) +"cm";
                }
                else
                {
                    view.CreateShaft.Checked = false;
                }
            };
            shaftDataToView(Manager.Data.StartShaft, View.StartShaft);
            shaftDataToView(Manager.Data.EndShaft, View.EndShaft);
            // The end shaft min delta controls follow the stored shaft; with no end shaft the
            // toggle is disabled and keeps its last checked state.
            View.EndShaft.MinPipeOutDeltaUsed.Enabled = Manager.Data.EndShaft != null;
            if (Manager.Data.EndShaft != null)
            {
                View.EndShaft.MinPipeOutDeltaUsed.Checked = Manager.Data.EndShaft.MinPipeOutDeltaUsed;
                View.EndShaft.MinPipeOutDelta.Enabled = Manager.Data.EndShaft.MinPipeOutDeltaUsed;
                View.EndShaft.MinPipeOutDelta.Text = format(Manager.Data.EndShaft.MinPipeOutDelta);
            }
            if (Manager.Data.StartShaft != null)
                View.StartShaft.MinPipeOutDelta.Text = format(Manager.Data.StartShaft.MinPipeOutDelta);
            
            double slopeProc = Manager.Data.Pipe.Slope * 100;
            View.PipeSlope.Text = format(slopeProc);
            View.MinPipeSlope.Text = format(Manager.Data.MinPipeSlope*100);
            int pipeDiameter = (int)(Manager.Data.Pipe.Diameter*1000);
            View.PipeDiameter.Text = pipeDiameter.ToString();
            View.PipeSegmentLength.Text = format(Manager.Data.Pipe.SegmentLength);
            View.PipeStartEndSegmentLength.Text = format(Manager.Data.Pipe.StartEndSegmentLength);
            Point3d sp = Manager.Data.Pipe.StartPoint;
            Point3d ep = Manager.Data.Pipe.EndPoint;
            // The 2D length ignores Z: from (0,0,0) to (3,4,12) it is 5, while the 3D length is
            // 13.
            double length2d = new Point2d(sp.X, sp.Y)
                .GetVectorTo(new Point2d(ep.X, ep.Y))
                .Length;
            double length3d = new Point3d(sp.X, sp.Y, sp.Z)
                .GetVectorTo(new Point3d(ep.X, ep.Y, ep.Z))
                .Length;
            View.PipeLength2d = format(length2d);
            View.PipeLength = format(length3d);

            // Start Z minus end Z in cm, rounded, so 10.25 and 10.00 give "25"; it stays "0" until
            // both points are set.
            string heightDelta = "0";
            if (Manager.Data.StartPointSet && Manager.Data.EndPointSet)
            {
                double heightDiff = Manager.Data.StartPoint.Z - Manager.Data.EndPoint.Z;
                heightDiff *= 100; //convert to cm
                heightDelta = ((int)Math.Round(heightDiff)).ToString();
            }
            View.PipeHeightDelta = heightDelta;
            View.SegmentCount = Manager.Data.Pipe.SegmentCount.ToString();
            View.PipeAngle = "-";
            View.StepAngle.Text = format(Manager.Data.Pipe.AngleStepDeg);
            // Angle in the XY plane between the last pipe in DataHistory and the current one; it
            // stays "-" when no earlier pipe exists.
            if (Manager.PreviousDataExists)
            {
                double angle = Manager.DataHistory.Last().Pipe.Direction
                    .GetAngleDegXY(Manager.Data.Pipe.Direction);
                View.PipeAngle = format(angle);
            }
            // The segment boxes filled above are replaced with "-" when segments are off.
            if (!Manager.Data.Pipe.SegmentsUsed)
            {
                View.PipeSegmentLength.Text = "-";
                View.PipeStartEndSegmentLength.Text = "-";
            }

            // Because this is set last, a changed value raises the SegmentsUsed handler only after
            // every other field is filled.
            View.SegmentsUsed.Checked = Manager.Data.Pipe.SegmentsUsed;
        }

        /// <summary>
        /// Skips the manager's recalculation while segments are used or the free point is not set;
        /// every recalculation in this class goes through this guard.
        /// </summary>
        void Recalculate()
        {
            bool pointSelected = false;
            switch (direction)
            {
                case WaterDirection.Downstream:
                    pointSelected = Manager.Data.EndPointSet;
                    break;
                case WaterDirection.Upstream:
                    pointSelected = Manager.Data.StartPointSet;
                    break;
            }
            if (Manager.Data.Pipe.SegmentsUsed || !pointSelected)
                return;

            Manager.Recalculate();
        }

        /// <summary>
        /// Validates the text of the boxes in the chosen groups and marks each invalid one,
        /// returning true when none is invalid. Shaft groups are skipped while their CreateShaft
        /// box is unchecked. Optional boxes are checked only while their rule or feature is active.
        /// </summary>
        public bool CheckData(bool checkStartShaft = true, bool checkPipe = true, bool checkEndShaft = true)
        {
            InitializeGlobalDataError();
            // Clears markers left by earlier calls, including the one set by CheckTextBoxValue.
            globalError.Clear();
            Func<TextBox, bool> checkTextBox = (t) =>
            {
                globalError.SetError(t, null);
                string content = t.Text;
                if (!content.IsValidString())
                {
                    globalError.SetError(t, "Invalid value!");
                    
                    return false;
                }

                return true;
            };
            // Combining with &= evaluates every check, so every invalid box gets a marker, not
            // only the first.
            bool withoutError = true;
            if (checkStartShaft && View.StartShaft.CreateShaft.Checked)
            {
                withoutError &= checkTextBox(View.StartShaft.Diameter);
                withoutError &= checkTextBox(View.StartShaft.InnerSlope);
                withoutError &= checkTextBox(View.StartShaft.CoverTerrainDelta);
                withoutError &= checkTextBox(View.StartShaft.TerrainPipeOutDelta);
                if (Manager.Data.ApplyStartShaftPipeOutDelta)
                    withoutError &= checkTextBox(View.StartShaft.MinPipeOutDelta);
                withoutError &= checkTextBox(View.StartShaft.PipeOutBottomDelta);
            }
            if (checkEndShaft && View.EndShaft.CreateShaft.Checked)
            {
                withoutError &= checkTextBox(View.EndShaft.Diameter);
                withoutError &= checkTextBox(View.EndShaft.InnerSlope);
                withoutError &= checkTextBox(View.EndShaft.CoverTerrainDelta);
                if (Manager.Data.ApplyEndShaftPipeOutDelta)
                    withoutError &= checkTextBox(View.EndShaft.MinPipeOutDelta);
                withoutError &= checkTextBox(View.EndShaft.PipeOutBottomDelta);
            }
            if (checkPipe)
            {
                if(Manager.Data.ApplyMinPipeSlope)
                    withoutError &=checkTextBox(View.MinPipeSlope);
                withoutError &= checkTextBox(View.PipeDiameter);
                if (Manager.Data.Pipe.SegmentsUsed)
                {
                    withoutError &= checkTextBox(View.PipeSegmentLength);
                    withoutError &= checkTextBox(View.PipeStartEndSegmentLength);
                }
                if (Manager.Data.Pipe.AngleSteppingUsed)
                    withoutError &= checkTextBox(View.StepAngle);
            }
            return withoutError;
        }
    }


}
