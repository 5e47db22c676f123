/*
 * Shows the shaft status records as a read-only grid whose cell values are supplied on request
 * from an array of records. The constructor adds one text column per name in AllColumnNames, in
 * that order, so each column's collection index matches a case in the column-number switch of
 * getValueForCell. Hiding or reordering columns only changes Visible and DisplayIndex, never that
 * index. PopulateData copies the records into displayedData, which CellValueNeeded reads and
 * sortByColumns reorders in place. Visibility and order come from a ColumnGroupsManager, and each
 * time they are applied RepopulateDataRequest is raised so the owner can push data again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Inventory.Model.ColumnsGroups;
using Inventory.View.DataGridViewColumnReorderingControl;
using Inventory.View.DGVMultiColumnSorts;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten;

namespace Inventory.View.StatusDataControl
{
	public class RightDGVShaftManager : IDisposable
	{
		private MainFormStatusText statusText;
		private ColumnGroupsManager columnsManager = null;
		private readonly DataGridView dataGridView;
		private DGVMultiColumnSort multiSortManager = null;
		/// <summary>
		/// Rows in display order; null until PopulateData receives a collection, and reordered in
		/// place by sortByColumns.
		/// </summary>
		private KZustand[] displayedData;
		/// <summary>
		/// Starts with an empty handler so it can be raised even when nobody has subscribed.
		/// </summary>
		public event Action RepopulateDataRequest = () => { };
		// get film name, return empty string if not available
		public event Func<string> FilmNameNeeded;
		/// <summary>
		/// Column objects keyed by column name; the grid receives them in AllColumnNames order, not
		/// dictionary order.
		/// </summary>
		private Dictionary<string, DataGridViewColumn> allColumns = new Dictionary<string, DataGridViewColumn>();

		public RightDGVShaftManager(DataGridView dgv, MainFormStatusText status)
		{
			this.dataGridView = dgv;
			statusText = status;
			// Clearing first makes the columns added below start at index 0, which the index
			// switch in getValueForCell depends on.
			dgv.Columns.Clear();
			// The position of each name here fixes its column index, so this list must stay in
			// step with getValueForCell: for example the 14th name (index 13) maps to
			// Klassifizierung.Dichtheit.SZDeAutoFormatted.
			this.AllColumnNames = new List<string>()
			{
				IsybauColumns.InspKZusVertikaleLage.Name,
				IsybauColumns.InspKZusInspektionsKode.Name,
				IsybauColumns.InspKZusCharakterisierung1.Name,
				IsybauColumns.InspKZusCharakterisierung2.Name,
				IsybauColumns.InspKZusVerbindung.Name,
				IsybauColumns.InspKZusStreckenschaden.Name,
				IsybauColumns.InspKZusStreckenschadenLfdNr.Name,
				IsybauColumns.InspKZusSchachtbereich.Name,
				IsybauColumns.InspKZusPositionVon.Name,
				IsybauColumns.InspKZusPositionBis.Name,
				IsybauColumns.InspKZusKVerfahrenSanierung.Name,
				IsybauColumns.InspKZusFotodatei.Name,
				IsybauColumns.InspKZusKommentar.Name,
				IsybauColumns.KZusKlasDichSZDeAuto.Name,
				IsybauColumns.KZusKlasDichSKDeAuto.Name,
				IsybauColumns.KZusKlasStandSZSeAuto.Name,
				IsybauColumns.KZusKlasStandSKSeAuto.Name,
				IsybauColumns.KZusKlasBetrSZBeAuto.Name,
				IsybauColumns.KZusKlasBetrSKBeAuto.Name,
				IsybauColumns.KZusKlasMaxSZeAuto.Name,
				IsybauColumns.KZusKlasMaxSKeAuto.Name
			};
			columnsManager = new ColumnGroupsManager();
			columnsManager.Load(AllColumnNames, AllColumnNames.Take(1), "Status", "Shaft");

			this.allColumns.Add(IsybauColumns.InspKZusVertikaleLage.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.InspKZusVertikaleLage));
			this.allColumns.Add(IsybauColumns.InspKZusInspektionsKode.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.InspKZusInspektionsKode));
			this.allColumns.Add(IsybauColumns.InspKZusCharakterisierung1.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.InspKZusCharakterisierung1));
			this.allColumns.Add(IsybauColumns.InspKZusCharakterisierung2.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.InspKZusCharakterisierung2));
			this.allColumns.Add(IsybauColumns.InspKZusVerbindung.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.InspKZusVerbindung));
			this.allColumns.Add(IsybauColumns.InspKZusStreckenschaden.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.InspKZusStreckenschaden));
			this.allColumns.Add(IsybauColumns.InspKZusStreckenschadenLfdNr.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.InspKZusStreckenschadenLfdNr));
			this.allColumns.Add(IsybauColumns.InspKZusSchachtbereich.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.InspKZusSchachtbereich));
			this.allColumns.Add(IsybauColumns.InspKZusPositionVon.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.InspKZusPositionVon));
			this.allColumns.Add(IsybauColumns.InspKZusPositionBis.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.InspKZusPositionBis));
			this.allColumns.Add(IsybauColumns.InspKZusKVerfahrenSanierung.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.InspKZusKVerfahrenSanierung));
			this.allColumns.Add(IsybauColumns.InspKZusFotodatei.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.InspKZusFotodatei));
			this.allColumns.Add(IsybauColumns.InspKZusKommentar.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.InspKZusKommentar));
			this.allColumns.Add(IsybauColumns.KZusKlasDichSZDeAuto.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.KZusKlasDichSZDeAuto));
			this.allColumns.Add(IsybauColumns.KZusKlasDichSKDeAuto.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.KZusKlasDichSKDeAuto));
			this.allColumns.Add(IsybauColumns.KZusKlasStandSZSeAuto.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.KZusKlasStandSZSeAuto));
			this.allColumns.Add(IsybauColumns.KZusKlasStandSKSeAuto.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.KZusKlasStandSKSeAuto));
			this.allColumns.Add(IsybauColumns.KZusKlasBetrSZBeAuto.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.KZusKlasBetrSZBeAuto));
			this.allColumns.Add(IsybauColumns.KZusKlasBetrSKBeAuto.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.KZusKlasBetrSKBeAuto));
			this.allColumns.Add(IsybauColumns.KZusKlasMaxSZeAuto.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.KZusKlasMaxSZeAuto));
			this.allColumns.Add(IsybauColumns.KZusKlasMaxSKeAuto.Name, DGVColumnFactory.CreateTextBoxColumn(IsybauColumns.KZusKlasMaxSKeAuto));

			// readonly all
			foreach (var item in allColumns)
			{
				// Every column is display-only and gets automatic sort mode.
				if (item.Value is DataGridViewTextBoxColumn) ((DataGridViewTextBoxColumn)item.Value).ReadOnly = true;
				item.Value.SortMode = DataGridViewColumnSortMode.Automatic;
			}


			// Adding in list order is what makes column index n match case n in getValueForCell; a
			// name with no entry in allColumns throws KeyNotFoundException here.
			foreach (var name in this.AllColumnNames)
			{
				var column = allColumns[name];
				column.MinimumWidth = 70;
				column.SortMode = DataGridViewColumnSortMode.Automatic;
				dataGridView.Columns.Add(column);
			}

			dataGridView.ShowCellToolTips = true;
			dataGridView.CellToolTipTextNeeded += (_, e) =>
			{
				if (e.RowIndex == -1) return; // skip headers
				if (e.ColumnIndex == dataGridView.Columns[IsybauColumns.InspRZusTimecode.Name]?.Index)
				{
					// A missing handler and a null result both count as no film, which leaves the
					// tooltip empty.
					var filmName = FilmNameNeeded?.Invoke() ?? "";
					e.ToolTipText = (!string.IsNullOrEmpty(filmName) ? $"Film: \"{filmName}\" \nDouble click to start the film." : null);
				}
			};

			// Sort requests from the multi-column sort helper are routed to sortByColumns.
			this.multiSortManager = new DGVMultiColumnSort(dataGridView, this.sortByColumns);
			// Must run after the columns exist, since it sets Visible and DisplayIndex on them; it
			// also raises RepopulateDataRequest straight away.
			initializeColumns();


			// Cell text is looked up in displayedData when the grid asks for it instead of being
			// stored in the grid.
			dataGridView.CellValueNeeded += DataGridView_CellValueNeeded;
			dataGridView.CellValuePushed += DataGridView_CellValuePushed;
			dataGridView.CellMouseEnter += (_, e) =>
			{
				// Hovering a cell shows the description of its column; leaving hides it again.
				status.ShowIsybauColumnDescription(dataGridView, e.ColumnIndex);
			};
			dataGridView.CellMouseLeave += (_, __) => status.HideMessage();
		}
		public void Dispose()
		{
			if (multiSortManager != null) multiSortManager.Dispose();
		}
		/// <summary>
		/// The last primary sort column and its direction, kept so a repeated request on the same
		/// column flips direction; -1 means nothing has been sorted yet.
		/// </summary>
		private int columnSortIndex = -1;
		private SortOrder columnSortOrder = SortOrder.None;
		/// <summary>
		/// Only the first index in columns drives the toggle: clicking column 2 gives ascending,
		/// column 2 again gives descending, then column 5 gives ascending. The full
		/// ColumnsComparisonOrder still goes to the comparer, and the grid is invalidated so it
		/// asks for the reordered values.
		/// </summary>
		private void sortByColumns(ColumnsComparisonOrder columns)
		{
			// An open edit is ended first so it does not stay on a row that is about to move.
			if (dataGridView.IsCurrentCellInEditMode) dataGridView.EndEdit();

			var sortColumnIndex = columns.Indexes.First();
			var sortColumn = dataGridView.Columns[sortColumnIndex];

			if (columnSortIndex == -1)
			{
				this.columnSortOrder = SortOrder.Ascending;
				this.columnSortIndex = sortColumnIndex;
			}
			else if (columnSortIndex == sortColumnIndex)
			{
				this.columnSortOrder = this.columnSortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
			}
			else
			{
				this.columnSortIndex = sortColumnIndex;
				this.columnSortOrder = SortOrder.Ascending;
			}
			var sortOrder = columnSortOrder == SortOrder.Ascending ? 1 : -1;

			// With no data loaded, only the remembered column and direction change.
			if (displayedData != null)
			{
				Array.Sort(displayedData,
					new ColumnsComparer<KZustand>(columnSortOrder, getValueForCell, columns));
			}

			this.dataGridView.Invalidate();
		}

		private void DataGridView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
		{
		}

		private void DataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			var cellValue = getValueForCell(e.RowIndex, e.ColumnIndex);
			// A null value leaves e.Value as the grid supplied it, so missing properties show as
			// blank cells.
			if (cellValue != null) e.Value = cellValue;
			else return;
		}

		// grid has no data, owner must repopulate it
		private void OnRepopulateDataRequest()
		{
			RepopulateDataRequest();
		}

		public ICollection<string> AllColumnNames { get; private set; }

		/// <summary>
		/// Checks only the name against the photo file column; no cell is read.
		/// </summary>
		public bool IsFotoColumn(string columnName) =>
			columnName == IsybauColumns.InspKZusFotodatei.Name;

		/// <summary>
		/// A visible column's DisplayIndex becomes its position in visibleColumnNames, and hidden
		/// columns are placed after all visible ones in collection order. For example, with 3
		/// visible names the hidden columns get display indexes 3, 4, 5 and so on. Only display
		/// order changes, so the collection indexes used by getValueForCell stay fixed.
		/// </summary>
		private void initializeColumns()
		{
			var visibleColumnNames = columnsManager.VisibleColumnNames().ToList();
			var visibleColumnsHashSet = new HashSet<string>(visibleColumnNames);


			// Layout is suspended while many DisplayIndex values change, then resumed without
			// forcing an immediate layout pass.
			dataGridView.SuspendLayout();
			var index = visibleColumnNames.Count;
			foreach (DataGridViewColumn column in dataGridView.Columns)
			{
				var columnName = column.Name;
				var columnIndex = visibleColumnNames.IndexOf(columnName);
				if (columnIndex > -1)
				{
					column.Visible = true;
					column.DisplayIndex = columnIndex;
				}
				else
				{
					column.Visible = false;
					column.DisplayIndex = index++; //Workaround to prevent control from reordering series of invisible columns 
				}
			}
			dataGridView.ResumeLayout(false);
			dataGridView.Invalidate();
			this.OnRepopulateDataRequest();
		}

		public void StartColumnReorderingForm()
		{
			var handler = new DataGridViewColumnReorderingController();
			var result = handler.OpenForm(columnsManager.ColumnGroups, "Status/Shafts");
			// Only an OK result saves the groups and reapplies them; any other result leaves the
			// grid as it was.
			if (result == DialogResult.OK)
			{
				columnsManager.Save();
				initializeColumns();
			}
		}




		/// <summary>
		/// RowCount is cleared before the array is replaced so no cell is requested for an old row
		/// index, and a null collection leaves the grid empty. ToArray gives a separate array that
		/// sorting can reorder without touching the caller's collection.
		/// </summary>
		public void PopulateData(IEnumerable<KZustand> collection)
		{
			dataGridView.RowCount = 0;
			displayedData = null;
			if (collection == null) return;
			displayedData = collection.ToArray();
			dataGridView.RowCount = displayedData.Length;

		}

		/// <summary>
		/// Maps a collection column index to a record property: 0 to 12 read the record itself and
		/// 13 to 20 read its Klassifizierung. The result is null when Klassifizierung or the needed
		/// sub-group is null, or when the index is outside 0 to 20.
		/// </summary>
		private object getValueForCell(int column, KZustand rz)
		{
			switch (column)
			{
				case 0: return rz.VertikaleLageFormatted;
				case 1: return rz.InspektionsKode;
				case 2: return rz.Charakterisierung1;
				case 3: return rz.Charakterisierung2;
				case 4: return rz.VerbindungFormatted;
				case 5: return rz.Streckenschaden;
				case 6: return rz.StreckenschadenLfdNrFormatted;
				case 7: return rz.Schachtbereich;
				case 8: return rz.PositionVonFormatted;
				case 9: return rz.PositionBisFormatted;
				case 10: return rz.KVerfahrenSanierung;
				case 11: return rz.Fotodatei;
				case 12: return rz.Kommentar;
				default:
					var cl = rz.Klassifizierung;
					if (cl != null)
						switch (column)
						{
							case 13: return cl.Dichtheit != null ? cl.Dichtheit.SZDeAutoFormatted : null;
							case 14: return cl.Dichtheit != null ? cl.Dichtheit.SKDeAutoFormatted : null;
							case 15: return cl.Standsicherheit != null ? cl.Standsicherheit.SZSeAutoFormatted : null;
							case 16: return cl.Standsicherheit != null ? cl.Standsicherheit.SKSeAutoFormatted : null;
							case 17: return cl.Betriebssicherheit != null ? cl.Betriebssicherheit.SZBeAutoFormatted : null;
							case 18: return cl.Betriebssicherheit != null ? cl.Betriebssicherheit.SKBeAutoFormatted : null;
							case 19: return cl.MaxSZeAutoFormatted;
							case 20: return cl.MaxSKeAutoFormatted;
						}
					return null;
			}
		}

		/// <summary>
		/// Row or column -1 means a header cell and gives null. The row must be below
		/// displayedData.Length, which PopulateData keeps true by setting RowCount to that length.
		/// </summary>
		private object getValueForCell(int row, int column)
		{
			if (row == -1 || column == -1) return null;
			var name = this.dataGridView.Columns[column].Name;
			var rz = displayedData[row];
			if (rz == null) return null;

			return getValueForCell(column, rz);
		}
	}
}
