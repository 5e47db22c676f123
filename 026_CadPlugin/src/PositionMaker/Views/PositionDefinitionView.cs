using System.Drawing;
using System.Windows.Forms;
using CadPlugin.PositionMaker.Views.TreeSegmentDisplay;
using Inventory.Positions;
using Inventory.Positions.Definitions;

namespace CadPlugin.PositionMaker.Views
{
	/// <summary>
	/// Builds the positions: their structure (number of id segments, a letter as the last one), new
	/// groups and new positions below the selected group, titles, units and prices. OK hands the new
	/// structure (manager) to the caller; Cancel leaves the caller's data as it was.
	/// </summary>
	internal class PositionDefinitionView : Form
	{
		public PositionsManager manager { get; private set; } = new PositionsManager();
		private PositionDefinition definition;
		private readonly TreeSegmentDisplayController tree;
		private readonly NumericUpDown numericUpDownSegments = new NumericUpDown { Name = "numericUpDownSegments", Minimum = 2, Maximum = 6, Value = 3, Location = new Point(130, 12), Width = 50 };
		private readonly CheckBox checkBoxLastChar = new CheckBox { Name = "checkBoxLastChar", Text = "Buchstabe am Ende", Location = new Point(200, 12), AutoSize = true };

		public PositionDefinitionView()
		{
			var treeView = new TreeSegmentDisplayView { Location = new Point(12, 45), Size = new Size(660, 330) };
			tree = new TreeSegmentDisplayController(treeView, manager, true);
			var newGroup = new Button { Name = "buttonNewGroup", Text = "Neue Gruppe", Location = new Point(350, 10), AutoSize = true };
			newGroup.Click += (_, _) => Add(null);
			var newChild = new Button { Name = "buttonNewChild", Text = "Neu in Gruppe", Location = new Point(460, 10), AutoSize = true };
			newChild.Click += (_, _) => Add(tree.SelectedSegment as SegmentNode ?? tree.SelectedSegment?.Parent);
			var ok = new Button { Name = "buttonOk", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(516, 385) };
			var cancel = new Button { Name = "buttonCancel", Text = "Abbruch", DialogResult = DialogResult.Cancel, Location = new Point(597, 385) };
			Controls.AddRange(new Control[] { new Label { Text = "Segmente", Location = new Point(12, 15), AutoSize = true }, numericUpDownSegments, checkBoxLastChar, newGroup, newChild, treeView, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
			ClientSize = new Size(684, 420);
			StartPosition = FormStartPosition.CenterParent;
			Text = "Positionen erstellen";
		}

		/// <summary>Edits a copy of the existing positions, with the structure they were made with.</summary>
		public void InitializeWithExistingData(PositionsManager data)
		{
			manager = data.Clone();
			definition = PositionDefinition.CreateFrom(manager);
			numericUpDownSegments.Value = definition.NumberOfSegments;
			numericUpDownSegments.Enabled = checkBoxLastChar.Enabled = false;
			tree.SetNewDataSource(manager);
		}

		/// <summary>A new group with its first position, or a new child of the given group.</summary>
		private void Add(SegmentNode parent)
		{
			if (definition == null)
			{
				definition = new PositionDefinition();
				definition.SetNumberOfSegments((int)numericUpDownSegments.Value, checkBoxLastChar.Checked);
				numericUpDownSegments.Enabled = checkBoxLastChar.Enabled = false;
			}
			if (parent == null) manager.CreateNewSegment(definition);
			else parent.CreateNewChild(definition);
			tree.SetNewDataSource(manager);
		}
	}
}
