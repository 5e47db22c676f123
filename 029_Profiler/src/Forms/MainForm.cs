/*
 * The main profiler window, which holds the designer's controls and handles a few interface
 * behaviours itself. Many controls are exposed through internal read-only properties so that the
 * ControllerMainForm created in the constructor can fill and read them. The constructor runs in a
 * fixed order: designer setup, choice of CAD import button, nesting of the drawing layers,
 * creation of the controller, the floating message list and its message filters, the saved window
 * size and splitter, the default level lines, and finally an optional project load. The shared
 * updating flag, set directly or through StartUpdate/EndUpdate, makes the message list's mouse
 * handlers return early. When a debugger is attached, a background thread samples process CPU time
 * and memory and posts them to a label until Stop is set.
 */
using MyControl;
using Profiler.Construction;
using Profiler.Controllers;
using Profiler.Messages;
using Profiler.Settings;
using Profiler.Validators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Point = System.Drawing.Point;

namespace Profiler.Forms
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Shared by all instances and settable only inside this class; every construction of a
        /// MainForm resets it to null.
        /// </summary>
        public static List<int> LevellinesForCADExport { get; private set; }
        /// <summary>
        /// Raised while the form sets its own controls, so the message-list mouse handlers below
        /// return at once; StartUpdate and EndUpdate let other code in the assembly toggle it.
        /// </summary>
        private bool updating = false;
        /// <summary>
        /// Set by a mouse press on the message list outside its first few pixels and cleared on
        /// release; while it is set, MouseMove moves the list with the pointer.
        /// </summary>
        private bool dragging = false;
        /// <summary>
        /// While set, MouseMove changes the message list's size by a tenth of the pointer movement;
        /// MouseUp clears it.
        /// </summary>
        private bool resizing = false;
        private ControllerMainForm controller;
        private ValidatorMainform validator;
        private Mutex m = new Mutex();

        /// <summary>
        /// Not created by the designer: InitializeMessagePart builds it, so it is null until the
        /// constructor reaches that call.
        /// </summary>
        private ListBox listBoxMessages;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem firstToolStripMenuItem;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem programInfoToolStripMenuItem;
        private ToolStripMenuItem contactToolStripMenuItem;
        private SplitContainer splitContainer1;
        private RadioButton radioButtonMasterSelection;
        private RadioButton radioButtonSingleSelection;
        private RadioButton radioButtonRanges;
        private GroupBox groupBoxSelection;
        private Button buttonNewSelection;
        private TextBox textBoxSelectionName;
        private Label labelSelectionName;
        private TreeView treeViewStations;
        private DataGridView dataGridViewStationRanges;
        private CheckedListBox checkedListBoxAxes;
        private TabControl tabControlConstruction;
        private TabPage tabPageLevellines;
        private GroupBox groupBoxGroundLevel;
        private ComboBox comboBoxGroundlevelSelect;
        private GroupBox groupBoxcrownOfTheRoad;
        private ComboBox comboBoxCrownOfTheRoadSelect;
        private CheckBox checkBoxDrawCrownOfTheRoad;
        private GroupBox groupBoxHumusLine;
        private ComboBox comboBoxHumusLineSelect;
        private DataGridView dataGridViewLevellines;
        private CheckedListBox checkedListBoxCurrentLevels;
        private TabPage tabPageConstruction;
        private Button buttonCutAndFill1;
        private Button buttonDeleteSelectedConstruction;
        private Label labelDrawLabels;
        private CheckBox checkBoxDrawLineLabels;
        private CheckBox checkBoxDrawPolylineLabels;
        private CheckBox checkBoxDrawArcLabels;
        private CheckBox checkBoxDrawPointLabels;
        private Label labelDrawObjects;
        private CheckBox checkBoxDrawPolylines;
        private CheckBox checkBoxDrawArcs;
        private CheckBox checkBoxDrawLines;
        private CheckBox checkBoxDrawPoints;
        private CheckBox checkBoxDrawAllLabels;
        private Label labelShowSide;
        private RadioButton radioButtonDisplayRightSide;
        private RadioButton radioButtonDisplayLeftSide;
        private RadioButton radioButtonDisplayBothSides;
        private Button buttonSaveConstruction;
        private Button buttonLoadConstruction;
        private TabControl tabControConstruction;
        private TabPage tabPagePoints;
        private Button buttonDeleteAllPoints;
        private Button buttonEditPoint;
        private Button buttonDeletePoint;
        private Button buttonAddPoint;
        private DataGridView dataGridViewPoints;
        private TabPage tabPageLines;
        private Button buttonDeleteAllLines;
        private Button buttonDeleteLine;
        private Button buttonAddLine;
        private DataGridView dataGridViewLines;
        private TabPage tabPageArcs;
        private Button buttonDeleteAllArcs;
        private Button buttonDuplicateArc;
        private Button buttonEditArc;
        private Button buttonDeleteArc;
        private Button buttonAddArc;
        private DataGridView dataGridViewArcs;
        private TabPage tabPagePolylines;
        private Button buttonApplyAllPolylines;
        private Button buttonEditPolyline;
        private Button buttonApplyPolyline;
        private Button buttonDeleteAllPolylines;
        private Button buttonDeletePolyline;
        private Button buttonAddPolyline;
        private DataGridView dataGridViewPolylines;
        private TabPage tabPageConditions;
        private Button buttonClearConditions;
        private Button buttonSelectStationsWithConditions;
        private Button buttonSelectStationsT;
        private Button buttonSelectStationsF;
        private Button buttonDeleteCondition;
        private Button buttonEditCondition;
        private Button buttonAddCondition;
        private DataGridView dataGridViewConditions;
        private TabPage tabPageIntersection;
        private Button buttonApplyAllIntersectionPoint;
        private Button buttonClearIntersection;
        private Button buttonSelectIntersectionPointNoStations;
        private Button buttonApplyIntersectionPointCurrent;
        private Button buttonDeleteIntersectionPoint;
        private Button buttonEditIntersectionPoint;
        private Button buttonAddIntersectionPoint;
        private DataGridView dataGridViewIntersectionPoints;
        private PictureBox pictureBoxZoom;
        private TextBox textBoxMessageBar;
        private PictureBox pictureBoxBottomLayer;
        private Button buttonAddMiddlePoint;
        private PictureBox pictureBoxTopLayer;
        private PictureBox pictureBoxMiddleLayer;
        private TrackBar trackBarZoom;
        private Label labelZoom;
        private ImageList imageList1;
        private Label labelPCResources;
        private Button buttonDuplicatePoint;
        private Button buttonDuplicateLine;
        private DataGridViewTextBoxColumn ColumnConsIntersectionNumber;
        private DataGridViewTextBoxColumn ColumnConsIntersectionPointName;
        private DataGridViewTextBoxColumn ColumnConsIntersectionFirstLine;
        private DataGridViewTextBoxColumn ColumnConsIntersectionSecondLine;
        private DataGridViewTextBoxColumn ColumnConsIntersectionSide;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewTextBoxColumn ColumnConsConditionsNumber;
        private DataGridViewTextBoxColumn ColumnConsConditionsName;
        private DataGridViewTextBoxColumn ColumnConsConditionsParameter;
        private DataGridViewTextBoxColumn ColumnConsConditionsPoint1;
        private DataGridViewTextBoxColumn ColumnConsConditionsOperation;
        private DataGridViewTextBoxColumn ColumnConsConditionsPoint2;
        private DataGridViewTextBoxColumn ColumnConsConditionsSide;
        private DataGridViewTextBoxColumn Column7;
        private Button buttonDuplicateCondition;
        private Button buttonDuplicateIntersection;
        private Label labelZoomMinus;
        private Label labelZoomPlus;
        private Button buttonLoadProjectTest;
        private Button buttonLoad66File;
        private Button buttonLoadedCnsFiles;
        private Button buttonCreateHumus;
        private TextBox textBoxOffset;
        private TreeViewMultiselect treeViewStationsMultiselect;
        private DataGridViewTextBoxColumn Column9;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn To;
        private CheckBox checkBoxDrawHumusLine;
        private CheckBox checkBoxDrawGroundLevel;
        private Button buttonSelectAlternativeIntersectionPointStations;
        private Button buttonExport066File;
        private RadioButton radioButtonExport66ByLevels;
        private RadioButton radioButtonExport66ByStations;
        private CheckedListBox checkedListBoxLevellinesExport;
        private Label labelDrawLevelline;
        private GroupBox groupBoxExport066File;
        private GroupBox groupBoxIntersectionPointSelection;
        private Button buttonImportToAcad;
        private Button buttonImportBCad;
        private Label labelExport;
        private ToolStripMenuItem versionToolStripMenuItem;
        private Label labelHumusOffset;
        private Button buttonPDFExport;
        private DataGridViewTextBoxColumn ColumnConsPointNumber;
        private DataGridViewTextBoxColumn ColumnConsPointPrefix;
        private DataGridViewTextBoxColumn ColumnConsPointName;
        private DataGridViewTextBoxColumn ColumnConsPointFromPoint;
        private DataGridViewTextBoxColumn ColumnConsPointSide;
        private DataGridViewTextBoxColumn ColumnConsPointLenght;
        private DataGridViewTextBoxColumn ColumnConsPointParameter;
        private DataGridViewTextBoxColumn ColumnConsPointValue;
        private DataGridViewTextBoxColumn ColumnConsPointCondition;
        private DataGridViewCheckBoxColumn ColumnConsPointDraw;
        private DataGridViewCheckBoxColumn ColumnConsPointLabel;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn ColumnConsLineNumber;
        private DataGridViewTextBoxColumn ColumnConsLineName;
        private DataGridViewTextBoxColumn ColumnConsLineFrom;
        private DataGridViewTextBoxColumn ColumnConsLineSide;
        private DataGridViewTextBoxColumn ColumnConsLineTo;
        private DataGridViewTextBoxColumn ColumnConsLineLenght;
        private DataGridViewTextBoxColumn ColumnConsLineAngle;
        private DataGridViewCheckBoxColumn ColumnConsLineDraw;
        private DataGridViewCheckBoxColumn ColumnConsLineLabel;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn ColumnConsArcNumber;
        private DataGridViewTextBoxColumn ColumnConsArcPrefix;
        private DataGridViewTextBoxColumn ColumnConsArcName;
        private DataGridViewTextBoxColumn ColumnConsArcNumberOfPoints;
        private DataGridViewTextBoxColumn ColumnConsArcSide;
        private DataGridViewTextBoxColumn ColumnConsArcStartPoint;
        private DataGridViewTextBoxColumn ColumnConsArcLenght;
        private DataGridViewTextBoxColumn ColumnConsArcParameterType;
        private DataGridViewTextBoxColumn ColumnConsArcParameter;
        private DataGridViewCheckBoxColumn ColumnConsArcDraw;
        private DataGridViewCheckBoxColumn ColumnConsArcLabel;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn ColumnConsPolylineNumber;
        private DataGridViewTextBoxColumn ColumnConsPolylineTerrainLevel;
        private DataGridViewTextBoxColumn ColumnConsPolylineName;
        private DataGridViewTextBoxColumn ColumnConsPolylineObjects;
        private DataGridViewCheckBoxColumn ColumnConsPolylineDraw;
        private DataGridViewCheckBoxColumn ColumnConsPolylineLabel;
        private DataGridViewTextBoxColumn ColumnLevellineName;
        private DataGridViewTextBoxColumn ColumnLevellineLevel;
        private DataGridViewTextBoxColumn ColumnLevellineNo;
        private DataGridViewTextBoxColumn ColumnLevellinePoint1;
        private DataGridViewTextBoxColumn ColumnLevellinePoint2;
        private DataGridViewTextBoxColumn ColumnLevellinePoint3;
        private DataGridViewTextBoxColumn ColumnLevellinePoint4;
        private DataGridViewTextBoxColumn Column8;

        /// <summary>
        /// These accessors return the form's own control instances, so changes made through them
        /// appear on the form directly.
        /// </summary>
        internal CheckedListBox CheckedListBoxAxes
        {
            get { return checkedListBoxAxes; }
        }

        /// <summary>
        /// Returns checkedListBoxCurrentLevels, which is not the export list; the export list is
        /// exposed separately below.
        /// </summary>
        internal CheckedListBox CheckedListBoxLevellines
        {
            get { return checkedListBoxCurrentLevels; }
        }
        internal CheckedListBox CheckedListBoxLevellinesExport
        {
            get { return checkedListBoxLevellinesExport; }
        }

        internal TreeView TreeViewStations
        {
            get { return treeViewStations; }
        }
        internal TreeViewMultiselect TreeViewStationsMultiselect
        {
            get { return treeViewStationsMultiselect; }
        }

        internal DataGridView DataGridViewLevellines
        {
            get { return dataGridViewLevellines; }
        }
        internal DataGridView DataGridViewPoints
        {
            get { return dataGridViewPoints; }
        }
        internal DataGridView DataGridViewLines
        {
            get { return dataGridViewLines; }
        }
        internal DataGridView DataGridViewArcs
        {
            get { return dataGridViewArcs; }
        }
        internal DataGridView DataGridViewPolylines
        {
            get { return dataGridViewPolylines; }
        }
        /// <summary>
        /// Returns dataGridViewStationRanges.
        /// </summary>
        internal DataGridView DataGridViewRanges
        {
            get { return dataGridViewStationRanges; }
        }
        internal DataGridView DataGridViewConditions
        {
            get { return dataGridViewConditions; }
        }
        internal DataGridView DataGridViewIntersection
        {
            // Returns dataGridViewIntersectionPoints.
            get { return dataGridViewIntersectionPoints; }
        }

        internal PictureBox PictureBoxTopLayer {  get { return pictureBoxTopLayer; } }
        internal PictureBox PictureBoxMiddleLayer { get {  return pictureBoxMiddleLayer; } } 
        internal PictureBox PictureBoxBottomLayer { get { return pictureBoxBottomLayer; } } 
        internal PictureBox PictureBoxZoom { get { return pictureBoxZoom;} }

        /// <summary>
        /// These three return comboBoxCrownOfTheRoadSelect, comboBoxGroundlevelSelect and
        /// comboBoxHumusLineSelect, in that order; the constructor adds at most one item to each.
        /// </summary>
        internal ComboBox ComboBoxCOTR { get {  return comboBoxCrownOfTheRoadSelect; } }
        internal ComboBox ComboBoxGL { get {  return comboBoxGroundlevelSelect; } }
        internal ComboBox ComboBoxHL { get {  return comboBoxHumusLineSelect; } }

        internal CheckBox CheckBoxDrawCOTR { get { return checkBoxDrawCrownOfTheRoad; } }
        internal CheckBox CheckBoxDrawGL { get { return checkBoxDrawGroundLevel; } }
        internal CheckBox CheckBoxDrawHL { get { return checkBoxDrawHumusLine; } }

        /// <summary>
        /// Exposes splitContainer1, whose SplitterDistance the constructor restores from
        /// AppSettings.
        /// </summary>
        internal SplitContainer SplitContainerMain { get { return splitContainer1; } }


        /// <summary>
        /// Picks the grid for the visible construction page. If the outer tabControlConstruction
        /// shows the level-line page, the level-line grid is returned. Otherwise the inner
        /// tabControConstruction index selects points, lines, arcs or polylines for 0 to 3. Any
        /// other index, such as -1 with no tab selected or a page beyond the fourth, yields null,
        /// so callers must check the result.
        /// </summary>
        internal DataGridView GetSelectedGridView()
        {
            if (tabControlConstruction.SelectedTab == tabPageLevellines)
                return DataGridViewLevellines;
            else
            {
                switch (tabControConstruction.SelectedIndex)
                {
                    case 0: return DataGridViewPoints;
                    case 1: return DataGridViewLines;
                    case 2: return DataGridViewArcs;
                    case 3: return DataGridViewPolylines;
                    default: return null;
                }
            }
        }

        /// <summary>
        /// Set once in InitializeDrawingPart: the middle layer's designer position minus the bottom
        /// layer's, which is the middle layer's location inside its new parent.
        /// </summary>
        internal int MiddleToBottomLayerOffsetX { get; private set; }
        internal int MiddleToBottomLayerOffsetY { get; private set; }

        /// <summary>
        /// Assigned first in the constructor, so code that runs during construction can already
        /// reach the form; it refers to the most recently constructed MainForm.
        /// </summary>
        public static MainForm Instance { get; private set; }
        IContainer? components = null;

        public MainForm()
        {
            Instance = this;
            // Raised before InitializeComponent so that handlers which test the flag treat the
            // designer's property settings as programmatic, and lowered again before the drawing
            // layers are set up.
            updating = true;

            InitializeComponent();
            // BricsCAD is the default. Any SourceProgram other than AUTOCAD leaves only the
            // BricsCAD import button visible, and exactly one of the two buttons is shown.
            var autocad = false; var bricscad = true;
            switch (Program.SourceProgram)
            {
                case ProgramType.AUTOCAD: autocad = true; bricscad = false; break;
                case ProgramType.BRICSCAD: autocad = false; bricscad = true; break;
            }
            buttonImportToAcad.Visible = autocad;
            buttonImportBCad.Visible = bricscad;
            LevellinesForCADExport = null;
            // Cleared while updating is still set, so that the later assignment of true is a real
            // change from false and raises CheckedChanged once the controller exists.
            radioButtonMasterSelection.Checked = false;

            updating = false;

            // The layers are nested before the controller is built, so the
            // MiddleToBottomLayerOffset values are already set when it is created.
            InitializeDrawingPart();

            controller = new ControllerMainForm(this);

            // This comes after the controller and reads the Handle of the list box and of
            // treeViewStations; reading Handle creates the native window if it does not yet exist.
            InitializeMessagePart();

            SetText();

            radioButtonMasterSelection.Checked = true;

            checkBoxDrawGroundLevel.Checked = false;

            // Size and splitter are restored after the message list was sized, so the list's size
            // comes from the designer's window size, not the saved one.
            this.Size = AppSettings.LastMainWindowSize;
            splitContainer1.SplitterDistance = AppSettings.LastSplitterValue;

            // The top layer receives wheel events because InitializeDrawingPart nests it inside
            // the middle layer, which places it on the surface.
            pictureBoxTopLayer.MouseWheel += pictureBoxTopLayer_MouseWheel;
            treeViewStationsMultiselect.FixedSelection = true;
            textBoxOffset.Text = DefaultValues.HumusLineOffset.ToString();

            // The default level lines are tried first, because the blocks below read Level to
            // decide whether each selector gets an item.
            controller.TrySetDefaultLevellines();

            // Each selector gets the current level as its only item, selected at index 0. The
            // updating flag is raised around this so code that tests it can skip these selections.
            updating = true;
            if(Level.IsCrownOfTheRoadSet)
            {
                comboBoxCrownOfTheRoadSelect.Items.Add(Level.CrownOfTheRoad);
                comboBoxCrownOfTheRoadSelect.SelectedIndex = 0;
            }
            if(Level.IsGroundLevelSet)
            {
                comboBoxGroundlevelSelect.Items.Add(Level.Groundlevel);
                comboBoxGroundlevelSelect.SelectedIndex = 0;
            }
            if(Level.IsHumusLineSet)
            {
                comboBoxHumusLineSelect.Items.Add(Level.HumusLevel);
                comboBoxHumusLineSelect.SelectedIndex = 0;
            }
            updating = false;

            // The project loads last, after every control, the controller and the default levels
            // are ready.
            if(Program.LoadExistingProject)
            {
                LoadExistingProject(Program.ProjectName);
            }

            if(Debugger.IsAttached)
            { 
                // The version text is only filled in when a debugger is attached.
                versionToolStripMenuItem.Text = "V " + Assembly.GetExecutingAssembly().GetName().Version?.ToString();
                Stop = false;
                try
                {
                    // The sampler waits 1.5 s, then measures roughly every 500 ms the processor
                    // time used since the last sample and the working set, and posts both to
                    // labelPCResources.
                    resources = new Thread(() =>
                    {
                        long g = 0;
                        long i = 0;

                        var proc = Process.GetCurrentProcess();
                        TimeSpan oldDuration = proc.TotalProcessorTime;
                        Thread.Sleep(1500);
                        while (true)
                        {
                            TimeSpan intervalDuration;
                            var watch = new Stopwatch();

                            proc = Process.GetCurrentProcess();

                            watch.Stop();
                            intervalDuration = proc.TotalProcessorTime - oldDuration;

                            oldDuration = proc.TotalProcessorTime;
                            // For an interval of 620 ms of processor time, Milliseconds is 620,
                            // 620 % 500 is 120, and 120 / 500 * 100 gives 24; the next line caps
                            // the value at 100.
                            g = (long)(intervalDuration.Milliseconds % 500 / 500.0 * 100);
                            g = g > 100 ? 100 : g;

                            // This is the working set in bytes; it is cast to int when posted and
                            // shown in units of 1024 * 1024 bytes.
                            i = proc.WorkingSet64;

                            try
                            {
                                // Checked before Invoke so that no call is queued to the UI thread
                                // once closing has begun.
                                if (Stop)
                                    return;

                                // Invoke runs the delegate on the UI thread and passes the tuple
                                // as the sender argument. For example, a working set of 52428800
                                // bytes is shown as RAM = 50.000, right-aligned in 10 characters.
                                labelPCResources.Invoke(new EventHandler(delegate (object? a, EventArgs? b)
                                {
                                    var val = ((Tuple<int>)a);

                                    var text = string.Format("CPU = {0,8}  RAM = {1,10:0.000}", val.x, val.y / (1024.0 * 1024.0));

                                    // Checked again on the UI thread, because closing may start
                                    // between queuing the call and running it.
                                    if (!Stop)
                                        labelPCResources.Text = text;
                                }), new Tuple<int>((int)g, (int)i), null);
                            }
                            catch (Exception e)
                            {
                                // Any failure in Invoke, such as a label whose handle is already
                                // gone during shutdown, ends the loop.
                                Stop = true;
                            }

                            if (Stop)
                                return;

                            Thread.Sleep(500);

                            if (Stop)
                                return;

                            watch.Start();
                        }
                    });

                    resources.Start();
                }
                catch (Exception e)
                {

                }
            }
        }

        private string None { get; set; }

        /// <summary>
        /// Created only when a debugger is attached; otherwise it stays null.
        /// </summary>
        private Thread resources;

        /// <summary>
        /// Written on the UI thread by FormClosing and read by the sampler thread both before and
        /// inside each posted update.
        /// </summary>
        private bool Stop;

        /// <summary>
        /// Stop is set before the controller's closing work so that the sampler posts nothing more
        /// to the closing form.
        /// </summary>
        private void MainForm_FormClosing(object? sender, FormClosingEventArgs? e)
        {
            Stop = true;
            controller.FormClosing();
        }
        /// <summary>
        /// The pointer position, in list-box coordinates, recorded at the last mouse press;
        /// MouseMove measures its deltas from it.
        /// </summary>
        private int startX;
        private int startY;

        

        /// <summary>
        /// The order matters: the project is loaded into Project.Instance, then axes and stations
        /// are filled, and only then is the master station selected, first by the controller and
        /// then by the form.
        /// </summary>
        private void LoadExistingProject(string name)
        {
            Project.Instance.LoadProject(name);

            controller.PopulateAxes();
            controller.PopulateStations();
            controller.SelectMasterStation();
            SelectMasterStation();
        }

        TreeNode? lastSelectedNode = null;
        /// <summary>
        /// Nests the three picture boxes bottom, middle, top. A child's Location is relative to its
        /// parent, so the middle layer's designer position is converted by subtracting the bottom
        /// layer's position, and the top layer is placed at the middle layer's origin.
        /// </summary>
        private void InitializeDrawingPart()
        {
            pictureBoxMiddleLayer.Parent = pictureBoxBottomLayer;
            pictureBoxTopLayer.Parent = pictureBoxMiddleLayer;

            //middle layer in parent bottom layer
            var data = pictureBoxMiddleLayer.Location;
            var dataRef = pictureBoxBottomLayer.Location;
            // For example, a middle layer at (220, 40) and a bottom layer at (200, 30) give an
            // offset of (20, 10).
            data.X -= dataRef.X;
            data.Y -= dataRef.Y;
            MiddleToBottomLayerOffsetX = data.X;
            MiddleToBottomLayerOffsetY = data.Y;
            pictureBoxMiddleLayer.Location = data;
            pictureBoxTopLayer.Location = new Point(0, 0);
        }

        /// <summary>
        /// Builds the floating message list in code, hidden at first, and installs two
        /// application-wide message filters.
        /// </summary>
        private void InitializeMessagePart()
        {
            listBoxMessages = new ListBox();
            this.Controls.Add(listBoxMessages);
            listBoxMessages.BackColor = Color.LightBlue;
            listBoxMessages.FormattingEnabled = true;
            listBoxMessages.Location = new Point(100, 100);
            listBoxMessages.Name = "listBoxMessages";
            listBoxMessages.ScrollAlwaysVisible = true;
            // The list is sized at two thirds of the form's size at this point; a 1200 by 900 form
            // gives 792 by 594, truncated to int.
            listBoxMessages.Size = new Size((int)(this.Width * 0.66), (int)(this.Height * 0.66));
            listBoxMessages.TabIndex = 41;
            listBoxMessages.Visible = false;
            listBoxMessages.Click += new System.EventHandler(listBoxMessages_Click);
            listBoxMessages.MouseDown += new MouseEventHandler(listBoxMessages_MouseDown);
            listBoxMessages.MouseMove += new MouseEventHandler(listBoxMessages_MouseMove);
            listBoxMessages.MouseUp += new MouseEventHandler(listBoxMessages_MouseUp);

            listBoxMessages.Parent = this;

            //HIDE WHEN clicked outside listBoxMessage
            Application.AddMessageFilter(new CaptureMessageDisplayEvents(
               listBoxMessages.Handle,
                new Int32[] { (Int32)Native.Message.WM_LBUTTONDOWN },
                new CaptureMessageDisplayEvents.Callback(HideMessageControl)));


            // Key presses for treeViewStations are routed to TreeNodeSelectionChanged, which
            // handles Up and Down across station groups.
            Application.AddMessageFilter(new CaptureTreeViewArrowEvents(
              treeViewStations.Handle,
                new Int32[] { (Int32)Native.Message.WM_KEYDOWN },
                new CaptureTreeViewArrowEvents.Callback(TreeNodeSelectionChanged)));
        }

        private void listBoxMessages_Click(object? sender, EventArgs? e)
        {

        }
        /// <summary>
        /// A press with X from 1 to 9 falls in the empty branch and starts no drag; a press at X 0
        /// or at 10 and beyond starts dragging.
        /// </summary>
        private void listBoxMessages_MouseDown(object? sender, MouseEventArgs? e)
        {
            if (updating)
                return;

            startX = e.X;
            startY = e.Y;
            var val = e.X;

            if (val > 0 && val < 10)
            {
            }
            else
                dragging = true;
        }
        private void listBoxMessages_MouseUp(object? sender, MouseEventArgs? e)
        {
            if (updating)
                return;

            dragging = false;
            resizing = false;
            listBoxMessages.Cursor = Cursors.Arrow;
        }
        
        /// <summary>
        /// startX and startY are not updated here. Because the list moves with the pointer, the
        /// pointer's position relative to the list returns towards the start point, so each event
        /// adds only the new movement. For example, a press at (40, 20) followed by a move to (45,
        /// 20) shifts the list 5 pixels right, and the pointer is again at (40, 20) relative to the
        /// list.
        /// </summary>
        private void listBoxMessages_MouseMove(object? sender, MouseEventArgs? e)
        {
            if (updating)
                return;

            var x = e.X;
            var y = e.Y;

            var deltaX = x - startX;
            var deltaY = y - startY;

            if (dragging)
            {
                Trace.Write(" >> startX = " + startX + "  startY = " + startY + " endX= " + x + " endY= " + y + " << ");
                // A movement of one pixel or less on an axis is ignored, so small jitter does not
                // shift the list.
                if (!(Math.Abs(deltaX) > 1))
                    deltaX = 0;
                if (!(Math.Abs(deltaY) > 1))
                    deltaY = 0;
                var dataO = listBoxMessages.Location;
                dataO.X += deltaX;
                dataO.Y += deltaY;
                listBoxMessages.Location = dataO;
            }
            else if (resizing)
            {
                var dataO = listBoxMessages.Location;
                dataO.X += deltaX;
                dataO.Y += deltaY;
                var data = listBoxMessages.Size;
                // Integer division means a movement of 30 pixels changes the size by 3, and any
                // movement under 10 pixels changes nothing; moving right or down makes the list
                // smaller.
                data.Height -= deltaY / 10;
                data.Width -= deltaX / 10;
                listBoxMessages.Size = data;
            }
        }

        /// <summary>
        /// Returns true only when the list was visible and has just been hidden, and false when
        /// there was nothing to hide; the argument is not read.
        /// </summary>
        private bool HideMessageControl(int i)
        {
            if (!listBoxMessages.Visible)
                return false;

            listBoxMessages.Visible = false;
            return true;
        }

        /// <summary>
        /// Lets the Up arrow cross group boundaries in treeViewStations. It returns true only when
        /// it moved the selection itself, and false for other keys, for top-level nodes or no
        /// selection, and for moves within a group.
        /// </summary>
        private bool TreeNodeSelectionChanged(int i)
        {
            // The key comes from the filtered message (WPF's Keyboard, used before, is not there
            // under Mono).
            var up = CaptureTreeViewArrowEvents.LastKey == Keys.Up;
            var down = CaptureTreeViewArrowEvents.LastKey == Keys.Down;

            if (!up && !down)
                return false;

            // Only the single-select station tree is consulted, not treeViewStationsMultiselect.
            var node = TreeViewStations.SelectedNode;
            if (node == null || node.Parent == null)
                return false;
            var parent = node.Parent;

            if (up)
            {
                // parent.Index > 0 ensures that PrevNode exists. For example, with groups A of
                // three children and B, Up on B's first child selects A.Nodes[2]; if A has no
                // children, false is returned.
                if (node.Index == 0 && parent.Index > 0 
                    && parent.PrevNode.Nodes.Count > 0)
                {
                    TreeViewStations.SelectedNode = parent.PrevNode.Nodes[parent.PrevNode.Nodes.Count - 1];
                    return true;
                }
                return false;
            }
            else
            {
                // Down on the last child of a group moves to the first child of the next group.
                // Only child nodes reach this point; top-level nodes and no selection return
                // false above.
                if (node.Index == parent.Nodes.Count - 1 
                    && parent.NextNode != null 
                    && parent.NextNode.Nodes.Count > 0)
                {
                    TreeViewStations.SelectedNode = parent.NextNode.Nodes[0];
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// updating is a single bool, not a counter, so one EndUpdate clears it even after several
        /// StartUpdate calls.
        /// </summary>
        internal void StartUpdate()
        {
            updating = true;
        }
        internal void EndUpdate()
        {
            updating = false;
        }
    }
}
