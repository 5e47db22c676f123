/*
 * Drives the station selection dialog. PopulateData fills the singleton SelectionForm with a
 * station tree numbered across all displayed axes, the saved selection history (newest first) and
 * grids of conditions and intersection points, and it resets the range list. The stations the user
 * picks are kept in ranges as a sorted list of start/end index pairs. Each add or remove edits
 * that list, updates the tree's selected nodes where needed and redraws the ranges grid. Changing
 * the history choice reloads the checked rows of a saved selection, and CreateData turns checked
 * rows and ranges into a SingleSelection or returns an existing one. PopulateData must run before
 * the other members, because it creates the maps and the range list they use.
 */
using Profiler.Construction;
using Profiler.Forms;
using Profiler.Select;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Profiler.Controllers
{
    public class ControllerSelection
    {
        //conditions name, left and right DataGridViewRow
        Dictionary<string, DataGridViewRow[]> conditions;
        /// <summary>
        /// Same layout as conditions, for intersection points: slot 0 is left, slot 1 is right, and
        /// a slot is null when that side has no row.
        /// </summary>
        Dictionary<string, DataGridViewRow[]> intersectionPoints;
        /// <summary>
        /// Number of stations listed by PopulateData; valid station indices run from 0 to count-1.
        /// </summary>
        int count;

        /// <summary>
        /// Every access reads the form's singleton, so the controller works on whatever
        /// SelectionForm.Instance currently is.
        /// </summary>
        SelectionForm form
        {
            get
            {
                return SelectionForm.Instance;
            }
        }

        internal SingleSelection GetSelection()
        {
            SingleSelection result = SelectionForm.GetSelection(this);
            return result;
        }

        internal void PopulateData()
        {
            // The two maps are inverses of each other: global station index to tree node, and tree
            // node back to index.
            _stations = new Dictionary<int, TreeNode>();
            _stationIndexes = new Dictionary<TreeNode, int>();

            //stations
            form.TreeViewStations.BeginUpdate();
            form.TreeViewStations.Nodes.Clear();
            form.TreeViewStations.Font = Settings.AppSettings.TreeViewMonospaceFont;

            List<Axis> axes = Provider.Instance.GetDisplayedAxes();
            int count = 0;
            foreach (var axis in axes)
            {
                // Indices keep running across axes, and each axis label shows its own range. For
                // example, 5 stations after 3 earlier ones give "( 3 - 7 )".
                string str = axis.Name + "    ( " + count + " - " + (count + axis.NumberOfStations - 1) + " )";
                TreeNode axisNode = new TreeNode(str);
                axisNode.NodeFont = Settings.AppSettings.TreeViewNormalFont;
                IEnumerable<Station> stations = axis.GetAllStations();
                foreach (var station in stations)
                {
                    TreeNode node = new TreeNode();
                    // The index is left-aligned in 7 characters and the distance right-aligned in
                    // 10 with two decimals and invariant culture. With the monospace font the
                    // columns line up.
                    string fixedString = String.Format("{0,-7}", count);

                    node.Text = fixedString + String.Format(NumberFormatInfo.InvariantInfo, "{0,10:0.00}", Station.CreateDistanceFromId(station.MyID.StationId));
                    // The station ID stored in Tag is what CreateData collects for each selected
                    // index.
                    node.Tag = station.MyID;
                    node.NodeFont = Settings.AppSettings.TreeViewMonospaceFont;
                    axisNode.Nodes.Add(node);

                    _stations.Add(count, node);
                    _stationIndexes.Add(node, count);
                    count++;
                }
                form.TreeViewStations.Nodes.Add(axisNode);
            }
            // The local count shadows the field; it is copied here once all stations have been
            // numbered.
            this.count = count;
            form.TreeViewStations.EndUpdate();
            form.TreeViewStations.ExpandAll();

            //histories
            LinkedList<string> histories = new LinkedList<string>();
            foreach (var selection in selectionHistory)
            {
                // AddFirst reverses the history so the newest selection appears on top. The list
                // box and the combo box get the same order, which LoadConditions and
                // DeleteSelectionFromHistory depend on.
                histories.AddFirst(selection.Name);
            }
            
            form.ListBoxSelectionHistory.BeginUpdate();
            form.ListBoxSelectionHistory.Items.Clear();
            form.ListBoxSelectionHistory.Items.AddRange(histories.ToArray());
            form.ListBoxSelectionHistory.EndUpdate();

            form.ComboBoxSelectionHistory.BeginUpdate();
            form.ComboBoxSelectionHistory.Items.Clear();
            form.ComboBoxSelectionHistory.Items.AddRange(histories.ToArray());
            form.ComboBoxSelectionHistory.EndUpdate();

            //conditions
            form.DataGridViewConditions.Rows.Clear();
            conditions = new Dictionary<string, DataGridViewRow[]>();
            var conditionDatas = Condition.Conditions.Instance.GetConditions();
            foreach (var conditionData in conditionDatas)
            {
                DataGridViewRow row = new DataGridViewRow();
                // Cell 0 is the include checkbox, cell 1 the name, cell 2 the side text and cell 3
                // the value. CreateData and the Load and Reset methods read the cells by these
                // positions.
                row.CreateCells(form.DataGridViewConditions, new object[] { false, conditionData.Name, ControllerMainForm.SideToString(conditionData.Side), false });
                form.DataGridViewConditions.Rows.Add(row);

                // A name that exists on both sides shares one two-slot array. A repeated name and
                // side overwrites its slot, although both rows stay in the grid.
                if (!conditions.ContainsKey(conditionData.Name))
                {
                    DataGridViewRow[] rows = new DataGridViewRow[2];
                    conditions.Add(conditionData.Name, rows);
                }
                int index = 0;
                switch (conditionData.Side)
                {
                    case Enums.DisplaySide.LEFT:
                        index = 0;
                        break;
                    case Enums.DisplaySide.RIGHT:
                        index = 1;
                        break;
                    default:
                        // Only LEFT and RIGHT have a slot; any other side throws.
                        throw new Exception();
                }
                conditions[conditionData.Name][index] = row;
            }

            

            //intersectionpoints
            form.DataGridViewIntersectionPoints.Rows.Clear();
            intersectionPoints = new Dictionary<string, DataGridViewRow[]>();
            var intersectionPointsDatas = IntersectionPoint.IntersectionPoints.Instance.GetAllIntersectionPoints();
            foreach (var intersectionPointData in intersectionPointsDatas)
            {
                DataGridViewRow row = new DataGridViewRow();
                row.CreateCells(form.DataGridViewIntersectionPoints, new object[] { false, intersectionPointData.Name, ControllerMainForm.SideToString(intersectionPointData.Side), false });
                form.DataGridViewIntersectionPoints.Rows.Add(row);

                if (!intersectionPoints.ContainsKey(intersectionPointData.Name))
                {
                    DataGridViewRow[] rows = new DataGridViewRow[2];
                    intersectionPoints.Add(intersectionPointData.Name, rows);
                }
                int index = 0;
                switch (intersectionPointData.Side)
                {
                    case Enums.DisplaySide.LEFT:
                        index = 0;
                        break;
                    case Enums.DisplaySide.RIGHT:
                        index = 1;
                        break;
                    default:
                        throw new Exception();
                }
                intersectionPoints[intersectionPointData.Name][index] = row;
            }

            //station ranges
            ranges = new ArrayList();
        }
        
        /// <summary>
        /// Filled by PopulateData; the keys are the global station indices shown in the tree.
        /// </summary>
        private Dictionary<int, TreeNode> _stations { get; set; }
        private Dictionary<TreeNode, int> _stationIndexes { get; set; }

        /// <summary>
        /// A flat list of boxed ints, where ranges[i] and ranges[i+1] are the first and last
        /// station index of one range. addRange keeps the pairs sorted, with no overlapping or
        /// touching neighbours.
        /// </summary>
        private ArrayList ranges;
        /// <summary>
        /// Reads Select.Selection.SelectionHistory on every access. PopulateData, the Load methods
        /// and CreateData's callers index into it.
        /// </summary>
        private List<SingleSelection> selectionHistory
        {
            get
            {
                return Select.Selection.SelectionHistory;
            }
        }

        internal void AddStation(TreeNode node)
        {
            int value = _stationIndexes[node];

            // A single clicked station is stored as the one-element range [v, v].
            addRange(value, value);

            PopulateStationRanges();
        }
        internal void RemoveStation(TreeNode node)
        {
            int value = _stationIndexes[node];
            removeStation(value);
            PopulateStationRanges();
        }

        internal void AddRange(String s1, String s2)
        {
            // s2 empty means a single station. This expects input that CheckStationRange accepts:
            // int.Parse throws on non-numeric text, and the _stations lookup below throws on
            // indices outside 0..count-1.
            int i1 = int.Parse(s1);
            int i2 = s2 == "" ? i1 : int.Parse(s2);
            addRange(i1, i2);

            List<TreeNode> nodes = new List<TreeNode>(i2 - i1 + 1);

            // The loop reuses i1, so after this point it no longer holds the range start.
            for (; i1 <= i2; i1++)
            {
                nodes.Add(_stations[i1]);
            }

            form.TreeViewStations.AddSelectedNodes(nodes);

            PopulateStationRanges();
        }
        internal void RemoveRange(String s1, String s2)
        {
            int i1 = int.Parse(s1);
            int i2 = s2 == "" ? i1 : int.Parse(s2);
            // removeRange only drops a stored range whose start and end both match exactly, and a
            // pair that matches on just one end throws. If nothing matches, ranges stay unchanged,
            // but the tree nodes below are still deselected.
            removeRange(i1, i2);

            List<TreeNode> nodes = new List<TreeNode>(i2 - i1 + 1);

            for (; i1 <= i2; i1++)
            {
                nodes.Add(_stations[i1]);
            }

            form.TreeViewStations.RemoveSelectedNodes(nodes);

            PopulateStationRanges();
        }
        /// <summary>
        /// Empties ranges, redraws the now-empty grid and clears the tree's selected nodes.
        /// </summary>
        internal void ClearSelectedStations()
        {
            ranges.Clear();

            PopulateStationRanges();

            form.TreeViewStations.ClearSelectedNodes();
        }
        internal bool CheckStationRange(String s1, String s2)
        {
            // Returns true only when both parts parse, start ≤ end and both lie in 0..count-1; any
            // exception, including one from int.Parse, yields false. With 10 stations, ("3", "")
            // passes, while ("8", "12") and ("5", "2") fail.
            try
            {
                int i1 = int.Parse(s1);
                int i2 = s2 == "" ? i1 : int.Parse(s2);

                if (i1 > i2) throw new Exception();

                if (i1 < 0 || i1 >= count || i2 >= count) throw new Exception();
                return true;
            }
            catch (Exception)
            {

            }
            return false;
        }
        internal void PopulateStationRanges()
        {
            form.DataGridViewStationRanges.SuspendLayout();

            form.DataGridViewStationRanges.Rows.Clear();
            for (int i = 0; i < ranges.Count; i += 2)
            {
                // One row per pair; the end cell is left blank for a single-station range.
                form.DataGridViewStationRanges.Rows.Add(new String[] { (ranges[i]).ToString(), (int)ranges[i + 1] == (int)ranges[i] ? "" : (ranges[i + 1]).ToString() });
            }

            form.DataGridViewStationRanges.ResumeLayout(false);

            form.DataGridViewStationRanges.PerformLayout();
        }

        /// <summary>
        /// Inserts [start, end] while keeping the pairs sorted by start, then merges neighbours.
        /// The scan either widens the first pair the new range overlaps, or inserts the new range
        /// before the first pair that does not start before end; otherwise the range is appended.
        /// </summary>
        private void addRange(int start, int end)
        {
            int ss, ee;
            bool handled = false;
            if (ranges.Count == 0)
            {
                ranges.Add(start);
                ranges.Add(end);
                handled = true;
            }
            else
            {
                for (int i = 0; i < ranges.Count; i += 2)
                {
                    ss = (int)ranges[i];
                    ee = (int)ranges[i + 1];

                    // There are three overlap cases: the new range sticks out past the pair's end,
                    // sticks out before its start, or covers the whole pair. A range already
                    // inside a pair matches none of them and ends up absorbed by the merge pass or
                    // not added, since it adds no stations.
                    if ((start >= ss && start <= ee && end > ee) ||
                        (end >= ss && end <= ee && start < ss) ||
                        (start <= ss && end >= ee))
                    {
                        if (start < ss) ranges[i] = start;
                        if (end > ee) ranges[i + 1] = end;
                        handled = true;
                        break;
                    }
                    else
                    {
                        if (ss < end) continue;
                        else
                        {
                            ranges.Insert(i, start);
                            ranges.Insert(i + 1, end);
                            handled = true;
                            break;
                        }
                    }
                }
            }

            if (!handled)
            {
                // Reached only when no pair was widened and no insert point was found. The range
                // is appended when it starts after the last pair's start.
                if (ranges.Count == 0 || (int)ranges[ranges.Count - 1] < start)
                {
                    ranges.Add(start);
                    ranges.Add(end);
                }
            }

            if (ranges.Count > 2)
            {
                // Merge pass: neighbours that overlap or touch (ee + 1 ≥ next start) become one
                // pair with the larger end, and the same index is then checked again. Example:
                // [5,6] added to [2,4],[8,9] is inserted between them, then [2,4] and [5,6] merge,
                // giving [2,6],[8,9].
                for (int i = 0; i + 2 < ranges.Count; )
                {
                    ss = (int)ranges[i];
                    ee = (int)ranges[i + 1];
                    int sss = (int)ranges[i + 2];
                    int eee = (int)ranges[i + 3];

                    if (ee + 1 >= sss)
                    {
                        //Max ee - concatenate 1 and 2
                        if (ee < eee) ranges[i + 1] = eee;
                        ranges.RemoveRange(i + 2, 2);
                    }
                    else
                    {
                        i += 2;
                    }
                }
            }
        }

        private void removeRange(int i1, int i2)
        {
            for (int i = 0; i < ranges.Count; i += 2)
            {
                // The first pair matching either end decides the outcome: it must match both ends,
                // or an exception is thrown.
                if (i1 == (int)ranges[i] || i2 == (int)ranges[i + 1])
                {
                    if (i1 != (int)ranges[i] && i2 != (int)ranges[i + 1])
                        throw new Exception();
                    ranges.RemoveRange(i, 2);
                    return;
                }
            }
        }

        /// <summary>
        /// Drops one station from the range that holds it. A one-station pair is removed, an end is
        /// trimmed, or the pair is split around the station. For example, [3,7] minus 5 gives
        /// [3,4],[6,7], with the new pair inserted right after.
        /// </summary>
        private void removeStation(int station)
        {
            for (int i = 0; i < ranges.Count; )
            {
                int ir1 = (int)ranges[i];
                int ir2 = (int)ranges[i + 1];

                if (ir1 == station && ir2 == station)
                {
                    // There is no break here; since the pairs are disjoint, no other pair holds
                    // the station, so the rest of the scan changes nothing.
                    ranges.RemoveRange(i, 2);
                }
                else if (ir1 <= station && ir2 >= station)
                {
                    if (station == ir1)
                    {
                        ranges[i] = ir1 + 1;
                        break;
                    }
                    else if (station == ir2)
                    {
                        ranges[i + 1] = ir2 - 1;
                        break;
                    }
                    else
                    {
                        ranges[i + 1] = station - 1;
                        if (i + 2 == ranges.Count)
                        {
                            ranges.Add(station + 1);
                            ranges.Add(ir2);
                        }
                        else
                        {
                            ranges.Insert(i + 2, station + 1);
                            ranges.Insert(i + 3, ir2);
                        }
                        break;
                    }
                }
                i += 2;
            }
        }
        internal void LoadStations()
        {
            MessageBox.Show("THIS ACTION SHOULD BE REMOVED");
        }
        internal void LoadConditions()
        {
            // Does nothing until a history item is selected. Otherwise all condition rows are
            // cleared first, even when the LoadConditions option is off.
            if (form.ListBoxSelectionHistory.SelectedIndex < 0) return;
            

            ResetConditionValues();
            if (form.LoadConditions)
            {
                int index = form.ListBoxSelectionHistory.SelectedIndex;
                // The list shows the history newest first, so the index is mirrored: with 3
                // entries, list item 0 is history entry 2.
                index = form.ListBoxSelectionHistory.Items.Count - 1 - index;
                SingleSelection selection = selectionHistory[index];
                foreach (var item in selection.Conditions)
                {
                    //get DataGridRow
                    Enums.DisplaySide side = (Enums.DisplaySide)item.Tag;
                    // Tag carries the stored side and TextValue the name; the lookup expects a
                    // grid row for that name and side.
                    int i = side == Enums.DisplaySide.LEFT ? 0 : 1;

                    DataGridViewRow row = conditions[item.TextValue][i];
                    row.Cells[0].Value = true;
                    row.Cells[3].Value = item.BoolValue;
                }
            }



        }
        internal void ResetConditionValues()
        {
            var rows = conditions.Values;
            foreach (var item in rows)
            {
                foreach (var row in item)
                {
                    // A null slot means the name has no row for that side.
                    if (row is null) continue;
                    row.Cells[0].Value = false;
                    row.Cells[3].Value = false;
                }
            }
        }

        /// <summary>
        /// Same flow as LoadConditions, applied to the intersection-point grid under the
        /// LoadIntersection option.
        /// </summary>
        internal void LoadIntersectionPoints()
        {
            if (form.ListBoxSelectionHistory.SelectedIndex < 0) return;

            ResetIntersectionPointsValues();

            if (form.LoadIntersection)
            {
                int index = form.ListBoxSelectionHistory.SelectedIndex;
                index = form.ListBoxSelectionHistory.Items.Count - 1 - index;
                SingleSelection selection = selectionHistory[index];
                foreach (var item in selection.IntersectionPoints)
                {
                    //get DataGridRow
                    Enums.DisplaySide side = (Enums.DisplaySide)item.Tag;
                    int i = side == Enums.DisplaySide.LEFT ? 0 : 1;

                    DataGridViewRow row = intersectionPoints[item.TextValue][i];
                    row.Cells[0].Value = true;
                    row.Cells[3].Value = item.BoolValue;
                }
            }
        }

        internal void ResetIntersectionPointsValues()
        {
            var rows = intersectionPoints.Values;
            foreach (var item in rows)
            {
                foreach (var row in item)
                {
                    if (row is null) continue;
                    row.Cells[0].Value = false;
                    row.Cells[3].Value = false;
                }
            }
        }

        internal void HistorySelectionChanged()
        {
            // Both grids are reset and reloaded from the newly selected history entry.
            LoadConditions();
            LoadIntersectionPoints();
        }

        internal bool CheckData(string name)
        {
            // When an existing selection is used, only a combo item is required. For a new
            // selection the name must be unused and not blank.
            if(form.UseExistingSelection)
            {
                if (form.ComboBoxSelectionHistory.SelectedIndex < 0)
                    return false;               
            }
            else
            {
                if (Select.Selection.GetSelection(name) is not null)
                    return false;

                if (String.IsNullOrWhiteSpace(name))
                    return false;
            }
            
            
            return true;
        }
        internal SingleSelection CreateData(string name)
        {
            SingleSelection result = null;
            if(form.UseExistingSelection)
            {
                String selectedName = form.ComboBoxSelectionHistory.SelectedItem as String;
                // Returns the stored selection named in the combo box; in this case the name
                // argument is not used.
                return Select.Selection.GetSelection(selectedName);
            }

            List<StringBoolPair> conditions = new List<StringBoolPair>();

            // Collects only rows whose include box is checked, taking the side from the slot index
            // rather than from the side cell.
            foreach (var item in this.conditions.Values)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (item[i] is not null)
                    {
                        // Unboxes the checkbox value. PopulateData seeds every row with a bool, so
                        // the cell is expected to hold one.
                        if ((bool)item[i].Cells[0].Value is false) continue;
                        var row = item[i];
                        StringBoolPair pair = new StringBoolPair((String)row.Cells[1].Value, (bool)row.Cells[3].Value, i == 0 ? Enums.DisplaySide.LEFT : Enums.DisplaySide.RIGHT);
                        conditions.Add(pair);
                    }
                }
            }

            List<StringBoolPair> intersectionPoints = new List<StringBoolPair>();

            foreach (var item in this.intersectionPoints.Values)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (item[i] is not null)
                    {
                        if ((bool)item[i].Cells[0].Value is false) continue;
                        var row = item[i];
                        StringBoolPair pair = new StringBoolPair((String)row.Cells[1].Value, (bool)row.Cells[3].Value, i == 0 ? Enums.DisplaySide.LEFT : Enums.DisplaySide.RIGHT);
                        intersectionPoints.Add(pair);
                    }
                }
            }

            //stationranges
            List<ID> stationRange = null;
            // With no range rows, the selection gets a null station list rather than an empty one.
            if (form.DataGridViewStationRanges.Rows.Count != 0)
            {
                stationRange = new List<ID>();

                // Each range expands to every station ID from start to end in index order. For
                // example, [3,5] adds the IDs of stations 3, 4 and 5.
                for (int i = 0; i < ranges.Count; i += 2)
                {
                    int start = (int)ranges[i];
                    int end = (int)ranges[i + 1];
                    for (; start <= end; start++)
                        stationRange.Add((ID)_stations[start].Tag);
                }
            }

            result = new SingleSelection(name, stationRange, conditions, intersectionPoints);
            return result;
        }

        internal void DeleteSelectionFromHistory()
        {
            int index = form.ListBoxSelectionHistory.SelectedIndex;
            if (index == -1) return;
            // Removes the entry by name from the stored history and removes the same index from
            // both controls, which PopulateData filled in the same order.
            Selection.RemoveSelection((String)form.ListBoxSelectionHistory.SelectedItem);
            form.ListBoxSelectionHistory.Items.RemoveAt(index);
            form.ComboBoxSelectionHistory.Items.RemoveAt(index);
        }
    }
}
