/*
 * Shows a list of pipe inspection status records (RZustand) in a DataGridView, one grid row per
 * array element, and writes edits back only for the comment column. The constructor creates every
 * column once, in a fixed order, and then applies the user's visible set and order from a
 * ColumnGroupsManager. Cell values are read on demand through CellValueNeeded and getValueForCell.
 * Column-header sorting goes through DGVMultiColumnSort into sortByColumns, which reorders the
 * shared displayedData array in place and redraws the grid. PopulateData must run before rows can
 * show values, and it replaces that array each time.
 */
using Inventory.Model;
using Inventory.Model.ColumnsGroups;
using MyUtilities;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten;
using Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas;
using Inventory.View.DataGridViewColumnReorderingControl;
using Inventory.View.DGVMultiColumnSorts;
using System;

using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using ReferenceTables = Isybau2015.ReferenceTables;

namespace Inventory.View.StatusDataControl;

/// <summary>
/// Disposable only so that the multi-column sort helper it creates is disposed with it.
/// </summary>
public class RightDGVPipeManager : IDisposable
{
	private MainFormStatusText statusText;

	/// <summary>
	/// Holds the visible column names and their order; initializeColumns reads it and the
	/// reordering dialog saves it.
	/// </summary>
	private ColumnGroupsManager columnsManager;

	private DGVMultiColumnSort multiSortManager;

	private readonly DataGridView dataGridView;

	/// <summary>
	/// Row i of the grid shows displayedData[i], both before and after sorting; it is null while no
	/// data has been given.
	/// </summary>
	private RZustand[] displayedData = null;

	/// <summary>
	/// The order of this list is the order in which columns are added to the grid, so it fixes each
	/// column's Index, and getValueForCell's switch depends on that Index.
	/// </summary>
	public ICollection<string> AllColumnNames { get; private set; }
	/// <summary>
	/// Asked each time a tooltip is shown for a timecode cell; no subscriber or an empty result
	/// means no tooltip.
	/// </summary>
	public event Func<string> FilmNameNeeded;

	/// <summary>
	/// Column lookup by name, filled in the constructor and then used to add the columns to the
	/// grid in AllColumnNames order.
	/// </summary>
	private Dictionary<string, DataGridViewColumn> allColumns = [];

	/// <summary>
	/// This event is executed when the column changes, so the form can repopulate data if needed.
	/// </summary>
	public event Action RepopulateDataRequest = () =>
	{
		// action intentionally empty by default
	};

	/// <summary>
	/// Together with columnSortIndex, this remembers the last sort so that clicking the same column
	/// again reverses it; an index of -1 means no sort has been applied yet.
	/// </summary>
	private SortOrder columnSortOrder = SortOrder.None;

	private int columnSortIndex = -1;

	#region Constructor
	public RightDGVPipeManager(DataGridView dgv, MainFormStatusText status)
	{
		statusText = status;
		this.dataGridView = dgv;
		// Clears any existing columns so that the columns added below are the only ones, and their
		// Index values start at 0.
		dgv.Columns.Clear();

		#region Load Column Manager
		AllColumnNames = new List<string>
		{
			IsybauColumns.InspRZusStation.Name,
			IsybauColumns.InspRZusInspektionsKode.Name,
			IsybauColumns.InspRZusTimecode.Name,
			IsybauColumns.InspRZusCharakterisierung1.Name,
			IsybauColumns.InspRZusCharakterisierung2.Name,
			IsybauColumns.InspRZusVerbindung.Name,
			IsybauColumns.InspRZusQ1Numerisch.Name,
			IsybauColumns.InspRZusQ1Text.Name,
			IsybauColumns.InspRZusQ2Numerisch.Name,
			IsybauColumns.InspRZusQ2Text.Name,
			IsybauColumns.InspRZusStreckenschaden.Name,
			IsybauColumns.InspRZusStreckenSchadenLfdNr.Name,
			IsybauColumns.InspRZusPositionVon.Name,
			IsybauColumns.InspRZusPositionBis.Name,
			IsybauColumns.InspRZusGrundAbbruch.Name,
			IsybauColumns.InspRZusBezeichnungSanierung.Name,
			IsybauColumns.InspRZusBAKSanierung.Name,
			IsybauColumns.InspRZusBALSanierung.Name,
			IsybauColumns.InspRZusQZustandSanierung.Name,
			IsybauColumns.InspRZusRVerfahrenSanierung.Name,
			IsybauColumns.InspRZusFotodatei.Name,
			IsybauColumns.InspRZusFotoSpeichermedium.Name,
			IsybauColumns.InspRZusFotonummer.Name,
			IsybauColumns.InspRZusKommentar.Name,
			IsybauColumns.InspRZusGruppe.Name,
			IsybauColumns.RZusKlasDichSZDeAuto.Name,
			IsybauColumns.RZusKlasDichSKDeAuto.Name,
			IsybauColumns.RZusKlasStandSZSeAuto.Name,
			IsybauColumns.RZusKlasStandSKSeAuto.Name,
			IsybauColumns.RZusKlasBetrSZBeAuto.Name,
			IsybauColumns.RZusKlasBetrSKBeAuto.Name,
			IsybauColumns.RZusKlasMaxSZeAuto.Name,
			IsybauColumns.RZusKlasMaxSKeAuto.Name
		};
		columnsManager = new ColumnGroupsManager();
		// Gets the full name list and, as the second argument, only the first name (the station
		// column).
		columnsManager.Load(AllColumnNames, AllColumnNames.Take(1), "Status", "Pipes");
		#endregion

		#region Create Columns
		// The order of creation here does not matter, because the dictionary is keyed by name; for
		// example, timecode is created before inspection code but is added to the grid after it.
		ColumnID column = IsybauColumns.InspRZusStation;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.InspRZusTimecode;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.InspRZusInspektionsKode;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.InspRZusCharakterisierung1;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.InspRZusCharakterisierung2;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.InspRZusVerbindung;
		allColumns.Add(column.Name, DGVColumnFactory.CreateCheckBoxColumn(column));

		column = IsybauColumns.InspRZusQ1Numerisch;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.InspRZusQ1Text;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.InspRZusQ2Numerisch;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.InspRZusQ2Text;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.InspRZusStreckenschaden;
		allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, ReferenceTables.U.U126.Instance));

		column = IsybauColumns.InspRZusStreckenSchadenLfdNr;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.InspRZusPositionVon;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.InspRZusPositionBis;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.InspRZusGrundAbbruch;
		allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, ReferenceTables.U.U134.Instance));

		column = IsybauColumns.InspRZusBezeichnungSanierung;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.InspRZusBAKSanierung;
		allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, ReferenceTables.U.U128.Instance));

		column = IsybauColumns.InspRZusBALSanierung;
		allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, ReferenceTables.U.U129.Instance));

		column = IsybauColumns.InspRZusQZustandSanierung;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.InspRZusRVerfahrenSanierung;
		allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, ReferenceTables.U.U130.Instance));

		column = IsybauColumns.InspRZusFotodatei;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.InspRZusFotoSpeichermedium;
		allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, ReferenceTables.U.U111.Instance));

		column = IsybauColumns.InspRZusFotonummer;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.InspRZusKommentar;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.InspRZusGruppe;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.RZusKlasDichSZDeAuto;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.RZusKlasDichSKDeAuto;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.RZusKlasStandSZSeAuto;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.RZusKlasStandSKSeAuto;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.RZusKlasBetrSZBeAuto;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.RZusKlasBetrSKBeAuto;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.RZusKlasMaxSZeAuto;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		column = IsybauColumns.RZusKlasMaxSKeAuto;
		allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

		// text columns read only, except the comment column
		foreach (var kvp in allColumns)
		{
			// Text columns become read-only and the comment column is unlocked again; checkbox and
			// combo box columns keep their default ReadOnly, but CellValuePushed only stores
			// comment edits.
			if (kvp.Value is DataGridViewTextBoxColumn) kvp.Value.ReadOnly = true;
			if (kvp.Value.Name == IsybauColumns.InspRZusKommentar.Name) kvp.Value.ReadOnly = false;
			kvp.Value.SortMode = DataGridViewColumnSortMode.Programmatic;
		}
		// all columns can be sorted
		foreach (var columnname in AllColumnNames)
		{
			// Each column gets a minimum width of 70 and Programmatic sort mode, so the grid never
			// sorts by itself and the order stays under sortByColumns.
			DataGridViewColumn col = allColumns[columnname];
			col.MinimumWidth = 70;
			col.SortMode = DataGridViewColumnSortMode.Programmatic;
			dataGridView.Columns.Add(col);
		}

		dataGridView.ShowCellToolTips = true;
		dataGridView.CellToolTipTextNeeded += (_, e) =>
		{
			// A row index of -1 is the header row, which gets no film tooltip.
			if (e.RowIndex == -1) return;

			if (e.ColumnIndex == dataGridView.Columns[IsybauColumns.InspRZusTimecode.Name].Index)
			{
				// A missing subscriber and an empty film name both give an empty string, and that
				// leaves the tooltip text null.
				string filmname = FilmNameNeeded?.Invoke() ?? "";
				e.ToolTipText = !String.IsNullOrEmpty(filmname)
					? $"Film: \"{filmname}\" \nDouble click to start the film."
					: null;
			}
		};
		#endregion

		#region Initialize Columns Manager
		// The sort helper is given sortByColumns as its callback; initializeColumns then applies
		// the saved column layout.
		multiSortManager = new DGVMultiColumnSort(dataGridView, sortByColumns);
		// The RepopulateDataRequest raised here reaches only the empty default handler, because no
		// outside code can subscribe before the constructor returns.
		initializeColumns();
		#endregion

		#region Events
		// The value handlers are attached only after the columns exist, because both of them look
		// up columns by grid index.
		dataGridView.CellValueNeeded += DataGridView_CellValueNeeded;
		dataGridView.CellValuePushed += DataGridView_CellValuePushed;

		// Uses the status parameter directly, not the statusText field, to show the column
		// description while the mouse is over a cell.
		dataGridView.CellMouseEnter += (_, e) => { status.ShowIsybauColumnDescription(dataGridView, e.ColumnIndex); };
		dataGridView.CellMouseLeave += (_, __) => { status.HideMessage(); };
		#endregion
	}
	#endregion

	public void Dispose()
	{
		if (multiSortManager != null) multiSortManager.Dispose();
	}

	#region View

	/// <summary>
	/// Both checks compare the column name exactly against a single known column.
	/// </summary>
	public bool IsFotoColumn(string columnName) => columnName == IsybauColumns.InspRZusFotodatei.Name;
	public bool IsVideoColumn(string columnName) => columnName == IsybauColumns.InspRZusTimecode.Name;

	public void StartColumnReorderingForm()
	{
		DataGridViewColumnReorderingController controller = new();
		// Only OK saves the changed groups and applies them again; a cancelled dialog leaves the
		// layout unchanged.
		if (controller.OpenForm(columnsManager.ColumnGroups, "Status/Pipes") == DialogResult.OK)
		{
			columnsManager.Save();
			initializeColumns();
		}
	}

	#endregion

	#region Column and Sorting
	private void sortByColumns(ColumnsComparisonOrder columns)
	{
		// Finishes a pending edit before the records change position, so that a comment typed in a
		// row is pushed to the record that row showed.
		if (dataGridView.IsCurrentCellInEditMode) dataGridView.EndEdit();

		// Only the first index decides the toggle, so columns must hold at least one index.
		int firstCol = columns.Indexes.First();
		DataGridViewColumn firstColumn = dataGridView.Columns[firstCol];
		// For example, clicking column 3 first gives ascending on 3, clicking 3 again gives
		// descending, and clicking 5 next gives ascending on 5.
		if (columnSortIndex == -1)
		{
			// no sort applied
			columnSortOrder = SortOrder.Ascending;
			columnSortIndex = firstCol;
		}
		else
		{
			if (columnSortIndex == firstCol)
			{
				// sorted by the same column, alternate asc and desc
				columnSortOrder = columnSortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
			}
			else
			{
				// sorted by another column, sort by the first one
				columnSortIndex = firstCol;
				columnSortOrder = SortOrder.Ascending;
			}
		}
		int asc = columnSortOrder == SortOrder.Ascending ? 1 : -1;

		// Sort the underlying source data.
		if (displayedData != null)
			Array.Sort(displayedData, new ColumnsComparer<RZustand>(columnSortOrder, getValueForCell, columns));

		// The rows are not rebuilt; the redraw requests values again, so each row now shows the
		// record now at its array position.
		dataGridView.Invalidate();
	}

	#endregion Column

	#region Manage DGV

	private void initializeColumns()
	{
		// Names come in display order, so a name's position in this list becomes the DisplayIndex
		// of its column.
		List<string> listOfAllColumns = columnsManager.VisibleColumnNames().ToList();
		HashSet<string> selectedColumns = new HashSet<string>(listOfAllColumns);

		dataGridView.SuspendLayout();

		// Hidden columns are numbered starting after the visible ones; for example, with 2 visible
		// names, the hidden columns get 2, 3, 4 and so on, in grid order.
		int lastIndex = listOfAllColumns.Count;
		foreach (DataGridViewColumn column in dataGridView.Columns)
		{
			string name = column.Name;
			int index = listOfAllColumns.IndexOf(name);

			if (index > -1)
			{
				// Show and assign display order
				column.Visible = true;
				column.DisplayIndex = index;
			}
			else
			{
				// Hide and push to end
				column.Visible = false;
				column.DisplayIndex = lastIndex++;
			}
		}
		// The layout resumes without an immediate layout pass; the Invalidate below then repaints
		// the grid with the new visibility.
		dataGridView.ResumeLayout(false);

		dataGridView.Invalidate();
		// Lets the form reload rows, since columns that were hidden may now need values.
		OnRepopulateDataRequest();
	}
	#endregion

	/// <summary>
	/// Populates the DGV with data
	/// </summary>
	public void PopulateData(IEnumerable<RZustand> collection)
	{
		// Rows are cleared before the array is replaced, so the grid never asks for a row beyond
		// the new array.
		dataGridView.RowCount = 0;
		displayedData = null;

		// A null collection leaves an empty grid and displayedData set to null.
		if (collection == null) return;

		// Takes a snapshot array that sorting can reorder without changing the caller's
		// collection.
		displayedData = collection.ToArray();
		dataGridView.RowCount = displayedData.Length;
	}

	#region Utils

	public String GetSelectedStationDistance()
	{
		if (dataGridView.CurrentRow == null) return "";
		// Returns an empty string when no row is current or when the cell value is not a string.
		return dataGridView.CurrentRow.Cells[IsybauColumns.InspRZusStation.Name].Value as string ?? "";
	}
	public String GetSelectedStationKode()
	{
		if (dataGridView.CurrentRow == null) return "";
		return dataGridView.CurrentRow.Cells[IsybauColumns.InspRZusInspektionsKode.Name].Value as string ?? "";
	}

	/// <summary>
	/// Maps a grid column Index, which is its position in AllColumnNames, to a value from the
	/// record. One field can feed two columns by its runtime type: for example,
	/// Auswahlelement1Numerisch goes to column 6 when it is a Double and to column 7 when it is a
	/// string. Columns 16 and 17 show the same value, depending on which choice is selected.
	/// Columns from 25 on give null when Klassifizierung or its sub-group is null, and so does any
	/// unknown index.
	/// </summary>
	private Object getValueForCell(int column, RZustand rz)
		=> column switch
		{
			0 => rz.StationFormatted,
			1 => rz.InspektionsKode,
			2 => rz.AuswahlelementTimecode is int ? rz.AuswahlelementTimecodeFormatted : "",
			3 => rz.Charakterisierung1,
			4 => rz.Charakterisierung2,
			5 => rz.Verbindung,
			6 => rz.Auswahlelement1Numerisch is Double ? rz.Auswahlelement1NumerischFormatted : "",
			7 => rz.Auswahlelement1Numerisch is string ? rz.Auswahlelement1Numerisch : "",
			8 => rz.Auswahlelement2Numerisch is Double ? rz.Auswahlelement2NumerischFormatted : "",
			9 => rz.Auswahlelement2Numerisch is string ? rz.Auswahlelement2Numerisch : "",
			10 => rz.Streckenschaden,
			11 => rz.StreckenschadenLfdNrFormatted,
			12 => rz.PositionVonFormatted,
			13 => rz.PositionBisFormatted,
			14 => rz.GrundAbbruch,
			15 => rz.BezeichnungSanierung,
			16 => rz.AuswahlelementSanierungSelected == AuswahlElementSanierung.BAKZustandSanierung ? rz.AuswahlelementSanierung : "",
			17 => rz.AuswahlelementSanierungSelected == AuswahlElementSanierung.BALZustandSanierung ? rz.AuswahlelementSanierung : "",
			18 => rz.QZustandSanierungFormatted,
			19 => rz.RVerfahrenSanierung,
			20 => rz.Fotodatei,
			21 => rz.FotoSpeichermedium,
			22 => rz.Fotonummer,
			23 => rz.Kommentar,
			24 => rz.GruppeFormatted,
			_ => rz.Klassifizierung is not { } k ? null : column switch
			{
				25 when k.Dichtheit != null => k.Dichtheit.SZDeAutoFormatted,
				26 when k.Dichtheit != null => k.Dichtheit.SKDeAutoFormatted,
				27 when k.Standsicherheit != null => k.Standsicherheit.SZSeAutoFormatted,
				28 when k.Standsicherheit != null => k.Standsicherheit.SKSeAutoFormatted,
				29 when k.Betriebssicherheit != null => k.Betriebssicherheit.SZBeAutoFormatted,
				30 when k.Betriebssicherheit != null => k.Betriebssicherheit.SKBeAutoFormatted,
				31 => k.MaxSZeAutoFormatted,
				32 => k.MaxSKeAutoFormatted,
				_ => null
			}
		};


	#region Events
	private void DataGridView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
	{
		// Managing edition
		DataGridViewColumn column = dataGridView.Columns[e.ColumnIndex];
		if (column == null) return;

		switch (column.Name)
		{
			// Only the comment column writes back to the record, and it stores the value as a
			// string or as null.
			case var colName when colName == IsybauColumns.InspRZusKommentar.Name:
				// Edit the data structure:
				RZustand rz = displayedData[e.RowIndex];
				// The row index points at the record at that position in the array as it is
				// currently sorted.
				rz.Kommentar = e.Value as string;
				break;
		}
	}
	/// <summary>
	/// Event raised when a cell needs his value; it is assigned only if virtual mode is used
	/// and returns the article when the Grid is being filled.
	/// </summary>
	private void DataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
	{
		// Both arguments are ints, so this calls the row-and-column overload below.
		var value = getValueForCell(e.RowIndex, e.ColumnIndex);
		// A null result leaves e.Value as it is, which shows the cell empty.
		if (value != null) e.Value = value;
	}

	/// <summary>
	/// Safe to invoke without a null check, because the event always starts with an empty handler.
	/// </summary>
	private void OnRepopulateDataRequest() => RepopulateDataRequest();
	#endregion

	#endregion

	/// <summary>
	/// Resolves a cell's record and then hands it to the column switch; header coordinates of -1
	/// and null array elements give null.
	/// </summary>
	private Object getValueForCell(int row, int column)
	{
		if (row == -1 || column == -1) return null;
		string columnName = dataGridView.Columns[column].Name;
		RZustand rz = displayedData[row];
		if (rz == null) return null;

		return getValueForCell(column, rz);
	}
}
