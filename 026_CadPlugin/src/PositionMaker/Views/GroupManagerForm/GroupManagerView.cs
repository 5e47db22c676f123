/*
 * Declares the group manager's controls as an interface and builds them in a fixed-size form. The
 * form has two read-only, row-selecting grids side by side with the add and remove buttons between
 * them, the name box and existing-group list above, and OK and Cancel below. The controls are
 * created in the property initializers, so they already exist when the constructor sets the grid
 * options and columns and places them on the form. Cancel stays a local button that the interface
 * does not expose.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CadPlugin.PositionMaker.Views.GroupManagerForm
{
	/// <summary>
	/// The controls the group manager works with: all positions, the group's positions, add/remove,
	/// the new group's name or an existing group to edit, and OK.
	/// </summary>
	internal interface IGroupManagerView
	{
		DataGridView DgvAllPositions { get; }
		DataGridView DgvGroupPositions { get; }
		Button AddPositionsToGroup { get; }
		Button RemovePositionsFromGroup { get; }
		Button Ok { get; }
		TextBox NewGroupName { get; }
		ComboBox ExistingGroups { get; }
		CheckBox EditExistingGroup { get; }
		/// <summary>
		/// The form declares no Close of its own; the inherited Form.Close satisfies this member.
		/// </summary>
		void Close();
	}

	internal class GroupManagerView : Form, IGroupManagerView
	{
		public DataGridView DgvAllPositions { get; } = new DataGridView { Name = "dataGridViewAllPositions", Location = new Point(12, 70), Size = new Size(330, 300) };
		public DataGridView DgvGroupPositions { get; } = new DataGridView { Name = "dataGridViewGroupPositions", Location = new Point(400, 70), Size = new Size(200, 300) };
		public Button AddPositionsToGroup { get; } = new Button { Name = "buttonAdd", Text = ">", Location = new Point(350, 150), Size = new Size(40, 23) };
		/// <summary>
		/// Starts disabled, unlike the add button.
		/// </summary>
		public Button RemovePositionsFromGroup { get; } = new Button { Name = "buttonRemove", Text = "<", Location = new Point(350, 180), Size = new Size(40, 23), Enabled = false };
		/// <summary>
		/// OK has no DialogResult and is not the AcceptButton, so clicking it does not close the
		/// dialog by itself.
		/// </summary>
		public Button Ok { get; } = new Button { Name = "buttonOk", Text = "OK", Location = new Point(444, 380) };
		public TextBox NewGroupName { get; } = new TextBox { Name = "textBoxNewGroupName", Location = new Point(130, 12), Size = new Size(200, 20) };
		/// <summary>
		/// DropDownList lets the user choose only a listed group, not type a name.
		/// </summary>
		public ComboBox ExistingGroups { get; } = new ComboBox { Name = "comboBoxExistingGroups", Location = new Point(130, 40), Size = new Size(200, 21), DropDownStyle = ComboBoxStyle.DropDownList };
		public CheckBox EditExistingGroup { get; } = new CheckBox { Name = "checkBoxEditExistingGroup", Text = "Gruppe ändern", Location = new Point(12, 40), AutoSize = true };

		public GroupManagerView()
		{
			// Both grids only display data: there is no new-row line and no editing, and a click
			// selects the whole row.
			foreach (var grid in new[] { DgvAllPositions, DgvGroupPositions })
			{
				grid.AllowUserToAddRows = false;
				grid.ReadOnly = true;
				grid.RowHeadersVisible = false;
				grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			}
			// The first argument of each Add is the column name and the second is the header
			// shown.
			DgvAllPositions.Columns.Add("Position", "Position");
			DgvAllPositions.Columns.Add("Description", "Beschreibung");
			DgvAllPositions.Columns.Add("Unit", "Einheit");
			DgvGroupPositions.Columns.Add("Position", "Position");
			var cancel = new Button { Name = "buttonCancel", Text = "Abbruch", Location = new Point(525, 380), DialogResult = DialogResult.Cancel };
			Controls.AddRange(new Control[] { new Label { Text = "Neue Gruppe", Location = new Point(12, 15), AutoSize = true }, NewGroupName, EditExistingGroup, ExistingGroups,
				DgvAllPositions, AddPositionsToGroup, RemovePositionsFromGroup, DgvGroupPositions, Ok, cancel });
			// Escape triggers the cancel button, and its DialogResult closes the dialog as Cancel.
			CancelButton = cancel;
			ClientSize = new Size(612, 415);
			StartPosition = FormStartPosition.CenterParent;
			Text = "Gruppen";
		}
	}
}
