/*
 * Shows the wastewater objects of one Stammdatenkollektiv in a WinForms DataGridView whose cell
 * values are computed on request instead of being stored in the grid. The constructor builds every
 * column once, in the fixed order of AllColumnNames. That order is the contract for
 * getValueForCell, which maps a grid column index to a field of the object in that row. LoadData
 * picks the collective by Kennung and narrows it through the DataFilter singleton and the owner
 * selection into displayedData, then sets RowCount to its length; CellValueNeeded reads
 * displayedData[row] from then on. Sorting reorders displayedData in place and repaints, while
 * column visibility and display order come from ColumnGroupsManager and from the per-object-kind
 * toggle that LoadData runs. The selection helpers find rows by the value in the name column,
 * which is the first column.
 */
using Inventory.Filters;
using Inventory.Model.ColumnsGroups;
using Inventory.View.DataGridViewColumnReorderingControl;
using Inventory.View.DGVMultiColumnSorts;
using Inventory.View.StatusDataControl;
using Isybau2015;
using Isybau2015.Identifikations;
using Isybau2015.Identifikations.Datenkollektives;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;
using Isybau2015.Ownerships;
using Isybau2015.ReferenceTables.G;
using Isybau2015.ReferenceTables.V;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace Inventory.View.MainDataControl
{
    /// <summary>
    /// Represents the state of the main data grid view and manages data presentation in that view.
    /// </summary>
    public class MainTabDGVManager : IDisposable
    {
        /// <summary>
        /// Occurs when at least one object is selected
        /// </summary>
        public event Action SelectedObjectChanged = () => { };

        /// <summary>
        /// 84 is the position of IsybauColumns.Owners, the last entry of AllColumnNames;
        /// getValueForCell tests this index before its fixed switch, so it has to move with that
        /// entry if columns are inserted before it.
        /// </summary>
        private int ownerColumn = 84; // specific column index for the owner, as it is not part of the Isybau-specific columns
        /// <summary>
        /// Together with columnSortIndex this remembers the last sort, so a repeated click on the
        /// same lead column flips direction; None and -1 mean nothing has been sorted yet.
        /// </summary>
        private SortOrder columnSortOrder = SortOrder.None;
        private int columnSortIndex = -1;
        /// <summary>
        /// Maps each column name to its created DataGridViewColumn; the constructor fills it and
        /// then adds the columns to the grid in AllColumnNames order, so a name that is absent here
        /// makes that step throw.
        /// </summary>
        private Dictionary<string, DataGridViewColumn> allColumns = new Dictionary<string, DataGridViewColumn>();

        private MainFormStatusText statusText;
        private ColumnGroupsManager columnsManager;
        /// <summary>
        /// Handles header interaction for sorting on several columns and calls back into
        /// sortByColumns with the chosen column order; it is the only object released in Dispose.
        /// </summary>
        private readonly DGVMultiColumnSort multiSortManager;
        private DataGridView dataGridView;

        // this array reflects the data currently in rows of the datagrid
        private AbwassertechnischeAnlagen[] displayedData = null;
        // Isybau id being loaded, needed for its 'default' filter mechanism
        private Identifikation identifikation = null;

        /// <summary>
        /// Raised at the end of initializeColumns so listeners reload data after visibility
        /// changes; the empty default handler means the invocation needs no null check, even during
        /// construction before anyone has subscribed.
        /// </summary>
        public event Action RepopulateDataRequest = () => {  };

        /// <summary>
        /// All columns present in a grid view. Since columns may be disabled from viewing, this property exists
        /// to provide a full list of columns regardless.
        /// </summary>
        public ICollection<string> AllColumnNames { get; private set; }

        /// <summary>
        /// Returns a name identifying the column for names of objects
        /// </summary>
        public string ObjectNameColumn { get { return IsybauColumns.StamAbwasserObjektbezeichnung.Name; } }

        /// <summary>
        /// The order of steps matters here: every column is created and added first, because
        /// initializeColumns iterates the grid's Columns collection and getValueForCell relies on
        /// the indexes those additions produce.
        /// </summary>
        public MainTabDGVManager(DataGridView dgv, MainFormStatusText status)
        {
            this.dataGridView = dgv;
            this.statusText = status;

            // Removing any earlier columns makes Columns indexes start at 0 with the first entry
            // added below, which the numeric cases in getValueForCell assume.
            dgv.Columns.Clear();

            // column names, declared in order of appearance in grid view
            AllColumnNames = new List<string>()
            {
                IsybauColumns.StamAbwasserObjektbezeichnung.Name,
                IsybauColumns.StamAbwasserObjektart.Name,
                IsybauColumns.StamAbwasserAlteObjekt.Name,
                IsybauColumns.StamAbwasserLISA.Name,
                IsybauColumns.StamAbwasserReihen.Name,
                IsybauColumns.StamAbwasserStatus.Name,
                IsybauColumns.StamAbwasserBaujahr.Name,
                IsybauColumns.StamAbwasserEntwaesse.Name,
                IsybauColumns.StamAbwasserKommentar.Name,
                IsybauColumns.ObjektKanteTyp.Name,
                IsybauColumns.ObjektKanteKnotenZulauf.Name,
                IsybauColumns.ObjektKanteKnotenZulaufTyp.Name,
                IsybauColumns.ObjektKanteKnotenAblauf.Name,
                IsybauColumns.ObjektKanteKnotenAblaufTyp.Name,
                IsybauColumns.ObjektKanteSohlhoeheZulauf.Name,
                IsybauColumns.ObjektKanteSohlhoeheAblauf.Name,
                IsybauColumns.ObjektKanteStrang.Name,
                IsybauColumns.ObjektKanteLaenge.Name,
                IsybauColumns.ObjektKanteMaterial.Name,
                IsybauColumns.KanteProfilSonder.Name,
                IsybauColumns.KanteProfilArt.Name,
                IsybauColumns.KanteProfilID.Name,
                IsybauColumns.KanteProfilBreite.Name,
                IsybauColumns.KanteProfilHoehe.Name,
                IsybauColumns.ObjektKnotenTyp.Name,
                IsybauColumns.KnotenSchachtFunktion.Name,
                IsybauColumns.KnotenSchachtTiefe.Name,
                IsybauColumns.KnotenSchachtEinstieg.Name,
                IsybauColumns.KnotenSchachtArtEinstieghilfe.Name,
                IsybauColumns.KnotenSchachtMaterial.Name,
                IsybauColumns.KnotenSchachtInnenschutz.Name,
                IsybauColumns.KnotenSchachtAnzahlAnschluesse.Name,
                IsybauColumns.KnotenSchachtUebergabe.Name,
                IsybauColumns.KnotenSchachtAnzahlDeckel.Name,
                IsybauColumns.SchachtAbdeckungDeckelform.Name,
                IsybauColumns.SchachtAbdeckungDeckeltyp.Name,
                IsybauColumns.SchachtAbdeckungLaenge.Name,
                IsybauColumns.SchachtAbdeckungBreite.Name,
                IsybauColumns.SchachtAbdeckungKlasse.Name,
                IsybauColumns.SchachtAbdeckungMaterial.Name,
                IsybauColumns.SchachtAbdeckungAnzahl.Name,
                IsybauColumns.SchachtAbdeckungHoehe.Name,
                IsybauColumns.SchachtAbdeckungSchmutz.Name,
                IsybauColumns.SchachtAufbauForm.Name,
                IsybauColumns.SchachtAufbauAbdeck.Name,
                IsybauColumns.SchachtAufbauKonus.Name,
                IsybauColumns.SchachtAufbauLaenge.Name,
                IsybauColumns.SchachtAufbauBreite.Name,
                IsybauColumns.SchachtAufbauHoehe.Name,
                IsybauColumns.SchachtAufbauMaterial.Name,
                IsybauColumns.SchachtUntereSchachtzoneUntereSchachtzoneForm.Name,
                IsybauColumns.SchachtUntereSchachtzoneUebergangplatte.Name,
                IsybauColumns.SchachtUntereSchachtzoneKonus.Name,
                IsybauColumns.SchachtUntereSchachtzoneLaengeUnten.Name,
                IsybauColumns.SchachtUntereSchachtzoneBreiteUnten.Name,
                IsybauColumns.SchachtUntereSchachtzoneHoeheUnten.Name,
                IsybauColumns.SchachtUntereSchachtzoneMaterialUnten.Name,
                IsybauColumns.SchachtUntereSchachtzonePodest.Name,
                IsybauColumns.SchachtUnterteilUnterteilform.Name,
                IsybauColumns.SchachtUnterteilLaengeUnterteil.Name,
                IsybauColumns.SchachtUnterteilBreiteUnterteil.Name,
                IsybauColumns.SchachtUnterteilHoeheUnterteil.Name,
                IsybauColumns.SchachtUnterteilMaterialUnterteil.Name,
                IsybauColumns.SchachtUnterteilGerinneform.Name,
                IsybauColumns.SchachtUnterteilMaterialGerinne.Name,
                IsybauColumns.ObjektKnotenStrang.Name,
                IsybauColumns.AbwasserLageStrassenschluessel.Name,
                IsybauColumns.AbwasserLageStrassename.Name,
                IsybauColumns.AbwasserLageOrtsteilschluessel.Name,
                IsybauColumns.AbwasserLageOrtsteilname.Name,
                IsybauColumns.AbwasserLageOberflaeche.Name,
                IsybauColumns.AbwasserLageKommentar.Name,
                IsybauColumns.AbwasserLageUeber.Name,
                IsybauColumns.AbwaGeometrieVorlaeufigeBezeichnung.Name,
                IsybauColumns.AbwaGeometrieGeoObjektart.Name,
                IsybauColumns.AbwaGeometrieGeoObjekttyp.Name,
                IsybauColumns.AbwaGeometrieLagegenauigkeitsklasse.Name,
                IsybauColumns.AbwaGeometrieHoehengenauigkeitsklasse.Name,
                IsybauColumns.AbwaGeometrieDatenherkunft.Name,
                IsybauColumns.AbwaGeometrieKommentar.Name,
                IsybauColumns.AbwaGeometriePunkt.Name,
                IsybauColumns.AbwaGeometrieKante.Name,
                IsybauColumns.AbwaGeometriePolygon.Name,
                IsybauColumns.AbwaGeometrieCRSLage.Name,
                IsybauColumns.Owners.Name,
            };
            
            // columns manager
            columnsManager = new ColumnGroupsManager();
            // Load receives the full name list and, in a separate list, the name column; it has to
            // run before initializeColumns, which asks this manager for VisibleColumnNames.
            columnsManager.Load(
                AllColumnNames, new List<string>() { ObjectNameColumn },
                // columns group name, ensures that grouping file storing stuff is kept separate for different controls
                "MainTab");

            // list of columns
            var column = IsybauColumns.StamAbwasserObjektbezeichnung;
            // Dictionary.Add throws ArgumentException on a repeated key, so every IsybauColumns
            // name used below must be distinct; the text-box columns created here become read-only
            // in the loop after this list.
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));
            // A frozen column does not scroll horizontally, so the object name stays in view while
            // the user scrolls across the many detail columns.
            allColumns[column.Name].Frozen = true;

            column = IsybauColumns.StamAbwasserObjektart;
            // Combo-box columns are built with a reference-table instance; for several of them
            // getValueForCell returns a ComboBoxValue property, for example ObjektartComboBoxValue
            // for this one at index 1.
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G100.Instance));

            column = IsybauColumns.StamAbwasserAlteObjekt;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.StamAbwasserLISA;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.StamAbwasserReihen;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.StamAbwasserStatus;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G105.Instance));

            column = IsybauColumns.StamAbwasserBaujahr;
            // The year format pairs with getValueForCell case 6, which returns BaujahrFormatted,
            // or null when that string is empty.
            allColumns.Add(column.Name, DGVColumnFactory.CreateCalendarColumn(column, Isybau2015.DateTimeIsybauFormat.Year));

            column = IsybauColumns.StamAbwasserEntwaesse;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G101.Instance));

            column = IsybauColumns.StamAbwasserKommentar;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.ObjektKanteTyp;
            // The entries from ObjektKanteTyp through KanteProfilHoehe occupy indexes 9 to 23, the
            // Kante range that both toggleColumns and getValueForCell hard-code.
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G200.Instance));

            column = IsybauColumns.ObjektKanteKnotenZulauf;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.ObjektKanteKnotenZulaufTyp;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G300.Instance));

            column = IsybauColumns.ObjektKanteKnotenAblauf;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.ObjektKanteKnotenAblaufTyp;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G300.Instance));

            column = IsybauColumns.ObjektKanteSohlhoeheZulauf;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.ObjektKanteSohlhoeheAblauf;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.ObjektKanteStrang;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.ObjektKanteLaenge;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.ObjektKanteMaterial;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G102.Instance));

            column = IsybauColumns.KanteProfilSonder;
            // Check-box columns correspond to the cases in getValueForCell that return a
            // three-state CheckState, with Indeterminate when the formatted source value is empty.
            allColumns.Add(column.Name, DGVColumnFactory.CreateCheckBoxColumn(column));

            column = IsybauColumns.KanteProfilArt;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G205.Instance));

            column = IsybauColumns.KanteProfilID;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.KanteProfilBreite;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.KanteProfilHoehe;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.ObjektKnotenTyp;
            // ObjektKnotenTyp opens the Knoten block at index 24; toggleColumns switches indexes
            // 24 to 49, while getValueForCell serves Knoten and Schacht values up to index 65.
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G300.Instance));

            column = IsybauColumns.KnotenSchachtFunktion;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G301.Instance));

            column = IsybauColumns.KnotenSchachtTiefe;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.KnotenSchachtEinstieg;
            allColumns.Add(column.Name, DGVColumnFactory.CreateCheckBoxColumn(column));

            column = IsybauColumns.KnotenSchachtArtEinstieghilfe;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G306.Instance));

            column = IsybauColumns.KnotenSchachtMaterial;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G307.Instance));

            column = IsybauColumns.KnotenSchachtInnenschutz;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G103.Instance));
            
            column = IsybauColumns.KnotenSchachtAnzahlAnschluesse;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.KnotenSchachtUebergabe;
            allColumns.Add(column.Name, DGVColumnFactory.CreateCheckBoxColumn(column));

            column = IsybauColumns.KnotenSchachtAnzahlDeckel;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.SchachtAbdeckungDeckelform;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G302.Instance));

            column = IsybauColumns.SchachtAbdeckungDeckeltyp;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G303.Instance));

            column = IsybauColumns.SchachtAbdeckungLaenge;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.SchachtAbdeckungBreite;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.SchachtAbdeckungKlasse;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G304.Instance));

            column = IsybauColumns.SchachtAbdeckungMaterial;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G102.Instance));

            column = IsybauColumns.SchachtAbdeckungAnzahl;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.SchachtAbdeckungHoehe;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.SchachtAbdeckungSchmutz;
            allColumns.Add(column.Name, DGVColumnFactory.CreateCheckBoxColumn(column));

            column = IsybauColumns.SchachtAufbauForm;
            // The SchachtAufbau columns take indexes 43 to 49, the end of the range that
            // toggleColumns handles for pipes and shafts.
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G305.Instance));

            column = IsybauColumns.SchachtAufbauAbdeck;
            allColumns.Add(column.Name, DGVColumnFactory.CreateCheckBoxColumn(column));

            column = IsybauColumns.SchachtAufbauKonus;
            allColumns.Add(column.Name, DGVColumnFactory.CreateCheckBoxColumn(column));

            column = IsybauColumns.SchachtAufbauLaenge;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.SchachtAufbauBreite;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.SchachtAufbauHoehe;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.SchachtAufbauMaterial;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G102.Instance));

            column = IsybauColumns.SchachtUntereSchachtzoneUntereSchachtzoneForm;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G308.Instance));

            column = IsybauColumns.SchachtUntereSchachtzoneUebergangplatte;
            allColumns.Add(column.Name, DGVColumnFactory.CreateCheckBoxColumn(column));

            column = IsybauColumns.SchachtUntereSchachtzoneKonus;
            allColumns.Add(column.Name, DGVColumnFactory.CreateCheckBoxColumn(column));

            column = IsybauColumns.SchachtUntereSchachtzoneLaengeUnten;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.SchachtUntereSchachtzoneBreiteUnten;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.SchachtUntereSchachtzoneHoeheUnten;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.SchachtUntereSchachtzoneMaterialUnten;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G102.Instance));

            column = IsybauColumns.SchachtUntereSchachtzonePodest;
            allColumns.Add(column.Name, DGVColumnFactory.CreateCheckBoxColumn(column));
            
            column = IsybauColumns.SchachtUnterteilUnterteilform;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G308.Instance));

            column = IsybauColumns.SchachtUnterteilLaengeUnterteil;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.SchachtUnterteilBreiteUnterteil;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.SchachtUnterteilHoeheUnterteil;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.SchachtUnterteilMaterialUnterteil;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G102.Instance));

            column = IsybauColumns.SchachtUnterteilGerinneform;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G309.Instance));

            column = IsybauColumns.SchachtUnterteilMaterialGerinne;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G102.Instance));

            column = IsybauColumns.ObjektKnotenStrang;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            // The Lage columns start at index 66 and are filled for any object that has a Lage,
            // whether its element is a Kante or a Knoten.
            column = IsybauColumns.AbwasserLageStrassenschluessel;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.AbwasserLageStrassename;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.AbwasserLageOrtsteilschluessel;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.AbwasserLageOrtsteilname;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.AbwasserLageOberflaeche;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, G106.Instance));

            column = IsybauColumns.AbwasserLageKommentar;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.AbwasserLageUeber;
            allColumns.Add(column.Name, DGVColumnFactory.CreateCheckBoxColumn(column));

            // The Geometrie columns span indexes 73 to 83; index 74 is where getValueForCell
            // verifies that column names and indexes still line up.
            column = IsybauColumns.AbwaGeometrieVorlaeufigeBezeichnung;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.AbwaGeometrieGeoObjektart;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, V101.Instance));

            column = IsybauColumns.AbwaGeometrieGeoObjekttyp;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, V102.Instance));

            column = IsybauColumns.AbwaGeometrieLagegenauigkeitsklasse;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, V103.Instance));

            column = IsybauColumns.AbwaGeometrieHoehengenauigkeitsklasse;
            allColumns.Add(column.Name, DGVColumnFactory.CreateComboBoxColumn(column, V104.Instance));

            column = IsybauColumns.AbwaGeometrieDatenherkunft;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.AbwaGeometrieKommentar;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.AbwaGeometriePunkt;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.AbwaGeometrieKante;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.AbwaGeometriePolygon;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.AbwaGeometrieCRSLage;
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            column = IsybauColumns.Owners;
            // Owners is added last so that its index equals ownerColumn, 84.
            allColumns.Add(column.Name, DGVColumnFactory.CreateTextBoxColumn(column));

            // Text-box columns become read-only while the other kinds keep whatever the factory
            // set; Programmatic sort mode stops the grid from sorting on header clicks by itself,
            // leaving all ordering to sortByColumns through the multi-sort manager.
            foreach (var kvp in allColumns)
            {
                if (kvp.Value is DataGridViewTextBoxColumn)
                    kvp.Value.ReadOnly = true;
                kvp.Value.SortMode = DataGridViewColumnSortMode.Programmatic;
            }

            // enlist columns
            foreach (var columnID in AllColumnNames)
            {
                // The indexer throws KeyNotFoundException if a name in AllColumnNames had no
                // column created above, so the name list and the creation calls must stay in step.
                var col = allColumns[columnID];
                // ensure columns have minimum width so that rendring of texts is not fully suppressed
                col.MinimumWidth = 70;
                col.SortMode = DataGridViewColumnSortMode.Programmatic;
                // Adding in list order fixes each column's index in Columns, and that index is
                // what getValueForCell switches on; later DisplayIndex changes only move columns
                // on screen and leave these indexes as they are.
                dataGridView.Columns.Add(col);
            }

            // multi column sort
            multiSortManager = new DGVMultiColumnSort(dataGridView, sortByColumns);

            // set proper visibility to all columns
            initializeColumns();

            // events
            dataGridView.CellValueNeeded += DataGridView_CellValueNeeded;
            dataGridView.CellValuePushed += DataGridView_CellValuePushed;
            // Hovering a cell passes its column index to ShowIsybauColumnDescription, and leaving
            // the cell hides the message again; both lambdas use the constructor's status
            // argument.
            dataGridView.CellMouseEnter += (_, e) =>
            {
                status.ShowIsybauColumnDescription(dataGridView, e.ColumnIndex);
            };
            dataGridView.CellMouseLeave += (_, __) =>
            {
                status.HideMessage();
            };
            // foward event about change of selected object
            dataGridView.CurrentCellChanged += (_, __) => SelectedObjectChanged();
        }

        /// <summary>
        /// Only the multi-sort manager is disposed here; the grid passed to the constructor is left
        /// as it is.
        /// </summary>
        public void Dispose()
        {
            if (multiSortManager != null)
                multiSortManager.Dispose();
        }

        #region Multicolumn Sorting routines

        // Sorts main tab data by columns
        // Sort can be done either on query (for virtual rows implementation) or 
        // on displayed data (which can be the results cached when setting row count),
        // which if done willy-nilly could become out of sync.

        private void sortByColumns(ColumnsComparisonOrder columns)
        {
            // Ending an active edit first stops the editing control from staying on a row whose
            // object moves during the sort.
            if (dataGridView.IsCurrentCellInEditMode)
                dataGridView.EndEdit();

            // Only the first sort column drives the direction toggle; First throws
            // InvalidOperationException on an empty Indexes sequence, so the callback needs at
            // least one column.
            int firstIndex = columns.Indexes.First();
            DataGridViewColumn firstColumn = dataGridView.Columns[firstIndex];

            // column at different position in the grid than previous sorted one
            //
            // How this impacts same column being sorted twice:
            // first click on the same column should sort it in ascending order, as is its default state;
            // second click should sort it in the reverse, descending order;
            // third click should again sort it in ascending order, as if it was the first time

            if (columnSortIndex == -1)
            {
                //  Clicked column is the first one to be sorted - this occurs at program startup.
                columnSortOrder = SortOrder.Ascending;
                columnSortIndex = firstIndex;
            }
            else
            {
                // Example: clicks on columns 5, 5, 7 and 5 give Ascending on 5, Descending on 5,
                // Ascending on 7 and then Ascending on 5 again, because switching to another
                // column always restarts at Ascending.
                if (columnSortIndex == firstIndex)
                {
                    columnSortOrder =
                        columnSortOrder == SortOrder.Ascending ?
                            SortOrder.Descending : SortOrder.Ascending;
                }
                else
                {
                    columnSortIndex = firstIndex;
                    columnSortOrder = SortOrder.Ascending;
                }
            }

            int sortMultiplier = columnSortOrder == SortOrder.Ascending ? 1 : -1;

            // Before LoadData has produced data there is nothing to reorder, and only the repaint
            // happens. Otherwise the array is sorted in place with a comparer that gets the
            // direction, the column list and getValueForCell, so it compares the same per-column
            // values that CellValueNeeded turns into text. Array.Sort is not stable, so objects
            // equal in every compared column may swap places.
            if (displayedData != null)
                Array.Sort(displayedData, new ColumnsComparer<AbwassertechnischeAnlagen>(
                    columnSortOrder, getValueForCell, columns
                ));

            // Repainting makes the grid request the visible cell values again, so the rows pick up
            // the new order of displayedData.
            dataGridView.Invalidate();
        }

        #endregion
        #region DataGridView Routines

        /// <summary>
        /// Handles editing of one cell value.
        /// </summary>
        private void DataGridView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
        }

        /// <summary>
        /// Handles cell data changes that imply getting new data.
        /// </summary>
        private void DataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Header cells arrive with index -1 and yield null from getValueForCell, as do columns
            // that do not apply to this object's kind.
            var value = getValueForCell(e.RowIndex, e.ColumnIndex);
            // all columns correspond to the same object, and since row is comprised of multiple
            // DGV columns, result for all should be null
            if (value == null)
                return;
            // Leaving e.Value unset on null shows an empty cell. Non-string values are turned into
            // text: a Punkts count of 4 becomes "4", and a CheckState becomes its enum name, such
            // as "Checked".
            string valueAsString = value as string;
            if (valueAsString == null)
                valueAsString = value.ToString();

            e.Value = valueAsString;
        }

        #endregion

        #region Class-specific Routines

        /// <summary>
        /// This is the single place that raises RepopulateDataRequest; initializeColumns calls it.
        /// </summary>
        private void OnRepopulateDataRequest()
        {
            RepopulateDataRequest();
        }

        /// <summary>
        /// Selects one object by its name
        /// </summary>
        public void SelectObject(string name)
        {
            // Clearing the current cell first means a null, empty or unmatched name leaves no
            // current cell; each change of CurrentCell raises CurrentCellChanged and, through the
            // constructor's handler, SelectedObjectChanged.
            dataGridView.CurrentCell = null;
            if (string.IsNullOrEmpty(name)) return;
            // Rows are scanned from the top, and the first row whose name cell equals the name
            // under ordinal, case-sensitive string equality becomes current; later rows with the
            // same name are ignored.
            foreach (DataGridViewRow row in dataGridView.Rows)
                if ((row.Cells[ObjectNameColumn].Value as string) == name)
                {
                    dataGridView.CurrentCell = dataGridView[ObjectNameColumn, row.Index];
                    break;
                }
        }

        /// <summary>
        /// Selects zero or more of objects by their names.
        /// Should typically be called after <see cref="SelectObject(string)"/> overload.
        /// </summary>
        public void SelectObjects(IEnumerable<string> names)
        {
            // The set gives constant-time lookups; names is enumerated here and again by Count(),
            // so a lazily built sequence is evaluated twice.
            HashSet<string> temp = new HashSet<string>(names);
            int nameCount = names.Count();
            int foundRowsCount = 0;
            int firstFoundRowIndex = -1;
            // The previous selection is removed before any matching cell is selected.
            dataGridView.ClearSelection();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                var cell = row.Cells[ObjectNameColumn];
                var value = cell.Value as string;
                // Only the name cell of a matching row is selected, not the whole row; a null cell
                // value matches only if null was among the requested names.
                if (temp.Contains(value))
                {
                    cell.Selected = true;
                    // Example: names A and B found in rows 3 and 7 select those two name cells,
                    // stop the scan after row 7 and scroll so that row 3 is the first displayed
                    // row.
                    if (firstFoundRowIndex < 0)
                        firstFoundRowIndex = row.Index;
                    foundRowsCount++;
                }
                else
                    cell.Selected = false;

                // The loop stops once every requested name has been found. The selection was
                // cleared first, so rows after that point stay unselected.
                if (foundRowsCount == nameCount)
                {
                    break;
                }
            }
            // If nothing matched, the scroll position stays unchanged.
            if (firstFoundRowIndex >= 0)
                dataGridView.FirstDisplayedScrollingRowIndex = firstFoundRowIndex;
        }

        /// <summary>
        /// Initializes column's visibility.
        /// </summary>
        private void initializeColumns()
        {
            // VisibleColumnNames gives the visible names in display order, and each name's
            // position in that list becomes its column's DisplayIndex; hidden columns are numbered
            // after all visible ones. Example: with visible [Objektbezeichnung, Status] those two
            // get 0 and 1, and the other 83 columns get 2 to 84 in their Columns order.
            List<string> visibleColumns = columnsManager.VisibleColumnNames().ToList();
            HashSet<string> visibleColumnsSet = new HashSet<string>(visibleColumns);
            // Layout is suspended so the many Visible and DisplayIndex changes are applied without
            // a relayout after each one; ResumeLayout(false) then resumes without forcing an
            // immediate layout pass.
            dataGridView.SuspendLayout();

            int invisibleColumnIndex = visibleColumnsSet.Count;

            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                var columnID = column.Name;
                int index = visibleColumns.IndexOf(columnID);
                if (index > -1) // visible
                {
                    column.Visible = true;
                    column.DisplayIndex = index;
                }
                else // invisible
                {
                    column.Visible = false;
                    column.DisplayIndex = invisibleColumnIndex++;
                }
            }

            dataGridView.ResumeLayout(false);

            // fix rendering error
            dataGridView.Invalidate();

            // RepopulateDataRequest is raised last so listeners reload rows only after the new
            // visibility is in place; during construction nothing is subscribed yet, so the call
            // has no effect there.
            OnRepopulateDataRequest();
        }

        /// <summary>
        /// Opens the reordering dialog on the current column groups. Only an OK result saves the
        /// groups and reapplies visibility and order through initializeColumns; any other result
        /// skips both.
        /// </summary>
        public void StartColumnReorderingForm()
        {
            DataGridViewColumnReorderingController controller = new DataGridViewColumnReorderingController();
            if (controller.OpenForm(columnsManager.ColumnGroups, "[Global] Columns for objects")
                == DialogResult.OK)
            {
                // save the column grouping
                columnsManager.Save();

                // repopulate the grid view control
                initializeColumns();
                
                // reset column display index
                DataGridViewColumn first = dataGridView.Columns[0];
                // GetNextColumn with Visible as the required state steps through the visible
                // columns in display order, starting from Columns[0], and the loop ends when it
                // returns null after the last one.
                DataGridViewColumn last = null;
                do
                {
                    if (last == null)
                        last = first;
                    last = dataGridView.Columns.GetNextColumn(last,
                        DataGridViewElementStates.Visible, DataGridViewElementStates.None);
                } while (last != null);
            }
        }

        /// <summary>
        /// Toggles visibility between two different sets of columns, depending which
        /// isybau object is being currently loaded. Columns are organized in the enumerator
        /// that match the structure of tables in .mdb file.
        /// </summary>
        private void toggleColumns()
        {
            // Only columns that the user has configured as visible are shown again, so this toggle
            // never overrides a column hidden through the column-groups dialog.
            HashSet<string> visibleConfig = new HashSet<string>(columnsManager.VisibleColumnNames());
            // Any other CurrentMainObject value leaves visibility as initializeColumns set it. The
            // ranges assume the order of AllColumnNames: indexes 9 to 23 are the Kante columns and
            // 24 to 49 start the Knoten block; columns outside 9 to 49 are not touched here.
            switch (DataFilter.Instance.CurrentMainObject)
            {
                case MainObjects.PIPE:
                    // make Kante columns visible (which have column index between 9-23)
                    for (int i = 9; i <= 23; ++i)
                    {
                        var column = dataGridView.Columns[i];
                        if (visibleConfig.Contains(column.Name))
                            column.Visible = true;
                    }
                    // hide Knoten columns (with index 24-49)
                    for (int i = 24; i <= 49; ++i)
                        dataGridView.Columns[i].Visible = false;
                    break;
                case MainObjects.SHAFT:
                    // make Knoten columns visible (24-49)
                    for (int i = 24; i <= 49; ++i)
                    {
                        var column = dataGridView.Columns[i];
                        if (visibleConfig.Contains(column.Name))
                            column.Visible = true;
                    }
                    // hide Kante columns (9-23)
                    for (int i = 9; i <= 23; ++i)
                        dataGridView.Columns[i].Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Filters pipes based on DataFilter instance
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private AbwassertechnischeAnlagen[] filterData(IEnumerable<AbwassertechnischeAnlagen> data)
        {
            // Builds a new array, so displayedData never aliases the collective's own list; an
            // empty input yields an empty array.
            List<AbwassertechnischeAnlagen> list = new List<AbwassertechnischeAnlagen>();
            foreach (var item in data)
            {
                // Objektart is the type key; subtype stays DataFilter.AllSubtypesIncluded unless
                // the selected element is a Kante or a Knoten, in which case that element's own
                // type code is used.
                int type = item.Objektart;
                int subtype = DataFilter.AllSubtypesIncluded;
                if (item.Auswahlelement is Kante)
                    subtype = ((Kante)item.Auswahlelement).KantenTyp;
                else if (item.Auswahlelement is Knoten)
                    subtype = ((Knoten)item.Auswahlelement).KnotenTyp;

                // An object without a Lage passes null for both town and street, and the
                // DataFilter decides whether null is included.
                string townName = item.Lage == null ? null : item.Lage.Ortsteilname;
                string streetName = item.Lage == null ? null : item.Lage.Strassenname;

                // An item is kept only when all four checks pass, and kept items stay in source
                // order.
                if (DataFilter.Instance.IsTypeIncluded(type) &&
                    DataFilter.Instance.IsSubtypeIncluded(subtype) &&
                    DataFilter.Instance.IsTownIncluded(townName) &&
                    DataFilter.Instance.IsStreetIncluded(streetName))
                    list.Add(item);
            }
            return list.ToArray();
        }
        
        /// <summary>
        /// Filters data with respect to ownership data in <see cref="identifikation"/>.
        /// In case the given owners selection specifies showing all data, the data is
        /// returned unchanged.
        /// </summary>
        private AbwassertechnischeAnlagen[] filterOwners(
            AbwassertechnischeAnlagen[] source,
            StatusDataController.OwnerSelection owners)
        {
           // DisplayAll returns the same array instance without copying it.
           if (owners.DisplayAll)
                return source;
            List<AbwassertechnischeAnlagen> list = new List<AbwassertechnischeAnlagen>();
            // A null filter list is treated as empty, so only objects without an owner can pass,
            // and only when DisplayNoOwners is set.
            List<string> filterNames = owners.filter == null ? new List<string>() :
                owners.filter.Select(x => x.Owner).ToList();
            HashSet<string> filterSet = new HashSet<string>(filterNames);
            foreach (var ab in source)
            {
                // Ownership is looked up through identifikation, which LoadData assigns before
                // calling this method. Example: filter {A} with DisplayNoOwners false keeps
                // objects owned by A and drops those owned by B as well as those without an owner.
                var owner = identifikation.Owners.GetOwnership(ab);
                if (owner == null)
                {
                    if (owners.DisplayNoOwners)
                        list.Add(ab);
                }
                else if (filterSet.Contains(owner.Value.Owner))
                {
                    list.Add(ab);
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Returns the owners only for <see cref="displayedData"/>.
        /// </summary>
        public Dictionary<string, OwnershipType?> GetOwnersForCurrentSelection()
        {
            // While either field is null, for example before a load or after a lookup that found
            // nothing, an empty dictionary is returned.
            if (displayedData == null || identifikation == null)
                return new Dictionary<string, OwnershipType?>();
            Dictionary<string, OwnershipType?> ownerships = new Dictionary<string, OwnershipType?>();
            foreach (var ab in displayedData)
            {
                // Each distinct owner name appears once, with the ownership of the first object
                // that has it; objects without an owner share a single entry whose value is null.
                // Example: owners A, none, A, B give three entries.
                var owner = identifikation.Owners.GetOwnership(ab);
                string name = null;
                if (owner != null)
                    name = owner.Value.Owner;
                if (name == null)
                    name = "";
                if (!ownerships.ContainsKey(name))
                    ownerships.Add(name, owner);
            }

            return ownerships;
        }

        /// <summary>
        /// Loads data to be shown in <see cref="dataGridView"/>.
        /// </summary>
        public void LoadData(Identifikation id, string stammName,
            StatusDataController.OwnerSelection owners)
        {
            // The row count is dropped to zero before displayedData is cleared, so the grid never
            // asks for a row of a null array; resetting both fields means a failed lookup leaves
            // an empty grid and no owner data.
            dataGridView.RowCount = 0;
            displayedData = null;
            identifikation = null;

            // toggle columns specific for pipes or shafts
            toggleColumns();
            
            // The finally block refreshes the grid on every exit path, including the early return
            // when stammName is not found; an exception still propagates after the refresh.
            try
            {

                // locate the requested data
                int index = -1;
                // This is a linear search, and the first collective whose Kennung equals stammName
                // is used.
                for (int i = 0; i < id.Datenkollektive.Stammdatenkollektiv.Count; ++i)
                    if (id.Datenkollektive.Stammdatenkollektiv[i].Kennung == stammName)
                    {
                        index = i;
                        break;
                    }
                if (index < 0) return;

                // identifikation is set before filterOwners runs, because that method reads
                // ownership through it.
                identifikation = id;

                // get the requested data
                Stammdatenkollektiv stamm = id.Datenkollektive.Stammdatenkollektiv[index];
                // The DataFilter criteria apply first and ownership second; RowCount is set only
                // afterwards, once displayedData holds the final array that getValueForCell will
                // index by row.
                this.displayedData = filterData(stamm.AbwassertechnischeAnlagen);
                // filter with respect to ownership
                this.displayedData = filterOwners(this.displayedData, owners);

                // set up virtual row count
                this.dataGridView.RowCount = this.displayedData.Length;
            }
            finally
            {
                dataGridView.Refresh();
            }
        }
        #endregion

        #region Do not touch

        /// <summary>
        /// Returns a logically corresponding value of main data state for particular cell.
        /// </summary>
        private object getValueForCell(int column, AbwassertechnischeAnlagen ab)
        {
            // Column indexes are the grid's Columns indexes fixed by AllColumnNames. The blocks
            // are tried in turn (common fields, Kante, Knoten and Schacht, Lage, Geometrie), and a
            // column that no block serves returns null, for example column 30 for a pipe row.
            // Debug.Assert only acts in debug builds.
            Debug.Assert(ab != null);
            // The owner column is handled first because its index lives in ownerColumn rather than
            // in the switches; ownership is read from the Owners of ab.Parent.Parent.Parent, and
            // an object without ownership yields null.
            if (column == ownerColumn)
            {
                if (ab != null)
                {
                    var owner = ab.Parent.Parent.Parent.Owners.GetOwnership(ab);
                    if (owner != null)
                    {
                        return owner.Value.Owner;
                    }
                }
                return null;
            }
            switch (column)
            {
                // Columns 0 to 8 apply to every object kind.
                case 0:
                    return ab.Objektbezeichnung;
                case 1:
                    return ab.ObjektartComboBoxValue;
                case 2:
                    return ab.AlteObjektbezeichnung;
                case 3:
                    return ab.LISA_GUID;
                case 4:
                    return ab.ReihenfolgeIDFormatted;
                case 5:
                    return ab.StatusComboBoxValue;
                case 6:
                    // An empty formatted Baujahr returns null so the cell stays blank instead of
                    // showing an empty string.
                    if (string.IsNullOrEmpty(ab.BaujahrFormatted))
                        return null;
                    return ab.BaujahrFormatted;
                case 7:
                    return ab.Entwaesserungsart;
                case 8:
                    return ab.Kommentar;
            }

            // KANTE COLUMNS
            if (ab.Auswahlelement is Kante)
            {
                // Kante values apply only when the selected element is a Kante; for a Knoten row
                // these column indexes fall through to null.
                Kante kante = (Kante)ab.Auswahlelement;
                switch (column)
                {
                    case 9:
                        return kante.KantenTypComboBoxValue;
                    case 10:
                        return kante.KnotenZulauf;
                    case 11:
                        return kante.KnotenZulaufTypComboBoxValue;
                    case 12:
                        return kante.KnotenAblauf;
                    case 13:
                        return kante.KnotenAblaufTypComboBoxValue;
                    case 14:
                        return kante.SohlhoeheZulaufFormatted;
                    case 15:
                        return kante.SohlhoeheAblaufFormatted;
                    case 16:
                        return kante.Strang;
                    case 17:
                        return kante.LaengeFormatted;
                    case 18:
                        return kante.Material;
                }
                // The Profil values cover columns 19 to 23; a column that matches none of them
                // continues to the later blocks.
                Profil profil = kante.Profil;
                switch (column)
                {
                    case 19:
                        // This is a three-state value: Indeterminate when the formatted value is
                        // empty, otherwise Checked or Unchecked from the bool, so absent data
                        // shows differently from false. The same pattern recurs for each check-box
                        // field below.
                        var value = CheckState.Indeterminate;
                        if (!string.IsNullOrEmpty(profil.SonderprofilVorhandenFormatted))
                        value = profil.SonderprofilVorhanden ? CheckState.Checked : CheckState.Unchecked;
                        return value;
                    case 20:
                        return profil.ProfilartComboBoxValue;
                    case 21:
                        return profil.ProfilIDFormatted;
                    case 22:
                        return profil.ProfilbreiteFormatted;
                    case 23:
                        return profil.ProfilhoeheFormatted;
                }
            }

            // KNOTEN COLUMNS
            if (ab.Auswahlelement is Knoten)
            {
                // For a Knoten, column 24 comes from the Knoten itself, columns 25 to 64 only when
                // its element is a Schacht, and column 65 from the Knoten again.
                Knoten knoten = (Knoten)ab.Auswahlelement;
                switch (column)
                {
                    case 24:
                        return knoten.KnotenTypComboBoxValue;
                }

                if (knoten.Auswahlelement is Schacht)
                {
                    Schacht schacht = (Schacht)knoten.Auswahlelement;
                    CheckState value;
                    switch (column)
                    {
                        case 25:
                            return schacht.SchachtFunktionComboBoxValue;
                        case 26:
                            return schacht.SchachttiefeFormatted;
                        case 27:
                            value = CheckState.Indeterminate;
                            if (!string.IsNullOrEmpty(schacht.EinstieghilfeFormatted))
                                value = schacht.Einstieghilfe ? CheckState.Checked : CheckState.Unchecked;
                            return value;
                        case 28:
                            return schacht.ArtEinstieghilfeComboBoxValue;
                        case 29:
                            return schacht.MaterialSteighilfenComboBoxValue;
                        case 30:
                            return schacht.Innenschutz;
                        case 31:
                            return schacht.AnzahlAnschluesseFormatted;
                        case 32:
                            value = CheckState.Indeterminate;
                            if (!string.IsNullOrEmpty(schacht.UebergabeschachtFormatted))
                                value = schacht.Uebergabeschacht ? CheckState.Checked : CheckState.Unchecked;
                            return value;
                        case 33:
                            return schacht.AnzahlDeckelFormatted;
                    }
                    // Each Schacht part is null-checked on its own (Abdeckung 34 to 42, Aufbau 43
                    // to 49, UntereSchachtzone 50 to 57, Unterteil 58 to 64), and a null part
                    // leaves its columns blank.
                    if (schacht.Abdeckung != null)
                    {
                        Abdeckung abdeckung = schacht.Abdeckung;
                        switch (column)
                        {
                            case 34:
                                return abdeckung.Deckelform;
                            case 35:
                                return abdeckung.DeckeltypComboBoxValue;
                            case 36:
                                return abdeckung.LaengeDeckelFormatted;
                            case 37:
                                return abdeckung.BreiteDeckelFormatted;
                            case 38:
                                return abdeckung.Abdeckungsklasse;
                            case 39:
                                return abdeckung.MaterialAbdeckung;
                            case 40:
                                return abdeckung.AnzahlAuflageringeFormatted;
                            case 41:
                                return abdeckung.HoeheAuflageringeFormatted;
                            case 42:
                                value = CheckState.Indeterminate;
                                if (!string.IsNullOrEmpty(abdeckung.SchmutzfaengerFormatted))
                                    value = abdeckung.Schmutzfaenger ? CheckState.Checked : CheckState.Unchecked;
                                return value;
                        }
                    }
                    if (schacht.Aufbau != null)
                    {
                        Aufbau aufbau = schacht.Aufbau;
                        switch (column)
                        {
                            case 43:
                                return aufbau.Aufbauform;
                            case 44:
                                value = CheckState.Indeterminate;
                                if (!string.IsNullOrEmpty(aufbau.AbdeckplatteFormatted))
                                    value = aufbau.Abdeckplatte ? CheckState.Checked : CheckState.Unchecked;
                                return value;
                            case 45:
                                value = CheckState.Indeterminate;
                                if (!string.IsNullOrEmpty(aufbau.KonusFormatted))
                                    value = aufbau.Konus ? CheckState.Checked : CheckState.Unchecked;
                                return value;
                            case 46:
                                return aufbau.LaengeAufbauFormatted;
                            case 47:
                                return aufbau.BreiteAufbauFormatted;
                            case 48:
                                return aufbau.HoeheAufbauFormatted;
                            case 49:
                                return aufbau.MaterialAufbau;
                        }
                    }
                    if (schacht.UntereSchachtzone != null)
                    {
                        UntereSchachtzone sz = schacht.UntereSchachtzone;
                        switch (column)
                        {
                            case 50:
                                return sz.UntereSchachtzoneForm;
                            case 51:
                                value = CheckState.Indeterminate;
                                if (!string.IsNullOrEmpty(sz.UebergangsplatteFormatted))
                                    value = sz.Uebergangsplatte ? CheckState.Checked : CheckState.Unchecked;
                                return value;
                            case 52:
                                value = CheckState.Indeterminate;
                                if (!string.IsNullOrEmpty(sz.KonusFormatted))
                                    value = sz.Konus ? CheckState.Checked : CheckState.Unchecked;
                                return value;
                            case 53:
                                return sz.LaengeUntenFormatted;
                            case 54:
                                return sz.BreiteUntenFormatted;
                            case 55:
                                return sz.HoeheUntenFormatted;
                            case 56:
                                return sz.MaterialUnten;
                            case 57:
                                value = CheckState.Indeterminate;
                                if (!string.IsNullOrEmpty(sz.PodestFormatted))
                                    value = sz.Podest ? CheckState.Checked : CheckState.Unchecked;
                                return value;
                        }
                    }
                    if (schacht.Unterteil != null)
                    {
                        Unterteil unterteil = schacht.Unterteil;
                        switch (column)
                        {
                            case 58:
                                return unterteil.Unterteilform;
                            case 59:
                                return unterteil.LaengeUnterteilFormatted;
                            case 60:
                                return unterteil.BreiteUnterteilFormatted;
                            case 61:
                                return unterteil.HoeheUnterteilFormatted;
                            case 62:
                                return unterteil.MaterialUnterteil;
                            case 63:
                                return unterteil.GerinneformFormatted;
                            case 64:
                                return unterteil.MaterialGerinne;
                        }
                    }
                }
                // Strang at index 65 is reached for any Knoten, whether or not its element is a
                // Schacht.
                switch (column)
                {
                    case 65:
                        return knoten.Strang;
                }
            }

            // LAGE COLUMNS
            if (ab.Lage != null)
            {
                // Lage columns 66 to 72 are served for any object kind that has a Lage.
                var lage = ab.Lage;
                switch (column)
                {
                    case 66:
                        return lage.StrassenschluesselFormatted;
                    case 67:
                        return lage.Strassenname;
                    case 68:
                        return lage.OrtsteilschluesselFormatted;
                    case 69:
                        return lage.Ortsteilname;
                    case 70:
                        return lage.LageOberflaecheComboBoxValue;
                    case 71:
                        return lage.KommentarLage;
                    case 72:
                        var uebv = CheckState.Indeterminate;
                        if (!string.IsNullOrEmpty(lage.UeberschwemmungsgebietFormatted))
                            uebv = lage.Ueberschwemmungsgebiet ? CheckState.Checked : CheckState.Unchecked;
                        return uebv;
                }
            }

            // GEOMETRIE COLUMNS
            if (ab.Geometrie != null)
            {
                var geometrie = ab.Geometrie;
                switch (column)
                {
                    case 73:
                        return geometrie.VorlaeufigeBezeichnung;
                    case 74:
                        // only check the name, the rest is assumed
                        string colname = this.dataGridView.Columns[column].Name;
                        // This is the alignment check: the grid column at index 74 must carry the
                        // GeoObjektart name, otherwise an exception reports that indexes and
                        // columns are out of step. It runs only for rows that have a Geometrie.
                        string checkName = IsybauColumns.AbwaGeometrieGeoObjektart.Name;
                        if (colname != checkName) throw new Exception("Column indexes in main data are not aligned!");
                        return geometrie.GeoObjektart;
                    case 75:
                        return geometrie.GeoObjekttyp;
                    case 76:
                        return geometrie.Lagegenauigkeitsklasse;
                    case 77:
                        return geometrie.Hoehengenauigkeitsklasse;
                    case 78:
                        return geometrie.Datenherkunft;
                    case 79:
                        return geometrie.Kommentar;
                    case 80:
                        // Columns 80 to 82 show how many points, edges and polygons the geometry
                        // holds; a count of zero returns null, so the cell is blank rather than
                        // showing 0. Example: 4 points return 4, displayed as "4".
                        if (geometrie.GeometrieDaten.Punkts.Count > 0)
                            return geometrie.GeometrieDaten.Punkts.Count;
                        return null;
                    case 81:
                        if (geometrie.GeometrieDaten.Kantes.Count > 0)
                            return geometrie.GeometrieDaten.Kantes.Count;
                        return null;
                    case 82:
                        if (geometrie.GeometrieDaten.Polygone.Count > 0)
                            return geometrie.GeometrieDaten.Polygone.Count;
                        return null;
                    case 83:
                        return geometrie.CRSLage;
                }
            }

            // Reached for any column that the earlier blocks do not serve, including indexes above
            // 84.
            return null;
        }

        /// <summary>
        /// Returns a logically corresponding value of main data state for a cell at index [row, column].
        /// </summary>
        private object getValueForCell(int row, int column)
        {
            // The header row and the row-header column, both index -1, yield null. Any other row
            // indexes displayedData directly, which stays in range while RowCount equals the array
            // length set by LoadData.
            if (row == -1 || column == -1) return null;
            var columnName = dataGridView.Columns[column].Name;
            int columnIndex = column;
            var ab = displayedData[row];

            // Hands the object of that row to the overload that maps a column index to a field.
            return getValueForCell(column, ab);
        }

        #endregion

        /// <summary>
        /// Gets the data currently selected in DataGridView.
        /// </summary>
        public IEnumerable<AbwassertechnischeAnlagen> GetSelectedObjects()
        {
            // A row with several selected cells counts once, so cells selected in rows 2, 2 and 5
            // return two objects; the result follows the HashSet's enumeration order rather than
            // being sorted by row, and it is empty when no cell is selected.
            var selectedRows = new HashSet<int>();
            List<AbwassertechnischeAnlagen> result = null;
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                if (!selectedRows.Contains(cell.RowIndex))
                {
                    selectedRows.Add(cell.RowIndex);
                }
            // Row indexes refer to displayedData in its current sorted order, so the returned
            // objects are the ones those rows show.
            result = selectedRows.Select(x => displayedData[x]).ToList();
            return result;
        }
    }
}
