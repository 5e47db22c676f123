/*
 * Shows the condition-data objects (inspected sewer installations) of one chosen data set in a
 * DataGridView and lets the user sort, select and partly edit them. The constructor builds a fixed
 * set of 58 columns. Their order in `AllColumnNames` sets each column's `Columns` index, and the
 * numeric cases in the cell-value and push handlers depend on those indexes. `PopulateData` fills
 * `displayedData` through `filterData` and `filterOwners` and sets the row count. After that, the
 * grid asks for each visible cell through `Dgv_CellValueNeeded` and `getValueForCell`, and
 * `sortByColumns` reorders `displayedData` in place. Column visibility combines the user's column
 * groups (`initializeColumns`) with the pipe or shaft split chosen from
 * `DataFilter.Instance.CurrentMainObject`.
 */
using Inventory.Model.ColumnsGroups;
using Inventory.View.DGVMultiColumnSorts;
using Inventory.View.DataGridViewColumnReorderingControl;
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using static Inventory.View.StatusDataControl.StatusDataController;
using Inventory.Filters;

namespace Inventory.View.StatusDataControl
{
	public class LeftDGVManager : IDisposable
    {
		/// <summary>
		/// Links each inspected object to its master-data record; `filterOwners`,
		/// `GetOwnersForCurrentSelection` and the owner cell look owners up through it, so
		/// `PopulateData` refreshes it before filtering.
		/// </summary>
		private IsybauObjectAssociator associate;

		private readonly DataGridView dataGridView;
		private MainFormStatusText statusText;

		public ICollection<string> AllColumnNames { get; private set; }

        public LeftDGVManagerVisibleColumns ColumnVisibility { get; private set; }

        private ColumnGroupsManager columnsManager;

		private DGVMultiColumnSort multiSortManager;
		private ToolTip toolTipDGV;

		/// <summary>
		/// Filtered rows in display order: grid row i shows `displayedData[i]`, and sorting
		/// rearranges this array rather than the grid rows.
		/// </summary>
		private InspizierteAbwassertechnischeAnlagen[] displayedData;
		private Isybau2015.Identifikation identifikation;
		/// <summary>
		/// Current sort direction of the leading sort column; it flips when the same column leads
		/// two sorts in a row.
		/// </summary>
		private SortOrder columnSortOrder = SortOrder.None;
		/// <summary>
		/// `Columns` index of the column that led the previous sort, or -1 before the first sort.
		/// </summary>
		private int columnSortIndex = -1;

		/// <summary>
		/// Index of the Owners column: it is the 58th and last name in `AllColumnNames`, so its
		/// zero-based index is 57.
		/// </summary>
		private int OwnerColumn = 57;
		/// <summary>
		/// Names of the columns that belong to pipe inspections (indexes 14 to 42); filled at the
		/// end of the constructor and passed to `ColumnVisibility` as indexes.
		/// </summary>
		private List<string> pipeOnlyColumns { get; } = new List<string>();
		/// <summary>
		/// Names of the columns that belong to shaft inspections (indexes 43 to 56).
		/// </summary>
		private List<string> shaftOnlyColumns { get; } = new List<string>();

		/// <summary>
		/// Has no default handler, so callers invoke it with `?.`; it receives the cell text of the
		/// video-reference column and returns the text for the tooltip.
		/// </summary>
		public event Func<string, string> FilmNameNeeded;

        /// <summary>
        /// Starts with an empty handler, so `Invoke` can run without a null check even when nobody
        /// has subscribed.
        /// </summary>
        public event Action RepopulateDataRequest = () => { };

        public event Action SelectionChanged = () => { };

        /// <summary>
        /// Columns keyed by name; the key set must match `AllColumnNames`, because the loop that
        /// adds columns to the grid looks each name up here.
        /// </summary>
        private Dictionary<string, DataGridViewColumn> allColumns = new Dictionary<string, DataGridViewColumn>();

        /// <summary>
        /// While true, `OnSelectionChanged` does nothing, so the current-cell changes made during
        /// `PopulateData` do not each raise `SelectionChanged`.
        /// </summary>
        private bool isDataUpdating = false;

        /// <summary>
        /// Builds the columns and adds them to the grid in `AllColumnNames` order, hooks the cell,
        /// tooltip and status handlers, and records which column indexes belong to pipes or shafts.
        /// Any existing columns of the grid are removed first.
        /// </summary>
        public LeftDGVManager(DataGridView dgv, MainFormStatusText status)
        {
			dataGridView = dgv;
			dgv.Columns.Clear();
			statusText = status;

            // The order of this list fixes each column's `Columns` index (0 = object name, 57 =
            // Owners). The switch cases in `getValueForCell` and the checks for 42 and 56 in
            // `Dgv_CellValuePushed` assume exactly this order.
            AllColumnNames = new List<string>(new string[] {
                // Zustandsdatenkollektiv
                IsybauColumns.ZusInspObjektbezeichnung.Name,
                IsybauColumns.ZusInspAnlagentyp.Name,

                // OptischeInspektion
                IsybauColumns.InspizOptAuftragskennung.Name,
                IsybauColumns.InspizOptInspektionsdatum.Name,
                IsybauColumns.InspizOptInspektionsverfahren.Name,
                IsybauColumns.InspizOptNameUntersucher.Name,
                IsybauColumns.InspizOptUhrzeit.Name,
                IsybauColumns.InspizOptWetter.Name,
                IsybauColumns.InspizOptTemperatur.Name,
                IsybauColumns.InspizOptReinigung.Name,
                IsybauColumns.InspizOptWasserhaltung.Name,
                IsybauColumns.InspizOptVideospeichermedium.Name,
                IsybauColumns.InspizOptVideoablagereferenz.Name,
                IsybauColumns.InspizOptBemerkung.Name,

                // OptischeInspektion - Rohrleitung
                IsybauColumns.OptiRohrRohrleitungstyp.Name,
                IsybauColumns.OptiRohrInspektionsrichtung.Name,
                IsybauColumns.OptiRohrBezugspunktLage.Name,
                IsybauColumns.OptiRohrInspektionsLaenge.Name,
                IsybauColumns.OptiRohrInspektionsart.Name,
                IsybauColumns.OptiRohrArtVideoreferenz.Name,

                // OptischeInspektion - Rohrleitung - RGrunddaten
                IsybauColumns.RohrRGrundKnotenZulauf.Name,
                IsybauColumns.RohrRGrundKnotenZulaufTyp.Name,
                IsybauColumns.RohrRGrundKnotenAblauf.Name,
                IsybauColumns.RohrRGrundKnotenAblaufTyp.Name,
                IsybauColumns.RohrRGrundHerkunftProfilmasse.Name,
                IsybauColumns.RohrRGrundProfilhoehe.Name,
                IsybauColumns.RohrRGrundProfilbreite.Name,
                IsybauColumns.RohrRGrundProfilart.Name,
                IsybauColumns.RohrRGrundHerkunftMaterial.Name,
                IsybauColumns.RohrRGrundMaterial.Name,
                IsybauColumns.RohrRGrundInnenschutz.Name,
                IsybauColumns.RohrRGrundRegeleinzelrohrlaenge.Name,
                IsybauColumns.RohrRGrundArtAuskleidung.Name,
                IsybauColumns.RohrRGrundKanalArt.Name,

                // OptischeInspektion - Rohrleitung - Bewertung
                IsybauColumns.RohrBewBewertungsverfahren.Name,
                IsybauColumns.RohrBewBewertungsdatum.Name,
                IsybauColumns.RohrBewMassgebenderSchaden.Name,
                IsybauColumns.RohrBewMassgebendeQuantifizierung.Name,
                IsybauColumns.RohrBewZahlVorlaeufig.Name,
                IsybauColumns.RohrBewZusatzpunkte.Name,
                IsybauColumns.RohrBewZahlEndgueltig.Name,
                IsybauColumns.RohrBewKlasseAutomatisch.Name,
                IsybauColumns.RohrBewKlasseManuell.Name,

                // OptischeInspektion - Knoten
                IsybauColumns.OptiKnotBezugspunktVertikal.Name,
                IsybauColumns.OptiKnotBezugspunktHorizontal.Name,
                IsybauColumns.OptiKnotArtVideoreferenz.Name,

                // OptischeInspektion - Knoten - KGrunddaten
                IsybauColumns.KnotGrundInnenschutz.Name,
                IsybauColumns.KnotGrundArtAuskleidung.Name,

                // OptischeInspektion - Knoten - Bewertung
                IsybauColumns.KnotBewBewertungsverfahren.Name,
                IsybauColumns.KnotBewBewertungsdatum.Name,
                IsybauColumns.KnotBewMassgebenderSchaden.Name,
                IsybauColumns.KnotBewMassgebendeQuantifizierung.Name,
                IsybauColumns.KnotBewZahlVorlaeufig.Name,
                IsybauColumns.KnotBewZusatzpunkte.Name,
                IsybauColumns.KnotBewZahlEndgueltig.Name,
                IsybauColumns.KnotBewKlasseAutomatisch.Name,
                IsybauColumns.KnotBewKlasseManuell.Name,

                IsybauColumns.Owners.Name,
            });
            // Sized to the column count, so its per-column arrays can be indexed by `Columns`
            // index.
            ColumnVisibility = new LeftDGVManagerVisibleColumns(AllColumnNames.Count);

            columnsManager = new ColumnGroupsManager();
			// Loads the column group setup under the "Status" key, with the object-name column as
			// the single element of the second argument; `initializeColumns` later reads the
			// visible names from it.
			columnsManager.Load(
				AllColumnNames,
				Enumerable.Repeat(ObjectNameColumn, 1),
				"Status",
				null
			);

			// columns are created from a different source to ensure modes are respected
			var id = IsybauColumns.ZusInspObjektbezeichnung;
			// Each column is created from its IsybauColumns descriptor. Combo box columns get a
			// reference table for their entries, and calendar columns get a date or time format.
			// Freezing the object-name column keeps it in place during horizontal scrolling.
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));
			allColumns[id.Name].Frozen = true;

			id = IsybauColumns.ZusInspAnlagentyp;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U103.Instance));

			id = IsybauColumns.InspizOptAuftragskennung;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.InspizOptInspektionsdatum;
			allColumns.Add(id.Name, DGVColumnFactory.CreateCalendarColumn(id, DateTimeIsybauFormat.Date));

			id = IsybauColumns.InspizOptInspektionsverfahren;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U108.Instance));

			id = IsybauColumns.InspizOptNameUntersucher;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.InspizOptUhrzeit;
			allColumns.Add(id.Name, DGVColumnFactory.CreateCalendarColumn(id, DateTimeIsybauFormat.Time));

			id = IsybauColumns.InspizOptWetter;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U106.Instance));

			id = IsybauColumns.InspizOptTemperatur;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.InspizOptReinigung;
			allColumns.Add(id.Name, DGVColumnFactory.CreateCheckBoxColumn(id));

			id = IsybauColumns.InspizOptWasserhaltung;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U107.Instance));

			id = IsybauColumns.InspizOptVideospeichermedium;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U110.Instance));

			id = IsybauColumns.InspizOptVideoablagereferenz;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.InspizOptBemerkung;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.OptiRohrRohrleitungstyp;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U100.Instance));

			id = IsybauColumns.OptiRohrInspektionsrichtung;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U104.Instance));

			id = IsybauColumns.OptiRohrBezugspunktLage;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U105.Instance));

			id = IsybauColumns.OptiRohrInspektionsLaenge;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.OptiRohrInspektionsart;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U109.Instance));

			id = IsybauColumns.OptiRohrArtVideoreferenz;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U127.Instance));

			id = IsybauColumns.RohrRGrundKnotenZulauf;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.RohrRGrundKnotenZulaufTyp;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.G.G300.Instance));

			id = IsybauColumns.RohrRGrundKnotenAblauf;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.RohrRGrundKnotenAblaufTyp;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.G.G300.Instance));

			id = IsybauColumns.RohrRGrundHerkunftProfilmasse;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U124.Instance));

			id = IsybauColumns.RohrRGrundProfilhoehe;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.RohrRGrundProfilbreite;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.RohrRGrundProfilart;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.G.G205.Instance));

			id = IsybauColumns.RohrRGrundHerkunftMaterial;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U125.Instance));

			id = IsybauColumns.RohrRGrundMaterial;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.G.G102.Instance));

			id = IsybauColumns.RohrRGrundInnenschutz;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.G.G103.Instance));

			id = IsybauColumns.RohrRGrundRegeleinzelrohrlaenge;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.RohrRGrundArtAuskleidung;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U114.Instance));

			id = IsybauColumns.RohrRGrundKanalArt;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.G.G101.Instance));

			id = IsybauColumns.RohrBewBewertungsverfahren;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U112.Instance));

			id = IsybauColumns.RohrBewBewertungsdatum;
			allColumns.Add(id.Name, DGVColumnFactory.CreateCalendarColumn(id, DateTimeIsybauFormat.Date));

			id = IsybauColumns.RohrBewMassgebenderSchaden;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.RohrBewMassgebendeQuantifizierung;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.RohrBewZahlVorlaeufig;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.RohrBewZusatzpunkte;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.RohrBewZahlEndgueltig;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.RohrBewKlasseAutomatisch;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.RohrBewKlasseManuell;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.OptiKnotBezugspunktVertikal;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U115.Instance));

			id = IsybauColumns.OptiKnotBezugspunktHorizontal;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U116.Instance));

			id = IsybauColumns.OptiKnotArtVideoreferenz;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U127.Instance));

			id = IsybauColumns.KnotGrundInnenschutz;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.G.G103.Instance));

			id = IsybauColumns.KnotGrundArtAuskleidung;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U114.Instance));

			id = IsybauColumns.KnotBewBewertungsverfahren;
			allColumns.Add(id.Name, DGVColumnFactory.CreateComboBoxColumn(id, Isybau2015.ReferenceTables.U.U112.Instance));

			id = IsybauColumns.KnotBewBewertungsdatum;
			allColumns.Add(id.Name, DGVColumnFactory.CreateCalendarColumn(id, DateTimeIsybauFormat.Date));

			id = IsybauColumns.KnotBewMassgebenderSchaden;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.KnotBewMassgebendeQuantifizierung;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.KnotBewZahlVorlaeufig;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.KnotBewZusatzpunkte;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.KnotBewZahlEndgueltig;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.KnotBewKlasseAutomatisch;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			id = IsybauColumns.KnotBewKlasseManuell;
			allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

            // Set again before Owners is added, so that it still matches the position this column
            // takes in `AllColumnNames`.
            OwnerColumn = 57;
            id = IsybauColumns.Owners;
            allColumns.Add(id.Name, DGVColumnFactory.CreateTextBoxColumn(id));

			associate = new IsybauObjectAssociator();

			// Makes every text box column read-only except the two manual-class columns (indexes
			// 42 and 56), which are the only cells `Dgv_CellValuePushed` writes back. Combo,
			// calendar and checkbox columns are not touched here.
			foreach (var column in allColumns)
			{
				if (column.Value is DataGridViewTextBoxColumn dgvtb)
				{
					if(dgvtb.Name != IsybauColumns.RohrBewKlasseManuell.Name && 
					   dgvtb.Name != IsybauColumns.KnotBewKlasseManuell.Name)
						column.Value.ReadOnly = true;
				}
				// Programmatic sort mode stops the grid from sorting on its own when a header is
				// clicked; ordering is left to `sortByColumns`.
				column.Value.SortMode = DataGridViewColumnSortMode.Programmatic; // all at once
			}

			// Adding in `AllColumnNames` order gives each column its `Columns` index. That index
			// stays the same when the user later changes `DisplayIndex`, so the numeric cases keep
			// working.
			foreach (var name in AllColumnNames)
			{
				var dgvc = allColumns[name];
				// by default, the minimum is 70 px
				dgvc.MinimumWidth = 70;
				dgvc.SortMode = DataGridViewColumnSortMode.Programmatic;
				dataGridView.Columns.Add(dgvc);
			}

			dataGridView.ShowCellToolTips = true;
			// Row -1 is the header row, which gets no tooltip. For the video-reference column, the
			// cell text goes to `FilmNameNeeded`. An empty or null result sets the tooltip to
			// null, so no tooltip is shown.
			dataGridView.CellToolTipTextNeeded += (_, e) =>
			{
				// ignore special ID above "ZusInspObjektbezeicnung" column
				if (e.RowIndex == -1)
					return;

				if (e.ColumnIndex == dataGridView.Columns[IsybauColumns.InspizOptVideoablagereferenz.Name].Index)
				{
					string ablageReferenz = FilmNameNeeded?.Invoke(getValueForCell(e.RowIndex, e.ColumnIndex) as string ?? "") ?? "";
					e.ToolTipText = !String.IsNullOrEmpty(ablageReferenz) ? $"Film: \"{ablageReferenz}\" \nDouble click to start the film." : null;
				}
			};

			// The multi-column sort helper calls back into `sortByColumns` with the chosen column
			// order.
			multiSortManager = new DGVMultiColumnSort(dataGridView, sortByColumns);
			toolTipDGV = new ToolTip();
			toolTipDGV.ShowAlways = false;
			toolTipDGV.InitialDelay = 0;

			// Applies the saved column groups; it raises `RepopulateDataRequest`, which at this
			// point only reaches the empty default handler.
			initializeColumns();

			// actual construction
			dgv.CurrentCellChanged += (_, __) => OnSelectionChanged();

			// virtual mode cell values
			dgv.CellValueNeeded += Dgv_CellValueNeeded;
			// Edited values come back through this handler; only the manual-class columns are
			// written to the model.
			dgv.CellValuePushed += Dgv_CellValuePushed;

			// tooltips
			dataGridView.CellMouseEnter += (_, e) =>
			{
				// Shows the description of the hovered column in the main form's status text, and
				// the leave handler below hides it again.
				status.ShowIsybauColumnDescription(dataGridView, e.ColumnIndex);
			};

			dataGridView.CellMouseLeave += (_, __) =>
			{
				status.HideMessage();
			};

			pipeOnlyColumns.AddRange(new string[] {
                // Optische Inspektion = Rohrleitung
                IsybauColumns.OptiRohrRohrleitungstyp.Name,
				IsybauColumns.OptiRohrInspektionsrichtung.Name,
				IsybauColumns.OptiRohrBezugspunktLage.Name,
				IsybauColumns.OptiRohrInspektionsLaenge.Name,
				IsybauColumns.OptiRohrInspektionsart.Name,
				IsybauColumns.OptiRohrArtVideoreferenz.Name,

				// OptischeInspektion - Rohrleitung - RGrunddaten
				IsybauColumns.RohrRGrundKnotenZulauf.Name,
                IsybauColumns.RohrRGrundKnotenZulaufTyp.Name,
                IsybauColumns.RohrRGrundKnotenAblauf.Name,
                IsybauColumns.RohrRGrundKnotenAblaufTyp.Name,
                IsybauColumns.RohrRGrundHerkunftProfilmasse.Name,
                IsybauColumns.RohrRGrundProfilhoehe.Name,
                IsybauColumns.RohrRGrundProfilbreite.Name,
                IsybauColumns.RohrRGrundProfilart.Name,
                IsybauColumns.RohrRGrundHerkunftMaterial.Name,
                IsybauColumns.RohrRGrundMaterial.Name,
                IsybauColumns.RohrRGrundInnenschutz.Name,
                IsybauColumns.RohrRGrundRegeleinzelrohrlaenge.Name,
                IsybauColumns.RohrRGrundArtAuskleidung.Name,
                IsybauColumns.RohrRGrundKanalArt.Name,

                // OptischeInspektion - Rohrleitung - Bewertung
                IsybauColumns.RohrBewBewertungsverfahren.Name,
                IsybauColumns.RohrBewBewertungsdatum.Name,
                IsybauColumns.RohrBewMassgebenderSchaden.Name,
                IsybauColumns.RohrBewMassgebendeQuantifizierung.Name,
                IsybauColumns.RohrBewZahlVorlaeufig.Name,
                IsybauColumns.RohrBewZusatzpunkte.Name,
                IsybauColumns.RohrBewZahlEndgueltig.Name,
                IsybauColumns.RohrBewKlasseAutomatisch.Name,
                IsybauColumns.RohrBewKlasseManuell.Name
            });
			// Converted to `Columns` indexes here, after all columns have been added, because
			// lookup by name needs the columns to be in the grid.
			ColumnVisibility.SetPipeColumns(pipeOnlyColumns.Select(x => dataGridView.Columns[x].Index).ToArray());

            shaftOnlyColumns.AddRange(new string[] {
                // Optische Inspektion = Knoten
                IsybauColumns.OptiKnotBezugspunktVertikal.Name,
                IsybauColumns.OptiKnotBezugspunktHorizontal.Name,
                IsybauColumns.OptiKnotArtVideoreferenz.Name,

                // OptischeInspektion - Knoten - KGrunddaten
                IsybauColumns.KnotGrundInnenschutz.Name,
                IsybauColumns.KnotGrundArtAuskleidung.Name,

                // OptischeInspektion - Knoten - Bewertung
                IsybauColumns.KnotBewBewertungsverfahren.Name,
                IsybauColumns.KnotBewBewertungsdatum.Name,
                IsybauColumns.KnotBewMassgebenderSchaden.Name,
                IsybauColumns.KnotBewMassgebendeQuantifizierung.Name,
                IsybauColumns.KnotBewZahlVorlaeufig.Name,
                IsybauColumns.KnotBewZusatzpunkte.Name,
                IsybauColumns.KnotBewZahlEndgueltig.Name,
                IsybauColumns.KnotBewKlasseAutomatisch.Name,
                IsybauColumns.KnotBewKlasseManuell.Name
            });
			ColumnVisibility.SetShaftColumns(shaftOnlyColumns.Select(x => dataGridView.Columns[x].Index).ToArray());

			dataGridView.ColumnStateChanged += DataGridView_ColumnStateChanged;
        }

        private void DataGridView_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
        {
            if (e.Column.Name == "KnotGrundInnenschutz")
            {
                Console.WriteLine();
            }
        }

        /// <summary>
        /// Releases the sort helper and the tooltip component; the grid itself and its event
        /// handlers are left as they are.
        /// </summary>
        public void Dispose()
        {
            if(multiSortManager != null)
                multiSortManager.Dispose();
            if(toolTipDGV != null)
                toolTipDGV.Dispose();
		}

		/// <summary>
		/// Finishes any open edit, updates the leading column and its direction, sorts
		/// `displayedData` in place and redraws. Example: clicking column 5 three times gives
		/// Ascending, Descending, Ascending; then clicking column 7 resets to Ascending.
		/// </summary>
		private void sortByColumns(ColumnsComparisonOrder columns)
		{
			// Prevent cell edit to be activated as the sorting uncurrent's it
			if (dataGridView.IsCurrentCellInEditMode)
				dataGridView.EndEdit();

			// The comparer receives the full `columns` order; only the first index decides the
			// direction toggling below.
			int ascendIndex = columns.Indexes.First(); // the first index in the comparison order is the one ascending, for RIGHT! ALL of the other column's sorting order is taken into account when comparing the objects!
            DataGridViewColumn column = dataGridView.Columns[ascendIndex];

            if (columnSortIndex == -1)
            {
                // First sort called on the DGV
                // default sorting order for the very first sort
                columnSortOrder = SortOrder.Ascending;
                columnSortIndex = ascendIndex;
            }
            else
            {
                if (columnSortIndex == ascendIndex)
                {
                    columnSortOrder = columnSortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
                }
                else
                {
                    columnSortIndex = ascendIndex;
                    columnSortOrder = SortOrder.Ascending;
                }
            }

            // Maps the direction to +1 or -1; the comparer itself receives `columnSortOrder`.
            int order = columnSortOrder == SortOrder.Ascending ? 1 : -1;

            // DGV row count must be 0 if there are no displayedData elements, or DGV will autocreate them afterwards!
            if (displayedData != null)
			    Array.Sort(displayedData, new ColumnsComparer<InspizierteAbwassertechnischeAnlagen>(columnSortOrder, getValueForCell, columns));

			// after calling this function DataGridView.CellValueNeeded shortly after and getValueForCell is called there
			dataGridView.Invalidate();
		}

		/// <summary>
		/// Writes a user-edited manual class back to the model, only for columns 42 (pipe) and 56
		/// (shaft) and only when the row has an optical inspection. Example: "3" stores 3, ""
		/// clears the value, and text that is not a number, such as "x", fails to parse and stores
		/// 0.
		/// </summary>
		private void Dgv_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
		{
			// Header cells have -1 as an index and carry no model value.
			if (e.RowIndex == -1 || e.ColumnIndex == -1)
				return;

			if (e.ColumnIndex != 42 &&
				e.ColumnIndex != 56)
				return;

            // The row index refers directly to `displayedData`, so pushed values go to the object
            // that was shown after filtering and sorting.
            var iab = displayedData[e.RowIndex];
			if (iab == null || iab.OptischeInspektion == null)
				return;

			// The selected element is a pipe or a shaft; the cast that does not match yields null,
			// so at most one of the two blocks below runs.
			var rohr = iab.OptischeInspektion.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung;
			var knot = iab.OptischeInspektion.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten;

			string value = e.Value != null ? e.Value.ToString() : "";

			if (rohr != null)
			{
				int intValue = 0;
				int.TryParse(value, out intValue); // tryParse here because of shitty user input could lead to null if value is ""
                // A missing rating is created on demand, so the manual class has an object to be
                // stored on.
                if (rohr.Bewertung == null)
                    rohr.Bewertung = new Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Bewertung(rohr);
                if (value == "")
					rohr.Bewertung.ClearKlasseManuell();
				else
					rohr.Bewertung.KlasseManuell = intValue;
			}

			if (knot != null)
			{
				int intValue = 0;
				int.TryParse(value, out intValue); // tryParse here because of shitty user input could lead to null if value is ""
                if (knot.Bewertung == null)
                    knot.Bewertung = new Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Bewertung(knot);
                knot.Bewertung.KlasseManuell = intValue;
                if (value == "")
					knot.Bewertung.ClearKlasseManuell();
				else
					knot.Bewertung.KlasseManuell = intValue;
			}
		}

		/// <summary>
		/// Supplies each visible cell from `displayedData` on demand; when the lookup returns null,
		/// `e.Value` is left as the grid gave it.
		/// </summary>
		private void Dgv_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			var value = getValueForCell(e.RowIndex, e.ColumnIndex);
			if (value != null)
				e.Value = value;
		}


		private void OnRepopulateDataRequest()
		{
			RepopulateDataRequest.Invoke();
		}

		private void OnSelectionChanged()
		{
			if (isDataUpdating)
				return;

			SelectionChanged.Invoke();
		}

		public string ObjectNameColumn => IsybauColumns.ZusInspObjektbezeichnung.Name;

		/// <summary>
		/// The model object behind the current row, or null when no row is current.
		/// </summary>
		public InspizierteAbwassertechnischeAnlagen SelectedObject
		{
			get
			{
				if(dataGridView.CurrentRow != null && dataGridView.CurrentRow.Index > -1)
					return displayedData[dataGridView.CurrentRow.Index];
				else
					return null;
			}
		}

		/// <summary>
		/// Objects of all rows touched by selected cells or selected rows, each row only once. The
		/// HashSet of row indexes removes duplicates, cells are checked before whole rows, and the
		/// result is null, not an empty list, when nothing is selected.
		/// </summary>
		public List<InspizierteAbwassertechnischeAnlagen> SelectedObjects
		{
			get
			{
				List<InspizierteAbwassertechnischeAnlagen> ret = null;

				if (dataGridView.SelectedRows.Count > 0 || dataGridView.SelectedCells.Count > 0)
				{
                    HashSet<int> tmp = new HashSet<int>();

					ret = new List<InspizierteAbwassertechnischeAnlagen>();

					foreach (DataGridViewCell cell in dataGridView.SelectedCells)
					{
                        if (!tmp.Add(cell.RowIndex))
                            continue;

                        ret.Add(displayedData[cell.RowIndex]);
					}

					foreach (DataGridViewRow row in dataGridView.SelectedRows)
					{
						if (!tmp.Add(row.Index))
							continue;
						ret.Add(displayedData[row.Index]);
					}
				}

				return ret;
			}
		}

		public bool IsVideoColumn(string name)
		{
			return name == IsybauColumns.InspizOptVideoablagereferenz.Name;
		}

		/// <summary>
		/// Opens the column reordering dialog on the current groups. Only OK saves the setup and
		/// reapplies it through `initializeColumns`.
		/// </summary>
		public void StartColumnReorderingForm()
		{
			var controller = new DataGridViewColumnReorderingController();
			var result = controller.OpenForm(columnsManager.ColumnGroups, "[Status] Columns for objects");

			if (result == DialogResult.OK)
			{
                columnsManager.Save();
                initializeColumns();
			}
		}

		/// <summary>
		/// Shows the columns named by the current group setup in its order and hides all others. It
		/// then updates `ColumnVisibility` and asks the owner to repopulate.
		/// </summary>
		private void initializeColumns()
		{
			var columns = columnsManager.VisibleColumnNames().ToList();

			dataGridView.SuspendLayout();

			// Hidden columns get display positions after all visible ones. Example: with 3 visible
			// columns, those take 0 to 2 and the hidden columns take 3, 4, 5 and so on in
			// `Columns` order.
			int displayIndexTop = columns.Count;

			// ddisplayIndex must be done on all columns due to the columns moved to top. for example, moving the very first column down requires exactly that to work
			foreach (DataGridViewColumn column in dataGridView.Columns)
			{
				var name = column.Name;
				var orderIndex = columns.IndexOf(name);
				if (orderIndex > -1)
				{
					// `UserColumns` is indexed by `Columns` index, matching the size given to
					// `ColumnVisibility` in the constructor.
					ColumnVisibility.UserColumns[column.Index] = true;
					column.Visible = true;
					column.DisplayIndex = orderIndex;
				}
				else // Not present in the final letter group setup
				{
					ColumnVisibility.UserColumns[column.Index] = false;
					column.Visible = false;
					column.DisplayIndex = displayIndexTop++; // sortIndex appraoch for columns not in VisibleColumns
				}
			}

            // Gives `ColumnVisibility` the indexes in the user's order; every visible name must
            // exist as a grid column, or the lookup by name fails.
            ColumnVisibility.SetUserColumns(columns.Select(x => dataGridView.Columns[x].Index).ToArray());

            dataGridView.ResumeLayout(false);

			dataGridView.Invalidate();

			OnRepopulateDataRequest();
		}

		private void toggleColumns()
		{
			var columns = columnsManager.VisibleColumnNames().ToList(); // OF THE GROUP GroupsHandler.CurrentGroup etc etc
            var visibleColumns = new HashSet<string>(columns);

            dataGridView.Columns[OwnerColumn].Visible = true;

            switch (DataFilter.Instance.CurrentMainObject)
			{
				case MainObjects.PIPE:
                    
                    for (int i = 14; i <= 42; i++)
                    {
                        var col = dataGridView.Columns[i];
                        if (visibleColumns.Contains(col.Name))
                            col.Visible = true;
                    }

                    for (int i = 43; i < 57; i++)
                        dataGridView.Columns[i].Visible = false;
					break;
				case MainObjects.SHAFT:

                    for (int i = 43; i < 57; i++)
                    {
                        var col = dataGridView.Columns[i];
                        if (visibleColumns.Contains(col.Name))
                            col.Visible = true;
                    }

                    for (int i = 14; i <= 42; i++)
                        dataGridView.Columns[i].Visible = false;
					break;
			}
		}

		/// <summary>
		/// Hides the Owners column and lets `ColumnVisibility` apply the pipe or shaft column set
		/// that matches the main object type currently filtered.
		/// </summary>
		private void HideCurrentObjectTypeColumns()
		{
            dataGridView.Columns[OwnerColumn].Visible = false;

            switch (DataFilter.Instance.CurrentMainObject)
			{
				case MainObjects.PIPE:
                    ColumnVisibility.SwitchToPipe(dataGridView.Columns);
					break;
				case MainObjects.SHAFT:
                    ColumnVisibility.SwitchToShaft(dataGridView.Columns);
					break;
			}
		}

		/// <summary>
		/// Keeps the objects that pass every `DataFilter` and `StatusFilter` check, in their source
		/// order. Type and subtype are derived from `Anlagentyp`. Example: 1 gives type 1/subtype
		/// 0, 2 gives 1/1, 3 gives 2/0, 4 gives 2/2, and 5 gives 2/5.
		/// </summary>
		private InspizierteAbwassertechnischeAnlagen[] filterData(IEnumerable<InspizierteAbwassertechnischeAnlagen> data)
		{
			var db = new List<InspizierteAbwassertechnischeAnlagen>();

			foreach (var i in data)
			{
				int type = i.Anlagentyp - 1;
				int subtype = 0;

				if (type == 0 || type == 1)
				{
					type = 1;
					subtype = i.Anlagentyp - 1;
				}
				else // 2, 3, 5, also GuEs with 2, 4 und Schächte with 3 for whatever reasons
				{
					type = 2;
					subtype = i.Anlagentyp;

					if (subtype == 3) subtype = 0;
					else if (subtype == 4) subtype = 2;
				}

				// Get data for Ortsteilname and Strassenname
				var ortsteilname = i.Lage?.Ortsteilname;
				var strassenname = i.Lage?.Strassenname;

				// Get data for year and month of OptischeInspektion
				int year = 0;
				// Year and month stay 0 when there is no optical inspection or its formatted date
				// is empty, so the status filters then see 0.
				int month = 0;
				if (i.OptischeInspektion != null)
				{
					if (i.OptischeInspektion.InspektionsdatumFormatted != "")
					{
						year = i.OptischeInspektion.Inspektionsdatum.Year;
						month = i.OptischeInspektion.Inspektionsdatum.Month;
					}
				}

				if (DataFilter.Instance.IsTypeIncluded(type) &&
					DataFilter.Instance.IsSubtypeIncluded(subtype) &&
					DataFilter.Instance.IsTownIncluded(ortsteilname) &&
					DataFilter.Instance.IsStreetIncluded(strassenname) &&
					StatusFilter.Instance.IsYearIncluded(year) &&
					StatusFilter.Instance.IsMonthIncluded(month))
				{
					db.Add(i);
				}
			}

			return db.ToArray();
		}

		/// <summary>
		/// Returns the source array itself when all owners are shown. Otherwise it keeps objects
		/// whose owner is in the selection, plus owner-less objects if `DisplayNoOwners` is set. It
		/// needs `identifikation` and a refreshed `associate`, which `PopulateData` sets up first.
		/// </summary>
		private InspizierteAbwassertechnischeAnlagen[] filterOwners(InspizierteAbwassertechnischeAnlagen[] source, OwnerSelection owners)
		{
            if (owners.DisplayAll)
				return source;

			var db = new List<InspizierteAbwassertechnischeAnlagen>();

            // This may be null, leading to this method basically checking for all null values
            List<string> filter = owners.filter == null
                ? new List<string>()
                : owners.filter.Select(x => x.Owner).ToList();
            // A null filter list becomes an empty set, so then only owner-less objects can pass.
            HashSet<string> filterHash = new HashSet<string>(filter);
            foreach (var iab in source)
            {
                var ab = associate.GetAbwasser(iab);
                var ownership = identifikation.Owners.GetOwnership(ab);

                // if ownership==null, its linked to the null value if given. Otherwise the object will be invisible to the user. so add filter for checkbox for NoOwner
                if (ownership == null)
                {
                    if (owners.DisplayNoOwners)
                        db.Add(iab);
                }
                else if (filterHash.Contains(ownership.Value.Owner))
                {
                    db.Add(iab);
                }
            }

            return db.ToArray();
		}

		/// <summary>
		/// Collects the distinct owners over all displayed rows (not only the selected ones). A row
		/// without an owner is filed under "", and for each owner the ownership of its first row is
		/// kept.
		/// </summary>
		public Dictionary<String, Isybau2015.Ownerships.OwnershipType?> GetOwnersForCurrentSelection()
		{
			if (displayedData == null || identifikation == null)
				return new Dictionary<String, Isybau2015.Ownerships.OwnershipType?>();

			Dictionary<String, Isybau2015.Ownerships.OwnershipType?> ret = new Dictionary<string, Isybau2015.Ownerships.OwnershipType?>();

			foreach (var iab in displayedData)
			{
                var ab = associate.GetAbwasser(iab);
				var ownership = identifikation.Owners.GetOwnership(ab);

				var owner = ownership?.Owner;

				if (owner == null)
					owner = "";

				if (!ret.ContainsKey(owner))
					ret.Add(owner, ownership);
            }

			return ret;
		}

		/// <summary>
		/// Redraws the grid so that the virtual cells are read again, then marks the earlier
		/// selected cells as selected once more.
		/// </summary>
		public void RefreshDisplayedData()
		{
			var tmpSelectedCells = dataGridView.SelectedCells;

            // force table refresh
            dataGridView.Invalidate();

            foreach (DataGridViewCell cell in tmpSelectedCells)
				cell.Selected = true;
		}

		/// <summary>
		/// Clears the grid and shows the objects of the condition data set whose `Kennung` equals
		/// `zusName`. The objects are filtered by the data filters and the owner selection, and the
		/// first cell is then made current. `SelectionChanged` is raised once at the end, not for
		/// each intermediate current-cell change.
		/// </summary>
		public void PopulateData(Isybau2015.Identifikation id, string zusName, OwnerSelection owners)
		{
			dataGridView.Rows.Clear();
			dataGridView.CurrentCell = null;

			// With no data the grid stays empty, and the method returns before `SelectionChanged`
			// is raised.
			if (id == null)
				return;

			HideCurrentObjectTypeColumns();
            
            isDataUpdating = true;

			displayedData = null;
			identifikation = null;

			dataGridView.RowCount = 0;

			// Picks the first data set with a matching `Kennung`; if none matches, the grid stays
			// empty but `SelectionChanged` is still raised.
			int zusIndex = -1;
			for (int i = 0; i < id.Datenkollektive.Zustandsdatenkollektiv.Count; i++)
				if (id.Datenkollektive.Zustandsdatenkollektiv[i].Kennung == zusName)
				{
					zusIndex = i;
					break;
				}

			if (zusIndex >= 0)
			{
				var zusData = id.Datenkollektive.Zustandsdatenkollektiv[zusIndex];

				identifikation = id;

                IEnumerable<AbwassertechnischeAnlagen> stammdata = null;
				IEnumerable<InspizierteAbwassertechnischeAnlagen> zustanddata = null;

				// Only the first master-data set is given to the associator, together with the
				// chosen data set's objects.
				if (id.Datenkollektive.Stammdatenkollektiv.Count > 0)
					stammdata = id.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen;

				if (zusData != null)
					zustanddata = zusData.InspizierteAbwassertechnischeAnlagens;

                // Must run before `filterOwners`, which resolves owners through the associator.
                associate.Refresh(stammdata, zustanddata);

				displayedData = filterData(zusData.InspizierteAbwassertechnischeAnlagens);
				displayedData = filterOwners(displayedData, owners);

				// Setting `RowCount` creates rows whose values come from `Dgv_CellValueNeeded`;
				// with 0 objects, no cell is made current.
				dataGridView.RowCount = displayedData.Length;

                if (displayedData.Length != 0)
                    dataGridView.CurrentCell = dataGridView[0, 0];
			}

            isDataUpdating = false;

			OnSelectionChanged();

			dataGridView.Controls[0].Enabled = true;
			dataGridView.Refresh();
        }

		/// <summary>
		/// Makes current the first row whose object-name cell equals `name`. The current cell is
		/// cleared first, so a null, empty or unknown name leaves no cell current.
		/// </summary>
		public void SelectObject(string name)
		{
			dataGridView.CurrentCell = null;

			if (string.IsNullOrEmpty(name))
				return;

			foreach (DataGridViewRow row in dataGridView.Rows)
				if (row.Cells[ObjectNameColumn].Value as string == name)
				{
					dataGridView.CurrentCell = dataGridView[ObjectNameColumn, row.Index];
					break;
				}
		}

		/// <summary>
		/// Selects the object-name cell of each row whose name is in `names` and scrolls to the
		/// first match. The scan stops once as many matches were found as `names` has entries; if
		/// `names` contains duplicates, that count is never reached and all rows are scanned.
		/// </summary>
		public void SelectObjects(IEnumerable<string> names)
		{
			HashSet<string> nameSet = new HashSet<string>(names);
			int namesCount = names.Count();
			int ctr = 0;

			int firstIndex = -1;
			dataGridView.ClearSelection();
			foreach(DataGridViewRow row in dataGridView.Rows)
            {
				var cell = row.Cells[ObjectNameColumn];
				string value = cell.Value as string;
                
				if (nameSet.Contains(value))
                {
					cell.Selected = true;

					if (firstIndex < 0)
						firstIndex = row.Index;
					ctr++;
                }
				else
					cell.Selected = false;

				// exit if we selected all names in the rows, because there can't possibly be "every name" occurring more than once
				if (ctr == namesCount)
				{
					break;
				}
            }

			if (firstIndex >= 0)
				dataGridView.FirstDisplayedScrollingRowIndex = firstIndex;
        }

		/// <summary>
		/// Returns "" instead of null when there is no current row or its name cell is empty.
		/// </summary>
		public string GetSelectedObjectName()
		{
			if (dataGridView.CurrentRow == null)
				return "";
			return (dataGridView.CurrentRow.Cells[ObjectNameColumn].Value as string) ?? "";
		}

		/// <summary>
		/// Resolves one cell by its `Columns` index. Column 57 comes from the associated
		/// master-data record, 0 and 1 from the object itself, 2 to 13 from its optical inspection,
		/// and the rest from the pipe or shaft helpers.
		/// </summary>
		private object getValueForCell(int column, InspizierteAbwassertechnischeAnlagen iab)
		{
			Debug.Assert(iab != null);

            OptischeInspektion oi;
            Rohrleitung r;
            Knoten k;

			if (column == OwnerColumn)
            {
                var ab = associate.GetAbwasser(iab);
                if (ab != null)
                {
                    // Returns null when the object has no associated record or that record has no
                    // ownership, which leaves the Owners cell empty.
                    var ownership = ab.Parent.Parent.Parent.Owners.GetOwnership(ab);
                    if (ownership != null)
                    {
						return ownership.Value.Owner;
					}
                }
                return null;
            }

			switch (column)
			{
				// InspizierteAbwassertechnischeAnlagen iab
				case 0:
					return iab.Objektbezeichnung;
				case 1:
					return iab.AnlagentypFormatted;
			}

			// OptischeInspektion oi
			if (iab.OptischeInspektion == null)
				return null;

			oi = iab.OptischeInspektion;

			switch (column)
			{
				// OptischeInspektion oi
				case 2:
					return oi.AuftragskennungFormatted;
				case 3:
					return oi.Inspektionsdatum;
				case 4:
					return oi.InspektionsverfahrenFormatted;
				case 5:
					return oi.NameUntersucher;
				case 6:
					return oi.Uhrzeit;
				case 7:
					return oi.WetterFormatted;
				case 8:
					return oi.Temperatur;
				case 9:
					return oi.Reinigung;
				case 10:
					return oi.WasserhaltungFormatted;
				case 11:
					return oi.VideoSpeichermediumFormatted;
				case 12:
					return oi.Videoablagereferenz;
				case 13:
					return oi.Bemerkung;
			}

			// OptischeInspektion oi - Rohrleitung
			r = oi.Auswahlelement as Rohrleitung;
			k = oi.Auswahlelement as Knoten;

			// Pipe columns ask the pipe helper and shaft columns the shaft helper; for a pipe row,
			// shaft columns fall through its switches and yield null, and the other way round.
			if (r != null)
				return getPipeCellValue(r, column);
			else if (k != null)
				return getShaftCellValue(k, column);
			else
				return null;
		}

		/// <summary>
		/// Pipe columns 14 to 42 in three groups: inspection fields, base data (`RGrunddaten`) and
		/// rating. A missing rating yields null for 34 to 42.
		/// </summary>
		private string getPipeCellValue(Rohrleitung r, int columnIndex)
		{
			switch (columnIndex)
			{
				// OptischeInspektion oi - Rohrleitung
				case 14:
					return r.RohrleitungstypFormatted;
				case 15:
					return r.Inspektionsrichtung;
				case 16:
					return r.BezugspunktLageFormatted;
				case 17:
					return r.InspektionslaengeFormatted;
				case 18:
					return r.InspektionsartFormatted;
				case 19:
					return r.ArtVideoreferenzFormatted;
			}

            RGrunddaten rg = r.RGrunddaten;

            switch (columnIndex)
			{
                // OptischeInspektion oi - Rohrleitung - Rohrdaten
                case 20:
                    return rg.KnotenZulauf;
                case 21:
                    return rg.KnotenZulaufTypFormatted;
                case 22:
                    return rg.KnotenAblauf;
                case 23:
                    return rg.KnotenAblaufTypFormatted;
                case 24:
                    return rg.HerkunftProfilmasseFormatted;
                case 25:
                    return rg.ProfilhoeheFormatted;
                case 26:
                    return rg.ProfilbreiteFormatted;
                case 27:
                    return rg.ProfilartFormatted;
                case 28:
                    return rg.HerkunftMaterialFormatted;
                case 29:
                    return rg.Material;
                case 30:
                    return rg.Innenschutz;
                case 31:
                    return rg.RegeleinzelrohrlaengeFormatted;
                case 32:
                    return rg.ArtAuskleidungFormatted;
                case 33:
                    return rg.Kanalart;
            }

			// OptischeInspektion oi - Rohrleitung - Bewertung
			var b = r.Bewertung;

			if (b != null)
				switch (columnIndex)
				{
					// OptischeInspektion oi - Rohrleitung - Bewertung
					case 34:
						return b.BewertungsverfahrenFormatted;
					case 35:
						return b.BewertungsdatumFormatted;
					case 36:
						return b.MassgebenderSchaden;
					case 37:
						return b.MassgebendeQuantifizierungFormatted;
					case 38:
						return b.ZahlVorlaeufigFormatted;
					case 39:
						return b.ZusatzpunkteFormatted;
					case 40:
						return b.ZahlEndgueltigFormatted;
					case 41:
						return b.KlasseAutomatischFormatted;
					case 42:
						return b.KlasseManuellFormatted;
				}

			return null;
		}

		/// <summary>
		/// Shaft columns 43 to 56: inspection fields, base data (`KGrunddaten`) and rating; missing
		/// base data or a missing rating yields null for those columns.
		/// </summary>
		private string getShaftCellValue(Knoten k, int columnIndex)
		{
			switch (columnIndex)
			{
				// OptischeInspektion oi - Knoten
				case 43:
					return k.BezugspunktVertikalFormatted;
				case 44:
					return k.BezugspunktHorizontalFormatted;
				case 45:
					return k.ArtVideoreferenzFormatted;
			}

			// OptischeInspektion oi - Knoten - KGrunddaten
			var kg = k.KGrunddaten;

			if (kg != null)
				switch (columnIndex)
				{
					// OptischeInspektion oi - Knoten - KGrunddaten
					case 46:
						return kg.Innenschutz;
					case 47:
						return kg.ArtAuskleidungFormatted;
				}

			// OptischeInspektion oi - Knoten - Bewertung
			var b = k.Bewertung;

			if (b != null)
				switch (columnIndex)
				{
					// OptischeInspektion oi - Knoten - Bewertung
					case 48:
						return b.Bewertungsverfahren;
					case 49:
						return b.BewertungsdatumFormatted;
					case 50:
						return b.MassgebenderSchaden;
					case 51:
						return b.MassgebendeQuantifizierungFormatted;
					case 52:
						return b.ZahlVorlaeufigFormatted;
					case 53:
						return b.ZusatzpunkteFormatted;
					case 54:
						return b.ZahlEndgueltigFormatted;
					case 55:
						return b.KlasseAutomatischFormatted;
					case 56:
						return b.KlasseManuellFormatted;
				}

			return null;
		}

		/// <summary>
		/// Entry point from the grid events, the tooltip handler and the sort comparer. Header
		/// coordinates (-1) and empty array entries give null; other cells map the row to
		/// `displayedData[row]` and go on to the column lookup.
		/// </summary>
		private object getValueForCell(int row, int column)
		{
			if (row == -1 || column == -1)
				return null;

			var columnName = dataGridView.Columns[column].Name;

			var iab = displayedData[row];

			if (iab == null)
				return null;

			return getValueForCell(column, iab);
		}
	}
}
