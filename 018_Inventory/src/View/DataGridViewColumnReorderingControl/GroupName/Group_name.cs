using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Inventory.View.DataGridViewColumnReorderingControl.GroupName
{
	/// <summary>
	/// Asks the name of a new column group; an empty name or one already used is refused.
	/// </summary>
	public class Group_name : Form
	{
		private readonly HashSet<string> existing;
		private readonly TextBox textBoxName = new TextBox { Left = 12, Top = 12, Width = 260 };

		public string NameForGroup => textBoxName.Text.Trim();

		public Group_name(IEnumerable<string> existingNames)
		{
			existing = new HashSet<string>(existingNames);
			Text = "Group name";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(284, 76);
			var ok = new Button { Text = "OK", Left = 116, Top = 42 };
			var cancel = new Button { Text = "Cancel", Left = 197, Top = 42, DialogResult = DialogResult.Cancel };
			ok.Click += (_, __) =>
			{
				if (NameForGroup.Length == 0 || existing.Contains(NameForGroup))
				{
					MessageBox.Show("Enter a name that is not used yet.");
					return;
				}
				DialogResult = DialogResult.OK;
			};
			Controls.AddRange(new Control[] { textBoxName, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}
	}
}
