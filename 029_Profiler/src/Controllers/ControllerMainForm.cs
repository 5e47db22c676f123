using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using Format066Holder;

using Profiler.Construction;
using Profiler.Select;
using Profiler.Condition;
using Profiler.Enums;
using Profiler.Settings;
using Profiler.Forms;
using Profiler.Drawing;
using Profiler.IntersectionPoint;

namespace Profiler.Controllers
{
    public class ControllerMainForm
    {
        /// <summary>
        /// The window whose controls every method reads and writes. It is set once in the
        /// constructor and never replaced.
        /// </summary>
        private MainForm form { get; set; }

        /// <summary>
        /// Ids of all axes, in the order PopulateAxes added them to the check list after the
        /// "Toggle all" entry. A new list is built on every PopulateAxes call, so it always matches
        /// the list box as currently populated.
        /// </summary>
        private List<int> axesIds;
        /// <summary>
        /// Maps each station on a displayed axis to its node in the multiselect tree only, not to
        /// the node in the single-selection tree. UpdateSelectedNodes indexes it directly, so every
        /// selected station must belong to a displayed axis, or the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<ID, TreeNode> stationsNodes;
        /// <summary>
        /// Reverse of stationsNodes, from multiselect tree node back to station id. It is rebuilt
        /// in the same loop, so both maps always hold the same pairs.
        /// </summary>
        private Dictionary<TreeNode, ID> nodesStations;
        /// <summary>
        /// For each displayed axis id, an OrderedDictionary from station id to a selected flag. Its
        /// insertion order is the order the stations were added to the tree, and
        /// SetSelectedFromAndTo depends on that order to find runs of neighbouring selected
        /// stations.
        /// </summary>
        private Dictionary<int, OrderedDictionary> selectedStations;

        /// <summary>
        /// Starts true, is set to false at the start of StationSelectionSwitched and back to true
        /// at its end, so it is false only while a switch is in progress.
        /// </summary>
        private bool AllowSelectionSwitch = true;


        /// <summary>
        /// Builds the controller for an already constructed form and runs Initialize at once, so
        /// every control Initialize touches (picture boxes, trees, grids, combo boxes) must already
        /// exist when this is called.
        /// </summary>
        public ControllerMainForm(MainForm obj)
        {
            // Stored before Initialize runs, because every populate and draw step reaches the
            // controls through this field.
            this.form = obj;
            this.Initialize();
        }


        // Called in ControllerMainForm constructor
        public void Initialize()
        {
            // Needs to be first, so any select will have correct data
            Provider.Instance.Initialize();

            // Creates the four layer bitmaps and hands them to the Drawer. This has to happen
            // before the populate steps below, which end in Redraw and would otherwise refresh
            // boxes that have no image.
            this.DrawingResized();
            // The axes list comes first, then the station trees built from the axes currently
            // displayed, then the tables for the current selection, which also redraw all layers.
            this.PopulateAxes();
            this.PopulateStations();
            this.PopulateLevellinesAndPLAP();
        }



        // Called from TrySetDefaultLevellines in MainForm.cs
        internal void TrySetDefaultLevellines()
        {
            // Default levels from the application settings. A default is selected only if its
            // value appears among the levellines the model offers; if it does not, the current
            // crown-of-the-road, groundlevel or humusline choice is left as it is.
            int groundlevelDefaultValue = AppSettings.GroundlevelDefaultLevel;
            int cotrDefaultValue = AppSettings.CrownOfTheRoadDefaultLevel;
            int humuslineDefaultValue = AppSettings.HumuslineDefaultLevel;

            // COTR
            List<int> values = Level.GetLevellinesForCOTR();
            // Selects the first crown-of-the-road level equal to the default and stops. An empty
            // list, or one without the default, selects nothing.
            foreach (int l in values)
            {
                if (l == cotrDefaultValue)
                {
                    // Selection goes through an executed SELECT action rather than a direct
                    // setter, so the model change takes the same path as a user choice made in the
                    // combo box (CotrChanged).
                    Actions.Action action = Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.CROWN_OF_THE_ROAD, new OtherActionData<int>(l));
                    action.Execute();
                    break;
                }
            }

            // GL && HL
            bool gotGL = false, gotHL = false;
            // Groundlevel and humusline share one candidate list. The loop stops only after both
            // have been selected. Example: values [10, 20, 30], groundlevel 20, humusline 10: 10
            // selects the humusline, 20 selects the groundlevel, and the loop breaks before 30.
            values = Level.GetLevellinesForGLAndHL();
            foreach (int l in values)
            {
                // The else-if means a single value that equals both defaults is used only for the
                // groundlevel. Such a value can select the humusline only if it appears a second
                // time, after the groundlevel has been taken.
                if (l == groundlevelDefaultValue && !gotGL)
                {
                    Actions.Action action = Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.GROUNDLEVEL, new OtherActionData<int>(l));
                    action.Execute();
                    gotGL = true;
                }
                else if (l == humuslineDefaultValue)
                {
                    Actions.Action action = Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.HUMUSLINE, new OtherActionData<int>(l));
                    action.Execute();
                    gotHL = true;
                }
                if (gotHL && gotGL)
                    break;
            }
        }



        //  Called from MainForm_Load
        public void StationSelectionSwitched(SelectionOptions name, bool newSelection)
        {
            // StartUpdate and EndUpdate bracket the whole switch, so the several tree and radio
            // changes below reach the form as one update.
            this.form.StartUpdate();

            this.AllowSelectionSwitch = false;
            // The selection type from before the switch. It is read back when a range selection
            // does not finish, so the form can return to the master or single view it came from.
            SelectionOptions oldValue = Select.Selection.SelectedType;

            // Each case runs the model selection first and then tells the form which view to show,
            // based on the selection type the action actually left in place, not on the requested
            // name.
            switch (name)
            {
                case SelectionOptions.MASTER:            //  Called from RadioButtonMasterSelect_CheckedChanged
                    // The model switches to the master station first, and only then does the form
                    // switch its radio buttons and controls to the master view.
                    this.SelectMasterStation();
                    this.form.SelectMasterStation();
                    break;

                case SelectionOptions.SINGLE:            //  Called from RadioButtonSingleSelect_CheckedChanged
                    if (!Provider.Instance.IsThereAtLeastOneLoadedStation())  //  Can't select any station - none loaded => Select master
                    {
                        this.SelectMasterStation();
                        this.form.SelectMasterStation();
                    }
                    else
                    {
                        // If no selected node => select first
                        if (this.form.TreeViewStations.SelectedNode == null)
                            this.form.TreeViewStations.SelectedNode = this.form.TreeViewStations.Nodes[0].Nodes[0];

                        // The first-node fallback above assumes the tree has at least one axis
                        // with at least one station. The action may still not leave a SINGLE
                        // selection, so the resulting type is checked before choosing the form
                        // view.
                        this.SelectSingleStation((ID)form.TreeViewStations.SelectedNode.Tag);
                        if (Profiler.Select.Selection.SelectedType == SelectionOptions.SINGLE)
                            form.SelectSingleStation();
                        else
                            form.SelectMasterStation();
                    }
                    break;

                case SelectionOptions.MULTIPLE:             //  Called from RadioButtonMultipleSelect_CheckedChanged
                    if (!Provider.Instance.IsThereAtLeastOneLoadedStation())  //  Can't select any station - none loaded => Select master
                    {
                        this.SelectMasterStation();
                        this.form.SelectMasterStation();
                    }
                    else
                    {
                        // newSelection is passed through unchanged to the MULTIPLE select action.
                        // Afterwards the selection type shows whether ranges were actually chosen:
                        // MULTIPLE means yes, so the tree highlights are synced; anything else
                        // means the form returns to the previous view.
                        this.SelectRanges(newSelection);
                        // Range selection wasn't finished => return to old
                        if (Select.Selection.SelectedType == SelectionOptions.MULTIPLE)
                        {
                            this.form.SelectRangesStations();
                            this.UpdateSelectedNodes();
                        }
                        else
                        {
                            // Any previous type other than MASTER, including MULTIPLE, sends the
                            // form to the single-station view.
                            if (oldValue == SelectionOptions.MASTER)
                                this.form.SelectMasterStation();
                            else
                                this.form.SelectSingleStation();
                        }
                    }
                    break;

                default:
                    // An unknown option throws here, before AllowSelectionSwitch is restored and
                    // before the form's EndUpdate runs.
                    throw new NotSupportedException();
            }

            // Reached only after a supported case. The flag is reset before the form leaves its
            // update bracket.
            this.AllowSelectionSwitch = true;
            this.form.EndUpdate();
        }





        // Called from Initialize and PopulateStations
        internal void PopulateAxes()
        {
            // Rebuilds the axes check list from scratch. Clearing the items and creating a new
            // axesIds together keeps list index i mapped to axesIds[i - 1].
            this.form.StartUpdate();

            this.form.CheckedListBoxAxes.Items.Clear();
            this.axesIds = new List<int>();
            // Entry 0 is added checked on every rebuild, whatever the state of the real axes below
            // it.
            this.form.CheckedListBoxAxes.Items.Add("Toggle all", true);

            foreach (Axis axis in Provider.Instance.GetAllAxes())
            {
                // Each axis is checked according to the Provider's display flag, so the list
                // always shows the model's state rather than earlier clicks.
                this.form.CheckedListBoxAxes.Items.Add(axis.Name, Provider.Instance.IsAxisDisplayed(axis));
                this.axesIds.Add(axis.MyId);
            }

            this.form.EndUpdate();
        }

        // Called from CheckedListBoxAxes_ItemCheck in MainForm
        internal bool AxesSelectionChanged(int index, bool oldValue)
        {
            // Index 0 is the "Toggle all" entry. Only a change from unchecked to checked acts: all
            // axes are set displayed and the list is rebuilt. Unchecking it changes nothing, and
            // true is still returned.
            if (index == 0)                         // All
            {
                if (!oldValue)                      // Active all
                {
                    Provider.Instance.SetAllAxesDisplayed(true);
                    this.PopulateAxes();
                }
            }
            else
            {
                // CheckedIndices is ordered ascending. The early return fires when exactly two
                // entries are checked and the higher of them is the clicked one. It returns false
                // without touching the model; every other path returns true.
                CheckedListBox.CheckedIndexCollection col = this.form.CheckedListBoxAxes.CheckedIndices;
                // Don't allow deselecting of all axes
                if (col.Count == 2 && col[1] == index)         // There is another index checked, everything is fine
                    return false;

                // List item index i maps to axesIds[i - 1], which holds the ids of the real axes in
                // the order they were added after "Toggle all".
                Provider.Instance.SetAxisDisplayed(this.axesIds[index - 1], !oldValue);
                // The axes list is rebuilt to show the new flag, and the station trees are rebuilt
                // so stations of a hidden axis leave both trees and the selection maps.
                this.PopulateAxes();
                this.PopulateStations();
            }

            return true;
        }




        /// <summary>
        /// Asks the Drawer to repaint every layer into its bitmaps, then refreshes all four picture
        /// boxes so the changed bitmaps reach the screen. Used after any change to the model or to
        /// the drawing options.
        /// </summary>
        private void Redraw()
        {
            Drawer.Instance.RedrawAll();
            form.PictureBoxTopLayer.Refresh();
            form.PictureBoxMiddleLayer.Refresh();
            form.PictureBoxBottomLayer.Refresh();
            form.PictureBoxZoom.Refresh();
        }

        /// <summary>
        /// Lighter path for changes that affect only the top layer (mouse position, highlighted
        /// object). Only the top bitmap is redrawn, and only the top and zoom boxes are refreshed.
        /// </summary>
        private void RedrawTopLayer()
        {
            Drawer.Instance.RedrawTopLayer();
            form.PictureBoxTopLayer.Refresh();
            form.PictureBoxZoom.Refresh();
        }




        // Called from DoubleClickStationNodes or when button pressed in MainForm
        internal void SelectRanges(bool newSelection)
        {
            // Wraps the flag in OtherActionData as the action's payload. The action decides
            // whether a range is actually selected, and callers check Selection.SelectedType
            // afterwards.
            Actions.Action action = Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.MULTIPLE, new OtherActionData<bool>(newSelection));

            action.Execute();
        }


        // Called from UpdateStations in MainForm
        internal void SelectSingleStation(ID id)
        {
            // Only changes the model selection. Tables and trees are not refreshed here, so
            // callers such as StationSelectionSwitched or LoadConstruction handle that themselves.
            Actions.Action action = Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.SINGLE, id);

            action.Execute();
        }


        // Called from RadioButtonStationChanged and Initialize 
        internal void SelectMasterStation()
        {
            // The MASTER select action needs no payload, so null is passed.
            Actions.Action action = Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.MASTER, null);

            action.Execute();

            // After the switch, the highlighted object is rebuilt from whichever grid the form
            // reports as current. SelectedObjectChanged clears the old highlight first.
            this.SelectedObjectChanged(this.form.GetSelectedGridView());
        }


        // Called from StationsTreeView_AfterSelect in MainForm
        internal void SelectedStationChanged(TreeNode selectedNode)
        {
            // A station node can only be chosen while single selection is active. In any other
            // mode this throws a plain Exception before any action runs.
            if (Selection.SelectedType != SelectionOptions.SINGLE)
                throw new Exception();

            // The clicked node's Tag holds the station id that PopulateStations stored there, and
            // the action selects that station.
            Actions.Action action = Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.SINGLE, (ID)selectedNode.Tag);
            action.Execute();

            // The tables are refilled for the newly selected station, and all layers are redrawn.
            this.PopulateLevellinesAndPLAP();
        }



        #region Populate
        // Called from PopulateStations, UpdateLevellines
        internal string GetCurrentSelectionName()
        {
            // Passes the selection's display name straight through from the Selection facade.
            return Selection.SelectionName;
        }


        // Called from StationSelectionSingleRadioButtonChanged in MainForm, LoadConstruction in MainForm, CotrChanged, GLChanged, HLChanged, ChangeDefaultLevel, ‌ChangeDrawingSide, ClearSingleStation, ClearStations, ClearMultipleStations, ClearRanges
        internal void PopulateLevellinesAndPLAP()
        {
            // Refills every object table for the selected station inside one form update. The
            // order is points, lines, arcs, polylines and levellines, followed by the
            // station-independent conditions and intersection points.
            form.StartUpdate();

            displayPoints();
            displayLines();
            displayArcs();
            displayPolylines();
            displayLevellines();

            // This call already clears the highlighted object and redraws, so a highlight from
            // before the refresh never refers to rows that have been rebuilt.
            PopulateConditionsAndIntersection();

            form.EndUpdate();
            // A second full redraw after the form leaves its update bracket, so the picture boxes
            // show the final state.
            Redraw();
        }

        // Called from PopulateLevellinesAndPLAP && CheckBoxDrawingStyle_CheckedChanged
        internal void PopulateConditionsAndIntersection()
        {
            // Conditions come from the Conditions singleton, not from the selected station, so
            // this grid is the same whichever station is selected.
            DataGridView grid = form.DataGridViewConditions;
            List<IConditionData> datas = Conditions.Instance.GetConditions();

            grid.Rows.Clear();

            int cnt = 0;
            foreach (IConditionData data in datas)
            {
                DataGridViewRow row = new DataGridViewRow();
                // Each row's Tag is built from the condition's name and side. Edit, Delete,
                // Duplicate and SelectionWithCondition read it back as ObjectName and ObjectSide.
                row.Tag = new ID(0, 0, data.Name, data.Side);
                // cnt fills the first column with a running row number starting at 0. The other
                // cells follow the grid's column order: name, compared property, first point,
                // operation, second point and side text.
                row.CreateCells(grid, cnt++, data.Name, data.Properties, data.FirstPoint, data.Operation, data.SecondPoint, SideToString(data.Side));
                grid.Rows.Add(row);
            }


            grid = form.DataGridViewIntersection;
            // Intersection points come from their own singleton. Each row keeps the point's own id
            // as its Tag for the edit, delete, apply and selection handlers below.
            List<IIntersectionPoint> iPoints = IntersectionPoints.Instance.GetAllIntersectionPoints();
            grid.Rows.Clear();

            cnt = 0;
            foreach (IntersectionPoint.IIntersectionPoint point in iPoints)
            {
                DataGridViewRow row = new DataGridViewRow();
                row.Tag = point.MyID;
                row.CreateCells(grid, cnt++, point.Name, point.FirstLine, point.SecondLine, SideToString(point.Side));
                grid.Rows.Add(row);
            }


            // Any highlighted object is cleared, because its row may no longer exist after both
            // grids have been rebuilt.
            this.ClearSelectedObject();
            this.Redraw();
        }

        // Called from StationSelectionSingleRadioButtonChanged, LoadConstruction and when left master node is clicked
        internal void PopulateStations()
        {
            // Rebuilds both station trees and all three station maps from the displayed axes. The
            // single-selection tree and the multiselect tree get separate node objects, because
            // one TreeNode cannot belong to two trees.
            this.form.StartUpdate();

            this.form.TreeViewStations.BeginUpdate();
            this.form.TreeViewStations.Nodes.Clear();
            this.form.TreeViewStationsMultiselect.BeginUpdate();
            // Selected nodes in the multiselect tree are cleared before its nodes are removed, so
            // it holds no references to discarded nodes.
            this.form.TreeViewStationsMultiselect.ClearSelectedNodes();
            this.form.TreeViewStationsMultiselect.Nodes.Clear();

            // New maps replace the old ones. Every earlier station-to-node link and selected flag
            // is dropped, and UpdateSelectedNodes later restores the flags from the model.
            this.stationsNodes = new Dictionary<ID, TreeNode>();
            this.nodesStations = new Dictionary<TreeNode, ID>();
            this.selectedStations = new Dictionary<int, OrderedDictionary>();

            this.form.TreeViewStationsMultiselect.Font = AppSettings.TreeViewMonospaceFont;

            // Add axes
            foreach (Axis axisData in Provider.Instance.GetDisplayedAxes())
            {
                TreeNode rootNode = new TreeNode(axisData.Name);
                rootNode.NodeFont = AppSettings.TreeViewNormalFont;
                // The axis node is cloned while it still has no children. TreeNode.Clone also
                // copies child nodes, so cloning here gives the multiselect root no station
                // children of its own until the loop below adds them.
                rootNode.Nodes.Clear();
                // One ordered flag map per displayed axis. Adding the same axis id twice would
                // throw.
                this.selectedStations.Add(axisData.MyId, new OrderedDictionary());

                TreeNode multipleSelisonRootNode = (TreeNode)rootNode.Clone();

                // Add stations to axes
                foreach (Station station in axisData.GetAllStations())
                {
                    TreeNode stationNode = new TreeNode();
                    // Formats the station distance right-aligned in 10 characters with three
                    // decimals and the invariant culture. For example 12.5 becomes "    12.500".
                    // Together with the monospace font, this lines the distances up in a column.
                    stationNode.Text = "" + string.Format(NumberFormatInfo.InvariantInfo, "{0,10:0.000}", Station.CreateDistanceFromId(station.MyID.StationId));
                    // The Tag carries the station id. SelectedStationChanged and
                    // StationSelectionSwitched cast it back.
                    stationNode.Tag = station.MyID;
                    stationNode.NodeFont = AppSettings.TreeViewMonospaceFont;
                    stationNode.BackColor = Color.White;
                    rootNode.Nodes.Add(stationNode);

                    // Only the cloned node goes into the maps, so stationsNodes and nodesStations
                    // refer to the multiselect tree.
                    TreeNode multipleSelectionStationNode = (TreeNode)stationNode.Clone();
                    this.stationsNodes.Add(station.MyID, multipleSelectionStationNode);
                    this.nodesStations.Add(multipleSelectionStationNode, station.MyID);
                    multipleSelisonRootNode.Nodes.Add(multipleSelectionStationNode);
                    // Every station starts unselected. The key is the station id, added in tree
                    // order, which SetSelectedFromAndTo later walks.
                    this.selectedStations[axisData.MyId].Add(station.MyID.StationId, false);
                }
                this.form.TreeViewStations.Nodes.Add(rootNode);
                this.form.TreeViewStationsMultiselect.Nodes.Add(multipleSelisonRootNode);
            }

            this.form.TreeViewStations.EndUpdate();
            this.form.TreeViewStations.ExpandAll();
            this.form.TreeViewStationsMultiselect.EndUpdate();
            this.form.TreeViewStationsMultiselect.ExpandAll();

            // Restores the multiselect highlights and the ranges grid from the model. It must come
            // after the trees and maps are rebuilt, because it looks the nodes up in
            // stationsNodes.
            this.UpdateSelectedNodes();

            // Crown Of The Road

            if (Level.IsCrownOfTheRoadSet)
            {
                // A combo box is cleared and refilled with a single item only when the matching
                // level is set. Otherwise it keeps whatever items it had.
                this.form.ComboBoxCOTR.Items.Clear();
                this.form.ComboBoxCOTR.Items.Add(Level.CrownOfTheRoad);
                // Selecting index 0 makes the set level the shown value. The handler for that
                // change, if the form has one, runs during this update.
                form.ComboBoxCOTR.SelectedIndex = 0;
            }

            // Groundlevel

            if (Level.IsGroundLevelSet)
            {
                this.form.ComboBoxGL.Items.Clear();
                this.form.ComboBoxGL.Items.Add(Level.Groundlevel);
                form.ComboBoxGL.SelectedIndex = 0;
            }

            // Humusline

            if (Level.IsHumusLineSet)
            {
                this.form.ComboBoxHL.Items.Clear();
                this.form.ComboBoxHL.Items.Add(Level.HumusLevel);
                form.ComboBoxHL.SelectedIndex = 0;
            }


            // The three check boxes mirror the current drawing options, so a rebuild never leaves
            // them out of step with what is drawn.
            this.form.CheckBoxDrawCOTR.Checked = ConstructionDrawingOptions.DrawCrownOfTheRoad;
            this.form.CheckBoxDrawGL.Checked = ConstructionDrawingOptions.DrawGroundLevel;
            this.form.CheckBoxDrawHL.Checked = ConstructionDrawingOptions.DrawHumusLine;

            this.form.EndUpdate();
        }


        private void UpdateSelectedNodes()
        {
            // Only multiple selection has highlighted nodes and ranges, so any other mode leaves
            // the tree and ranges grid untouched.
            if (Select.Selection.SelectedType != SelectionOptions.MULTIPLE)
                return;

            List<Station> stations = Select.Selection.SelectedStations;
            List<TreeNode> selectedNodes = new List<TreeNode>(stations.Count);

            foreach (KeyValuePair<int, OrderedDictionary> kvp in this.selectedStations)
            {
                // The int indexer of OrderedDictionary sets a value by position, so this clears
                // every flag without needing the station keys.
                for (int i = 0; i < kvp.Value.Count; i++)
                    kvp.Value[i] = false;
            }

            foreach (Station station in stations)
            {
                ID id = station.MyID;
                // Throws KeyNotFoundException if a selected station is not on a displayed axis,
                // because stationsNodes holds only those stations.
                selectedNodes.Add(this.stationsNodes[id]);
                // The cast to object picks the OrderedDictionary key indexer instead of the
                // positional int indexer, so the flag is set on the entry whose key is this
                // station id, not at position StationId.
                this.selectedStations[station.MyID.AxisID][(object)id.StationId] = true;
            }

            this.form.TreeViewStationsMultiselect.BeginUpdate();
            this.form.TreeViewStationsMultiselect.ClearSelectedNodes();
            // The highlight set is replaced, not merged, so nodes left over from an earlier
            // selection lose their highlight.
            this.form.TreeViewStationsMultiselect.AddSelectedNodes(selectedNodes);
            this.form.TreeViewStationsMultiselect.ExpandAll();
            this.form.TreeViewStationsMultiselect.EndUpdate();
            form.TreeViewStationsMultiselect.Refresh();

            // The ranges grid is recomputed from the flags just set.
            this.SetSelectedFromAndTo();
        }


        // Called from UpdateSelectedNodes
        internal void SetSelectedFromAndTo()
        {
            // Collected in groups of three: axis id, first station id, last station id. Each group
            // is one run of neighbouring selected stations on one axis.
            List<int> shortCuts = new List<int>();

            foreach (KeyValuePair<int, OrderedDictionary> kvp in this.selectedStations)
            {
                bool isSelected = false;

                int first = 0;
                int last = 0;

                // Walks an axis's stations in tree order and closes a run at the first unselected
                // station after it. Example: stations 100, 120, 140, 160, 180 with flags F, T, T,
                // F, T give the run 120–140 when 160 is reached, and open a new run at 180.
                foreach (DictionaryEntry pair in kvp.Value)
                {
                    if ((bool)pair.Value)       // If station is selected
                    {
                        if (!isSelected)          // But none of previous is not => initialize with current station
                        {
                            first = (int)pair.Key;
                            last = first;
                            isSelected = true;
                        }
                        else                      // Previous is also selected, update last to X
                            last = (int)pair.Key;
                    }
                    else if (isSelected)           // If isn't selected, set predict to false
                    {
                        isSelected = false;

                        shortCuts.Add(kvp.Key);
                        shortCuts.Add(first);
                        shortCuts.Add(last);
                    }
                }

                // A run that reaches the axis's last station has no unselected station to close
                // it, so it is added here. In the example this gives 180–180.
                if (isSelected)                 // if last is selected => we cannot take next in path as false => manual there
                {
                    shortCuts.Add(kvp.Key);
                    shortCuts.Add(first);
                    shortCuts.Add(last);
                }
            }


            form.DataGridViewRanges.SuspendLayout();
            this.form.DataGridViewRanges.Rows.Clear();
            for (int i = 0; i < shortCuts.Count; i += 3)
            {
                // Station ids become distances and then display strings.
                string rangeFromString = AppSettings.FormatDoubleForDisplay(Station.CreateDistanceFromId(shortCuts[i + 1]));
                string rangeToString = AppSettings.FormatDoubleForDisplay(Station.CreateDistanceFromId(shortCuts[i + 2]));
                // A one-station run gets an empty "to" cell, so 180–180 shows only its "from"
                // value. The comparison is on the formatted strings, so two ids that format to the
                // same text also count as one station.
                if (rangeFromString == rangeToString)
                    rangeToString = "";

                // Row cells: the axis name looked up from the group's first value, then the from
                // and to texts.
                form.DataGridViewRanges.Rows.Add(new object[] {
                    Provider.Instance.GetAxis(shortCuts[i]).Name, 
                    rangeFromString,
                    rangeToString
                });
            }
            // Layout is resumed without an immediate pass and then performed once, after all rows
            // are in.
            form.DataGridViewRanges.ResumeLayout(false);
            form.DataGridViewRanges.PerformLayout();
        }
        #endregion



        internal void MouseEnteredDrawingArea()
        {
            // Entering and leaving the drawing area change only what the top layer shows, so only
            // that layer is redrawn.
            Drawer.Instance.MouseEnteredDrawingArea();
            this.RedrawTopLayer();
        }

        internal void MouseExitedDrawingArea()
        {
            Drawer.Instance.MouseExitedDrawingArea();
            this.RedrawTopLayer();
        }

        internal void MouseMoveOnDrawingArea(int x, int y)
        {
            // Each mouse move updates the Drawer's pointer state and repaints only the top layer,
            // which keeps moving the mouse cheap.
            Drawer.Instance.MouseMoved(x, y);

            // Redraw top layer
            RedrawTopLayer();
        }

        internal void MouseDownOnDrawingArea(int x, int y)
        {
            // A press can change what the main layers show, so it is followed by a full redraw.
            Drawer.Instance.MousePressed(x, y);

            // Redraw main layers
            Redraw();
        }

        internal void MouseUpOnDrawingArea()
        {
            // Just finished selecting
            Drawer.Instance.MouseReleased();
        }

        internal void MouseClickOnZoom()
        {
            // Switching the zoom view on or off affects the zoom box and the layers, so everything
            // is redrawn.
            Drawer.Instance.ToggleZoom();

            Redraw();
        }


        internal void LevellineDisplayToggled(int index, bool oldValue)
        {
            // Items in the levelline list are "level name", so the text before the first space is
            // the level. For example "12 Name" gives 12. An item without a space would make
            // IndexOf return -1 and Substring throw.
            string currentLine = (string)form.CheckedListBoxLevellines.Items[index];
            currentLine = currentLine.Substring(0, currentLine.IndexOf(' '));
            int val = int.Parse(currentLine);

            // oldValue is the check state before the click, so the new display flag is its
            // inverse.
            Selection.SetLevellineDisplayed(val, !oldValue);

            Redraw();
        }

        internal void LevellineExportToggled(int index, bool oldValue)
        {
            // Export list items are built as the level followed by a space and an empty name, for
            // example "12 ". The trailing space is what lets this parse find the level.
            string currentLine = (string)form.CheckedListBoxLevellinesExport.Items[index];
            currentLine = currentLine.Substring(0, currentLine.IndexOf(' '));
            int val = int.Parse(currentLine);

            Selection.SetLevellineExported(val, !oldValue);
            Redraw();
        }


        internal void ChangeDisplaySide(DisplaySide side)
        {
            // The side is stored in the drawing options, and the redraw applies it.
            ConstructionDrawingOptions.SetDrawingSide(side);

            this.Redraw();
        }


        internal void ChangeDrawingLabels(bool points, bool lines, bool arcs, bool polylines)
        {
            // The four label flags are set together from the form's check boxes and then drawn in
            // a single redraw.
            ConstructionDrawingOptions.DrawLabelsPoints = points;
            ConstructionDrawingOptions.DrawLabelsLines = lines;
            ConstructionDrawingOptions.DrawLabelsArcs = arcs;
            ConstructionDrawingOptions.DrawLabelsPolylines = polylines;

            Redraw();
        }

        internal void ChangeDrawingObjects(bool points, bool lines, bool arcs, bool polylines)
        {
            // Same pattern as the label flags, for whether each object kind is drawn at all.
            ConstructionDrawingOptions.DrawPoints = points;
            ConstructionDrawingOptions.DrawLines = lines;
            ConstructionDrawingOptions.DrawArcs = arcs;
            ConstructionDrawingOptions.DrawPolylines = polylines;

            Redraw();
        }



        // Called from CheckBoxDrawMainLine_CheckedChanged
        internal void ChangeMainLinesDrawing(bool cotr, bool gl, bool hl)
        {
            // Switches crown of the road, groundlevel and humusline drawing in one step.
            // PopulateStations reads these same options back into the check boxes.
            ConstructionDrawingOptions.DrawCrownOfTheRoad = cotr;
            ConstructionDrawingOptions.DrawGroundLevel = gl;
            ConstructionDrawingOptions.DrawHumusLine = hl;

            Redraw();
        }



        #region PointLinesArcs

        // Point/Line/Arc

        internal void PointDrawLabelChanged()
        {
            // Cells 9 and 10 are the drawn and label check boxes, by the column order
            // displayPoints uses: row number, prefix, name, from point, side, parameter, parameter
            // type, value, condition, drawn, label. The current row's Tag identifies the point in
            // the selected station.
            DataGridView grid = this.form.DataGridViewPoints;
            Selection.SelectedStation.PointDrawLabelChanged((ID)grid.CurrentRow.Tag, (bool)grid.CurrentRow.Cells[9].Value,
                                                            (bool)grid.CurrentRow.Cells[10].Value);
            this.Redraw();
        }
        /// <summary>
        /// Handles a click on a header cell of the points grid. Only columns 9 (drawn) and 10
        /// (label) act, and an empty grid is ignored.
        /// </summary>
        internal void TogglePointsDrawLabel(int index)
        {
            // Not clicked on points checkbox in header
            if (index != 9 && index != 10)
                return;

            DataGridView grid = this.form.DataGridViewPoints;

            // no points, just return
            if (grid.Rows.Count < 1)
                return;

            this.form.StartUpdate();

            // We will set/unset every value as the first one
            bool newValue = !(bool)grid.Rows[0].Cells[index].Value;

            // Every row gets the inverse of the first row's value in the clicked column, not the
            // inverse of its own. Example: first row checked, others mixed: all become unchecked.
            // The other column of each row is passed through unchanged.
            foreach (DataGridViewRow row in grid.Rows)
            {
                ID id = (ID)row.Tag;

                bool drawPoint = (bool)row.Cells[9].Value;
                bool drawLabel = (bool)row.Cells[10].Value;

                if (index == 9)
                    drawPoint = newValue;
                else
                    drawLabel = newValue;

                //  Change in Model
                Selection.SelectedStation.PointDrawLabelChanged(id, drawPoint, drawLabel);

                //  Change in View
                row.Cells[9].Value = drawPoint;
                // Model and cell are both updated row by row, so the grid matches the model
                // without a full repopulate.
                row.Cells[10].Value = drawLabel;
            }

            this.form.EndUpdate();
            this.Redraw();
        }


        internal void LineDrawLabelChanged()
        {
            // Columns 7 and 8 are drawn and label in displayLines' order: row number, name, start
            // point, side, end point, length, slope degrees, drawn, label.
            DataGridView grid = this.form.DataGridViewLines;
            Selection.SelectedStation.LineDrawLabelChanged((ID)grid.CurrentRow.Tag, (bool)grid.CurrentRow.Cells[7].Value,
                                                           (bool)grid.CurrentRow.Cells[8].Value);
            this.Redraw();
        }
        /// <summary>
        /// Header toggle for lines: column 7 or 8 only. Every row takes the inverse of the first
        /// row's value, and model and cells are updated together.
        /// </summary>
        internal void ToggleLinesDrawLabel(int index)
        {
            // Not clicked on lines checkbox in header
            if (index != 7 && index != 8)
                return;

            DataGridView grid = this.form.DataGridViewLines;

            // no points, just return
            if (grid.Rows.Count < 1)
                return;

            // We will set/unset every value as the first one
            bool newValue = !(bool)grid.Rows[0].Cells[index].Value;

            foreach (DataGridViewRow row in grid.Rows)
            {
                ID id = (ID)row.Tag;

                bool drawLine = (bool)row.Cells[7].Value;
                bool drawLabel = (bool)row.Cells[8].Value;

                if (index == 7)
                    drawLine = newValue;
                else
                    drawLabel = newValue;

                //  Change in Model
                Selection.SelectedStation.LineDrawLabelChanged(id, drawLine, drawLabel);

                //  Change in View
                row.Cells[7].Value = drawLine;
                row.Cells[8].Value = drawLabel;
            }

            this.Redraw();
        }


        internal void ArcDrawLabelChanged()
        {
            // Arcs use columns 9 and 10, by displayArcs' order: row number, prefix, name, point
            // count, side, start point, length, parameter type, parameters, drawn, label.
            DataGridView grid = this.form.DataGridViewArcs;
            Selection.SelectedStation.ArcDrawLabelChanged((ID)grid.CurrentRow.Tag, (bool)grid.CurrentRow.Cells[9].Value,
                                                          (bool)grid.CurrentRow.Cells[10].Value);
            this.Redraw();
        }
        /// <summary>
        /// Header toggle for arcs, with the same first-row rule as the points grid, on columns 9
        /// and 10.
        /// </summary>
        internal void ToggleArcsDrawLabel(int index)
        {
            // Not clicked on arcs checkbox in header
            if (index != 9 && index != 10)
                return;

            DataGridView grid = this.form.DataGridViewArcs;

            // no points, just return
            if (grid.Rows.Count < 1)
                return;

            // We will set/unset every value as the first one
            bool newValue = !(bool)grid.Rows[0].Cells[index].Value;

            foreach (DataGridViewRow row in grid.Rows)
            {
                ID id = (ID)row.Tag;

                bool drawLine = (bool)row.Cells[9].Value;
                bool drawLabel = (bool)row.Cells[10].Value;

                if (index == 9)
                    drawLine = newValue;
                else
                    drawLabel = newValue;

                //  Change in Model
                Selection.SelectedStation.ArcDrawLabelChanged(id, drawLine, drawLabel);

                //  Change in View
                row.Cells[9].Value = drawLine;
                row.Cells[10].Value = drawLabel;
            }

            this.Redraw();
        }


        internal void PolylineDrawLabelChanged()
        {
            // Polylines use columns 4 and 5, by displayPolylines' order: row number, level, name,
            // object list, drawn, label.
            DataGridView grid = this.form.DataGridViewPolylines;
            Selection.SelectedStation.PolylineDrawLabelChanged(
                (ID)grid.CurrentRow.Tag,
                (bool)grid.CurrentRow.Cells[4].Value,
                (bool)grid.CurrentRow.Cells[5].Value
            );
            this.Redraw();
        }
        /// <summary>
        /// Header toggle for polylines, on columns 4 and 5, with the same first-row rule.
        /// </summary>
        internal void TogglePolylinesDrawLabel(int index)
        {
            // Not clicked on arcs checkbox in header
            if (index != 4 && index != 5)
                return;

            DataGridView grid = this.form.DataGridViewPolylines;

            // no points, just return
            if (grid.Rows.Count < 1)
                return;

            // We will set/unset every value as the first one
            bool newValue = !(bool)grid.Rows[0].Cells[index].Value;

            foreach (DataGridViewRow row in grid.Rows)
            {
                ID id = (ID)row.Tag;

                bool drawLine = (bool)row.Cells[4].Value;
                bool drawLabel = (bool)row.Cells[5].Value;

                if (index == 4)
                    drawLine = newValue;
                else
                    drawLabel = newValue;

                //  Change in Model
                Selection.SelectedStation.PolylineDrawLabelChanged(id, drawLine, drawLabel);

                //  Change in View
                row.Cells[4].Value = drawLine;
                row.Cells[5].Value = drawLabel;
            }

            this.Redraw();
        }
        #endregion


        #region CopyPasteEntries

        /// <summary>
        /// Called when pressing Ctrl + D when some point row is selected
        /// </summary>
        internal void PointToggleDraw(int index)
        {
            DataGridView grid = this.form.DataGridViewPoints;
            // Flips only the drawn cell of the current row, then PointDrawLabelChanged pushes both
            // the drawn and label cells to the model and redraws.
            bool val = (bool)grid.CurrentRow.Cells[9].Value;
            grid.CurrentRow.Cells[9].Value = !val;
            this.PointDrawLabelChanged();
            this.Redraw();
        }
        internal void LineToggleDraw(int index)
        {
            DataGridView grid = this.form.DataGridViewLines;
            // The same keyboard toggle for lines, on column 7.
            bool val = (bool)grid.CurrentRow.Cells[7].Value;
            grid.CurrentRow.Cells[7].Value = !val;
            this.LineDrawLabelChanged();
            this.Redraw();
        }
        internal void ArcToggleDraw(int index)
        {
            DataGridView grid = this.form.DataGridViewArcs;
            // The same keyboard toggle for arcs, on column 9.
            bool val = (bool)grid.CurrentRow.Cells[9].Value;
            grid.CurrentRow.Cells[9].Value = !val;
            this.ArcDrawLabelChanged();
            this.Redraw();
        }
        internal void PolylineToggleDraw(int index)
        {
            DataGridView grid = this.form.DataGridViewPolylines;
            // The same keyboard toggle for polylines, on column 4.
            bool val = (bool)grid.CurrentRow.Cells[4].Value;
            grid.CurrentRow.Cells[4].Value = !val;
            this.PolylineDrawLabelChanged();
            this.Redraw();
        }
        #endregion


        #region Selected Object


        internal void SelectedObjectChanged(DataGridView currentView)
        {
            // The old highlight is always cleared first, so returning early for a missing grid or
            // current cell leaves nothing highlighted.
            this.ClearSelectedObject();

            if (currentView == null)                // No gridview with current cell
                return;

            if (currentView.CurrentCell == null)           // No current cell
                return;
            int selectedRowIndex = currentView.CurrentCell.RowIndex;

            // Don't deselect previous selection, when moving to levellines
            if (currentView == this.form.DataGridViewLevellines)
            {
                // For the levellines grid, whose Tag is a level number rather than an object id,
                // nothing else happens.
                selectedRowIndex = currentView.CurrentCell.RowIndex;
            }
            else
            {
                ID id = (ID)currentView.Rows[selectedRowIndex].Tag;

                // CONDITION is the fallback for grids other than points, lines, arcs and
                // polylines, such as conditions and intersection points. For those no object is
                // highlighted and only the top layer is repainted.
                ObjectType type = ObjectType.CONDITION;
                if (currentView == this.form.DataGridViewPoints)
                    type = ObjectType.POINT;
                if (currentView == this.form.DataGridViewLines)
                    type = ObjectType.LINE;
                if (currentView == this.form.DataGridViewArcs)
                    type = ObjectType.ARC;
                if (currentView == this.form.DataGridViewPolylines)
                    type = ObjectType.POLYLINE;

                // Only geometric objects are marked as selected, so the Drawer highlights them on
                // the top layer.
                if (type != ObjectType.CONDITION)
                    SelectedObjects.SetObject(id);
                this.RedrawTopLayer();

                form.PictureBoxTopLayer.Refresh();
            }
        }


        internal void ClearSelectedObject()
        {
            // An empty point list removes the highlight. The top layer is repainted so it
            // disappears from the screen.
            SelectedObjects.SetObjects(new List<Point2D>());
            this.RedrawTopLayer();
        }
        #endregion


        /// <summary>
        /// Gets string representation of converted side from enum
        /// </summary>
        /// <param name="side">Converted side</param>
        /// <returns>String representation of converted constants</returns>
        #region Helpers
        private static string sideDisplayL;
        private static string sideDisplayR;
        private static string sideDisplayA;
        public static string SideToString(DisplaySide side)
        {
            // The three texts are assigned together the first time this runs, so one null check
            // covers all three.
            if (sideDisplayL == null)
            {
                sideDisplayL = "L";
                // The padding places the letters at different columns: "L" at column 0, "A" at
                // column 4, "R" at column 8, so sides read as separate columns in a grid cell.
                sideDisplayA = "    A  ";
                sideDisplayR = "        R";
            }

            // Anything that is neither LEFT nor MIDDLE maps to the padded "R".
            if (side == DisplaySide.LEFT)
                return sideDisplayL;
            else if (side == DisplaySide.MIDDLE)
                return sideDisplayA;
            else
                return sideDisplayR;
        }

        private string GetPointParameterType(PointParameterType type)
        {
            // Turns the parameter kind into the text shown in the points grid. Any value not
            // listed throws a plain Exception, which would stop displayPoints.
            switch (type)
            {
                case PointParameterType.ONE_N:
                    return "1/N";
                case PointParameterType.N_ONE:
                    return "N/1";
                case PointParameterType.DEGREE:
                    return "°";
                case PointParameterType.PERCENT:
                    return "%";
                case PointParameterType.SLOPE_POINTS:
                    return "Slope Points";
                case PointParameterType.SLOPE_LINE:
                    return "Slope Line";
                default: throw new Exception();
            }
        }
        #endregion





        #region Display

        private void displayPoints()
        {
            // Fills the points grid for the selected station. A null point list leaves the grid
            // empty, after its rows have been cleared.
            DataGridView grid = this.form.DataGridViewPoints;
            List<IPointData> points = Selection.SelectedStation.GetAllPoints();

            grid.SuspendLayout();
            grid.Rows.Clear();

            int cntr = 0;

            if (points != null)
            {
                foreach (IPointData data in points)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    row.Tag = data.MyId;

                    string parameterStr = "";
                    // Both slope kinds show the word "slope" instead of a length. Otherwise the
                    // parameter length is formatted.
                    if (data.ParameterType == PointParameterType.SLOPE_LINE || data.ParameterType == PointParameterType.SLOPE_POINTS)
                        parameterStr = "slope";
                    else
                        parameterStr = AppSettings.FormatDoubleForDisplay(data.ParameterLenght);

                    // With a condition, the condition's length follows after a slash. For example,
                    // length 2.5 with condition length 3 shows the formatted 2.5, "/", then the
                    // formatted 3.
                    if (data.UseCondition)
                        parameterStr = parameterStr + "/" + AppSettings.FormatDoubleForDisplay(data.LenghtOfCondition);

                    string valueStr = "";
                    // The value cell has priority: a slope-length point shows "slope", an arc
                    // point shows "arc", and only otherwise the formatted value. A condition value
                    // is then appended after a slash in the same way as above.
                    if (data.UseSlopeLenght)
                        valueStr = "slope";
                    else if (data.IsArc)
                        valueStr = "arc";
                    else
                        valueStr = AppSettings.FormatDoubleForDisplay(data.ParameterValue);
                    if (data.UseCondition)
                        valueStr = valueStr + "/" + AppSettings.FormatDoubleForDisplay(data.ValueOfCondition);

                    // The condition cell shows the condition name with its current result for the
                    // selected station in parentheses. Points without a condition get an empty
                    // cell.
                    string conditionStr = data.UseCondition
                        ? data.ConditionName + "(" + Conditions.Instance.GetCondition(data.ConditionName, data.Side).GetValue(Select.Selection.SelectedStation) + ")"
                        : "";

                    // This column order fixes the indexes 9 (drawn) and 10 (label) that the point
                    // toggle methods use.
                    row.CreateCells(grid,
                                    cntr++,
                                    data.Prefix,
                                    data.Name,
                                    data.FromPoint,
                                    SideToString(data.Side),
                                    parameterStr,
                                    this.GetPointParameterType(data.ParameterType),
                                    valueStr,
                                    conditionStr,
                                    data.Drawed,
                                    data.Label
                    );
                    grid.Rows.Add(row);
                }
            }
            grid.ResumeLayout();
        }

        private void displayLines()
        {
            DataGridView grid = this.form.DataGridViewLines;
            List<ILineData> lines = Selection.SelectedStation.GetAllLines();

            // Unlike displayPoints, the lines grid is cleared and filled without suspending its
            // layout.
            grid.Rows.Clear();

            int cntr = 0;

            if (lines != null)
            {
                foreach (ILineData data in lines)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    row.Tag = data.MyId;

                    // Length and slope are formatted for display. The slope is shown in degrees.
                    // This order puts drawn at column 7 and label at column 8.
                    row.CreateCells(grid,
                                    cntr++,
                                    data.Name,
                                    data.StartPoint,
                                    SideToString(data.Side),
                                    data.EndPoint,
                                    AppSettings.FormatDoubleForDisplay(data.Lenght),
                                    AppSettings.FormatDoubleForDisplay(data.LineSlope.Degrees),
                                    data.Drawed,
                                    data.Label
                    );
                    grid.Rows.Add(row);
                }
            }
        }

        private void displayArcs()
        {
            DataGridView grid = this.form.DataGridViewArcs;
            List<IArcData> arcs = Selection.SelectedStation.GetAllArcs();

            grid.Rows.Clear();

            int cntr = 0;

            if (arcs != null)
            {
                foreach (IArcData data in arcs)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    row.Tag = data.MyId;

                    int number = cntr++;
                    // The parameter array's length chooses the format. Two values are length and
                    // depth. Otherwise four values are read: radius, two angles, and a flag that
                    // appends "INV" when it is above zero. Example: 10, 30, 45, 1 gives the
                    // formatted 10, " , ", 30, "° , ", 45, "°INV".
                    double[] parameters = data.Parameters;

                    string parametersType;
                    string parametersStr;
                    // Count() here is LINQ on an array and gives its length.
                    if (parameters.Count() == 2)
                    {
                        parametersType = "lenght/depth";
                        parametersStr = AppSettings.FormatDoubleForDisplay(parameters[0])
                                        + " , " +
                                        AppSettings.FormatDoubleForDisplay(parameters[1]);
                    }
                    else
                    {
                        parametersType = "radius/angle";
                        parametersStr = AppSettings.FormatDoubleForDisplay(parameters[0])
                                        + " , " +
                                        AppSettings.FormatDoubleForDisplay(parameters[1])
                                        + "° , " +
                                        AppSettings.FormatDoubleForDisplay(parameters[2])
                                        + "°" + (parameters[3] > 0 ? "INV" : "");
                    }

                    // The row number is taken before the parameter texts are built. This order
                    // puts drawn at column 9 and label at column 10.
                    row.CreateCells(grid,
                                    number,
                                    data.Prefix,
                                    data.Name,
                                    data.NumberOfPoints,
                                    SideToString(data.Side),
                                    data.StartPoint,
                                    AppSettings.FormatDoubleForDisplay(data.Lenght),
                                    parametersType,
                                    parametersStr,
                                    data.Drawed,
                                    data.Label
                    );

                    grid.Rows.Add(row);
                }
            }
        }

        private void displayPolylines()
        {
            DataGridView grid = this.form.DataGridViewPolylines;
            List<IPolylineData> polylines = Selection.SelectedStation.GetAllPolylines();

            grid.Rows.Clear();

            int cntr = 0;

            if (polylines != null)
            {
                foreach (IPolylineData data in polylines)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    row.Tag = data.MyId;

                    // Lists the polyline's objects as "name(side), " with one-letter sides. The
                    // trailing comma and space after the last object stay in the text.
                    StringBuilder objStr = new StringBuilder();
                    foreach (ID id in data.Objects)
                    {
                        objStr.Append(string.Format("{0}({1}), ", id.ObjectName, SideToStringPolyline(id.ObjectSide)));
                    }

                    row.CreateCells(grid,
                                    cntr++,
                                    data.Level,
                                    data.Name,
                                    objStr.ToString(),
                                    data.Drawed,
                                    data.Label
                    );

                    grid.Rows.Add(row);
                }
            }
        }

        private string SideToStringPolyline(DisplaySide side)
        {
            // Unlike SideToString, this gives unpadded letters, and every side other than LEFT and
            // RIGHT maps to "A".
            switch (side)
            {
                case DisplaySide.LEFT:
                    return "L";
                case DisplaySide.RIGHT:
                    return "R";
                default:
                    return "A";
            }
        }

        private void displayLevellines()
        {
            // Levelline rows exist only for single or master selection. In multiple mode the grid
            // and the display list stay empty, and only the export list is filled.
            DataGridView grid = this.form.DataGridViewLevellines;
            grid.Rows.Clear();

            // for gridview
            Dictionary<int, string> levelNames = new Dictionary<int, string>();
            //  For every levelline write rows till all points are in
            if (Selection.SelectedType != SelectionOptions.MULTIPLE)
            {
                // Each levelline takes as many rows as needed to show all its points, four points
                // per row.
                List<Levelline> levelLines = Selection.SelectedStation.StationLevel.GetAllLevellines();

                foreach (Levelline levLine in levelLines)
                {
                    List<Point2D> points = levLine.GetPoints();

                    Point2D[] p = points.ToArray();
                    int pointCount = points.Count;
                    // Rounds up the number of four-point rows. Example: 10 points give 10 / 4 = 2,
                    // plus 1 for the remainder of 2, so 3 rows holding 4, 4 and 2 points. With no
                    // points there are no rows.
                    int numRows = (pointCount / 4) + ((pointCount % 4 == 0) ? 0 : 1);
                    int index = 0;

                    string levName = levLine.Name;
                    string levLevel = levLine.Level.ToString();
                    int pointsStartIndex = 0;

                    // Dictionary.Add throws on a repeated key, so two levellines of one station
                    // with the same level would stop the refresh here.
                    levelNames.Add(levLine.Level, levName);

                    for (; index < numRows; index++)
                    {
                        DataGridViewRow row = new DataGridViewRow();
                        // Every row of a levelline carries its level as Tag. SelectedObjectChanged
                        // does not treat this grid's Tag as an object id.
                        row.Tag = levLine.Level;

                        // Cells are name, level, row index and four point cells. Blanking the name
                        // and level after the first row shows them only once per levelline.
                        object[] cells = new object[] {levName, levLevel, index, "", "", "", "" };
                        levName = levLevel = "";


                        for (int i = 0; i < 4; i++)
                        {
                            // X is left-aligned and Y right-aligned, each 10 characters wide with
                            // three decimals. For example 3.25 and -1.5 give "3.250     " followed
                            // by "    -1.500".
                            string pXCoord = "" + string.Format(NumberFormatInfo.InvariantInfo, "{0,-10:0.000}", p[pointsStartIndex].X);
                            string pYCoord = "" + string.Format(NumberFormatInfo.InvariantInfo, "{0,10:0.000}", p[pointsStartIndex].Y);
                            cells[3+i] = pXCoord + pYCoord;
                            pointsStartIndex++;

                            // The row is added either when the last point has been placed, with
                            // the remaining cells left empty, or when its fourth cell is filled.
                            // For 8 points the second row ends with both at once; the first branch
                            // adds it and breaks, so it is not added twice.
                            if (pointCount == pointsStartIndex)
                            {
                                row.CreateCells(grid, cells);
                                grid.Rows.Add(row);
                                break;
                            }
                            else if (i == 3)
                            {
                                row.CreateCells(grid, cells);
                                grid.Rows.Add(row);
                            }
                        }
                    }
                }
            }


            CheckedListBox list = this.form.CheckedListBoxLevellines;
            list.Items.Clear();
            // The display list shows the same levels as the grid, each checked by its stored
            // display flag. Its "level name" items are what LevellineDisplayToggled parses.
            if (Selection.SelectedType != SelectionOptions.MULTIPLE)
            {
                list.BeginUpdate();
                foreach (KeyValuePair<int, string> pair in levelNames)
                {
                    bool displayed = Selection.IsLevellineDisplayed(pair.Key);
                    list.Items.Add(pair.Key + " " + pair.Value, displayed);
                }
                list.EndUpdate();
            }


            // The export list covers every levelline the selection knows, in every selection mode.
            // Its items have an empty name after the space.
            list = this.form.CheckedListBoxLevellinesExport;
            list.BeginUpdate();
            list.Items.Clear();

            foreach (int l in Selection.GetAllLevellines())
            {
                string levName = "";
                bool exported = Selection.IsLevellineExported(l);
                list.Items.Add(l + " " + levName, exported);
            }
            list.EndUpdate();
        }

        #endregion




        #region Create, Edit, Delete Rows
        // Part of MainForm.cs
        //  Points
        internal void AddPoint()
        {
            // In multiple mode with no station selected there is nothing to add to, so the action
            // is not created. Every other mode continues.
            if (Select.Selection.SelectedType == SelectionOptions.MULTIPLE && Select.Selection.SelectedStations.Count == 0)
                return;

            Actions.Action action = Actions.Action.CreateAction(ActionType.ADD, ActionCategory.POINT, null);
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }

        // Part of MainForm.cs
        internal void AddDuplicatePoint()
        {
            ID id = (ID)this.form.DataGridViewPoints.CurrentRow.Tag;

            // Points named "L", "A" and "R" cannot be duplicated, edited or deleted from this
            // grid.
            if (id.ObjectName == "L" || id.ObjectName == "A" || id.ObjectName == "R")
                return;

            // Points that belong to an arc are not duplicated from here.
            if (Selection.SelectedStation.GetPointForEdit(id.ObjectName, id.ObjectSide).IsArc)
                return;

            // Middle points are not duplicated either. The tables are still refreshed even though
            // no action ran.
            if (id.ObjectSide != DisplaySide.MIDDLE)
            {
                Actions.Action action = Actions.Action.CreateAction(ActionType.DUPLICATE, ActionCategory.POINT, id);
                action.Execute();
            }

            this.PopulateLevellinesAndPLAP();
        }

        // Part of MainForm.cs
        internal void AddMiddlePoint()
        {
            // Same guard as AddPoint: multiple mode with no selected station does nothing.
            if (Select.Selection.SelectedType == SelectionOptions.MULTIPLE && Select.Selection.SelectedStations.Count == 0)
                return;

            Actions.Action action = Actions.Action.CreateAction(ActionType.ADD, ActionCategory.MIDDLE_POINT, null);
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }

        // Part of MainForm.cs
        internal void EditPoint()
        {
            ID id = (ID)this.form.DataGridViewPoints.CurrentRow.Tag;

            if (id.ObjectName == "L" || id.ObjectName == "A" || id.ObjectName == "R")
                return;

            // Intersection points and arc points are left out of point editing. The intersection
            // check comes first.
            if (Selection.SelectedStation.GetPointForEdit(id.ObjectName, id.ObjectSide).IsIntersectionPoint)
                return;

            if (Selection.SelectedStation.GetPointForEdit(id.ObjectName, id.ObjectSide).IsArc)
                return;

            Actions.Action action;
            // The side chooses the editor: middle points use the MIDDLE_POINT category, all others
            // the ordinary POINT category.
            if (id.ObjectSide == DisplaySide.MIDDLE)
                action = Actions.Action.CreateAction(ActionType.EDIT, ActionCategory.MIDDLE_POINT, id);
            else
                action = Actions.Action.CreateAction(ActionType.EDIT, ActionCategory.POINT, id);
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }


        // Part of MainForm.cs
        internal void DeletePoint()
        {
            // The same reserved names as in duplicate and edit cannot be deleted.
            ID id = (ID)this.form.DataGridViewPoints.CurrentRow.Tag;

            if (id.ObjectName == "L" || id.ObjectName == "A" || id.ObjectName == "R")
                return;

            Actions.Action action = Actions.Action.CreateAction(ActionType.DELETE, ActionCategory.POINT, id);
            action.Execute();

            // The deleted point may be the highlighted one, so the highlight is dropped before the
            // tables are rebuilt.
            this.ClearSelectedObject();

            this.PopulateLevellinesAndPLAP();
        }



        //  Lines
        // Part of MainForm.cs
        internal void AddLine()
        {
            // Same empty-multiple-selection guard as for points.
            if (Select.Selection.SelectedType == SelectionOptions.MULTIPLE && Select.Selection.SelectedStations.Count == 0)
                return;

            Actions.Action action = Actions.Action.CreateAction(ActionType.ADD, ActionCategory.LINE, null);
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }
        

        // Part of MainForm.cs
        internal void AddDuplicateLine()
        {
            // Duplicates the line in the current row with no name check.
            ID id = (ID)this.form.DataGridViewLines.CurrentRow.Tag;

            Actions.Action action = Actions.Action.CreateAction(ActionType.DUPLICATE, ActionCategory.LINE, id);
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }


        // Part of MainForm.cs
        internal void DeleteLine()
        {
            ID id = (ID)this.form.DataGridViewLines.CurrentRow.Tag;
            // Lines named "LA" and "RA" cannot be deleted.
            if (id.ObjectName == "LA" || id.ObjectName == "RA")
                return;

            Actions.Action action = Actions.Action.CreateAction(ActionType.DELETE, ActionCategory.LINE, id);
            action.Execute();

            this.ClearSelectedObject();

            this.PopulateLevellinesAndPLAP();
        }



        // Arcs
        // Part of MainForm.cs
        internal void AddArc()
        {
            // Same empty-multiple-selection guard.
            if (Select.Selection.SelectedType == SelectionOptions.MULTIPLE && Select.Selection.SelectedStations.Count == 0)
                return;

            Actions.Action action = Actions.Action.CreateAction(ActionType.ADD, ActionCategory.ARC, null);
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }


        // Part of MainForm.cs
        internal void AddDuplicateArc()
        {
            // Duplicates the current arc through the same DUPLICATE action that DuplicateArc also
            // creates.
            ID id = (ID)this.form.DataGridViewArcs.CurrentRow.Tag;

            Actions.Action action = Actions.Action.CreateAction(ActionType.DUPLICATE, ActionCategory.ARC, id);
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }

        // Part of MainForm.cs
        internal void EditArc()
        {
            // Arc editing has no name or kind checks, unlike points.
            ID id = (ID)this.form.DataGridViewArcs.CurrentRow.Tag;

            Actions.Action action = Actions.Action.CreateAction(ActionType.EDIT, ActionCategory.ARC, id);
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }


        // Part of MainForm.cs
        internal void DeleteArc()
        {
            // The highlight is cleared before refreshing, in case it showed the deleted arc.
            ID id = (ID)this.form.DataGridViewArcs.CurrentRow.Tag;

            Actions.Action action = Actions.Action.CreateAction(ActionType.DELETE, ActionCategory.ARC, id);
            action.Execute();

            this.ClearSelectedObject();

            this.PopulateLevellinesAndPLAP();
        }



        internal void DuplicateArc()
        {
            // Creates the same DUPLICATE arc action as AddDuplicateArc for the current row.
            ID id = (ID)this.form.DataGridViewArcs.CurrentRow.Tag;

            Actions.Action action = Actions.Action.CreateAction(ActionType.DUPLICATE, ActionCategory.ARC, id);
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }





        //  Polylines

        // Part of MainForm.cs
        internal void AddPolyline()
        {
            // Same empty-multiple-selection guard.
            if (Select.Selection.SelectedType == SelectionOptions.MULTIPLE && Select.Selection.SelectedStations.Count == 0)
                return;

            Actions.Action action = Actions.Action.CreateAction(ActionType.ADD, ActionCategory.POLYLINE, null);
            action.Execute();

            // After a polyline is added, the layer bitmaps are recreated and handed to the Drawer
            // again before the tables are refreshed and redrawn.
            this.DrawingResized();
            this.PopulateLevellinesAndPLAP();
        }


        // Part of MainForm.cs
        internal void EditPolyline()
        {
            ID id = (ID)this.form.DataGridViewPolylines.CurrentRow.Tag;

            Actions.Action action = Actions.Action.CreateAction(ActionType.EDIT, ActionCategory.POLYLINE, id);
            action.Execute();

            // After editing, the highlight is cleared and the bitmaps recreated, as after adding.
            this.ClearSelectedObject();
            this.DrawingResized();
            this.PopulateLevellinesAndPLAP();
        }


        // Part of MainForm.cs
        internal void DeletePolyline()
        {
            ID id = (ID)this.form.DataGridViewPolylines.CurrentRow.Tag;

            // Deleting a polyline refreshes the tables but does not clear the highlight or
            // recreate the bitmaps.
            Actions.Action action = Actions.Action.CreateAction(ActionType.DELETE, ActionCategory.POLYLINE, id);
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }




        // Part of MainForm.cs
        /// <summary>
        /// Executes currently selected polyline
        /// </summary>
        internal void ApplyPolyline()
        {
            ID id = (ID)this.form.DataGridViewPolylines.CurrentRow.Tag;

            // Applies only the polyline in the current row of the polylines grid.
            Actions.Action action = Actions.Action.CreateAction(ActionType.APPLY, ActionCategory.POLYLINE, id);
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }


        // Part of MainForm.cs
        /// <summary>
        /// Executes all polylines
        /// </summary>
        internal void ApplyAllPolylines()
        {
            // Same empty-multiple-selection guard. Then every polyline is applied by one action
            // with no payload.
            if (Select.Selection.SelectedType == SelectionOptions.MULTIPLE && Select.Selection.SelectedStations.Count == 0)
                return;

            Actions.Action action = Actions.Action.CreateAction(ActionType.APPLY, ActionCategory.ALL_POLYLINES, null);
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }


        //  Conditions
        internal void AddCondition()
        {
            if (Select.Selection.SelectedType == SelectionOptions.MULTIPLE && Select.Selection.SelectedStations.Count == 0)
                return;

            // Conditions are global, but adding one still refreshes all tables, since point rows
            // show condition results.
            Actions.Action action = Actions.Action.CreateAction(ActionType.ADD, ActionCategory.CONDITION, null);
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }


        internal void AddDuplicateCondition()
        {
            ID id = (ID)this.form.DataGridViewConditions.CurrentRow.Tag;

            // After duplicating, only the conditions and intersection grids are refreshed, not the
            // station tables.
            Actions.Action action = Actions.Action.CreateAction(ActionType.DUPLICATE, ActionCategory.CONDITION, id);
            action.Execute();

            this.PopulateConditionsAndIntersection();
        }


        internal void EditCondition()
        {
            ID id = (ID)this.form.DataGridViewConditions.CurrentRow.Tag;

            // Editing a condition can change what condition points show, so all tables are
            // refreshed.
            Actions.Action action = Actions.Action.CreateAction(ActionType.EDIT, ActionCategory.CONDITION, id);
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }



        internal void DeleteCondition()
        {
            ID id = (ID)this.form.DataGridViewConditions.CurrentRow.Tag;

            // Deleting a condition refreshes all tables for the same reason.
            Actions.Action action = Actions.Action.CreateAction(ActionType.DELETE, ActionCategory.CONDITION, id);
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }


        //  Intersection points
        internal void AddIntersectionPoint()
        {
            if (Select.Selection.SelectedType == SelectionOptions.MULTIPLE && Select.Selection.SelectedStations.Count == 0)
                return;

            // A new intersection point refreshes only the conditions and intersection grids.
            Actions.Action action = Actions.Action.CreateAction(ActionType.ADD, ActionCategory.INTERSECTION_POINT, null);
            action.Execute();

            this.PopulateConditionsAndIntersection();
        }

        internal void AddDuplicateIntersectionPoint()
        {
            ID id = (ID)this.form.DataGridViewIntersection.CurrentRow.Tag;

            // Duplicating refreshes only the conditions and intersection grids.
            Actions.Action action = Actions.Action.CreateAction(ActionType.DUPLICATE, ActionCategory.INTERSECTION_POINT, id);
            action.Execute();

            this.PopulateConditionsAndIntersection();
        }

        internal void EditIntersectionPoint()
        {
            ID id = (ID)this.form.DataGridViewIntersection.CurrentRow.Tag;

            // Editing refreshes every table, because intersection points also appear as points of
            // the station.
            Actions.Action action = Actions.Action.CreateAction(ActionType.EDIT, ActionCategory.INTERSECTION_POINT, id);
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }

        internal void DeleteIntersectionPoint()
        {
            ID id = (ID)this.form.DataGridViewIntersection.CurrentRow.Tag;

            // Deleting refreshes only the conditions and intersection grids.
            Actions.Action action = Actions.Action.CreateAction(ActionType.DELETE, ActionCategory.INTERSECTION_POINT, id);
            action.Execute();

            this.PopulateConditionsAndIntersection();
        }

        internal void ApplyIntersectionPoint()
        {
            if (Selection.SelectedType != SelectionOptions.MULTIPLE || (Selection.SelectedType == SelectionOptions.MULTIPLE && Selection.SelectedStations.Count >= 0))
            {
                // Applies the intersection point in the current row, then refreshes all tables.
                ID id = (ID)this.form.DataGridViewIntersection.CurrentRow.Tag;

                Actions.Action action = Actions.Action.CreateAction(ActionType.APPLY, ActionCategory.INTERSECTION_POINT, id);
                action.Execute();

                this.PopulateLevellinesAndPLAP();
            }
        }


        internal void ApplyAllIntersectionPoints()
        {
            if (Selection.SelectedType != SelectionOptions.MULTIPLE || (Selection.SelectedType == SelectionOptions.MULTIPLE && Selection.SelectedStations.Count >= 0))
            {
                // Applies every intersection point through one action with no payload, then
                // refreshes all tables.
                Actions.Action action = Actions.Action.CreateAction(ActionType.APPLY, ActionCategory.ALL_INTERSECTION_POINTS, null);
                action.Execute();

                this.PopulateLevellinesAndPLAP();
            }
        }

        #endregion














        // Called from ComboBoxCOTR_SelectedIndexChanged when selected new value
        internal List<int> GetCotrLevels()
        {
            // Gives the candidate crown-of-the-road levels from Level. TrySetDefaultLevellines
            // reads the same list.
            return Level.GetLevellinesForCOTR();
        }

        // Called from ComboBoxGL_SelectedIndexChanged when selected new value
        internal List<int> GetGLAndHLLevels()
        {
            // Groundlevel and humusline share one candidate list.
            return Level.GetLevellinesForGLAndHL();
        }


        // Called from ComboBoxGL_SelectedIndexChanged when selected new value and from Initialize
        internal void CotrChanged(int newCotr)
        {
            // The new level goes to the model through a SELECT action, after which all tables are
            // refreshed and redrawn.
            Actions.Action action = Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.CROWN_OF_THE_ROAD, new OtherActionData<int>(newCotr));
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }

        // Called from ComboBoxGL_SelectedIndexChanged when selected new value
        internal void GLChanged(int newGL)
        {
            // Same pattern for the groundlevel.
            Actions.Action action = Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.GROUNDLEVEL, new OtherActionData<int>(newGL));
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }
        // Called from ComboBoxHL_SelectedIndexChanged when selected new value
        internal void HLChanged(int newHL)
        {
            // Same pattern for the humusline.
            Actions.Action action = Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.HUMUSLINE, new OtherActionData<int>(newHL));
            action.Execute();

            this.PopulateLevellinesAndPLAP();
        }


        // Called from DisplayLines_sButtonClick
        internal void DisplayLevellines()
        {
            // Switches the view to levellines, then clears the highlight, refills the tables and
            // restores the highlight from the current grid before the final redraw.
            Actions.Action action = Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.LEVELLINES, null);
            action.Execute();
            this.ClearSelectedObject();

            this.PopulateLevellinesAndPLAP();
            this.SelectedObjectChanged(this.form.GetSelectedGridView());
            this.Redraw();
        }




        // Called from DisplayConstruction_sButtonClick
        internal void DisplayConstruction()
        {
            // Switches back to construction view. Only the highlight is rebuilt and everything
            // redrawn; the tables are not refilled.
            Actions.Action action = Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.CONSTRUCTION, null);
            action.Execute();

            this.SelectedObjectChanged(this.form.GetSelectedGridView());
            this.Redraw();
        }



        internal void DrawingResized()
        {
            // The top and middle layers share the top box's size, while the bottom layer and zoom
            // use their own sizes.
            double w = this.form.PictureBoxTopLayer.Width;
            double h = this.form.PictureBoxTopLayer.Height;

            double bottomW = this.form.PictureBoxBottomLayer.Width;
            double bottomH = this.form.PictureBoxBottomLayer.Height;

            double zoomW = this.form.PictureBoxZoom.Width;
            double zoomH = this.form.PictureBoxZoom.Height;


            double middleLocationX = this.form.PictureBoxMiddleLayer.Location.X;
            // Vertical offset of the middle layer measured from the bottom box's height. Example:
            // bottom height 600, top height 400 and middle Y 50 give 600 - 400 - 50 = 150.
            double middleLocationY = this.form.PictureBoxBottomLayer.Height - this.form.PictureBoxTopLayer.Height - this.form.PictureBoxMiddleLayer.Location.Y;


            // New bitmaps replace the old ones on every resize. The sizes are truncated to int,
            // and each box needs a nonzero width and height, since Bitmap rejects zero sizes.
            this.form.PictureBoxZoom.Image = new Bitmap((int)zoomW, (int)zoomH);
            form.PictureBoxTopLayer.Image = new Bitmap((int)w, (int)h);
            form.PictureBoxMiddleLayer.Image = new Bitmap((int)w, (int)h);
            form.PictureBoxBottomLayer.Image = new Bitmap((int)bottomW, (int)bottomH);


            // The Drawer receives the sizes, the four new bitmaps and the middle layer offset, so
            // it draws into exactly the images the boxes now show.
            Drawer.Instance.ImageResized(w, h, zoomW, zoomH, (Bitmap)form.PictureBoxTopLayer.Image, (Bitmap)form.PictureBoxMiddleLayer.Image, (Bitmap)form.PictureBoxBottomLayer.Image, (Bitmap)this.form.PictureBoxZoom.Image, middleLocationX, middleLocationY);
            this.Redraw();
        }



        internal void ZoomScaleChanged(int p)
        {
            // The Drawer takes the zoom level as given; a full redraw applies it.
            Drawer.Instance.SetZoomLevel(p);
            this.Redraw();
        }


        internal void ClearPoints()
        {
            // Drops the highlight and refreshes all tables, then redraws again.
            this.ClearSelectedObject();

            this.PopulateLevellinesAndPLAP();
            this.Redraw();
        }


        internal void LoadConstruction()
        {
            // Opens in the configured construction folder, with a filter for .cns files and a
            // fallback to all files.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = AppSettings.DefaultConstructionFolder;
            ofd.Filter = "TALNORIO construction files (.cns)|*.cns|All files (*.*)|*.*";

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // An empty file name returns at once, skipping the refresh below. A cancelled
                // dialog still falls through to the refresh.
                if (ofd.FileName == "")
                    return;

                LoadConstruction(ofd.FileName);
                // The file is recorded in the settings only after it has been loaded.
                AppSettings.AddConstructionFileLoaded(ofd.FileName);
            }

            this.PopulateLevellinesAndPLAP();
        }

        internal void Load066File()
        {
            // Loading runs entirely inside the FILE_066 LOAD action with no payload. Afterwards
            // the tables are refreshed.
            Actions.Action a = Actions.Action.CreateAction(ActionType.LOAD, ActionCategory.FILE_066, null);
            a.Execute();

            this.PopulateLevellinesAndPLAP();
        }

        internal void Save066File(bool isOrderedByStations)
        {
            // The check box value becomes the export order: by station when true, by level
            // otherwise. The order is the save action's payload, and nothing is refreshed after
            // saving.
            Export066Order order = isOrderedByStations ? Export066Order.ORDER_BY_STATION : Export066Order.ORDER_BY_LEVEL;
            Actions.Action a = Actions.Action.CreateAction(ActionType.SAVE, ActionCategory.FILE_066, new OtherActionData<Export066Order>(order));
            a.Execute();
        }




        private void LoadConstruction(string fileName)
        {
            // Form layout is suspended while one or many stations load the file and resumed once
            // at the end.
            this.form.SuspendLayout();

            // Multiple selection => need to apply to all selected stations
            if (Selection.SelectedType == SelectionOptions.MULTIPLE)
            {
                // In multiple mode each selected station in turn becomes the single selection and
                // loads the file. The list is read before the loop, so switching to single mode
                // does not change which stations are visited.
                List<Station> stations = Selection.SelectedStations;

                // Make one station as active and load construction for him
                foreach (Station s in stations)
                {
                    this.SelectSingleStation(s.MyID);
                    Selection.SelectedStation.LoadConstruction(fileName);
                }

                // Select back these stations to multiple selection
                this.SelectRanges(false);
            }
            else
                Selection.SelectedStation.LoadConstruction(fileName);

            this.form.ResumeLayout(false);
            this.form.PerformLayout();

            // This method is called on selection|new file - leave them here

            this.PopulateLevellinesAndPLAP();
            // Runs even though PopulateLevellinesAndPLAP above already refilled the conditions and
            // intersection grids.
            this.PopulateConditionsAndIntersection();
        }


        internal void LoadCutAndFill()
        {
            // The cut-and-fill dialog returns null on cancel. Otherwise the array needs at least
            // six entries: four construction file names, one per combination, where an empty
            // string skips that combination, and two condition names for the left and right sides.
            string[] filenames = new ControllerCutAndFill().SelectCutAndFill();

            if (filenames == null)
                return;

            // Set when at least one side uses the Default marker, so the window is refreshed even
            // if no construction file is loaded.
            bool loadDefault = false;

            // default
            if (filenames[4] == BasicObjectsNames.Default)
            {
                loadDefault = true;
                // The default left condition and points are created first, and the marker is
                // replaced by the condition name they use.
                this.createLeftDefaultCondition();

                filenames[4] = BasicObjectsNames.CutAndFillCondition;
            }
            if (filenames[5] == BasicObjectsNames.Default)
            {
                loadDefault = true;
                // The same for the right side.
                this.createRightDefaultCondition();

                filenames[5] = BasicObjectsNames.CutAndFillCondition;
            }


            // The left and right condition names passed to every selection below.
            string condName1 = filenames[4];
            string condName2 = filenames[5];

            SingleSelection selection = null;

            bool construcitonLoaded = false;
            // Each non-empty file name follows the same steps: build a selection of stations from
            // the two conditions with a fixed left/right pair of flags, make it multiple, load the
            // file into those stations, and remember the file in the settings.
            if (filenames[0] != "")
            {
                construcitonLoaded = true;

                string fileName = filenames[0];
                // The flag pair for this combination is true, true. The next three use true/false,
                // false/true and false/false, matching the settings each one updates.
                selection = Select.Selection.CreateSingleSelectionForConditions(BasicObjectsNames.ConditionNameFillFill, 
                        new string[] { condName1, condName2 }, new DisplaySide[] { DisplaySide.LEFT, DisplaySide.RIGHT }, new bool[] { true, true });
                Selection.AddSelection(selection);

                // The SELECT MULTIPLE action with false turns the added selection into the current
                // multiple selection before the load, so LoadConstruction takes its
                // multiple-station path.
                Actions.Action action = Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.MULTIPLE, new OtherActionData<bool>(false));
                action.Execute();


                // Loads into every station of that selection, then refreshes the tables.
                LoadConstruction(fileName);
                AppSettings.AddConstructionFileLoaded(fileName);
                AppSettings.LastFillFill = fileName;
            }
            if (filenames[1] != "")
            {
                construcitonLoaded = true;

                string fileName = filenames[1];
                selection = Select.Selection.CreateSingleSelectionForConditions(BasicObjectsNames.ConditionNameFillCut,
                        new string[] { condName1, condName2 }, new DisplaySide[] { DisplaySide.LEFT, DisplaySide.RIGHT }, new bool[] { true, false });
                Selection.AddSelection(selection);

                Actions.Action action = Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.MULTIPLE, new OtherActionData<bool>(false));
                action.Execute();


                LoadConstruction(fileName);
                AppSettings.AddConstructionFileLoaded(fileName);
                AppSettings.LastFillCut = fileName;

            }
            if (filenames[2] != "")
            {
                construcitonLoaded = true;

                string fileName = filenames[2];
                selection = Select.Selection.CreateSingleSelectionForConditions(BasicObjectsNames.ConditionNameCutFill,
                        new string[] { condName1, condName2 }, new DisplaySide[] { DisplaySide.LEFT, DisplaySide.RIGHT }, new bool[] { false, true });
                Selection.AddSelection(selection);

                Actions.Action action = Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.MULTIPLE, new OtherActionData<bool>(false));
                action.Execute();


                LoadConstruction(fileName);
                AppSettings.AddConstructionFileLoaded(fileName);
                AppSettings.LastCutFill = fileName;
            }
            if (filenames[3] != "")
            {
                construcitonLoaded = true;

                string fileName = filenames[3];
                selection = Select.Selection.CreateSingleSelectionForConditions(BasicObjectsNames.ConditionNameCutCut,
                        new string[] { condName1, condName2 }, new DisplaySide[] { DisplaySide.LEFT, DisplaySide.RIGHT }, new bool[] { false, false });
                Selection.AddSelection(selection);

                Actions.Action action = Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.MULTIPLE, new OtherActionData<bool>(false));
                action.Execute();

                LoadConstruction(fileName);
                AppSettings.AddConstructionFileLoaded(fileName);
                AppSettings.LastCutCut = fileName;
            }

            // After loading, the conditions grid is refreshed and the window switches to multiple
            // view. If only default conditions were made, it returns to the master view so the new
            // objects appear.
            if (construcitonLoaded)
            {
                this.PopulateConditionsAndIntersection();
                this.StationSelectionSwitched(SelectionOptions.MULTIPLE, false);
            }
            else if (loadDefault)
                // Used when default conditions has been loaded - need to repopulate
                this.StationSelectionSwitched(SelectionOptions.MASTER, false);
        }



        private void createLeftDefaultCondition()
        {
            // Everything between Start and EndConstructionLoading is added as one loading session.
            // Both must run, so EndConstructionLoading stays as the last statement.
            Actions.Action.StartConstructionLoading();

            #region Condition
            // The first condition is created before the points, because the first point below
            // refers to it by name in its PointCondition.
            if (!Conditions.Instance.DoesConditionExist(Settings.CutAndFillSettings.ConditionP1.Name, DisplaySide.LEFT))
            {
                ConditionData data = new ConditionData()
                {
                    Name = Settings.CutAndFillSettings.ConditionP1.Name,
                    Side = DisplaySide.LEFT,
                    FirstPoint = Settings.CutAndFillSettings.ConditionP1.Point1Left,
                    SecondPoint = Settings.CutAndFillSettings.ConditionP1.Point2Left,
                    Properties = ComparingProperties.HEIGHT,
                    Operation = Operations.GREATER
                };

                // Checks again for the same name and side just before the ADD action runs.
                if (!Conditions.Instance.DoesConditionExist(data.Name, data.Side))
                    Actions.Action.CreateAction(ActionType.ADD, ActionCategory.CONDITION, data).Execute();
            }
            #endregion Condition


            // Visits every station on every displayed axis. A station is selected only when it
            // needs a point, so the selection ends on the last station that needed one.
            foreach (Axis axis in Provider.Instance.GetDisplayedAxes())
            {
                foreach (Station station in axis.GetAllStations())
                {
                    #region FirstPoint
                    // Checks the station directly before selecting it, so stations that already
                    // have the point cost no selection change.
                    if (station.GetPointForEdit(Settings.CutAndFillSettings.FirstPoint.Name, DisplaySide.LEFT) == null)
                    {
                        // The first point uses a percent-slope parameter as its false case and the
                        // first condition for its true case. Both come from the left-side
                        // cut-and-fill settings.
                        PointData data = new PointData()
                        {
                            Name = Settings.CutAndFillSettings.FirstPoint.Name,
                            Side = DisplaySide.LEFT,
                            FromPoint = Settings.CutAndFillSettings.FirstPoint.LeftFromPoint,

                            MyCondition = new PointCondition(Settings.CutAndFillSettings.ConditionP1.Name, Settings.CutAndFillSettings.FirstPoint.LeftSlopeConditionTrueLenght, Settings.CutAndFillSettings.FirstPoint.LeftSlopeConditionTrueSlope, true),
                            Parameter = new PointParameter(PointParameterType.PERCENT, Settings.CutAndFillSettings.FirstPoint.LeftSlopeConditionFalseSlope, Settings.CutAndFillSettings.FirstPoint.LeftSlopeConditionFalseLenght, 0d, false)
                        };

                        // ADD POINT acts on the selected station, so that station is selected
                        // first whenever it is not already the selected one.
                        if (!(Selection.SelectedStation.MyID == station.MyID))
                            Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.SINGLE, station.MyID).Execute();
                        if (Selection.SelectedStation.GetPointForEdit(data.Name, data.Side) == null)
                            Actions.Action.CreateAction(ActionType.ADD, ActionCategory.POINT, data).Execute();
                    }
                    #endregion FirstPoint

                    #region SecondPoint
                    if (station.GetPointForEdit(Settings.CutAndFillSettings.SecondPoint.Name, DisplaySide.LEFT) == null)
                    {
                        // The second point is measured from the first point, by angle and length,
                        // so it is added after the first point of the same station.
                        PointData data = new PointData()
                        {
                            Name = Settings.CutAndFillSettings.SecondPoint.Name,
                            Side = DisplaySide.LEFT,
                            FromPoint = Settings.CutAndFillSettings.FirstPoint.Name,
                            Parameter = new PointParameter(PointParameterType.DEGREE, Settings.CutAndFillSettings.SecondPoint.LeftAngle, Settings.CutAndFillSettings.SecondPoint.LeftLenght, 0d, false)
                        };

                        if (!(Selection.SelectedStation.MyID == station.MyID))
                            Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.SINGLE, station.MyID).Execute();
                        if (Selection.SelectedStation.GetPointForEdit(data.Name, data.Side) == null)
                            Actions.Action.CreateAction(ActionType.ADD, ActionCategory.POINT, data).Execute();
                    }
                    #endregion SecondPoint
                }
            }


            #region Condition
            // The second condition is added only after every station has its points.
            if (!Conditions.Instance.DoesConditionExist(Settings.CutAndFillSettings.Condition.Name, DisplaySide.LEFT))
            {
                ConditionData data = new ConditionData()
                {
                    Name = Settings.CutAndFillSettings.Condition.Name,
                    Side = DisplaySide.LEFT,
                    FirstPoint = Settings.CutAndFillSettings.Condition.Point1Left,
                    SecondPoint = Settings.CutAndFillSettings.Condition.Point2Left,
                    Properties = ComparingProperties.HEIGHT,
                    Operation = Operations.GREATER
                };

                if (!Conditions.Instance.DoesConditionExist(data.Name, data.Side))
                    Actions.Action.CreateAction(ActionType.ADD, ActionCategory.CONDITION, data).Execute();
            }
            #endregion Condition


            // Closes the loading session opened at the start.
            Actions.Action.EndConstructionLoading();
        }

        private void createRightDefaultCondition()
        {
            // Mirror of createLeftDefaultCondition for the right side, using the Right values from
            // the same settings and the same order: first condition, per-station points, second
            // condition.
            Actions.Action.StartConstructionLoading();

            #region Condition
            if (!Conditions.Instance.DoesConditionExist(Settings.CutAndFillSettings.ConditionP1.Name, DisplaySide.RIGHT))
            {
                ConditionData data = new ConditionData()
                {
                    Name = Settings.CutAndFillSettings.ConditionP1.Name,
                    Side = DisplaySide.RIGHT,
                    FirstPoint = Settings.CutAndFillSettings.ConditionP1.Point1Right,
                    SecondPoint = Settings.CutAndFillSettings.ConditionP1.Point2Right,
                    Properties = ComparingProperties.HEIGHT,
                    Operation = Operations.GREATER
                };

                if (!Conditions.Instance.DoesConditionExist(data.Name, data.Side))
                    Actions.Action.CreateAction(ActionType.ADD, ActionCategory.CONDITION, data).Execute();
            }
            #endregion Condition



            foreach (Axis axis in Provider.Instance.GetDisplayedAxes())
            {
                foreach (Station station in axis.GetAllStations())
                {
                    #region FirstPoint
                    if (station.GetPointForEdit(Settings.CutAndFillSettings.FirstPoint.Name, DisplaySide.RIGHT) == null)
                    {
                        PointData data = new PointData()
                        {
                            Name = Settings.CutAndFillSettings.FirstPoint.Name,
                            Side = DisplaySide.RIGHT,
                            FromPoint = Settings.CutAndFillSettings.FirstPoint.RightFromPoint,

                            MyCondition = new PointCondition(Settings.CutAndFillSettings.ConditionP1.Name, Settings.CutAndFillSettings.FirstPoint.RightSlopeConditionTrueLenght, Settings.CutAndFillSettings.FirstPoint.RightSlopeConditionTrueSlope, true),
                            Parameter = new PointParameter(PointParameterType.PERCENT, Settings.CutAndFillSettings.FirstPoint.RightSlopeConditionFalseSlope, Settings.CutAndFillSettings.FirstPoint.RightSlopeConditionFalseLenght, 0d, false)
                        };

                        // Selects the station only when it is not already selected, as on the left
                        // side.
                        if (!(Selection.SelectedStation.MyID == station.MyID))
                            Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.SINGLE, station.MyID).Execute();
                        if (Selection.SelectedStation.GetPointForEdit(data.Name, data.Side) == null)
                            Actions.Action.CreateAction(ActionType.ADD, ActionCategory.POINT, data).Execute();
                    }
                    #endregion FirstPoint

                    #region SecondPoint
                    if (station.GetPointForEdit(Settings.CutAndFillSettings.SecondPoint.Name, DisplaySide.RIGHT) == null)
                    {
                        PointData data = new PointData()
                        {
                            Name = Settings.CutAndFillSettings.SecondPoint.Name,
                            Side = DisplaySide.RIGHT,
                            FromPoint = Settings.CutAndFillSettings.FirstPoint.Name,
                            Parameter = new PointParameter(PointParameterType.DEGREE, Settings.CutAndFillSettings.SecondPoint.RightAngle, Settings.CutAndFillSettings.SecondPoint.RightLenght, 0d, false)
                        };

                        if (!(Selection.SelectedStation.MyID == station.MyID))
                            Actions.Action.CreateAction(ActionType.SELECT, ActionCategory.SINGLE, station.MyID).Execute();
                        if (Selection.SelectedStation.GetPointForEdit(data.Name, data.Side) == null)
                            Actions.Action.CreateAction(ActionType.ADD, ActionCategory.POINT, data).Execute();
                    }
                    #endregion SecondPoint
                }
            }


            #region Condition
            if (!Conditions.Instance.DoesConditionExist(Settings.CutAndFillSettings.Condition.Name, DisplaySide.RIGHT))
            {
                ConditionData data = new ConditionData()
                {
                    Name = Settings.CutAndFillSettings.Condition.Name,
                    Side = DisplaySide.RIGHT,
                    FirstPoint = Settings.CutAndFillSettings.Condition.Point1Right,
                    SecondPoint = Settings.CutAndFillSettings.Condition.Point2Right,
                    Properties = ComparingProperties.HEIGHT,
                    Operation = Operations.GREATER
                };

                if (!Conditions.Instance.DoesConditionExist(data.Name, data.Side))
                    Actions.Action.CreateAction(ActionType.ADD, ActionCategory.CONDITION, data).Execute();
            }
            #endregion Condition

            Actions.Action.EndConstructionLoading();
        }








        internal void SaveConstruction()
        {
            // Uses the same folder and filter as loading.
            SaveFileDialog ofd = new SaveFileDialog();
            ofd.InitialDirectory = AppSettings.DefaultConstructionFolder;
            ofd.Filter = "TALNORIO construction files (.cns)|*.cns|All files (*.*)|*.*";


            if (ofd.ShowDialog() == DialogResult.OK)
            {
                if (ofd.FileName == "")
                    return;

                // A missing file is created empty, and its stream is disposed at once so no handle
                // stays open while the station writes to it.
                if (!System.IO.File.Exists(ofd.FileName))
                    System.IO.File.Create(ofd.FileName).Dispose();

                // Only the selected station's construction is saved, even in multiple mode.
                Selection.SelectedStation.SaveConstruction(ofd.FileName);
                AppSettings.AddConstructionFileSave(ofd.FileName);
            }
        }


        internal string[] GetLoadedCnsFileNames()
        {
            // Returns whatever names the selected station reports for its loaded construction
            // files.
            return Selection.SelectedStation.GetLoadedCnsFiles();
        }


        internal void CreateHumus(string offset)
        {
            double val = 0d;
            // The offset text must parse as a double through the settings helper. Otherwise
            // nothing is created.
            if (!AppSettings.CheckDoubleFromString(offset, ref val))
                return;

            Actions.Action action = Actions.Action.CreateAction(ActionType.CREATE, ActionCategory.HUMUSLINE, new OtherActionData<double>(val));
            action.Execute();

            // Only a non-negative humus level is added to the combo box and selected. The item is
            // appended, so repeated calls can add the same level again.
            if (Level.HumusLevel >= 0)
            {
                form.ComboBoxHL.Items.Add(Level.HumusLevel);
                form.ComboBoxHL.SelectedItem = Level.HumusLevel;
            }

            this.PopulateLevellinesAndPLAP();
        }



        // Called from ChangeSelectConditionButtonClicked in MainForm.cs
        internal void SelectionWithCondition(bool value)
        {
            // The current condition row's Tag supplies the name and side, and value chooses which
            // result of that condition builds the station selection.
            ID id = (ID)this.form.DataGridViewConditions.CurrentRow.Tag;

            SingleSelection selection = Select.Selection.CreateSingleSelectionForCondition(id.ObjectName, id.ObjectSide, value);
            Selection.AddSelection(selection);

            // The new selection is shown through the multiple-selection switch with newSelection
            // false.
            this.StationSelectionSwitched(SelectionOptions.MULTIPLE, false);
        }

        // Called from IntersectionPointSelectionButtonClicked in MainForm.cs
        internal void SelectionIntersectionPoint(bool exists)
        {
            ID id = (ID)this.form.DataGridViewIntersection.CurrentRow.Tag;

            // Builds a selection from the current intersection point row and whether the point
            // exists, then shows it in multiple view.
            SingleSelection selection = Select.Selection.CreateSingleSelectionForIntersectionPoint(id.ObjectName, id.ObjectSide, exists);
            Selection.AddSelection(selection);

            this.StationSelectionSwitched(SelectionOptions.MULTIPLE, false);
        }

        // Called from AlternativeIntersectionPointSelectionButtonClicked in MainForm.cs
        internal void SelectionAlternativeIntersectionPoint(bool isAlternative)
        {
            ID id = (ID)this.form.DataGridViewIntersection.CurrentRow.Tag;

            // Same as above, but the selection is based on the isAlternative flag for that point.
            SingleSelection selection = Select.Selection.CreateSingleSelectionAlternativePoint(id.ObjectName, id.ObjectSide, isAlternative);
            Selection.AddSelection(selection);

            this.StationSelectionSwitched(SelectionOptions.MULTIPLE, false);
        }

        // Called from ImportToDrawing_sButtonClick
        internal List<int> ImportToDrawing()
        {
            // Collects every levelline marked for export. The HashSet drops repeats, and the
            // returned list follows the set's enumeration order, not the order of lvls.
            HashSet<int> levelsToExport = new HashSet<int>();
            List<int> lvls = Selection.GetAllLevellines();

            // Levellines that are already exported
            foreach (int val in lvls)
                if (Selection.IsLevellineExported(val))
                    levelsToExport.Add(val);

            return levelsToExport.ToList();
        }


        // Called from MainForm_FormClosing
        internal void FormClosing()
        {
            // Clears the highlighted objects and saves the window size and splitter distance, so
            // the next start can restore the layout.
            SelectedObjects.ClearObjects();
            AppSettings.LastMainWindowSize = this.form.Size;
            AppSettings.LastSplitterValue = this.form.SplitContainerMain.SplitterDistance;
        }
    }
}
