/*
 * Tracks which grid columns are visible by combining the user's choice with a pipe or shaft mode.
 * UserColumns holds the user's choice and PipeColumns and ShaftColumns mark the columns for each
 * mode. CurrentColumns records what the last call set. The Set methods fill these arrays, and the
 * Switch methods then write the combined result to the grid's columns. Each index must be below
 * the count given at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace Inventory.View.StatusDataControl
{
	public class LeftDGVManagerVisibleColumns
	{
		public bool[] UserColumns { get; private set; }
		public bool[] CurrentColumns { get; private set; }
		public bool[] PipeColumns { get; private set; }
		public bool[] ShaftColumns { get; private set; }

		int columnCount;
		/// <summary>
		/// Writes only the user choice; CurrentColumns and the grid change on the next switch.
		/// </summary>
		public bool this[int index]
		{
			get => UserColumns[index];
			set => UserColumns[index] = value;
		}

		public LeftDGVManagerVisibleColumns(int columnCount)
		{
			this.columnCount = columnCount;
			UserColumns = Enumerable.Repeat(true, columnCount).ToArray();
			CurrentColumns = Enumerable.Repeat(true, columnCount).ToArray();
			PipeColumns = Enumerable.Repeat(false, columnCount).ToArray();
			ShaftColumns = Enumerable.Repeat(false, columnCount).ToArray();
		}
		public void SetUserColumns(params int[] indexes)
		{
			HashSet<int> hs = new(indexes);
			// Listed indices become visible in both arrays and all others hidden; duplicates
			// collapse and indices outside the range are ignored.
			for (int i = 0; i < columnCount; i++) CurrentColumns[i] = UserColumns[i] = hs.Contains(i);
		}
		public void SetPipeColumns(params int[] indexes)
		{
			// Marks only accumulate; nothing here clears an earlier mark.
			foreach (int i in indexes) PipeColumns[i] = true;
		}
		public void SetShaftColumns(params int[] indexes)
		{
			foreach (int i in indexes) ShaftColumns[i] = true;
		}

		public void SwitchToPipe(DataGridViewColumnCollection columns)
		{
			for (int i = 0; i < columnCount; i++)
			{
				bool b = true;
				// PipeColumns is checked first, so a column marked for both modes is treated as a
				// pipe column. Columns in neither set keep their current visibility.
				if (PipeColumns[i]) { b = true; }
				else if (ShaftColumns[i]) { b = false; }
				else continue;
				// A pipe column the user left visible shows. A shaft column hides even if the user
				// chose it.
				columns[i].Visible = CurrentColumns[i] = UserColumns[i] & b;
			}
		}
		public void SwitchToShaft(DataGridViewColumnCollection columns)
		{
			for (int i = 0; i < columnCount; i++)
			{
				bool b = true;
				if (PipeColumns[i]) { b = false; }
				else if (ShaftColumns[i]) { b = true; }
				else continue;
				columns[i].Visible = CurrentColumns[i] = UserColumns[i] & b;
			}
		}
	}
}
