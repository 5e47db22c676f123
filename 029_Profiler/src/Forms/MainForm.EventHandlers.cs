/*
 * Event handlers for the main window, each forwarding a user action on grids, tree, tabs, check
 * boxes, picture boxes or buttons to the shared controller and then putting the grid selection
 * back where the user had it. Almost every handler first returns when the form-level updating flag
 * is set, and the programmatic CurrentCell changes made here are wrapped in StartUpdate and
 * EndUpdate, so selection events raised by those changes land while an update is in progress
 * instead of being handled as new user actions. The usual order in the grid buttons is: remember
 * the current row index, call the controller, re-select column 0 of that row, then tell the
 * controller the selected object changed. The station tree keeps the last station node in
 * lastSelectedNode and uses it to undo selections of group nodes and to block collapsing the
 * branch that holds it. Zoom comes from the track bar, and wheel and plus/minus input only move
 * that track bar.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Text;
using Profiler.Forms;
using Profiler.Construction;
using Profiler.Enums;
using Profiler.Controllers;
using Profiler.Settings;

namespace Profiler.Forms
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        //polylines ------------------------------------------------------------
        private void buttonEditPolyline_Click(object sender, EventArgs e)
        {
            // The updating guard shared by these handlers ignores clicks and events that occur
            // while the form is being changed in code.
            if (updating)
                return;

            if (dataGridViewPolylines.CurrentCell == null)
                return;

            // The row index is captured before the controller call because the edit may rebuild
            // the grid rows and drop the current cell.
            int rowIndex = dataGridViewPolylines.CurrentCell.RowIndex;
            controller.EditPolyline();

            StartUpdate();
            // Re-selects column 0 of the same row, which assumes the edit left at least that many
            // rows in the grid.
            dataGridViewPolylines.CurrentCell = dataGridViewPolylines.Rows[rowIndex].Cells[0];
            EndUpdate();

            // Called outside the StartUpdate/EndUpdate pair so the controller sees the restored
            // selection as a real change.
            controller.SelectedObjectChanged(dataGridViewPolylines);
        }

        private void buttonDeletePolyline_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            if (dataGridViewPolylines.CurrentCell == null)
                return;

            int rowIndex = dataGridViewPolylines.CurrentCell.RowIndex;
            controller.DeletePolyline();
            // With no rows left there is nothing to select, and SelectedObjectChanged is not
            // called either.
            if (dataGridViewPolylines.Rows.Count == 0) return;
            StartUpdate();
            // Deleting the last row leaves the saved index one past the end, so it moves back one:
            // with 3 rows and row 2 deleted, 2 rows remain, 2 >= 2, and row 1 becomes current.
            if (rowIndex >= dataGridViewPolylines.Rows.Count)
                rowIndex--;
            dataGridViewPolylines.CurrentCell = dataGridViewPolylines.Rows[rowIndex].Cells[0];
            EndUpdate();

            controller.SelectedObjectChanged(dataGridViewPolylines);
        }

        private void buttonDeleteAllPolylines_Click(object sender, EventArgs e)
        {
            if (updating)
                return;
        }

        private void buttonApplyAllPolylines_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            // The current row may be null here because no selection is required to apply all; -1
            // then means no selection to restore.
            int rowIndex = (dataGridViewPolylines.CurrentRow != null) ? dataGridViewPolylines.CurrentRow.Index : -1;
            controller.ApplyAllPolylines();
            StartUpdate();
            // Only a previously selected row is re-selected, and no SelectedObjectChanged call
            // follows, unlike the single-row apply.
            if (rowIndex != -1)
                DataGridViewPolylines.CurrentCell = DataGridViewPolylines.Rows[rowIndex].Cells[0];
            EndUpdate();
        }

        private void buttonApplyPolyline_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            if (dataGridViewPolylines.CurrentCell == null)
                return;

            // CurrentRow is read after only CurrentCell was checked for null.
            int rowIndex = dataGridViewPolylines.CurrentRow.Index;
            controller.ApplyPolyline();
            StartUpdate();
            DataGridViewPolylines.CurrentCell = DataGridViewPolylines.Rows[rowIndex].Cells[0];
            EndUpdate();

            controller.SelectedObjectChanged(dataGridViewPolylines);
        }

        /// <summary>
        /// Fires as soon as a cell becomes dirty, before the user leaves it, so changes in the two
        /// watched columns reach the controller immediately.
        /// </summary>
        private void dataGridViewPolylines_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            DataGridView dataGridView = dataGridViewPolylines;

            // Only columns 4 and 5 are handled; all other columns keep the normal commit-on-leave
            // behaviour.
            if (dataGridView.CurrentRow == null || (dataGridView.CurrentCell.ColumnIndex != 4 &&
                dataGridView.CurrentCell.ColumnIndex != 5))
                return;

            StartUpdate();
            // EndEdit commits the dirty value to the cell; it runs inside an update so the events
            // it raises here are ignored.
            if (dataGridView.IsCurrentCellInEditMode)
                dataGridView.EndEdit();
            EndUpdate();

            // If the commit was refused the cell stays in edit mode and the controller is not told
            // about a change.
            if (!dataGridView.IsCurrentCellInEditMode)
            {
                controller.PolylineDrawLabelChanged();
            }
        }

        private void dataGridViewPolylines_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (updating)
                return;

            // The clicked column index is passed through unchanged; the controller decides what
            // each column means.
            controller.TogglePolylinesDrawLabel(e.ColumnIndex);
        }

        private void dataGridViewPolylines_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (updating)
                return;

            if (dataGridViewPolylines.CurrentRow == null)
                return;

            // e.RowIndex is the double-clicked row, which may differ from the current row that was
            // only checked for null.
            controller.PolylineToggleDraw(e.RowIndex);
        }

        //conditions -------------------------------------------------------------
        private void buttonAddCondition_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            controller.AddCondition();

            // The new condition is expected to be appended, so the last row is selected; an index
            // of -1 means the grid is still empty.
            int index = dataGridViewConditions.Rows.Count - 1;

            if (index < 0)
                return;

            StartUpdate();
            dataGridViewConditions.CurrentCell = dataGridViewConditions.Rows[index].Cells[0];
            EndUpdate();
        }

        private void buttonDuplicateCondition_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            if (dataGridViewConditions.CurrentCell == null)
                return;

            // Duplicating uses the current condition, so a current cell is required, and the copy
            // is then selected as the last row.
            controller.AddDuplicateCondition();

            int index = dataGridViewConditions.Rows.Count - 1;

            if (index < 0)
                return;

            StartUpdate();
            dataGridViewConditions.CurrentCell = dataGridViewConditions.Rows[index].Cells[0];
            EndUpdate();
        }

        private void buttonEditCondition_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            if (dataGridViewConditions.CurrentCell == null)
                return;

            // The index is saved so the same condition row is re-selected after the edit refreshes
            // the grid.
            int index = dataGridViewConditions.CurrentCell.RowIndex;
            controller.EditCondition();
            StartUpdate();
            dataGridViewConditions.CurrentCell = dataGridViewConditions.Rows[index].Cells[0];
            EndUpdate();
        }

        private void buttonDeleteCondition_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            // Checks CurrentRow, then reads CurrentCell for the index.
            if (dataGridViewConditions.CurrentRow == null)
                return;

            int index = dataGridViewConditions.CurrentCell.RowIndex;
            controller.DeleteCondition();
            if (dataGridViewConditions.Rows.Count == 0) return;
            StartUpdate();
            // Same clamping as for polylines: removing the last of 4 rows gives index 4 >= 3, so
            // row 3 is selected.
            if (index >= dataGridViewConditions.Rows.Count)
                index--;
            dataGridViewConditions.CurrentCell = dataGridViewConditions.Rows[index].Cells[0];
            EndUpdate();

            controller.SelectedObjectChanged(dataGridViewConditions);
        }

        private void buttonClearConditions_Click(object sender, EventArgs e)
        {
            if (updating)
                return;
        }

        private void buttonSelectStationsWithConditions_Click(object sender, EventArgs e)
        {
            if (updating)
                return;
        }

        private void buttonSelectStationsT_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            // Both a missing cell and a row index of -1 stop the selection before the controller
            // is called.
            if (dataGridViewConditions.CurrentCell == null || dataGridViewConditions.CurrentCell.RowIndex == -1)
                return;

            int index = dataGridViewConditions.CurrentCell.RowIndex;
            // The boolean argument is the only difference from the F button, which passes false.
            controller.SelectionWithCondition(true);
            // The row is re-selected without StartUpdate, so any grid events it raises are handled
            // normally.
            dataGridViewConditions.CurrentCell = dataGridViewConditions.Rows[index].Cells[0];
        }

        private void buttonSelectStationsF_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            if (dataGridViewConditions.CurrentCell == null || dataGridViewConditions.CurrentCell.RowIndex == -1)
                return;

            int index = dataGridViewConditions.CurrentCell.RowIndex;
            controller.SelectionWithCondition(false);
            dataGridViewConditions.CurrentCell = dataGridViewConditions.Rows[index].Cells[0];
        }

        private void buttonAddIntersectionPoint_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            // This handler and the Apply handlers use the DataGridViewIntersection property, while
            // the other intersection handlers use the dataGridViewIntersectionPoints field
            // directly.
            controller.AddIntersectionPoint();

            int index = DataGridViewIntersection.Rows.Count - 1;

            if (index < 0)
                return;

            StartUpdate();
            DataGridViewIntersection.CurrentCell = DataGridViewIntersection.Rows[index].Cells[0];
            EndUpdate();
        }

        private void buttonDuplicateIntersection_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            if (dataGridViewIntersectionPoints.CurrentCell == null)
                return;

            // The duplicate is expected at the end of the grid, and that last row becomes current.
            controller.AddDuplicateIntersectionPoint();

            int index = dataGridViewIntersectionPoints.Rows.Count - 1;

            if (index < 0)
                return;

            StartUpdate();
            dataGridViewIntersectionPoints.CurrentCell = dataGridViewIntersectionPoints.Rows[index].Cells[0];
            EndUpdate();
        }

        private void buttonEditIntersectionPoint_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            if (dataGridViewIntersectionPoints.CurrentCell == null)
                return;

            // The current row index is saved so the same intersection point stays selected after
            // editing.
            int index = dataGridViewIntersectionPoints.CurrentRow.Index;
            controller.EditIntersectionPoint();
            StartUpdate();
            dataGridViewIntersectionPoints.CurrentCell = dataGridViewIntersectionPoints.Rows[index].Cells[0];
            EndUpdate();
        }

        private void buttonDeleteIntersectionPoint_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            if (dataGridViewIntersectionPoints.CurrentCell == null)
                return;

            int index = dataGridViewIntersectionPoints.CurrentCell.RowIndex;
            controller.DeleteIntersectionPoint();
            if (dataGridViewIntersectionPoints.Rows.Count == 0) return;
            StartUpdate();
            // Keeps the selection inside the grid after removing the last row by stepping back one
            // index.
            if (index >= dataGridViewIntersectionPoints.Rows.Count)
                index--;
            dataGridViewIntersectionPoints.CurrentCell = dataGridViewIntersectionPoints.Rows[index].Cells[0];
            EndUpdate();

            controller.SelectedObjectChanged(dataGridViewIntersectionPoints);
        }

        private void buttonClearIntersection_Click(object sender, EventArgs e)
        {
            if (updating)
                return;
        }

        private void buttonSelectIntersectionPointNoStations_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            // Requires a selected intersection point before asking the controller to select
            // stations for it.
            if (dataGridViewIntersectionPoints.CurrentCell == null || dataGridViewIntersectionPoints.CurrentCell.RowIndex == -1)
                return;

            int index = dataGridViewIntersectionPoints.CurrentCell.RowIndex;
            controller.SelectionIntersectionPoint(false);
            dataGridViewIntersectionPoints.CurrentCell = dataGridViewIntersectionPoints.Rows[index].Cells[0];
        }

        private void buttonSelectIntersectionPointStations_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            if (dataGridViewIntersectionPoints.CurrentCell == null || dataGridViewIntersectionPoints.CurrentCell.RowIndex == -1)
                return;

            int index = dataGridViewIntersectionPoints.CurrentCell.RowIndex;
            controller.SelectionIntersectionPoint(true);
            dataGridViewIntersectionPoints.CurrentCell = dataGridViewIntersectionPoints.Rows[index].Cells[0];
        }

        private void buttonSelectNoAlternativeIntersectionPointStations_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            if (dataGridViewIntersectionPoints.CurrentCell == null || dataGridViewIntersectionPoints.CurrentCell.RowIndex == -1)
                return;

            int index = dataGridViewIntersectionPoints.CurrentCell.RowIndex;
            // The four selection buttons differ only in which controller method they call and the
            // boolean they pass.
            controller.SelectionAlternativeIntersectionPoint(false);
            dataGridViewIntersectionPoints.CurrentCell = dataGridViewIntersectionPoints.Rows[index].Cells[0];
        }

        private void buttonSelectAlternativeIntersectionPointStations_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            if (dataGridViewIntersectionPoints.CurrentCell == null || dataGridViewIntersectionPoints.CurrentCell.RowIndex == -1)
                return;

            int index = dataGridViewIntersectionPoints.CurrentCell.RowIndex;
            controller.SelectionAlternativeIntersectionPoint(true);
            dataGridViewIntersectionPoints.CurrentCell = dataGridViewIntersectionPoints.Rows[index].Cells[0];
        }

        private void buttonApplyIntersectionPointCurrent_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            if (DataGridViewIntersection.CurrentCell == null)
                return;

            int index = DataGridViewIntersection.CurrentRow.Index;
            controller.ApplyIntersectionPoint();
            StartUpdate();
            DataGridViewIntersection.CurrentCell = DataGridViewIntersection.Rows[index].Cells[0];
            EndUpdate();
        }

        private void buttonApplyAllIntersectionPoint_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            // -1 marks that no row was selected before applying, so no selection is restored
            // afterwards.
            int index = (DataGridViewIntersection.CurrentRow != null) ? DataGridViewIntersection.CurrentRow.Index : -1;
            controller.ApplyAllIntersectionPoints();
            StartUpdate();
            if (index != -1)
                DataGridViewIntersection.CurrentCell = DataGridViewIntersection.Rows[index].Cells[0];
            EndUpdate();
        }

        //loading, saving
        private void buttonSaveConstruction_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            // Saving and loading are done entirely by the controller; the form adds only the
            // updating guard.
            controller.SaveConstruction();
        }

        private void buttonLoadConstruction_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            controller.LoadConstruction();
        }

        private void buttonCutAndFill1_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            controller.LoadCutAndFill();
        }

        //side display- radio buton
        private void radioButtonDisplaySideChanged_CheckedChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            // MIDDLE is the fallback whenever neither the left nor the right radio button is
            // checked.
            DisplaySide displaySide = DisplaySide.MIDDLE;
            if (radioButtonDisplayLeftSide.Checked)
                displaySide = DisplaySide.LEFT;
            else if (radioButtonDisplayRightSide.Checked)
                displaySide = DisplaySide.RIGHT;

            controller.ChangeDisplaySide(displaySide);
        }

        //checkboxes-------------------------------------------------------------
        private void checkBoxDrawLabelsChanged_CheckedChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            // The all-labels box overrides the four separate label boxes; their states are used
            // only when it is unchecked.
            if (checkBoxDrawAllLabels.Checked)
                controller.ChangeDrawingLabels(true, true, true, true);
            else
                controller.ChangeDrawingLabels(checkBoxDrawPointLabels.Checked, checkBoxDrawLineLabels.Checked,
                    checkBoxDrawArcLabels.Checked, checkBoxDrawPolylineLabels.Checked);
        }

        private void checkBoxDrawObjectsChanged_CheckedChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            // Each of the four check box states is passed every time, whichever box raised the
            // event.
            controller.ChangeDrawingObjects(checkBoxDrawPoints.Checked, checkBoxDrawLines.Checked,
                checkBoxDrawArcs.Checked, checkBoxDrawPolylines.Checked);
        }

        #region TreeStations
        private void treeViewStations_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (updating)
                return;

            // Nodes without a Tag are treated as group nodes and are never passed to the
            // controller.
            if (e.Node.Tag == null)
            {
                // Selecting an expanded group node is undone by returning to the last station
                // node; a collapsed group node stays selected.
                if (e.Node.IsExpanded)
                {
                    treeViewStations.SelectedNode = lastSelectedNode;
                    return;
                }
            }
            else
            {
                // Only nodes with a Tag update lastSelectedNode, so it always refers to a station
                // node or is still null.
                controller.SelectedStationChanged(e.Node);
                lastSelectedNode = e.Node;
            }
        }

        //tree view doesnt expand when subnodes are not expanded and we reselect node
        private void treeViewStations_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Runs without the updating guard; if no station has been selected yet, this sets
            // SelectedNode to null.
            treeViewStations.SelectedNode = lastSelectedNode;
        }

        private void treeViewStations_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // Blocks collapsing a root node while no station has been selected, and blocks
            // collapsing the parent of the selected station so that node stays visible.
            if ((lastSelectedNode == null && e.Node.Parent == null)
                || (lastSelectedNode != null && e.Node == lastSelectedNode.Parent))
                e.Cancel = true;
        }

        #endregion

        private void dataGridViewSelectedObject_SelectionChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            // One handler serves several grids; the sender is passed on so the controller knows
            // which grid changed.
            controller.SelectedObjectChanged(sender as DataGridView);
        }

        //tab control indices: points-0, lines-1,arcs-2,polylines-3
        private void tabControlConstruction_Selected(object sender, TabControlEventArgs e)
        {
            if (updating)
                return;

            // The levellines tab switches the controller to the levelline view; any other tab
            // shows the construction view.
            if (e.TabPage == tabPageLevellines)
                controller.DisplayLevellines();
            else
                controller.DisplayConstruction();
        }

        private void tabControlPLAPChange_Selected(object sender, TabControlEventArgs e)
        {
            if (updating)
                return;

            switch (e.TabPageIndex)
            {
                case 0: controller.SelectedObjectChanged(dataGridViewPoints); break;
                case 1: controller.SelectedObjectChanged(dataGridViewLines); break;
                case 2: controller.SelectedObjectChanged(dataGridViewArcs); break;
                case 3: controller.SelectedObjectChanged(dataGridViewPolylines); break;
                // Any tab beyond the four object grids clears the selected object instead of
                // naming a grid.
                default: controller.ClearSelectedObject(); break;
            }
        }

        #region Drawing
        private void pictureBoxTopLayer_SizeChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            // The drawing is resized whenever the top picture box changes size, and also when the
            // splitter moves or the form resizes.
            controller.DrawingResized();
        }

        /// <summary>
        /// Bound to the zoom track bar; setting its Value in ChangeZoomLevel raises this event, so
        /// wheel and button zoom also reach the controller here.
        /// </summary>
        private void trackBar1_ValueChanged(object sender, EventArgs e)
            {
            if (updating)
                return;

            controller.ZoomScaleChanged(trackBarZoom.Value);
        }

        private void pictureBoxTopLayer_MouseEnter(object sender, EventArgs e)
        {
            if (updating)
                return;

            // The controller is told first, then the system cursor is hidden while the pointer is
            // over the drawing.
            controller.MouseEnteredDrawingArea();

            PictureBox pictureBox = sender as PictureBox;
            // Cursor.Hide and Cursor.Show are counted by Windows, so each hide here is paired with
            // the show in MouseLeave.
            Cursor.Hide();
            // Focus moves to the picture box because wheel messages go to the focused control.
            pictureBox.Focus();
        }

        private void pictureBoxTopLayer_MouseLeave(object sender, EventArgs e)
        {
            if (updating)
                return;

            controller.MouseExitedDrawingArea();
            Cursor.Show();
        }

        private void pictureBoxTopLayer_MouseDown(object sender, MouseEventArgs e)
        {
            if (updating)
                return;

            // Pixel coordinates within the top picture box are passed; MouseUp passes none.
            controller.MouseDownOnDrawingArea(e.X, e.Y);
        }

        private void pictureBoxTopLayer_MouseUp(object sender, MouseEventArgs e)
        {
            if (updating)
                return;

            controller.MouseUpOnDrawingArea();
        }

        private void pictureBoxTopLayer_MouseWheel(object sender, MouseEventArgs e)
        {
            if (updating)
                return;

            // Only the sign of the wheel delta is used; one notch or several move the zoom by a
            // single step.
            ChangeZoomLevel(e.Delta);
        }

        /// <summary>
        /// Positive values step the track bar up by SmallChange and negative values step it down,
        /// stopping when Value equals Maximum or Minimum; zero changes nothing. For example, Value
        /// 5 with SmallChange 1 and Maximum 10 becomes 6.
        /// </summary>
        private void ChangeZoomLevel(int val)
        {
            if (val > 0)
            {
                if (trackBarZoom.Value == trackBarZoom.Maximum)
                    return;

                trackBarZoom.Value += trackBarZoom.SmallChange;
            }
            else if (val < 0)
            {
                if (trackBarZoom.Value == trackBarZoom.Minimum)
                    return;

                trackBarZoom.Value -= trackBarZoom.SmallChange;
            }
        }

        private void pictureBoxTopLayer_MouseMove(object sender, MouseEventArgs e)
        {
            if (updating)
                return;

            controller.MouseMoveOnDrawingArea(e.X, e.Y);
            // The bottom layer is repainted at once after each move so it stays in step with the
            // controller's handling of the pointer position.
            pictureBoxBottomLayer.Refresh();
        }
       
        private void pictureBoxZoom_Click(object sender, EventArgs e)
            {
            if (updating)
                return;

            // The click carries no coordinates; the controller handles the zoom click on its own
            // state.
            controller.MouseClickOnZoom();
        }
        #endregion

        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (updating)
                return;

            controller.DrawingResized();
        }

        private void MainForm_Resize(object sender, EventArgs e)
        {
            if (updating)
                return;

            // Form resizing uses the same redraw path as the splitter and the picture box size
            // change.
            controller.DrawingResized();
        }

        //column header mouse click - toggle col visibility
        private void dataGridViewPoints_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (updating)
                return;

            // Header clicks on the points, lines and arcs grids each go to their own controller
            // toggle with the column index.
            controller.TogglePointsDrawLabel(e.ColumnIndex);
        }

        private void dataGridViewLines_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (updating)
                return;

            controller.ToggleLinesDrawLabel(e.ColumnIndex);
        }

        private void dataGridViewArcs_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (updating)
                return;

            controller.ToggleArcsDrawLabel(e.ColumnIndex);
        }

        //zoom buttons
        private void labelZoomPlus_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            // The plus and minus labels act like one wheel notch up or down.
            ChangeZoomLevel(1);
        }

        private void labelZoomMinus_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            ChangeZoomLevel(-1);
        }

        //test buttons-----------------------------
        private void buttonLoadProjectTest_Click(object sender, EventArgs e)
        {
            string fileName = "";

            OpenFileDialog opf = new OpenFileDialog();

            string fullPath      = Assembly.GetExecutingAssembly().Location;
                   // Cuts the assembly path after its last backslash, leaving the directory with a
                   // trailing separator; a path like A\B\app.exe gives A\B\.
                   fullPath      = fullPath.Substring(0, fullPath.LastIndexOf('\\') + 1);
            
            // The first two characters of the default project folder setting are dropped before it
            // is appended to the assembly directory.
            opf.InitialDirectory = fullPath + AppSettings.DefaultProjectFolder.Substring(2);
            // The filter has two pairs of label and pattern: project files first, then all files.
            opf.Filter           = "TALNORIO project files (.123prj)|*.123prj|All files (*.*)|*.*";

            if (opf.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

            fileName = opf.FileName;

            // After loading, axes and stations are filled before the master station is selected,
            // first in the controller and then in the form.
            Project.Instance.LoadProject(fileName);
            controller.PopulateAxes();
            controller.PopulateStations();
            controller.SelectMasterStation();
            SelectMasterStation();
        }

        private void buttonDeleteSelectedConstruction_Click(object sender, EventArgs e)
        {
            if (updating)
                return;
        }

        private void buttonLoad66File_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            controller.Load066File();
        }

        private void buttonLoadedCnsFiles_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            string[] names = controller.GetLoadedCnsFileNames();
            StringBuilder sb = new StringBuilder();
            // Each name is followed by two newlines, leaving a blank line between entries; with no
            // names the message box is empty.
            foreach (string s in names)
                sb.Append(s + "\n\n");

            MessageBox.Show(sb.ToString(), "", MessageBoxButtons.OK);
        }

        #region Humus
        private void buttonCreateHumus_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            // The offset text is passed unparsed; converting and checking it is left to the
            // controller.
            controller.CreateHumus(textBoxOffset.Text);
        }
        #endregion

        private void splitContainer1_Panel2_MouseEnter(object sender, EventArgs e)
        {
            if (updating)
                return;
        }

        /// <summary>
        /// Gives keyboard focus to whichever control raised the event when the mouse enters it.
        /// </summary>
        private void controlViewMouseEnter_MouseEnter(object sender, EventArgs e)
        {
            if (updating)
                return;

            (sender as Control).Focus();
        }

        #region Levellines
        private void checkedListBoxCurrentLevels_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (updating)
                return;

            // ItemCheck fires before the check state changes, so CurrentValue is the old state:
            // true is passed when a checked item is being unchecked.
            controller.LevellineDisplayToggled(e.Index, e.CurrentValue == CheckState.Checked);
        }

        private void checkedListBoxLevellinesExport_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (updating)
                return;

            // The same old-state rule applies to the export list: the flag is true when the item
            // was checked before this click.
            controller.LevellineExportToggled(e.Index, e.CurrentValue == CheckState.Checked);
        }
        #endregion

        #region Exports
        private void buttonExport066File_Click(object sender, EventArgs e)
        {
            if (updating)
                return;

            // The radio button chooses whether the controller exports by stations.
            controller.Save066File(radioButtonExport66ByStations.Checked);
        }

        private void buttonImportToDrawing_Click(object sender, EventArgs e)
        {
            //get levellines of interest and close form

            LevellinesForCADExport = controller.ImportToDrawing();
            this.Close();
        }
        #endregion

        private void treeViewStations_KeyPress(object sender, KeyPressEventArgs e)
        {
            int dx = 0;
            dx++;
        }

        private void buttonPDFExport_Click(object sender, EventArgs e)
        {
            // Calls the static exporter directly, without the controller or the updating guard.
            PDFSupport.PDFExporter.ExportPDFFile();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the components container, if there is one, only on explicit disposal, then
            // lets the base form release its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
