/*
 * Runs a modal dialog in which the user orders grid columns and chooses which are displayed. It
 * works in one of two modes: a flat list of column names with an optional set of fixed names, or a
 * ColumnGroupCollection whose groups each keep their own order and visibility. Each OpenForm call
 * builds a new view, wires its buttons, grid events and drag helper to the private handlers, fills
 * the grid and then blocks in ShowDialog. Grid cell 0 shows the running display index, cell 1 the
 * column name and cell 2 the displayed checkbox. In group mode each row's Tag holds its Column, so
 * visibility is written back on every renumbering, while order reaches the current group only on a
 * group switch, group creation or OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Inventory.Model.ColumnsGroups;
using static Inventory.View.DataGridViewColumnReorderingControl.GroupName.Group_name;

namespace Inventory.View.DataGridViewColumnReorderingControl
{
	internal class DataGridViewColumnReorderingController : IDataGridViewColumnReordering
	{
		/// <summary>
		/// Replaced by each OpenForm call; the grid handlers below reach the grid through this
		/// field rather than through a captured local.
		/// </summary>
		private IDataGridViewColumnReorderingView     view;
		/// <summary>
		/// Drag helper on the grid; its RowAllowedToDrag predicate is what keeps fixed rows in
		/// place during drags.
		/// </summary>
		private DataGridViewDrag                      dragger;
		private List<string>                          allColumns;
		/// <summary>
		/// Names pinned in list mode: their rows are painted grey, their checkbox is read-only and
		/// they cannot be dragged or toggled. Group mode reads Column.IsFixed instead.
		/// </summary>
		private HashSet<string>                       fixedColumns = new HashSet<string>();
		/// <summary>
		/// Group whose columns fill the grid in group mode; it is reassigned on each selection in
		/// the group list.
		/// </summary>
		private ColumnGroup                           currentGroup;
		private ColumnGroupCollection                 groupCollection;
		/// <summary>
		/// FormClosing skips the at-least-one-column check while this is true; ClosingStarted sets
		/// it from the dialog result.
		/// </summary>
		private bool IsCanceled = false;

		public event Action FormClosed = () => {};

		public DataGridViewColumnReorderingController()
		{
		}

		/// <summary>
		/// Set to null when the dialog is cancelled.
		/// </summary>
		public IList<string> ResultColumnNameCollection { get; private set; }

		private void OnFormClosed() 
		{
			
			FormClosed.Invoke();
		}

		/// <summary>
		/// Group mode: the collection's groups are edited in place while the dialog is open and
		/// rebuilt from a snapshot if it is cancelled.
		/// </summary>
		public DialogResult OpenForm(ColumnGroupCollection columns, string headerText) 
		{
			this.groupCollection = columns;
			return displayTheForm1(headerText, fixedColumns);
		}

		/// <summary>
		/// List mode: a null fixedColumns means that no column is fixed.
		/// </summary>
		public DialogResult OpenForm(IEnumerable<string> allColumns, IList<string> displayedColumns, string headerText, IEnumerable<string> fixedColumns = null)
		{
			return displayTheForm(allColumns, displayedColumns, headerText, fixedColumns);
		}

		private DialogResult displayTheForm(IEnumerable<string> allColumns, IList<string> displayedColumns, string headerText, IEnumerable<string> fixedColumns)
		{
			// Drops the fixed names left over from an earlier call before taking the new set.
			this.fixedColumns.Clear();
			if (fixedColumns != null)
				this.fixedColumns = new HashSet<string>(fixedColumns);
			this.allColumns = new List<string>(allColumns);
			view     = new DataGridViewColumnReorderingView();
			var form = view as Form;
			// A stored width of zero means no size has been saved yet, so the form keeps its
			// default size.
			if (Properties.Settings.Default.ColumnReorderingLastSize.Width != 0)
				form.Size = Properties.Settings.Default.ColumnReorderingLastSize;
			view.ButtonOk_Click 	+=      () => {
												IsCanceled = false;
												prepareReturnData();
											};

			form.FormClosing += (_,e) => {
									// Counts the checked rows of the grid.
									if (!IsCanceled && view.DataGridViewMain.Rows.Cast<DataGridViewRow>().Count(r => (bool)r.Cells[2].Value) < 1)
									{
										MessageBox.Show("At least 1 column must be displayed!");
										// Only OK is held back; Cancel still closes the dialog.
										e.Cancel = form.DialogResult == DialogResult.OK;
									}
								};

			// Saves every size change at once, so the next dialog opens at the last size the user
			// chose.
			form.SizeChanged    += (_,e) => {
										Properties.Settings.Default.ColumnReorderingLastSize = form.Size;
										Properties.Settings.Default.Save();
									};

			view.ClosingStarted		+=		() 	=> {
													// Any close other than OK counts as a cancel.
													IsCanceled = form.DialogResult != DialogResult.OK;
													if(IsCanceled)
														ResultColumnNameCollection = null;
												};

			view.ButtonMoveUp_Click 	+=      () => MoveCurrentRowUp();
			view.ButtonMoveDown_Click   += 	    () => MoveCurrentRowDown();
			view.FormText = headerText;

			view.DataGridViewMain.CellValueChanged   		+= (_, e) => { if (e.ColumnIndex == 2) updateIndexes(); };
			view.DataGridViewMain.RowsAdded          		+= (_, __) => updateIndexes();
			// Commits a checkbox edit as soon as it is clicked, so the value change is raised and
			// the indexes are renumbered without waiting for the cell to lose focus.
			view.DataGridViewMain.CurrentCellDirtyStateChanged 	+= (_, e) => 
			{
				if (view.DataGridViewMain.IsCurrentCellDirty)
				{
					view.DataGridViewMain.CommitEdit(DataGridViewDataErrorContexts.Commit);
				}
			};

			// Paints fixed rows grey so the user can tell they cannot be moved or unchecked.
			view.DataGridViewMain.CellPainting 		+= (_, e) => 
			{
				if (e.RowIndex < 0) return;
				string value = view.DataGridViewMain[1, e.RowIndex].Value as string;
				if	(isColumnFixed(value))
					e.CellStyle.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
			};

			// Flips the checkbox of the first non-fixed row and gives that same value to every
			// later non-fixed row, leaving fixed rows as they are. For example, if the first free
			// row is checked, it and all free rows below it become unchecked.
			view.ButtonToggle_Click	+=	() => {
											DataGridViewRow toProcess = null; 
											foreach (DataGridViewRow r in view.DataGridViewMain.Rows)
                                            {
												if (!isColumnFixed(r.Cells[1].Value as string))
                                                {
                                                    toProcess = r;
													break;
												}
											}
											if (toProcess != null)
											{ 
												bool setChecked = !(bool)toProcess.Cells[2].Value;
												for(int i=toProcess.Index;i<view.DataGridViewMain.Rows.Count;i++)
													if (!isColumnFixed(view.DataGridViewMain.Rows[i].Cells[1].Value as string))
                                                    	view.DataGridViewMain.Rows[i].Cells[2].Value = setChecked;
											}
										};

			view.ButtonResetOrder_Click	+= View_ButtonResetOrder_Click;

			dragger = new DataGridViewDrag(view.DataGridViewMain);
			dragger.RowAllowedToDrag += (index) => {
										string columnName = view.DataGridViewMain[1, index].Value as string;
										return !isColumnFixed(columnName);
									};
			var dataGridViewMain = view.DataGridViewMain;

			// Displayed columns come first, checked and in their given order; the remaining
			// columns follow unchecked, in the order the set enumerates them.
			var resultColumnsSet = new HashSet<string>(allColumns);
			var displayedColumnsSet = new HashSet<string>(displayedColumns);
			HashSet<string> notDisplayedColumns = new HashSet<string>();
			foreach (var columnName in resultColumnsSet.Where(a => !displayedColumnsSet.Contains(a)).ToList())
			{
				notDisplayedColumns.Add(columnName);
			}
			for (int i = 0; i < displayedColumnsSet.Count; i++)
			{
				// Cell 0 gets i here, but RowsAdded runs updateIndexes after each add and
				// renumbers the rows anyway.
				int index = dataGridViewMain.Rows.Add(i, displayedColumns[i], true);
				if (isColumnFixed(displayedColumns[i]))
				{
					dataGridViewMain.Rows[index].Cells[2].ReadOnly = true;
				}
			}
			foreach (var columnName in notDisplayedColumns)
			{
				dataGridViewMain.Rows.Add("", columnName, false);
			}
			
			// Blocks until the dialog closes; the handlers wired above do all the work in the
			// meantime.
			return form.ShowDialog();
		}

		private DialogResult displayTheForm1(string headerText, IEnumerable<string> fixedColumns)
		{
			this.fixedColumns.Clear();
			if (fixedColumns != null)
				this.fixedColumns = new HashSet<string>(fixedColumns);

			// With no current group the first group is shown, so the collection must hold at least
			// one group.
			currentGroup = groupCollection.CurrentGroup;
			if (currentGroup == null)
				currentGroup = groupCollection.Groups.First();
			allColumns = new List<string>(currentGroup.Columns.Count());
			// The dialog changes the groups in place; a cancel puts back what they were.
			var groupsBefore = groupCollection.Groups.Select(g => (group: g, columns: g.Columns.Select(c => (c.Name, c.Displayed)).ToList())).ToList();
			var currentBefore = groupCollection.CurrentGroup?.Name;
			view     = new DataGridViewColumnReorderingView();
			var form = view as Form;

			if (Properties.Settings.Default.ColumnReorderingLastSize.Width != 0)
				form.Size = Properties.Settings.Default.ColumnReorderingLastSize;
			view.ButtonOk_Click 	+=      () => {
												IsCanceled = false;
												prepareReturnData();
											};

			form.FormClosing += (_,e) => {
									// Counts Displayed on the Column objects rather than the
									// checkboxes; updateIndexes keeps the two in step.
									if (!IsCanceled && currentCountOfDisplayedColumns() < 1)
									{
										MessageBox.Show("At least 1 column must be displayed!");
										// Only OK is held back; Cancel still closes the dialog.
										e.Cancel = form.DialogResult == DialogResult.OK;
									}
								};

			form.SizeChanged    += (_,e) => {
										Properties.Settings.Default.ColumnReorderingLastSize = form.Size;
										Properties.Settings.Default.Save();
									};

			// On cancel every group is removed, then re-added with its snapshot order and visible
			// set, and the group that was current before is selected again by name.
			view.ClosingStarted		+=		() 	=> {
													IsCanceled = form.DialogResult != DialogResult.OK;
													if(IsCanceled)
													{
														ResultColumnNameCollection = null;
														foreach (var g in groupCollection.Groups.ToList())
															groupCollection.RemoveGroup(g);
														foreach (var (group, columns) in groupsBefore)
														{
															group.ReorderColumns(columns.Select(c => c.Name));
															group.SetVisibleColumn(columns.Where(c => c.Displayed).Select(c => c.Name));
															groupCollection.AddGroup(group);
														}
														groupCollection.SetCurrentGroup(currentBefore);
													}
												};

			view.ButtonMoveUp_Click 	+=      () => MoveCurrentRowUp();
			view.ButtonMoveDown_Click   += 	    () => MoveCurrentRowDown();
			view.FormText = headerText;

			// In group mode a checkbox click leads to updateIndexes, which copies each checkbox
			// into its Column.Displayed.
			view.DataGridViewMain.CellContentClick   		+= (_, e) => { if (e.ColumnIndex == 2) updateIndexes(); };
			view.DataGridViewMain.RowsAdded          		+= (_, __) => updateIndexes();
			view.DataGridViewMain.CurrentCellDirtyStateChanged 	+= (_, e) => 
			{
				if (view.DataGridViewMain.IsCurrentCellDirty)
				{
					view.DataGridViewMain.CommitEdit(DataGridViewDataErrorContexts.Commit);
				}
			};

			view.DataGridViewMain.CellPainting 		+= (_, e) => 
			{
				if (e.RowIndex < 0) return;
				// The Tag is the Column that refreshCurrentGroupDisplay attached to the row.
				Column column = (Column)view.DataGridViewMain.Rows[e.RowIndex].Tag;
				if	(column.IsFixed)
					e.CellStyle.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
			};

			view.ButtonToggle_Click	+=	() => {//toggles check state for all rows below the first not fixed one, but only for accessible rows
											DataGridViewRow toProcess = null; //the first not fixed one 
											foreach (DataGridViewRow r in view.DataGridViewMain.Rows)
                                            {
												Column column = (Column)view.DataGridViewMain.Rows[r.Index].Tag;
												if (!column.IsFixed)
                                                {
                                                    toProcess = r;
													break;
												}
											}
											if (toProcess != null)
											{ 
												bool setChecked = !(bool)toProcess.Cells[2].Value;
												for(int i=toProcess.Index;i<view.DataGridViewMain.Rows.Count;i++)
												{
													DataGridViewRow dataGridRow = view.DataGridViewMain.Rows[i];
													Column column = (Column)dataGridRow.Tag;
													if (!column.IsFixed)
													{
																// Sets Displayed directly as well as the cell, then
																// renumbers once after the loop.
																column.Displayed = setChecked;
                                                                view.DataGridViewMain.Rows[i].Cells[2].Value = setChecked;
													}
												}
											}
											updateIndexes();
										};

			view.ButtonResetOrder_Click	+=	View_ButtonResetOrder_Click;

			dragger = new DataGridViewDrag(view.DataGridViewMain);
			dragger.RowAllowedToDrag += (index) => {
										Column column = (Column)view.DataGridViewMain.Rows[index].Tag;
										return !column.IsFixed;
									};
			view.CreateNewGroup		+= View_CreateNewGroup;
			view.DeleteGroup		+= View_DeleteGroup;
			// The name list is filled from the collection and the current group is selected, then
			// the grid is filled for currentGroup before the dialog is shown.
			view.Groups.Items.AddRange(groupCollection.GetGroupNames().ToArray());
			view.Groups.SelectedIndexChanged += Groups_SelectedIndexChanged;
			view.Groups.SelectedItem = currentGroup.Name;
			refreshCurrentGroupDisplay();
			return form.ShowDialog();
		}
		

		/// <summary>
		/// Deleting the last remaining group first adds one named "[default]", so the list is not
		/// left empty. The current group is then removed, the first entry is selected and the grid
		/// is rebuilt.
		/// </summary>
		private void View_DeleteGroup()
		{
			if (view.Groups.Items.Count == 1)
			{
				string groupName = "[default]";
				groupCollection.AddGroup(groupName);
				view.Groups.Items.Add(groupName);
			}
			groupCollection.RemoveGroup(currentGroup);
			view.Groups.Items.Remove(currentGroup.Name);
			view.Groups.SelectedIndex = 0;
			refreshCurrentGroupDisplay();
		}

		/// <summary>
		/// Asks for a name through the Group_name dialog, which receives the existing names. On OK
		/// the grid order is saved into the group being left, then the new group is added and
		/// selected.
		/// </summary>
		private void View_CreateNewGroup()
		{
			var form = new View.DataGridViewColumnReorderingControl.GroupName.Group_name(groupCollection.GetGroupNames());
			if (form.ShowDialog() == DialogResult.OK)
			{
				updateCurrentGroupOrder();
				string groupName = form.NameForGroup;
				groupCollection.AddGroup(groupName);
				view.Groups.Items.Add(groupName);
				view.Groups.SelectedItem = groupName;
			}
		}

		/// <summary>
		/// Stores the grid order into the group being left before switching, because order reaches
		/// a group only through updateCurrentGroupOrder. It then makes the selected group current
		/// in both the controller and the collection and rebuilds the grid.
		/// </summary>
		private void Groups_SelectedIndexChanged(object sender, EventArgs e)
		{
			string selectedGroupName = (string)view.Groups.SelectedItem;
			updateCurrentGroupOrder();
			currentGroup = groupCollection.GetGroup(selectedGroupName);
			groupCollection.SetCurrentGroup(selectedGroupName);
			refreshCurrentGroupDisplay();
		}

		private void updateCurrentGroupOrder()
		{
			// Reads names from the row Tags from top to bottom, so the group takes the order shown
			// in the grid, including any drags and moves.
			var columnsOrder = from DataGridViewRow x in view.DataGridViewMain.Rows select ((Column)x.Tag).Name;
			currentGroup.ReorderColumns(columnsOrder);
		}

		/// <summary>
		/// Rebuilds every row from the group's columns in their stored order; fixed columns get a
		/// read-only checkbox.
		/// </summary>
		private void refreshCurrentGroupDisplay()
		{
			allColumns = currentGroup.Columns.Select(x => x.Name).ToList();
			var dataGridViewMain = view.DataGridViewMain;
			dataGridViewMain.Rows.Clear();

			//create rows
			dataGridViewMain.SuspendLayout();
			for (int i = 0; i < currentGroup.Columns.Count(); i++)
			{
				var column = currentGroup.Columns.ElementAt(i);
				bool displayed = column.Displayed;
				DataGridViewRow newRow = new DataGridViewRow();
				// Cell 0 starts as the position in the full list, but the RowsAdded handler
				// renumbers it by counting only displayed rows. For example, with A shown, B
				// hidden and C shown, the values start as "0", "", "2" and end as 0, "", 1.
				newRow.CreateCells(view.DataGridViewMain, new object[3] { displayed ? i.ToString() : "", column.Name, displayed});
				newRow.Tag = column;
				int index = dataGridViewMain.Rows.Add(newRow);
				if (column.IsFixed)
				{
					dataGridViewMain.Rows[index].Cells[2].ReadOnly = true;
				}
			}
			
			dataGridViewMain.ResumeLayout();
		}

		/// <summary>
		/// Walks the collection's default order position by position. Where row i holds another
		/// name, the row with the default name is taken out and inserted at i. For example, rows
		/// C,A,B with default A,B,C: step 0 moves A up, giving A,C,B; step 1 moves B, giving A,B,C;
		/// step 2 already matches. Names with no row are skipped, and each Insert raises RowsAdded,
		/// which renumbers the rows.
		/// </summary>
		private void View_ButtonResetOrder_Click()
		{
			var dataGridViewMain = view.DataGridViewMain;
			dataGridViewMain.SuspendLayout();
			List<string> defaultColumnOrder = groupCollection.DefaultColumnOrder.ToList();
			for(int i=0;i< defaultColumnOrder.Count;i++)
			{
				string columnName = dataGridViewMain[1,i].Value as string;
				string defaultColumnName 	  = defaultColumnOrder[i];
				if(columnName != defaultColumnName)
				{
					//find correct index of row
					int rowIndex = -1;
					foreach(DataGridViewRow row in dataGridViewMain.Rows)
					{
						columnName = row.Cells[1].Value as string;
						if(columnName == defaultColumnName)
						{
							rowIndex = row.Index;
							break;
						}
					}
					//move wrong row to the correct index
					if(rowIndex != -1)
					{
						DataGridViewRow dataGridViewRow = dataGridViewMain.Rows[rowIndex];
						dataGridViewMain.Rows.RemoveAt(rowIndex); 
						dataGridViewMain.Rows.Insert(i, dataGridViewRow);
					}
				}
			}
			dataGridViewMain.ResumeLayout();
		}

		/// <summary>
		/// Reads visibility from the Column objects of currentGroup, so it serves group mode.
		/// </summary>
		private int currentCountOfDisplayedColumns()
		{
			return currentGroup.Columns.Where(x => x.Displayed == true).Count();
		}

		private bool isColumnFixed(string columnName)
        {
			return fixedColumns.Contains(columnName);
        }
		
		/// <summary>
		/// Only stores the grid order; visibility is already on the Column objects through
		/// updateIndexes.
		/// </summary>
		private void prepareReturnData()
		{
			updateCurrentGroupOrder();
		}

		/// <summary>
		/// Moves the current row up one place unless it is the first row or either row involved is
		/// fixed. The current cell stays in the same grid column on the moved row, and the indexes
		/// are renumbered.
		/// </summary>
		private void MoveCurrentRowUp() 
		{
			if (view.DataGridViewMain.CurrentRow == null)
				return;

			DataGridViewRow currentRow 		= view.DataGridViewMain.CurrentRow;
			int 			currentRowIndex = currentRow.Index;
			int 			columnIndex		= view.DataGridViewMain.CurrentCell.ColumnIndex;

			if (currentRowIndex < 1)
				return;

            Column column = (Column)view.DataGridViewMain.Rows[currentRowIndex].Tag;
			if(column.IsFixed)
				return;
			column = (Column)view.DataGridViewMain.Rows[currentRowIndex-1].Tag;
			if(column.IsFixed)
				return;

			view.DataGridViewMain.Rows.RemoveAt(currentRowIndex);
			view.DataGridViewMain.Rows.Insert(currentRowIndex - 1, currentRow);
			view.DataGridViewMain.CurrentCell = currentRow.Cells[columnIndex];
			updateIndexes();
		}

		/// <summary>
		/// Mirror of MoveCurrentRowUp: the last row, or a fixed row on either side, stops the move.
		/// </summary>
		private void MoveCurrentRowDown() 
		{
			if (view.DataGridViewMain.CurrentRow == null)
				return;

			DataGridViewRow currentRow 		= view.DataGridViewMain.CurrentRow;
			int 			currentRowIndex = currentRow.Index, 
							columnIndex		= view.DataGridViewMain.CurrentCell.ColumnIndex;

			if (currentRowIndex == view.DataGridViewMain.Rows.Count - 1)
				return;

            Column column = (Column)view.DataGridViewMain.Rows[currentRowIndex].Tag;
			if(column.IsFixed)
				return;
			column = (Column)view.DataGridViewMain.Rows[currentRowIndex+1].Tag;
			if(column.IsFixed)
				return;

			view.DataGridViewMain.Rows.RemoveAt(currentRowIndex);
			view.DataGridViewMain.Rows.Insert(currentRowIndex + 1, currentRow);
			view.DataGridViewMain.CurrentCell = currentRow.Cells[columnIndex];
			updateIndexes();
		}

		/// <summary>
		/// Numbers displayed rows 0, 1, 2 and so on from the top and blanks the hidden ones; for
		/// example, checkboxes true, false, true give 0, "", 1. Rows tagged with a Column also get
		/// Displayed from their checkbox, which is how group mode records visibility.
		/// </summary>
		private void updateIndexes()
		{
			var dataGridViewMain = view.DataGridViewMain;
			int index = 0;
			foreach(DataGridViewRow row in dataGridViewMain.Rows)
			{
				Column column = (Column)row.Tag;
				bool displayed = (bool)row.Cells[2].Value;
				if (column != null)
					column.Displayed = displayed;
				if (displayed)
					row.Cells[0].Value = index++;
				else
					row.Cells[0].Value = "";
			}
		}
	}
}
