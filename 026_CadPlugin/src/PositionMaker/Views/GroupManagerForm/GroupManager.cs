/*
 * Runs a modal dialog for building a new position group or editing an existing one. All positions
 * are listed in a virtual-mode grid. currentGroup points either at a fresh unnamed group or at the
 * group picked from the existing list, and the add and remove buttons change that group directly.
 * After each change the grids repaint, so member rows show grey with a diagonal stroke. A new
 * group reaches manager.Groups only when OK passes validation, while changes to an existing group
 * take effect at once.
 */
using Inventory.Positions;
using Inventory.Positions.Definitions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CadPlugin.PositionMaker.Views.GroupManagerForm
{
	internal class GroupManagerController
	{
		private IGroupManagerView view;
		/// <summary>
		/// Filled once at construction. A row index in the all-positions grid equals an index in
		/// this array, which the add handler and the painters rely on.
		/// </summary>
		private SinglePosition[] allPositions;
		private List<string> positionsInGroup;
		private PositionsManager manager;

		public static void StartGroupManager(PositionsManager mgr)
		{
			var view = new GroupManagerView();
			var ctrl = new GroupManagerController(mgr, view);

			view.ShowDialog();
			// The error provider is disposed only after the modal dialog has closed.
			ctrl.error.Dispose();
		}

		private PositionGroup currentGroup { get; set; }
		/// <summary>
		/// The unnamed group being built. It stays outside manager.Groups until OK succeeds.
		/// </summary>
		private PositionGroup newGroup { get; set; } = new("");
		private ErrorProvider error = new();

		private GroupManagerController(PositionsManager mgr, IGroupManagerView v)
		{
			this.view = v;
			manager = mgr;
			currentGroup = newGroup;

			allPositions = (from x in mgr.GetAllSegmentData()
							select new SinglePosition
							{
								Position = x.GetPositionId(),
								Description = x.Description,
								Unit = x.UnitOfMeasurement
							}).ToArray();

			// In virtual mode the grid stores no values. It asks DgvAllPositions_CellValueNeeded
			// for each cell, and RowCount sets how many rows it asks for.
			view.DgvAllPositions.VirtualMode = true;
			view.DgvAllPositions.CellValueNeeded += DgvAllPositions_CellValueNeeded;
			view.DgvAllPositions.RowCount = allPositions.Length;
			view.DgvAllPositions.AutoGenerateColumns = false;

			view.DgvGroupPositions.AutoGenerateColumns = true;

			view.AddPositionsToGroup.Click += AddPositionsToGroup_Click;
			view.RemovePositionsFromGroup.Click += RemovePositionsFromGroup_Click;

			view.NewGroupName.TextChanged += (_, e) =>
			{
				// The name goes straight into currentGroup, which is newGroup here, because this
				// text box is disabled while an existing group is being edited.
				currentGroup.Name = view.NewGroupName.Text.Trim();
				ValidateGroupName();
			};

			view.Ok.Click += (_, e) =>
			{
				bool valid = ValidateGroupName();
				valid = valid && ValidateGroupData();
				if (!valid) return;

				// A new group is added only here, after name and content pass validation; an
				// edited existing group is already in manager.Groups.
				if (currentGroup == newGroup)
					mgr.Groups.Add(currentGroup);
				view.Close();
			};

			view.ExistingGroups.Enabled = false;
			if (mgr.Groups.Count == 0)
			{
				view.EditExistingGroup.Enabled = false;
			}
			else
			{
				view.ExistingGroups.DisplayMember = "Name";
				view.ExistingGroups.ValueMember = "Name";
				view.ExistingGroups.DataSource = mgr.Groups;

				view.ExistingGroups.SelectedIndex = 0;
				view.EditExistingGroup.CheckedChanged += (_, e) =>
				{
					if (view.EditExistingGroup.Checked)
					{
						// Switching modes points both grids at the other group. Positions already
						// added to newGroup are kept in case the user switches back.
						currentGroup = view.ExistingGroups.SelectedItem as PositionGroup;
						view.NewGroupName.Enabled = false;
						view.ExistingGroups.Enabled = true;
					}
					else
					{
						currentGroup = newGroup;
						view.NewGroupName.Enabled = true;
						view.ExistingGroups.Enabled = false;
					}
					RefreshCurrentGroupPositions();
				};

				view.ExistingGroups.SelectedIndexChanged += (_, e) =>
				{
					var eGroup = view.ExistingGroups.SelectedItem as PositionGroup;
					if (view.EditExistingGroup.Checked && eGroup != null)
						currentGroup = eGroup;
					RefreshCurrentGroupPositions();
				};
			}

			view.DgvAllPositions.RowPrePaint += DgvAllPositions_RowPrePaint;
			view.DgvAllPositions.RowPostPaint += DgvAllPositions_RowPostPaint;
			view.DgvAllPositions.CellPainting += DgvAllPositions_CellPainting;
		}

		private void DgvAllPositions_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (e.RowIndex == -1) return;
			if (e.ColumnIndex != 0) return;

			// The cell is painted normally first. A stroke from bottom-left to top-right then
			// marks positions already in the group, and Handled stops the grid from painting over
			// it.
			e.Paint(e.ClipBounds, e.PaintParts);

			var single = allPositions[e.RowIndex];
			if (currentGroup.HasPosition(single.Position))
			{
				var pen = Pens.Black;
				// A white pen keeps the stroke visible against the selection highlight.
				if (e.State.HasFlag(DataGridViewElementStates.Selected))
					pen = Pens.White;

				e.Graphics.DrawLine(pen,
					e.CellBounds.X + 2, e.CellBounds.Y + e.CellBounds.Height - 4,
					e.CellBounds.X + e.CellBounds.Width - 4, e.CellBounds.Y + 2
				);
			}

			e.Handled = true;
		}

		private void DgvAllPositions_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
		}

		private void DgvAllPositions_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
		{
			var i = e.RowIndex;
			if (i == -1) return;

			var row = view.DgvAllPositions.Rows[i];
			// Reading Value here goes through CellValueNeeded, because the grid is in virtual
			// mode.
			var posId = row.Cells[0].Value as string;
			if (currentGroup.HasPosition(posId))
			{
				row.DefaultCellStyle.ForeColor = Color.LightGray;
			}
			else
			{
				row.DefaultCellStyle.ForeColor = SystemColors.ControlText;
			}
		}

		private bool ValidateGroupName()
		{
			if (view.EditExistingGroup.Checked)
				return true;   // for now - validation is not needed 

			error.Clear();

			var name = currentGroup.Name;
			if (string.IsNullOrEmpty(name))
			{
				error.SetError(view.NewGroupName, "Name of the group is empty!");
				return false;
			}
			else if (manager.Groups.Where(x => x.Name == name).Any())
			{
				// The name match is exact and case-sensitive, so "Walls" and "walls" can both
				// exist.
				error.SetError(view.NewGroupName, "Group already exists!");
				return false;
			}
			return true;
		}

		private bool ValidateGroupData()
		{
			if (!currentGroup.Positions.Any())
			{
				var text = "Group is empty. Please add positions first.";
				text = "Gruppenname: Bitte zunächst die Positionen erstellen!";

				MessageBox.Show(text, "",
					 MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		private void AddPositionsToGroup_Click(object sender, EventArgs e)
		{
			if ((view.DgvAllPositions.SelectedRows?.Count ?? 0) == 0)
				return;

			var selectIndices = view.DgvAllPositions.SelectedRows.Cast<DataGridViewRow>()
				.Select(x => x.Index).ToList();
			currentGroup.AddPositions(selectIndices.Select(x => allPositions[x].Position).ToArray());

			RefreshCurrentGroupPositions();
			view.RemovePositionsFromGroup.Enabled = true;
			view.DgvAllPositions.Invalidate();
		}

		private void RemovePositionsFromGroup_Click(object sender, EventArgs e)
		{
			if ((view.DgvGroupPositions.SelectedRows?.Count ?? 0) == 0)
				return;

			// The first cell of each row in the group grid holds the position id that
			// RefreshCurrentGroupPositions added.
			var selectedPositions = view.DgvGroupPositions.SelectedRows.Cast<DataGridViewRow>()
				.Select(x => x.Cells[0].Value as string).ToList();

			selectedPositions.ForEach(x => currentGroup.DeletePosition(x));

			RefreshCurrentGroupPositions();
			if (selectedPositions.Count == 0)
				view.RemovePositionsFromGroup.Enabled = false;
			view.DgvAllPositions.Invalidate();
		}

		private void RefreshCurrentGroupPositions()
		{
			// Rebuilds the group grid in sorted order and enables the remove button only while the
			// group has positions.
			view.DgvGroupPositions.Rows.Clear();
			foreach (var pos in currentGroup.Positions.OrderBy(x => x))
				view.DgvGroupPositions.Rows.Add(pos);

			view.RemovePositionsFromGroup.Enabled = currentGroup.Positions.Any();
			view.DgvAllPositions.Invalidate();
		}

		private void DgvAllPositions_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			// Header requests carry an index of -1 and get no value. Columns 0, 1 and 2 show the
			// position id, description and unit.
			if (e.RowIndex == -1 || e.ColumnIndex == -1) return;

			var row = allPositions[e.RowIndex];
			switch (e.ColumnIndex)
			{
				case 0:
					e.Value = row.Position;
					break;

				case 1:
					e.Value = row.Description;
					break;

				case 2:
					e.Value = row.Unit;
					break;
			}
		}
	}

	/// <summary>
	/// Row model for the all-positions grid, copied from each SegmentData when the controller is
	/// built.
	/// </summary>
	internal class SinglePosition
	{
		public string Position { get; set; }
		public string Description { get; set; }
		public string Unit { get; set; }
	}
}
