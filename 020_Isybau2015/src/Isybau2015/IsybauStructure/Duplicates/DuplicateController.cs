using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Isybau2015.IsybauStructure.DuplicateViews;

namespace Isybau2015.IsybauStructure.Duplicates
{
	/// <summary>
	/// Lets the user choose, conflict by conflict, which of two duplicate values is kept
	/// (FieldSelector.Selected). Closing the view keeps the current choices.
	/// </summary>
	public class DuplicateController
	{
		private readonly IDuplicateView view;
		private readonly List<DuplicateData> data;
		private int current;

		private DuplicateController(IDuplicateView view, string title, List<DuplicateData> data)
		{
			this.view = view;
			this.data = data;
			view.Info = title;
			view.TotalConflicts = data.Count;
			view.DGVMain.Columns.Add("Field", "Feld");
			view.DGVMain.Columns.Add("Value1", "Wert 1");
			view.DGVMain.Columns.Add("Value2", "Wert 2");
			// Header clicks arrive with RowIndex -1; Select filters them.
			view.DGVMain.CellClick += (s, e) => Select(e.RowIndex, e.ColumnIndex);
			view.ButtonNext_Click += Next;
			view.ButtonAllValue1_Click += () => SelectAll(FieldSelector.SelectedValue.VALUE_1);
			view.ButtonAllValue2_Click += () => SelectAll(FieldSelector.SelectedValue.VALUE_2);
			Show(0);
		}

		public static void ShowView(string title, List<DuplicateData> data)
		{
			// Nothing is shown for a null or empty list.
			if (data == null || data.Count == 0)
				return;
			using (var form = new DuplicateView())
			{
				form.Text = title;
				// Not stored; the view's event handlers keep the controller alive while the dialog
				// runs.
				new DuplicateController(form, title, data);
				form.ShowDialog();
			}
		}

		private void Show(int index)
		{
			current = index;
			// Includes the shown conflict: the first of 10 shows 10 / 10.
			view.RemainingConflicts = data.Count - index;
			var d = data[index];
			view.Name = d.Id.Name;
			view.Type = d.Id.TypeString;
			view.Subtype = d.Id.Subtype;
			view.Date = d.InspectionDate?.ToShortDateString() ?? "";
			view.DGVMain.Rows.Clear();
			foreach (var f in d.Fields)
				view.DGVMain.Rows.Add(f.Name, f.Value1, f.Value2);
			// Colouring assumes row r shows Fields[r], as the rows were just added in that order.
			Paint();
		}

		private void Paint()
		{
			var fields = data[current].Fields;
			for (int r = 0; r < fields.Count; r++)
			{
				var row = view.DGVMain.Rows[r];
				row.Cells[1].Style.BackColor = fields[r].Selected == FieldSelector.SelectedValue.VALUE_1 ? Color.LightGreen : Color.White;
				row.Cells[2].Style.BackColor = fields[r].Selected == FieldSelector.SelectedValue.VALUE_2 ? Color.LightGreen : Color.White;
			}
		}

		private void Select(int row, int column)
		{
			var fields = data[current].Fields;
			// Column 0 holds the field name; fields marked NONE are never changed here.
			if (row < 0 || row >= fields.Count || column < 1 || fields[row].Selected == FieldSelector.SelectedValue.NONE)
				return; // equal values need no choice
			// Any column other than 1, here only column 2, picks the second value.
			fields[row].Selected = column == 1 ? FieldSelector.SelectedValue.VALUE_1 : FieldSelector.SelectedValue.VALUE_2;
			Paint();
		}

		private void Next()
		{
			// After the last conflict the view closes and ShowDialog returns.
			if (current + 1 < data.Count)
				Show(current + 1);
			else
				((Form)view).Close();
		}

		/// <summary>
		/// Sets every differing field of this and all following conflicts and closes the view.
		/// </summary>
		private void SelectAll(FieldSelector.SelectedValue value)
		{
			// Earlier conflicts keep their choices, and NONE fields stay NONE.
			foreach (var f in data.Skip(current).SelectMany(d => d.Fields).Where(f => f.Selected != FieldSelector.SelectedValue.NONE))
				f.Selected = value;
			((Form)view).Close();
		}
	}
}
