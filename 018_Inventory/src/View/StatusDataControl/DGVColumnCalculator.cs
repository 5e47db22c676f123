/*
 * Shows a tooltip with the sum of the cells selected in one DataGridView column. On each selection
 * change it checks that every selected cell shares a column, then adds up numeric text, int and
 * double values. If any value is something else, it shows the selected-cell count instead, or
 * nothing for a single cell. The tooltip sits at the right edge of the cell the mouse last entered
 * and stays for 20 seconds.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;


namespace Inventory.View.StatusDataControl
{
	public class DGVColumnCalculator
	{
		readonly DataGridView dataGridView;
		Point currentCell = new();
		readonly ToolTip toolTip = new();

		public DGVColumnCalculator(DataGridView dgv)
		{
			dataGridView = dgv;
			dgv.SelectionChanged += Dgv_SelectionChanged;
			dgv.MouseLeave += (_, __) => toolTip.Hide(dataGridView);
			dgv.CellMouseEnter += (_, e) => { currentCell.X = e.RowIndex; currentCell.Y = e.ColumnIndex; };
		}

		private void Dgv_SelectionChanged(object? sender, EventArgs e)
		{
			toolTip.Hide(dataGridView);
			int colIndex = -1;
			if (dataGridView.SelectedCells is not null)
			{
				foreach (DataGridViewCell cell in dataGridView.SelectedCells)
					if (colIndex == -1) colIndex = cell.ColumnIndex;
					else if (colIndex != cell.ColumnIndex) return;
			}
			// Also reached when nothing is selected, leaving the tooltip hidden.
			if (colIndex == -1) return;

			DataGridViewSelectedCellCollection? cells = dataGridView.SelectedCells;

			double total = 0;
			bool isOk = true; ;
			string s;
			foreach (DataGridViewCell cell in cells)
			{
				// A null value skips this branch, matches no numeric type and ends the sum. For
				// "1.5" and "2" the tooltip reads "= 3.50".
				if (!string.IsNullOrEmpty(cell.Value as string))
				{
					double v = 0;
					if (!double.TryParse(cell.Value as string, out v)) { isOk = false; break; }
					total += v;
				}
				else if (cell.Value is int) { total += (int)cell.Value; }
				else if (cell.Value is double) { total += (double)cell.Value; }
				else { isOk = false; break; }
			}

			s = "";
			if (isOk) { s = "= " + total.ToString("0.00"); }
			else { s = "total= " + cells.Count.ToString(); if (cells.Count == 1) return; }

			// Only the upper bounds are compared here.
			if (currentCell.X < dataGridView.Rows.Count && currentCell.Y < dataGridView.Columns.Count)
			{
				Rectangle r = dataGridView.GetCellDisplayRectangle(currentCell.Y, currentCell.X, true);
				Point p = new(r.Right, r.Y);

				toolTip.Show(s, dataGridView, p.X, p.Y, 1000 * 20);
			}
		}
	}
}
