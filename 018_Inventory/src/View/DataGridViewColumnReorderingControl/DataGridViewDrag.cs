using System;
using System.Drawing;
using System.Windows.Forms;

namespace Inventory.View.DataGridViewColumnReorderingControl
{
	/// <summary>
	/// Moves a row of the grid to another place by dragging it with the left mouse button.
	/// </summary>
	public class DataGridViewDrag
	{
		private readonly DataGridView dgv;
		private Rectangle dragBox = Rectangle.Empty;
		private int dragRow = -1;

		/// <summary>
		/// Asked with the row index before a drag starts; false refuses the row.
		/// </summary>
		public event Func<int, bool> RowAllowedToDrag;

		public DataGridViewDrag(DataGridView dgv)
		{
			this.dgv = dgv;
			dgv.AllowDrop = true;
			dgv.MouseDown += (_, e) =>
			{
				dragRow = dgv.HitTest(e.X, e.Y).RowIndex;
				dragBox = Rectangle.Empty;
				if (dragRow < 0 || e.Button != MouseButtons.Left || RowAllowedToDrag?.Invoke(dragRow) == false)
					return;
				Size size = SystemInformation.DragSize;
				dragBox = new Rectangle(new Point(e.X - size.Width / 2, e.Y - size.Height / 2), size);
			};
			dgv.MouseMove += (_, e) =>
			{
				if ((e.Button & MouseButtons.Left) != 0 && dragBox != Rectangle.Empty && !dragBox.Contains(e.X, e.Y))
					dgv.DoDragDrop(dgv.Rows[dragRow], DragDropEffects.Move);
			};
			dgv.DragOver += (_, e) => e.Effect = DragDropEffects.Move;
			dgv.DragDrop += (_, e) =>
			{
				Point p = dgv.PointToClient(new Point(e.X, e.Y));
				int target = dgv.HitTest(p.X, p.Y).RowIndex;
				if (target < 0 || dragRow < 0 || target == dragRow || RowAllowedToDrag?.Invoke(target) == false)
					return;
				DataGridViewRow row = dgv.Rows[dragRow];
				dgv.Rows.RemoveAt(dragRow);
				dgv.Rows.Insert(target, row);
				dgv.CurrentCell = row.Cells[1];
				dragRow = -1;
			};
		}
	}
}
