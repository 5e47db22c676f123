using System;
using System.Drawing;
using System.Windows.Forms;

namespace Inventory.View.DataGridViewColumnReorderingControl
{
	/// <summary>
	/// Column picker: the columns in display order (number, name, displayed), moved with the
	/// buttons or by dragging; the column groups on top.
	/// </summary>
	public class DataGridViewColumnReorderingView : Form, IDataGridViewColumnReorderingView
	{
		public event Action ButtonOk_Click;
		public event Action CreateNewGroup;
		public event Action DeleteGroup;
		public event Action ButtonMoveUp_Click;
		public event Action ButtonMoveDown_Click;
		public event Action ButtonToggle_Click;
		public event Action ButtonResetOrder_Click;
		public event Action ClosingStarted;

		public DataGridView DataGridViewMain { get; } = new DataGridView();
		public ComboBox Groups { get; } = new ComboBox();
		public string FormText { set => Text = value; }

		public DataGridViewColumnReorderingView()
		{
			ClientSize = new Size(420, 520);
			StartPosition = FormStartPosition.CenterParent;
			MinimumSize = new Size(320, 300);

			Groups.SetBounds(12, 12, 230, 21);
			Groups.DropDownStyle = ComboBoxStyle.DropDownList;
			var newGroup = new Button { Text = "New group", Bounds = new Rectangle(250, 11, 75, 23) };
			var deleteGroup = new Button { Text = "Delete", Bounds = new Rectangle(331, 11, 75, 23) };
			newGroup.Click += (_, __) => CreateNewGroup?.Invoke();
			deleteGroup.Click += (_, __) => DeleteGroup?.Invoke();

			DataGridViewMain.SetBounds(12, 42, 310, 436);
			DataGridViewMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			DataGridViewMain.AllowUserToAddRows = false;
			DataGridViewMain.AllowUserToDeleteRows = false;
			DataGridViewMain.RowHeadersVisible = false;
			DataGridViewMain.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			DataGridViewMain.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			DataGridViewMain.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "#", ReadOnly = true, FillWeight = 20, SortMode = DataGridViewColumnSortMode.NotSortable });
			DataGridViewMain.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Column", ReadOnly = true, SortMode = DataGridViewColumnSortMode.NotSortable });
			DataGridViewMain.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Displayed", FillWeight = 35 });

			var right = AnchorStyles.Top | AnchorStyles.Right;
			var up = new Button { Text = "Up", Bounds = new Rectangle(331, 42, 75, 23), Anchor = right };
			var down = new Button { Text = "Down", Bounds = new Rectangle(331, 71, 75, 23), Anchor = right };
			var toggle = new Button { Text = "Toggle", Bounds = new Rectangle(331, 110, 75, 23), Anchor = right };
			var reset = new Button { Text = "Reset order", Bounds = new Rectangle(331, 139, 75, 23), Anchor = right };
			var ok = new Button { Text = "OK", Bounds = new Rectangle(250, 486, 75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			var cancel = new Button { Text = "Cancel", Bounds = new Rectangle(331, 486, 75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel };
			up.Click += (_, __) => ButtonMoveUp_Click?.Invoke();
			down.Click += (_, __) => ButtonMoveDown_Click?.Invoke();
			toggle.Click += (_, __) => ButtonToggle_Click?.Invoke();
			reset.Click += (_, __) => ButtonResetOrder_Click?.Invoke();
			ok.Click += (_, __) =>
			{
				ButtonOk_Click?.Invoke();
				DialogResult = DialogResult.OK;
			};
			FormClosing += (_, __) => ClosingStarted?.Invoke();

			Controls.AddRange(new Control[] { Groups, newGroup, deleteGroup, DataGridViewMain, up, down, toggle, reset, ok, cancel });
			CancelButton = cancel;
		}
	}
}
