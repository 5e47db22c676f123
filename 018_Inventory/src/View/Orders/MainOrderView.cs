/*
 * Shows one order as a WinForms form: the order's objects in one grid, the measures (Massnahmen)
 * in a list, the fields of the selected measure, and the inspection stations of the selected
 * object in a second grid. The form does not change the model directly. User actions leave as the
 * events declared at the top, and a presenter pushes data back in through SetObjects,
 * SetMassnahmen, SetPipeStations or SetShaftStations and through the bindings that Initialize
 * creates. Initialize must run before stations are selected or the order name is refreshed,
 * because those paths use DataBindings[0] of controls that only Initialize binds. Two flags,
 * FreezeMassnahmeChanged and SuspendStationsApply, mute the selection handlers while the form
 * itself refills the measure list or the station grid. The measure fields bind through the
 * caller's BindingSource, and the location and material fields bind through two inner
 * BindingSources that are retargeted whenever the measure source changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Inventory.CAD;
using Inventory.View.DataGridViewColumns;
using Inventory.View.Orders.SanierungPositionsControls;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs;
using Isybau2015.Isybau2015.Colors;
using Isybau2015.ReferenceTables;
using G = Isybau2015.ReferenceTables.G;
using S = Isybau2015.ReferenceTables.S;
using MyUtilities.Forms;
using Isybau2015;
using System.Data;

namespace Inventory.View.Orders
{
	/// <summary>
	/// Passive view behind IMainOrderView: each handler below turns a control event into one of the
	/// interface events and leaves the model work to whoever subscribes.
	/// </summary>
	public class MainOrderView : Form, IMainOrderView
	{
		#region IMainOrderView

		public event Action AddMassnahme;
		public event Action DeleteMassnahme;
		public event Action EditMaterial;
		public event Action EditOrder;
		public event Action OpenKodeTable;
		public event Action LoadPositionsFile;
		/// <summary>
		/// Carries the SingleObject tags of the selected object rows, which the handler is expected
		/// to remove from the order.
		/// </summary>
		public event Action<IEnumerable<SingleObject>> RemoveObjectsFromOrder;
		public event Action StartDamageCalculator;


		/// <summary>
		/// Set by Initialize; the order name label falls back to this order's Auftragskennung when
		/// its name is empty.
		/// </summary>
		public Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.Auftrag CurrentOrder { get; set; }
		public event Action<SingleObject> SelectedObjectChanged;
		public event Action<Isybau2015.Identifikations.Datenkollektivs.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.IDamageStation> SelectedDamageChanged;
		public event Action<Massnahme> SelectedMassnahmeChanged;
		/// <summary>
		/// Raised only for edits in the ArtMassnahme column of the object grid.
		/// </summary>
		public event Action<ObjectPropertyChangedEventArgs> ObjectPropertyChanged;
		/// <summary>
		/// The handler fills StartStation, EndStation, PositionFrom and PositionTo on the args, and
		/// the view reads them back right after the invoke.
		/// </summary>
		public event Action<StationRangeEventArgs> StationRangeNeeded;
		/// <summary>
		/// The handler is expected to set Range on the args; a null Range clears both station
		/// boxes.
		/// </summary>
		public event Action<RenovationScopeEventArgs> RenovationScopeChanged;


		/// <summary>
		/// Exposes the embedded positions control only through its interface.
		/// </summary>
		public ISanierungPositionsControl Positions { get => sanierungPositionsControl; }

		/// <summary>
		/// Null when nothing is selected. Setting it goes through the ListBox, so
		/// SelectedMassnahmeChanged fires unless FreezeMassnahmeChanged is set.
		/// </summary>
		public Massnahme SelectedMassnahme
		{
			get
			{
				return listBoxMassnahmen.SelectedItem as Massnahme;
			}
			set => listBoxMassnahmen.SelectedItem = value;
		}

		/// <summary>
		/// The getter reads the Tag of the current cell's row. With no current cell the
		/// null-conditional gives null, null &gt; -1 is false, and the result is null.
		/// </summary>
		public SingleObject SelectedObject
		{
			get
			{
				SingleObject so = null;
				if (dgvObjects.CurrentCell?.RowIndex > -1)
				{
					so = dgvObjects.Rows[dgvObjects.CurrentCell.RowIndex].Tag as SingleObject;
				}
				return so;
			}
			// Only toggles each row's Selected flag by reference equality and does not move
			// CurrentCell, so the getter keeps reporting the row under the current cell.
			set
			{
				foreach (DataGridViewRow row in dgvObjects.Rows)
				{
					var rowOrder = row.Tag as SingleObject;
					row.Selected = value == rowOrder;
				}
			}
		}
		#endregion

		#region private fields

		/// <summary>
		/// True only while SetMassnahmen swaps the ListBox data source, so the transient selection
		/// changes are not forwarded as SelectedMassnahmeChanged.
		/// </summary>
		private bool FreezeMassnahmeChanged = false;
		/// <summary>
		/// True while the form itself clears or fills the station grid, so the row changes do not
		/// trigger StationRangeNeeded or write empty ranges into the bound text boxes.
		/// </summary>
		private bool SuspendStationsApply = false;
		/// <summary>
		/// Holds the grid's original text colour, captured on the first EnabledChanged so it can be
		/// restored after the grey disabled look.
		/// </summary>
		private Color? dgvStationsTextColor = null;
		/// <summary>
		/// The key of the first item in every code combo box; the Format and Parse handlers in
		/// Initialize map an empty model value to this key and back.
		/// </summary>
		public static string ComboBoxNoneValue = "[none]";

		#endregion

		public MainOrderView()
		{
			InitializeComponent();
			buttonMaterialEdit.Click += (_, __) => { EditMaterial?.Invoke(); };
			buttonAddMassnahme.Click += (_, __) => { AddMassnahme?.Invoke(); };
			buttonKodeTable.Click += (_, __) => { OpenKodeTable?.Invoke(); };
			buttonRemoveObject.Click += ButtonRemoveObject_Click;
			// Unlike the other buttons, this lambda invokes DeleteMassnahme without a null check.
			buttonDeleteMassnahme.Click += (_, __) => DeleteMassnahme();
			// A two-column table of key and text from the S200 reference table feeds the
			// ArtMassnahme combo column of the object grid.
			var dtArtMassnahme = new DataTable();
			dtArtMassnahme.Columns.Add();
			dtArtMassnahme.Columns.Add();
			foreach (var item in S.S200.Instance.Values.Select(x => new Tuple<string, string>(x.Key, x.Value)))
				dtArtMassnahme.Rows.Add(new[] { item.Item1, item.Item2 });
			ColumnObjectArtMassnahme.SetDataSource(dtArtMassnahme);

			buttonOk.Click += (_, e) => Close();
			//subscribe to winforms events
			dgvObjects.CellPainting += DataGridViewObjects_CellPainting;
			listBoxMassnahmen.SelectedIndexChanged += ListBoxMassnahmen_SelectedIndexChanged;
			dgvObjects.CurrentCellChanged += DgvObjects_CurrentCellChanged;
			dgvObjects.CellValueChanged += DgvObjects_CellValueChanged;
			// Enters edit mode on a single click, so the ArtMassnahme combo cell opens without a
			// second click; on read-only columns BeginEdit does not start editing.
			dgvObjects.CellClick += (a, e) => (a as DataGridView).BeginEdit(false);
			comboBoxUmfang.SelectedValueChanged += ComboBoxUmfang_SelectedValueChanged;
			dgvStations.SelectionChanged += DgvStations_SelectionChanged;
			dgvStations.EnabledChanged += DgvStations_EnabledChanged;
		}

		/// <summary>
		/// Caches the colour before the first change, then switches between that colour and
		/// LightGray, so repeated toggles never lose the original colour.
		/// </summary>
		private void DgvStations_EnabledChanged(object sender, EventArgs e)
		{
			if (!dgvStationsTextColor.HasValue)
				dgvStationsTextColor = dgvStations.DefaultCellStyle.ForeColor;
			if (dgvStations.Enabled) dgvStations.DefaultCellStyle.ForeColor = dgvStationsTextColor.Value;
			else dgvStations.DefaultCellStyle.ForeColor = System.Drawing.Color.LightGray;
		}

		/// <summary>
		/// Picks which row becomes current after removal. Example: with 5 rows and row 4 selected,
		/// 4 + 1 == 5, so row 3 is chosen; with row 2 selected, index 2 is kept and after removal
		/// it holds the former row 3. A single row at index 0 gives -1, and the bounds check then
		/// skips the move.
		/// </summary>
		private void ButtonRemoveObject_Click(object sender, EventArgs e)
		{
			if (dgvObjects.SelectedRows.Count == 0) return;

			// A direct cast: every row Tag is expected to be a SingleObject, as SetObjects sets
			// it.
			var objOrder = dgvObjects.SelectedRows.Cast<DataGridViewRow>().Select(x => (SingleObject)x.Tag).ToList();

			// Detect if the last row will be removed.
			var rowMaxIndex = dgvObjects.SelectedRows.Cast<DataGridViewRow>().Max(x => x.Index);
			int newRowIndex = rowMaxIndex + 1 == dgvObjects.Rows.Count ? rowMaxIndex - 1 : rowMaxIndex; // Switch to index above last if last row will be removed

			RemoveObjectsFromOrder?.Invoke(objOrder);

			// Checked against the row count after the event, because the handler may have rebuilt
			// or shrunk the grid.
			if (newRowIndex >= 0 && newRowIndex < dgvObjects.Rows.Count)
				dgvObjects.CurrentCell = dgvObjects[0, newRowIndex];
		}

		/// <summary>
		/// Sends the selected station rows out for range calculation and copies the result into the
		/// four location boxes. Each value missing from the args becomes an empty box.
		/// </summary>
		private void DgvStations_SelectionChanged(object sender, EventArgs e)
		{
			if (SuspendStationsApply) return;


			StationRangeEventArgs rangeDeterminationArgs = new StationRangeEventArgs();
			rangeDeterminationArgs.SelectedStations = dgvStations.SelectedRows.Cast<DataGridViewRow>().Select(x => x.Tag as Isybau2015.Identifikations.Datenkollektivs.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.IDamageStation).ToList();
			StationRangeNeeded?.Invoke(rangeDeterminationArgs);

			var str = rangeDeterminationArgs.StartStation.HasValue ? GlobalData.ToString(rangeDeterminationArgs.StartStation.Value, 1, 2, true) : "";
			textBoxStartStation.Text = str;
			// Those bindings update only on validation, so WriteValue pushes the new text into the
			// location facade right away instead of waiting for focus to leave the box.
			textBoxStartStation.DataBindings[0].WriteValue();

			var end = rangeDeterminationArgs.EndStation.HasValue ? GlobalData.ToString(rangeDeterminationArgs.EndStation.Value, 1, 2, true) : "";
			textBoxEndStation.Text = end;
			textBoxEndStation.DataBindings[0].WriteValue();

			var posFrom = rangeDeterminationArgs.PositionFrom.HasValue ? rangeDeterminationArgs.PositionFrom.Value.ToString() : "";
			textBoxPositionFrom.Text = posFrom;
			textBoxPositionFrom.DataBindings[0].WriteValue();

			string posTo = rangeDeterminationArgs.PositionTo.HasValue ? rangeDeterminationArgs.PositionTo.Value.ToString() : "";
			textBoxPositionTo.Text = posTo;
			textBoxPositionTo.DataBindings[0].WriteValue();

			// Reports the first selected station, or null when the selection is empty.
			SelectedDamageChanged?.Invoke(rangeDeterminationArgs.SelectedStations.FirstOrDefault());
		}

		/// <summary>
		/// SelectedIndex -1 is the cleared state set by ClearMassnahmeData, so no scope event is
		/// raised for it.
		/// </summary>
		private void ComboBoxUmfang_SelectedValueChanged(object sender, EventArgs e)
		{
			if (comboBoxUmfang.SelectedIndex == -1) return;

			var value = (string)comboBoxUmfang.SelectedValue;

			RenovationScopeEventArgs rangeDeterminationArgs = new RenovationScopeEventArgs();
			rangeDeterminationArgs.Scope = value;

			RenovationScopeChanged?.Invoke(rangeDeterminationArgs);

			// If a start station is missing, the start box keeps its previous text, while a
			// missing end station clears the end box. These boxes are not written back here, so
			// the facade sees them only when their bindings validate.
			if (rangeDeterminationArgs.Range != null)
			{
				if (rangeDeterminationArgs.Range.StartStation.HasValue)
					textBoxStartStation.Text = GlobalData.ToString(rangeDeterminationArgs.Range.StartStation.Value, 1, 2, true);

				if (rangeDeterminationArgs.Range.EndStation.HasValue)
					textBoxEndStation.Text = GlobalData.ToString(rangeDeterminationArgs.Range.EndStation.Value, 1, 2, true);
				else
					textBoxEndStation.Text = "";
			}
			else
			{
				textBoxStartStation.Text = "";
				textBoxEndStation.Text = "";
			}
		}

		/// <summary>
		/// Header-row changes (RowIndex -1) are ignored, and only the ArtMassnahme column produces
		/// an event; its value is the raw cell value.
		/// </summary>
		private void DgvObjects_CellValueChanged(Object sender, DataGridViewCellEventArgs e)
		{
			var changed = new ObjectPropertyChangedEventArgs();
			if (e.RowIndex == -1) return;
			if (e.ColumnIndex == ColumnObjectArtMassnahme.Index)
			{
				var artMassValue = dgvObjects[e.ColumnIndex, e.RowIndex].Value;
				changed.ChangedProperty = ObjectEditableProperties.ArtMassnahme;
				changed.Value = artMassValue;
			}
			else
			{
				// Currently no other editable columns 
				return;
			}

			ObjectPropertyChanged?.Invoke(changed);
		}

		/// <summary>
		/// Reports null when no cell is current. The direction combo is enabled only for pipe
		/// objects, the same rule SetMassnahmeDataEnabledState applies.
		/// </summary>
		private void DgvObjects_CurrentCellChanged(object sender, EventArgs e)
		{
			SingleObject so = null;
			if (dgvObjects.CurrentCell?.RowIndex > -1)
				so = dgvObjects.Rows[dgvObjects.CurrentCell.RowIndex].Tag as SingleObject;

			SelectedObjectChanged?.Invoke(so);

			//Set Richtung editable when selected object is a pipe.
			comboBoxDirection.Enabled = so?.IsObjectPipe ?? false;
		}

		/// <summary>
		/// Clearing rows changes the selection, which would otherwise raise StationRangeNeeded and
		/// blank the bound location fields through WriteValue.
		/// </summary>
		private void ClearDgvStations()
		{
			SuspendStationsApply = true;
			dgvStations.Rows.Clear();
			SuspendStationsApply = false;
		}

		/// <summary>
		/// Call once per form instance: a second call would add a second binding to the same
		/// control property, which WinForms rejects.
		/// </summary>
		public void Initialize(Auftrag currentOrder, BindingSource selectedMassnahmeBinding)
		{
			CurrentOrder = currentOrder;

			// Format turns a null or empty model value into "[none]" so the combo selects its
			// first item, and Parse turns "[none]" back into "". For example, a Sanierungsumfang
			// of null shows as "[none]", and picking "[none]" stores "".
			Action<Binding> FormatNullsToNone = (bb) =>
			{
				bb.Format += (_, e) =>
				{
					if (string.IsNullOrEmpty(e.Value as string)) e.Value = ComboBoxNoneValue;
				};
				bb.Parse += (_, e) =>
				{
					if ((e.Value as string) == ComboBoxNoneValue) e.Value = "";
				};
			};
			var bindOrderName = BindingHelper.Create("Text", currentOrder, nameof(Auftrag.Auftragsbezeichnung));
			// When the order has no name, the label shows the order id in angle brackets instead
			// of an empty text.
			bindOrderName.Format += (_, e) =>
			{
				if (string.IsNullOrEmpty(e.Value as string))
					e.Value = $"<Not set. Id={currentOrder?.Auftragskennung}>";
			};
			labelOrderName.DataBindings.Add(bindOrderName);

			var bindVerfahrensbezeichnung = BindingHelper.Create("SelectedValue", selectedMassnahmeBinding, nameof(MassnahmeFacade.Verfahrenbezeichnung));
			FormatNullsToNone(bindVerfahrensbezeichnung);
			comboBoxVerfahren.DataBindings.Add(bindVerfahrensbezeichnung);

			var bindSanierungsumfang = BindingHelper.Create("SelectedValue", selectedMassnahmeBinding, nameof(Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahme.Sanierungsumfang));
			FormatNullsToNone(bindSanierungsumfang);
			comboBoxUmfang.DataBindings.Add(bindSanierungsumfang);

			var bindBauwerksteil = BindingHelper.Create("SelectedValue", selectedMassnahmeBinding, nameof(Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahme.Bauwerksteil));
			FormatNullsToNone(bindBauwerksteil);
			comboBoxBauwerksteil.DataBindings.Add(bindBauwerksteil);

			var bindlichte1 = BindingHelper.Create("Text", selectedMassnahmeBinding, nameof(Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahme.LichteWeite1));
			// Text boxes update their source only on validation, so a half-typed value reaches the
			// facade only when the box loses focus.
			bindlichte1.DataSourceUpdateMode = DataSourceUpdateMode.OnValidation;
			textBoxLichte1.DataBindings.Add(bindlichte1);

			var bindlichte2 = BindingHelper.Create("Text", selectedMassnahmeBinding, nameof(Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahme.LichteWeite2));
			bindlichte2.DataSourceUpdateMode = DataSourceUpdateMode.OnValidation;
			textBoxLichte2.DataBindings.Add(bindlichte2);

			var bindProfilkennziffer = BindingHelper.Create("SelectedValue", selectedMassnahmeBinding, nameof(MassnahmeFacade.Profilkennziffer));
			FormatNullsToNone(bindProfilkennziffer);
			comboBoxProfilkennziffer.DataBindings.Add(bindProfilkennziffer);

			var bindMassnahmekommentar = BindingHelper.Create("Text", selectedMassnahmeBinding, nameof(MassnahmeFacade.MassnahmeKommentar));
			bindMassnahmekommentar.DataSourceUpdateMode = DataSourceUpdateMode.OnValidation;
			textBoxSanierungKommentar.DataBindings.Add(bindMassnahmekommentar);

			// The location and material boxes bind to the nested facades of the current Massnahme.
			// A dotted path ("LagedatenFacade.X") stays on the facade current when it is bound under
			// Mono, so each nested facade gets its own source, set whenever the Massnahme changes.
			var lagedatenBinding = new BindingSource { DataSource = typeof(Models.LagedatenFacade) };
			var materialBinding = new BindingSource { DataSource = typeof(Models.MaterialkennwerteFacade) };
			// When the measure source is not a MassnahmeFacade, for example a cleared selection,
			// the inner sources fall back to the facade types, so the bindings keep their schema
			// and show empty values.
			selectedMassnahmeBinding.DataSourceChanged += (_, __) =>
			{
				lagedatenBinding.DataSource = (selectedMassnahmeBinding.DataSource as MassnahmeFacade)?.LagedatenFacade ?? (object)typeof(Models.LagedatenFacade);
				materialBinding.DataSource = (selectedMassnahmeBinding.DataSource as MassnahmeFacade)?.MaterialFacade ?? (object)typeof(Models.MaterialkennwerteFacade);
			};

			var bindsta1 = BindingHelper.Create("Text", lagedatenBinding, nameof(Models.LagedatenFacade.LagedatenStationierungAnfang));
			bindsta1.DataSourceUpdateMode = DataSourceUpdateMode.OnValidation;
			textBoxStartStation.DataBindings.Add(bindsta1);

			var bindsta2 = BindingHelper.Create("Text", lagedatenBinding, nameof(Models.LagedatenFacade.LagedatenStationierungEnde));
			bindsta2.DataSourceUpdateMode = DataSourceUpdateMode.OnValidation;
			textBoxEndStation.DataBindings.Add(bindsta2);

			var bindrichtung = BindingHelper.Create("SelectedValue", lagedatenBinding, nameof(Models.LagedatenFacade.LagedatenDokumentationrichtung));
			FormatNullsToNone(bindrichtung);
			comboBoxDirection.DataBindings.Add(bindrichtung);

			var posVon = BindingHelper.Create("Text", lagedatenBinding, nameof(Models.LagedatenFacade.LagedatenPositionVon));
			posVon.DataSourceUpdateMode = DataSourceUpdateMode.OnValidation;
			textBoxPositionFrom.DataBindings.Add(posVon);

			var posBis = BindingHelper.Create("Text", lagedatenBinding, nameof(Models.LagedatenFacade.LagedatenPositionBis));
			posBis.DataSourceUpdateMode = DataSourceUpdateMode.OnValidation;
			textBoxPositionTo.DataBindings.Add(posBis);

			var lagekommentar = BindingHelper.Create("Text", lagedatenBinding, nameof(Models.LagedatenFacade.LagedatenKommentar));
			lagekommentar.DataSourceUpdateMode = DataSourceUpdateMode.OnValidation;
			textBoxLagedatenKommentar.DataBindings.Add(lagekommentar);


			var material1 = BindingHelper.Create("SelectedValue", materialBinding, nameof(Models.MaterialkennwerteFacade.MaterialPrimaer));
			FormatNullsToNone(material1);
			comboBoxMaterialPrimaer.DataBindings.Add(material1);

			var material2 = BindingHelper.Create("SelectedValue", materialBinding, nameof(Models.MaterialkennwerteFacade.MaterialVerbund1));
			FormatNullsToNone(material2);
			comboBoxMaterialVerbund1.DataBindings.Add(material2);

			var material3 = BindingHelper.Create("SelectedValue", materialBinding, nameof(Models.MaterialkennwerteFacade.MaterialVerbund2));
			FormatNullsToNone(material3);
			comboBoxMaterialVerbund2.DataBindings.Add(material3);


			// Concat builds a new sequence for each combo box, so this single-item list is shared
			// without being changed.
			var itemsWithNone = new List<Tuple<string, string>>() { new Tuple<string, string>(ComboBoxNoneValue, "") };

			comboBoxVerfahren.SetItems(itemsWithNone.Concat(S.S101.Instance.Values.Select(x => new Tuple<string, string>(x.Key, x.Value))));
			comboBoxUmfang.SetItems(itemsWithNone.Concat(S.S102.Instance.Values.Select(x => new Tuple<string, string>(x.Key, x.Value))));
			comboBoxBauwerksteil.SetItems(itemsWithNone.Concat(S.S103.Instance.Values.Select(x => new Tuple<string, string>(x.Key, x.Value))));
			comboBoxDirection.SetItems(itemsWithNone.Concat(S.S105.Instance.Values.Select(x => new Tuple<string, string>(x.Key, x.Value))));
			comboBoxProfilkennziffer.SetItems(itemsWithNone.Concat(S.S104.Instance.Values.Select(x => new Tuple<string, string>(x.Key, x.Value))));
			comboBoxMaterialPrimaer.SetItems(itemsWithNone.Concat(G.G102.Instance.Values.Select(x => new Tuple<string, string>(x.Key, x.Value))));
			comboBoxMaterialVerbund1.SetItems(itemsWithNone.Concat(S.S106.Instance.Values.Select(x => new Tuple<string, string>(x.Key, x.Value))));
			comboBoxMaterialVerbund2.SetItems(itemsWithNone.Concat(S.S106.Instance.Values.Select(x => new Tuple<string, string>(x.Key, x.Value))));

			// Selects the "[none]" item of the procedure combo box.
			comboBoxVerfahren.SelectedIndex = 0;
		}

		/// <summary>
		/// Requires Initialize, since the label's only binding is created there.
		/// </summary>
		public void OrderMainDataUpdated()
		{
			// just update name of the form for now.
			labelOrderName.DataBindings[0].ReadValue();
		}

		public void SetMassnahmen(IEnumerable<Massnahme> data)
		{
			// freeze Change and force remove data source (Because of databinding, Reset method does not have any effect)
			FreezeMassnahmeChanged = true;
			listBoxMassnahmen.DataSource = null;
			// DisplayMember is set while DataSource is null, so it applies to the new list when
			// that list is attached.
			listBoxMassnahmen.DisplayMember = nameof(Massnahme.BezeichnungMassnahme);
			listBoxMassnahmen.DataSource = data;
			// Any selection the ListBox makes during rebinding is not reported; the caller should
			// set the selection afterwards.
			FreezeMassnahmeChanged = false;
		}

		/// <summary>
		/// Changing the selection goes through ListBoxMassnahmen_SelectedIndexChanged and so raises
		/// SelectedMassnahmeChanged.
		/// </summary>
		public void SetSelectedMassnahme(Massnahme ms)
		{
			listBoxMassnahmen.SelectedItem = ms;
		}

		private void ListBoxMassnahmen_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (FreezeMassnahmeChanged) return;
			var ms = listBoxMassnahmen.SelectedItem as Massnahme;
			SelectedMassnahmeChanged?.Invoke(ms);
		}

		/// <summary>
		/// Clears the station grid without range events. Setting the combo boxes to -1 hits the -1
		/// guard in the scope handler, so no scope event fires. Text assignments change only the
		/// controls; the bound facades see them when those bindings write back.
		/// </summary>
		public void ClearMassnahmeData()
		{
			ClearDgvStations();
			comboBoxVerfahren.SelectedIndex = -1;
			comboBoxUmfang.SelectedIndex = -1;
			comboBoxBauwerksteil.SelectedIndex = -1;
			textBoxLichte1.Text = "";
			textBoxLichte2.Text = "";

			textBoxSanierungKommentar.Text = "";
			comboBoxProfilkennziffer.SelectedIndex = -1;

			textBoxStartStation.Text = "";
			textBoxEndStation.Text = "";
			comboBoxDirection.SelectedIndex = -1;
			textBoxPositionFrom.Text = "";
			textBoxPositionTo.Text = "";
			textBoxLagedatenKommentar.Text = "";
		}

		/// <summary>
		/// Disabling dgvStations also triggers DgvStations_EnabledChanged, which greys its text.
		/// </summary>
		public void SetMassnahmeDataEnabledState(bool isSelected)
		{
			var val = isSelected;
			dgvStations.Enabled = val;
			comboBoxVerfahren.Enabled = val;
			comboBoxUmfang.Enabled = val;
			comboBoxBauwerksteil.Enabled = val;
			textBoxLichte1.Enabled = val;
			textBoxLichte2.Enabled = val;

			textBoxSanierungKommentar.Enabled = val;
			comboBoxProfilkennziffer.Enabled = val;

			textBoxStartStation.Enabled = val;
			textBoxEndStation.Enabled = val;
			// The direction stays disabled for non-pipe objects even when a measure is selected.
			comboBoxDirection.Enabled = val && (SelectedObject?.IsObjectPipe ?? false);
			textBoxPositionFrom.Enabled = val;
			textBoxPositionTo.Enabled = val;
			textBoxLagedatenKommentar.Enabled = val;

			comboBoxMaterialPrimaer.Enabled = val;
			comboBoxMaterialVerbund1.Enabled = val;
			comboBoxMaterialVerbund2.Enabled = val;
		}

		/// <summary>
		/// Rebuilds the object grid with one row per object and keeps the SingleObject in each row
		/// Tag for the selection and removal handlers. A null or empty sequence leaves the grid
		/// empty.
		/// </summary>
		public void SetObjects(IEnumerable<SingleObject> objects)
		{
			ClearDgvStations();

			dgvObjects.Rows.Clear();
			if (objects != null && objects.Any())
			{
				foreach (var so in objects)
				{
					var ab = so.Abwasser;
					// Objektart 1 is shown as "Kante" and every other value as "Knoten".
					var objektType = so.Abwasser.Objektart == 1 ? "Kante" : "Knoten";
					var material = "";
					var kante = ab.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante;
					var knoten = ab.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knoten;
					if (kante != null)
						material = kante.Material;
					if (knoten != null)
						material = "";
					var diameter = "";
					if (kante != null)
					{
						// Diameter is filled only for a Kante with Profilbreite above 0. A missing
						// Profil gives null > 0, which is false, so the cell stays empty.
						if (kante?.Profil?.Profilbreite > 0) diameter = kante.Profil.Profilbreite.ToString();
					}
					var row = dgvObjects.Rows.Add(new string[]{ ab.Objektbezeichnung, objektType, ab.Entwaesserungsart,
						material, diameter,  ab.Sanierung?.ArtMassnahme.ToString() ?? ""});
					var rowObj = dgvObjects.Rows[row];
					rowObj.Tag = so;
				}
			}
		}

		/// <summary>
		/// Replaces the items while keeping "[none]" first, then re-reads the binding so the combo
		/// box selects the bound value among the new items.
		/// </summary>
		public void SetBauwerksTeilItems(IEnumerable<Tuple<string, string>> items)
		{
			var itemsWithNone = new List<Tuple<string, string>>() { new Tuple<string, string>(ComboBoxNoneValue, "") };
			comboBoxBauwerksteil.SetItems(itemsWithNone.Concat(items));
			if (comboBoxBauwerksteil.DataBindings.Count > 0)
				comboBoxBauwerksteil.DataBindings[0].ReadValue(); // resync
		}

		/// <summary>
		/// Fills the station grid from pipe condition records and keeps each record in its row Tag
		/// for the selection handler and GetSelectedStation.
		/// </summary>
		public void SetPipeStations(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung rohr,
			IEnumerable<Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand> stations)
		{
			ClearDgvStations();
			// Set after ClearDgvStations, because that method resets the flag to false.
			SuspendStationsApply = true;
			foreach (var zd in stations)
			{
				var q1Value = "";
				// A null value stays empty, a double is formatted, and any other value is cast to
				// string, so a value of another type throws InvalidCastException.
				if (zd.Auswahlelement1Numerisch != null)
					if (zd.Auswahlelement1Numerisch is double)
						q1Value = GlobalData.ToString((double)zd.Auswahlelement1Numerisch, 0, 2, true);
					else
						q1Value = (string)zd.Auswahlelement1Numerisch;
				var q2Value = "";
				if (zd.Auswahlelement2Numerisch != null)
					if (zd.Auswahlelement2Numerisch is double)
						q2Value = GlobalData.ToString((double)zd.Auswahlelement2Numerisch, 0, 2, true);
					else
						q2Value = (string)zd.Auswahlelement2Numerisch;

				var lineIdString = "";
				// Line damages get "A " plus the line id at their start and "B " at their end. A
				// line damage that is neither start nor end, and any other damage, leaves the
				// column empty.
				if (Isybau2015.PipeHelper.IsLineDamage(zd))
				{
					if (Isybau2015.PipeHelper.IsLineDamageStart(zd)) lineIdString = "A " + Isybau2015.PipeHelper.GetLineId(zd);
					else if (Isybau2015.PipeHelper.IsLineDamageEnd(zd)) lineIdString = "B " + Isybau2015.PipeHelper.GetLineId(zd);
				}

				var row = dgvStations.Rows.Add(new object[] {
				GlobalData.ToString(zd.Station, 0, 2, true), zd.InspektionsKode,	q1Value, q2Value,	zd.PositionVonIsSet ? zd.PositionVon.ToString() : "",
				zd.PositionBisIsSet ? zd.PositionBis.ToString() : "", lineIdString, rohr?.Bewertung?.KlasseManuell });

				dgvStations.Rows[row].Tag = zd;
			}
			SuspendStationsApply = false;
		}

		/// <summary>
		/// Same layout as SetPipeStations, except that the first column shows VertikaleLage and the
		/// line column is always empty.
		/// </summary>
		public void SetShaftStations(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten knot,
			IEnumerable<Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand> stations)
		{
			ClearDgvStations();
			SuspendStationsApply = true;
			foreach (var zd in stations)
			{
				var q1Value = "";
				if (zd.Auswahlelement1Numerisch != null)
					if (zd.Auswahlelement1Numerisch is double)
						q1Value = GlobalData.ToString((double)zd.Auswahlelement1Numerisch, 0, 2, true);
					else
						q1Value = (string)zd.Auswahlelement1Numerisch;
				var q2Value = "";
				if (zd.Auswahlelement2Numerisch != null)
					if (zd.Auswahlelement2Numerisch is double)
						q2Value = GlobalData.ToString((double)zd.Auswahlelement2Numerisch, 0, 2, true);
					else
						q2Value = (string)zd.Auswahlelement2Numerisch;

				var row = dgvStations.Rows.Add(new object[] {
				GlobalData.ToString(zd.VertikaleLage, 0, 2, true), zd.InspektionsKode,	q1Value, q2Value,	zd.PositionVonIsSet ? zd.PositionVon.ToString() : "",
				zd.PositionBisIsSet ? zd.PositionBis.ToString() : "", "" , knot?.Bewertung?.KlasseManuell });

				dgvStations.Rows[row].Tag = zd;
			}
			SuspendStationsApply = false;
		}

		public void ClearStations()
		{
			ClearDgvStations();
		}

		/// <summary>
		/// Returns null unless exactly one row is selected and a cell is current. A row Tag of
		/// neither condition type yields a StationData with a null Code and Inspizierte.
		/// </summary>
		public StationData GetSelectedStation()
		{
			StationData sd = null;
			if (dgvStations.CurrentCell != null && dgvStations.CurrentCell.RowIndex >= 0 && dgvStations.SelectedRows.Count == 1)
			{
				sd = new StationData();
				var row = dgvStations.Rows[dgvStations.CurrentCell.RowIndex];
				var shaftData = row.Tag as Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand;
				var lineData = row.Tag as Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand;
				string damageCode = null;
				string q1 = null;
				string q2 = null;
				Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen inspizierte = null;
				if (shaftData != null)
				{
					damageCode = shaftData.InspektionsKode;
					q1 = shaftData.Charakterisierung1;
					q2 = shaftData.Charakterisierung2;
					// Three Parent steps lead from the condition record up to the inspected
					// facility.
					inspizierte = shaftData.Parent.Parent.Parent;
				}

				if (lineData != null)
				{
					damageCode = lineData.InspektionsKode;
					q1 = lineData.Charakterisierung1;
					q2 = lineData.Charakterisierung2;
					inspizierte = lineData.Parent.Parent.Parent;
				}
				sd.Code = damageCode;
				sd.Inspizierte = inspizierte;
			}
			return sd;
		}

		public void SetCodeDescription(string desc)
		{
			labelKodeExplanation.Text = desc;
		}

		#region Private events

		/// <summary>
		/// Only the ArtMassnahme cells are custom drawn: the default content is painted first, then
		/// a colour bar is drawn, and Handled stops the grid from painting over it.
		/// </summary>
		private void DataGridViewObjects_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (e.RowIndex != -1 && e.ColumnIndex != -1)
			{
				if (e.ColumnIndex == ColumnObjectArtMassnahme.Index)
				{
					Color color = ArtMassnahmeColors.GetArtMassnahmeColor(e.Value as string);
					e.Paint(e.ClipBounds, e.PaintParts);
					using (var brush = new SolidBrush(color))
					{
						// The bar is 10 px wide, starting 1 px right and 2 px down from the cell
						// corner. Example: a cell at X=300, Y=40 with height 22 gets the bar (301,
						// 42, 10, 17).
						e.Graphics.FillRectangle(brush, new Rectangle(e.CellBounds.X + 1, e.CellBounds.Y + 2, 10, e.CellBounds.Height - 5));
					}
					e.Handled = true;
				}
			}
		}
		#endregion

		/// <summary>
		/// The context menu reuses the button logic; the handler ignores its sender and args, so
		/// passing nulls is fine.
		/// </summary>
		private void removeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ButtonRemoveObject_Click(null, null);
		}

		private void groupBox2_Enter(object sender, EventArgs e)
		{

		}

		private void closeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// The menu items forward to the view's events and do nothing else.
		/// </summary>
		private void editOrderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			EditOrder?.Invoke();
		}

		private void loadPositionsFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			LoadPositionsFile?.Invoke();
		}

		private void damageCalculatorToolStripMenuItem_Click(object sender, EventArgs e)
		{
			StartDamageCalculator?.Invoke();
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Owns the context menu and the tooltip created with it, and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-built layout. Only the ColumnObject columns go into dgvObjects, and Column6, 7,
		/// 8, 9, 11, 12, 13 and 10 go into dgvStations in that order, which matches the value
		/// arrays in SetObjects, SetPipeStations and SetShaftStations.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainOrderView));
			this.comboBoxProfilkennziffer = new MyUtilities.Forms.ComboBox2();
			this.label4 = new System.Windows.Forms.Label();
			this.sanierungPositionsControl = new Inventory.View.Orders.SanierungPositionsControls.SanierungPositionsControl();
			this.comboBoxBauwerksteil = new MyUtilities.Forms.ComboBox2();
			this.comboBoxUmfang = new MyUtilities.Forms.ComboBox2();
			this.comboBoxVerfahren = new MyUtilities.Forms.ComboBox2();
			this.buttonDeleteMassnahme = new System.Windows.Forms.Button();
			this.dgvObjects = new System.Windows.Forms.DataGridView();
			this.contextMenuStripDgvObjects = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.comboBoxMaterialVerbund2 = new MyUtilities.Forms.ComboBox2();
			this.comboBoxMaterialVerbund1 = new MyUtilities.Forms.ComboBox2();
			this.comboBoxMaterialPrimaer = new MyUtilities.Forms.ComboBox2();
			this.label26 = new System.Windows.Forms.Label();
			this.label25 = new System.Windows.Forms.Label();
			this.buttonMaterialEdit = new System.Windows.Forms.Button();
			this.label24 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.comboBoxDirection = new MyUtilities.Forms.ComboBox2();
			this.buttonKodeTable = new System.Windows.Forms.Button();
			this.labelKodeExplanation = new System.Windows.Forms.Label();
			this.dgvStations = new System.Windows.Forms.DataGridView();
			this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column13 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.textBoxLagedatenKommentar = new System.Windows.Forms.TextBox();
			this.label23 = new System.Windows.Forms.Label();
			this.textBoxPositionTo = new System.Windows.Forms.TextBox();
			this.label22 = new System.Windows.Forms.Label();
			this.textBoxPositionFrom = new System.Windows.Forms.TextBox();
			this.label21 = new System.Windows.Forms.Label();
			this.label20 = new System.Windows.Forms.Label();
			this.textBoxEndStation = new System.Windows.Forms.TextBox();
			this.label19 = new System.Windows.Forms.Label();
			this.textBoxStartStation = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.textBoxSanierungKommentar = new System.Windows.Forms.TextBox();
			this.label17 = new System.Windows.Forms.Label();
			this.textBoxLichte2 = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.textBoxLichte1 = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.labelBauwerksteil = new System.Windows.Forms.Label();
			this.labelSanierungScope = new System.Windows.Forms.Label();
			this.labelProcedureName = new System.Windows.Forms.Label();
			this.buttonRemoveObject = new System.Windows.Forms.Button();
			this.buttonAddMassnahme = new System.Windows.Forms.Button();
			this.listBoxMassnahmen = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.labelOrderName = new System.Windows.Forms.Label();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewComboBoxCustomColumn1 = new Inventory.View.DataGridViewColumns.DataGridViewComboBoxCustomColumn();
			this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn13 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn14 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.buttonOk = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editOrderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.loadPositionsFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.damageCalculatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.buttonDamageCalc = new System.Windows.Forms.Button();
			this.ColumnObjectBezeichnung = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnObjectTyp = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnObjectArt = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnObjectMaterial = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnObjectDiameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnObjectArtMassnahme = new Inventory.View.DataGridViewColumns.DataGridViewComboBoxCustomColumn();
			((System.ComponentModel.ISupportInitialize)(this.dgvObjects)).BeginInit();
			this.contextMenuStripDgvObjects.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvStations)).BeginInit();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// comboBoxProfilkennziffer
			// 
			this.comboBoxProfilkennziffer.DisplayedText = null;
			this.comboBoxProfilkennziffer.DropButtonWidth = 15;
			this.comboBoxProfilkennziffer.DropDownHeight = 0;
			this.comboBoxProfilkennziffer.Location = new System.Drawing.Point(630, 217);
			this.comboBoxProfilkennziffer.MaxDropDownItems = 0;
			this.comboBoxProfilkennziffer.MinimumSize = new System.Drawing.Size(30, 10);
			this.comboBoxProfilkennziffer.Name = "comboBoxProfilkennziffer";
			this.comboBoxProfilkennziffer.SelectedIndex = -1;
			this.comboBoxProfilkennziffer.SelectedValue = null;
			this.comboBoxProfilkennziffer.Size = new System.Drawing.Size(81, 21);
			this.comboBoxProfilkennziffer.TabIndex = 44;
			this.comboBoxProfilkennziffer.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(511, 219);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(113, 16);
			this.label4.TabIndex = 43;
			this.label4.Text = "Profilkennziffer";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// sanierungPositionsControl
			// 
			this.sanierungPositionsControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.sanierungPositionsControl.Location = new System.Drawing.Point(736, 84);
			this.sanierungPositionsControl.Name = "sanierungPositionsControl";
			this.sanierungPositionsControl.Size = new System.Drawing.Size(607, 274);
			this.sanierungPositionsControl.TabIndex = 42;
			// 
			// comboBoxBauwerksteil
			// 
			this.comboBoxBauwerksteil.DisplayedText = null;
			this.comboBoxBauwerksteil.DropButtonWidth = 15;
			this.comboBoxBauwerksteil.DropDownHeight = 0;
			this.comboBoxBauwerksteil.Location = new System.Drawing.Point(630, 137);
			this.comboBoxBauwerksteil.MaxDropDownItems = 0;
			this.comboBoxBauwerksteil.MinimumSize = new System.Drawing.Size(30, 10);
			this.comboBoxBauwerksteil.Name = "comboBoxBauwerksteil";
			this.comboBoxBauwerksteil.SelectedIndex = -1;
			this.comboBoxBauwerksteil.SelectedValue = null;
			this.comboBoxBauwerksteil.Size = new System.Drawing.Size(81, 21);
			this.comboBoxBauwerksteil.TabIndex = 39;
			this.comboBoxBauwerksteil.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxUmfang
			// 
			this.comboBoxUmfang.DisplayedText = null;
			this.comboBoxUmfang.DropButtonWidth = 15;
			this.comboBoxUmfang.DropDownHeight = 0;
			this.comboBoxUmfang.Location = new System.Drawing.Point(630, 111);
			this.comboBoxUmfang.MaxDropDownItems = 0;
			this.comboBoxUmfang.MinimumSize = new System.Drawing.Size(30, 10);
			this.comboBoxUmfang.Name = "comboBoxUmfang";
			this.comboBoxUmfang.SelectedIndex = -1;
			this.comboBoxUmfang.SelectedValue = null;
			this.comboBoxUmfang.Size = new System.Drawing.Size(81, 21);
			this.comboBoxUmfang.TabIndex = 38;
			this.comboBoxUmfang.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxVerfahren
			// 
			this.comboBoxVerfahren.DisplayedText = null;
			this.comboBoxVerfahren.DropButtonWidth = 15;
			this.comboBoxVerfahren.DropDownHeight = 0;
			this.comboBoxVerfahren.Location = new System.Drawing.Point(630, 84);
			this.comboBoxVerfahren.MaxDropDownItems = 20;
			this.comboBoxVerfahren.MinimumSize = new System.Drawing.Size(30, 10);
			this.comboBoxVerfahren.Name = "comboBoxVerfahren";
			this.comboBoxVerfahren.SelectedIndex = -1;
			this.comboBoxVerfahren.SelectedValue = null;
			this.comboBoxVerfahren.Size = new System.Drawing.Size(81, 21);
			this.comboBoxVerfahren.TabIndex = 7;
			this.comboBoxVerfahren.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonDeleteMassnahme
			// 
			this.buttonDeleteMassnahme.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonDeleteMassnahme.Location = new System.Drawing.Point(448, 408);
			this.buttonDeleteMassnahme.Name = "buttonDeleteMassnahme";
			this.buttonDeleteMassnahme.Size = new System.Drawing.Size(33, 23);
			this.buttonDeleteMassnahme.TabIndex = 37;
			this.buttonDeleteMassnahme.Text = "-";
			this.buttonDeleteMassnahme.UseVisualStyleBackColor = true;
			// 
			// dgvObjects
			// 
			this.dgvObjects.AllowUserToAddRows = false;
			this.dgvObjects.AllowUserToDeleteRows = false;
			this.dgvObjects.AllowUserToResizeColumns = false;
			this.dgvObjects.AllowUserToResizeRows = false;
			this.dgvObjects.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.dgvObjects.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvObjects.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnObjectBezeichnung,
            this.ColumnObjectTyp,
            this.ColumnObjectArt,
            this.ColumnObjectMaterial,
            this.ColumnObjectDiameter,
            this.ColumnObjectArtMassnahme});
			this.dgvObjects.ContextMenuStrip = this.contextMenuStripDgvObjects;
			this.dgvObjects.Location = new System.Drawing.Point(33, 84);
			this.dgvObjects.MultiSelect = false;
			this.dgvObjects.Name = "dgvObjects";
			this.dgvObjects.RowHeadersVisible = false;
			this.dgvObjects.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvObjects.Size = new System.Drawing.Size(340, 545);
			this.dgvObjects.TabIndex = 2;
			// 
			// contextMenuStripDgvObjects
			// 
			this.contextMenuStripDgvObjects.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeToolStripMenuItem});
			this.contextMenuStripDgvObjects.Name = "contextMenuStripDgvObjects";
			this.contextMenuStripDgvObjects.Size = new System.Drawing.Size(118, 26);
			// 
			// removeToolStripMenuItem
			// 
			this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
			this.removeToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
			this.removeToolStripMenuItem.Text = "Remove";
			this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.groupBox3.Controls.Add(this.comboBoxMaterialVerbund2);
			this.groupBox3.Controls.Add(this.comboBoxMaterialVerbund1);
			this.groupBox3.Controls.Add(this.comboBoxMaterialPrimaer);
			this.groupBox3.Controls.Add(this.label26);
			this.groupBox3.Controls.Add(this.label25);
			this.groupBox3.Controls.Add(this.buttonMaterialEdit);
			this.groupBox3.Controls.Add(this.label24);
			this.groupBox3.Location = new System.Drawing.Point(390, 450);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(97, 234);
			this.groupBox3.TabIndex = 36;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Material";
			// 
			// comboBoxMaterialVerbund2
			// 
			this.comboBoxMaterialVerbund2.DisplayedText = null;
			this.comboBoxMaterialVerbund2.DropButtonWidth = 15;
			this.comboBoxMaterialVerbund2.DropDownHeight = 0;
			this.comboBoxMaterialVerbund2.Location = new System.Drawing.Point(15, 141);
			this.comboBoxMaterialVerbund2.MaxDropDownItems = 10;
			this.comboBoxMaterialVerbund2.MinimumSize = new System.Drawing.Size(30, 10);
			this.comboBoxMaterialVerbund2.Name = "comboBoxMaterialVerbund2";
			this.comboBoxMaterialVerbund2.SelectedIndex = -1;
			this.comboBoxMaterialVerbund2.SelectedValue = null;
			this.comboBoxMaterialVerbund2.Size = new System.Drawing.Size(68, 21);
			this.comboBoxMaterialVerbund2.TabIndex = 49;
			this.comboBoxMaterialVerbund2.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxMaterialVerbund1
			// 
			this.comboBoxMaterialVerbund1.DisplayedText = null;
			this.comboBoxMaterialVerbund1.DropButtonWidth = 15;
			this.comboBoxMaterialVerbund1.DropDownHeight = 0;
			this.comboBoxMaterialVerbund1.Location = new System.Drawing.Point(15, 88);
			this.comboBoxMaterialVerbund1.MaxDropDownItems = 10;
			this.comboBoxMaterialVerbund1.MinimumSize = new System.Drawing.Size(30, 10);
			this.comboBoxMaterialVerbund1.Name = "comboBoxMaterialVerbund1";
			this.comboBoxMaterialVerbund1.SelectedIndex = -1;
			this.comboBoxMaterialVerbund1.SelectedValue = null;
			this.comboBoxMaterialVerbund1.Size = new System.Drawing.Size(68, 21);
			this.comboBoxMaterialVerbund1.TabIndex = 48;
			this.comboBoxMaterialVerbund1.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxMaterialPrimaer
			// 
			this.comboBoxMaterialPrimaer.DisplayedText = null;
			this.comboBoxMaterialPrimaer.DropButtonWidth = 15;
			this.comboBoxMaterialPrimaer.DropDownHeight = 0;
			this.comboBoxMaterialPrimaer.Location = new System.Drawing.Point(15, 40);
			this.comboBoxMaterialPrimaer.MaxDropDownItems = 10;
			this.comboBoxMaterialPrimaer.MinimumSize = new System.Drawing.Size(30, 10);
			this.comboBoxMaterialPrimaer.Name = "comboBoxMaterialPrimaer";
			this.comboBoxMaterialPrimaer.SelectedIndex = -1;
			this.comboBoxMaterialPrimaer.SelectedValue = null;
			this.comboBoxMaterialPrimaer.Size = new System.Drawing.Size(68, 21);
			this.comboBoxMaterialPrimaer.TabIndex = 47;
			this.comboBoxMaterialPrimaer.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label26
			// 
			this.label26.AutoSize = true;
			this.label26.Location = new System.Drawing.Point(12, 124);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(53, 13);
			this.label26.TabIndex = 42;
			this.label26.Text = "Verbund2";
			this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label25
			// 
			this.label25.AutoSize = true;
			this.label25.Location = new System.Drawing.Point(12, 71);
			this.label25.Name = "label25";
			this.label25.Size = new System.Drawing.Size(53, 13);
			this.label25.TabIndex = 40;
			this.label25.Text = "Verbund1";
			this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonMaterialEdit
			// 
			this.buttonMaterialEdit.Location = new System.Drawing.Point(15, 194);
			this.buttonMaterialEdit.Name = "buttonMaterialEdit";
			this.buttonMaterialEdit.Size = new System.Drawing.Size(68, 23);
			this.buttonMaterialEdit.TabIndex = 39;
			this.buttonMaterialEdit.Text = "Edit";
			this.buttonMaterialEdit.UseVisualStyleBackColor = true;
			// 
			// label24
			// 
			this.label24.AutoSize = true;
			this.label24.Location = new System.Drawing.Point(12, 22);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(42, 13);
			this.label24.TabIndex = 37;
			this.label24.Text = "Primaer";
			this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.comboBoxDirection);
			this.groupBox1.Controls.Add(this.buttonKodeTable);
			this.groupBox1.Controls.Add(this.labelKodeExplanation);
			this.groupBox1.Controls.Add(this.dgvStations);
			this.groupBox1.Controls.Add(this.textBoxLagedatenKommentar);
			this.groupBox1.Controls.Add(this.label23);
			this.groupBox1.Controls.Add(this.textBoxPositionTo);
			this.groupBox1.Controls.Add(this.label22);
			this.groupBox1.Controls.Add(this.textBoxPositionFrom);
			this.groupBox1.Controls.Add(this.label21);
			this.groupBox1.Controls.Add(this.label20);
			this.groupBox1.Controls.Add(this.textBoxEndStation);
			this.groupBox1.Controls.Add(this.label19);
			this.groupBox1.Controls.Add(this.textBoxStartStation);
			this.groupBox1.Controls.Add(this.label18);
			this.groupBox1.Location = new System.Drawing.Point(502, 375);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(841, 309);
			this.groupBox1.TabIndex = 35;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Lagedaten";
			// 
			// comboBoxDirection
			// 
			this.comboBoxDirection.DisplayedText = null;
			this.comboBoxDirection.DropButtonWidth = 15;
			this.comboBoxDirection.DropDownHeight = 0;
			this.comboBoxDirection.Location = new System.Drawing.Point(128, 71);
			this.comboBoxDirection.MaxDropDownItems = 0;
			this.comboBoxDirection.MinimumSize = new System.Drawing.Size(30, 10);
			this.comboBoxDirection.Name = "comboBoxDirection";
			this.comboBoxDirection.SelectedIndex = -1;
			this.comboBoxDirection.SelectedValue = null;
			this.comboBoxDirection.Size = new System.Drawing.Size(60, 21);
			this.comboBoxDirection.TabIndex = 40;
			this.comboBoxDirection.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonKodeTable
			// 
			this.buttonKodeTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonKodeTable.Location = new System.Drawing.Point(740, 269);
			this.buttonKodeTable.Name = "buttonKodeTable";
			this.buttonKodeTable.Size = new System.Drawing.Size(83, 23);
			this.buttonKodeTable.TabIndex = 46;
			this.buttonKodeTable.Text = "Kode table";
			this.buttonKodeTable.UseVisualStyleBackColor = true;
			// 
			// labelKodeExplanation
			// 
			this.labelKodeExplanation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelKodeExplanation.AutoSize = true;
			this.labelKodeExplanation.Location = new System.Drawing.Point(252, 274);
			this.labelKodeExplanation.Name = "labelKodeExplanation";
			this.labelKodeExplanation.Size = new System.Drawing.Size(41, 13);
			this.labelKodeExplanation.TabIndex = 45;
			this.labelKodeExplanation.Text = "Kode - ";
			// 
			// dgvStations
			// 
			this.dgvStations.AllowUserToAddRows = false;
			this.dgvStations.AllowUserToDeleteRows = false;
			this.dgvStations.AllowUserToResizeColumns = false;
			this.dgvStations.AllowUserToResizeRows = false;
			this.dgvStations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dgvStations.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvStations.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column6,
            this.Column7,
            this.Column8,
            this.Column9,
            this.Column11,
            this.Column12,
            this.Column13,
            this.Column10});
			this.dgvStations.Location = new System.Drawing.Point(255, 19);
			this.dgvStations.Name = "dgvStations";
			this.dgvStations.RowHeadersVisible = false;
			this.dgvStations.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvStations.Size = new System.Drawing.Size(568, 235);
			this.dgvStations.TabIndex = 44;
			// 
			// Column6
			// 
			this.Column6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Column6.HeaderText = "Station";
			this.Column6.Name = "Column6";
			this.Column6.ReadOnly = true;
			// 
			// Column7
			// 
			this.Column7.HeaderText = "Kode";
			this.Column7.Name = "Column7";
			this.Column7.ReadOnly = true;
			this.Column7.Width = 60;
			// 
			// Column8
			// 
			this.Column8.HeaderText = "Q1";
			this.Column8.Name = "Column8";
			this.Column8.ReadOnly = true;
			this.Column8.Width = 50;
			// 
			// Column9
			// 
			this.Column9.HeaderText = "Q2";
			this.Column9.Name = "Column9";
			this.Column9.ReadOnly = true;
			this.Column9.Width = 50;
			// 
			// Column11
			// 
			this.Column11.HeaderText = "Von";
			this.Column11.Name = "Column11";
			this.Column11.ReadOnly = true;
			this.Column11.Width = 40;
			// 
			// Column12
			// 
			this.Column12.HeaderText = "Bis";
			this.Column12.Name = "Column12";
			this.Column12.ReadOnly = true;
			this.Column12.Width = 40;
			// 
			// Column13
			// 
			this.Column13.HeaderText = "Line";
			this.Column13.Name = "Column13";
			this.Column13.ReadOnly = true;
			this.Column13.Width = 70;
			// 
			// Column10
			// 
			this.Column10.HeaderText = "Klass";
			this.Column10.Name = "Column10";
			this.Column10.ReadOnly = true;
			this.Column10.Width = 40;
			// 
			// textBoxLagedatenKommentar
			// 
			this.textBoxLagedatenKommentar.Location = new System.Drawing.Point(33, 174);
			this.textBoxLagedatenKommentar.MaxLength = 1000;
			this.textBoxLagedatenKommentar.Multiline = true;
			this.textBoxLagedatenKommentar.Name = "textBoxLagedatenKommentar";
			this.textBoxLagedatenKommentar.Size = new System.Drawing.Size(176, 60);
			this.textBoxLagedatenKommentar.TabIndex = 37;
			this.textBoxLagedatenKommentar.Text = "Auskleidung der Sohle mit GFK-Formteilen";
			// 
			// label23
			// 
			this.label23.Location = new System.Drawing.Point(30, 153);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(69, 16);
			this.label23.TabIndex = 36;
			this.label23.Text = "Kommentar";
			this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxPositionTo
			// 
			this.textBoxPositionTo.Location = new System.Drawing.Point(179, 98);
			this.textBoxPositionTo.MaxLength = 5;
			this.textBoxPositionTo.Name = "textBoxPositionTo";
			this.textBoxPositionTo.Size = new System.Drawing.Size(30, 20);
			this.textBoxPositionTo.TabIndex = 43;
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new System.Drawing.Point(164, 101);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(10, 13);
			this.label22.TabIndex = 42;
			this.label22.Text = "-";
			this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip.SetToolTip(this.label22, "PositionBis");
			// 
			// textBoxPositionFrom
			// 
			this.textBoxPositionFrom.Location = new System.Drawing.Point(128, 98);
			this.textBoxPositionFrom.MaxLength = 5;
			this.textBoxPositionFrom.Name = "textBoxPositionFrom";
			this.textBoxPositionFrom.Size = new System.Drawing.Size(29, 20);
			this.textBoxPositionFrom.TabIndex = 41;
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(39, 99);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(83, 16);
			this.label21.TabIndex = 40;
			this.label21.Text = "Pos. Von-Bis";
			this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip.SetToolTip(this.label21, "PositionVon");
			// 
			// label20
			// 
			this.label20.Location = new System.Drawing.Point(39, 75);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(83, 16);
			this.label20.TabIndex = 36;
			this.label20.Text = "Richtung";
			this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip.SetToolTip(this.label20, "Dokumentationsrichtung");
			// 
			// textBoxEndStation
			// 
			this.textBoxEndStation.Location = new System.Drawing.Point(128, 45);
			this.textBoxEndStation.MaxLength = 8;
			this.textBoxEndStation.Name = "textBoxEndStation";
			this.textBoxEndStation.Size = new System.Drawing.Size(81, 20);
			this.textBoxEndStation.TabIndex = 39;
			// 
			// label19
			// 
			this.label19.Location = new System.Drawing.Point(39, 46);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(83, 16);
			this.label19.TabIndex = 38;
			this.label19.Text = "Station-Ende";
			this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip.SetToolTip(this.label19, "StationierungEnde");
			// 
			// textBoxStartStation
			// 
			this.textBoxStartStation.Location = new System.Drawing.Point(128, 19);
			this.textBoxStartStation.MaxLength = 8;
			this.textBoxStartStation.Name = "textBoxStartStation";
			this.textBoxStartStation.Size = new System.Drawing.Size(81, 20);
			this.textBoxStartStation.TabIndex = 37;
			this.textBoxStartStation.Text = "12345.34";
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(36, 20);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(86, 16);
			this.label18.TabIndex = 36;
			this.label18.Text = "Station-Start";
			this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip.SetToolTip(this.label18, "StationierungAnfang");
			// 
			// textBoxSanierungKommentar
			// 
			this.textBoxSanierungKommentar.Location = new System.Drawing.Point(535, 269);
			this.textBoxSanierungKommentar.MaxLength = 1000;
			this.textBoxSanierungKommentar.Multiline = true;
			this.textBoxSanierungKommentar.Name = "textBoxSanierungKommentar";
			this.textBoxSanierungKommentar.Size = new System.Drawing.Size(176, 60);
			this.textBoxSanierungKommentar.TabIndex = 34;
			this.textBoxSanierungKommentar.Text = "Auskleidung der Sohle mit GFK-Formteilen";
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(532, 251);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(60, 13);
			this.label17.TabIndex = 33;
			this.label17.Text = "Kommentar";
			this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxLichte2
			// 
			this.textBoxLichte2.Location = new System.Drawing.Point(630, 191);
			this.textBoxLichte2.MaxLength = 5;
			this.textBoxLichte2.Name = "textBoxLichte2";
			this.textBoxLichte2.Size = new System.Drawing.Size(60, 20);
			this.textBoxLichte2.TabIndex = 26;
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(511, 192);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(113, 16);
			this.label13.TabIndex = 25;
			this.label13.Text = "Lichte2";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip.SetToolTip(this.label13, "LichteWeite2");
			// 
			// textBoxLichte1
			// 
			this.textBoxLichte1.Location = new System.Drawing.Point(630, 166);
			this.textBoxLichte1.MaxLength = 5;
			this.textBoxLichte1.Name = "textBoxLichte1";
			this.textBoxLichte1.Size = new System.Drawing.Size(60, 20);
			this.textBoxLichte1.TabIndex = 24;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(511, 166);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(113, 16);
			this.label10.TabIndex = 23;
			this.label10.Text = "Lichte1";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip.SetToolTip(this.label10, "LichteWeite1");
			// 
			// labelBauwerksteil
			// 
			this.labelBauwerksteil.Location = new System.Drawing.Point(511, 139);
			this.labelBauwerksteil.Name = "labelBauwerksteil";
			this.labelBauwerksteil.Size = new System.Drawing.Size(113, 16);
			this.labelBauwerksteil.TabIndex = 21;
			this.labelBauwerksteil.Text = "Bauwerk";
			this.labelBauwerksteil.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip.SetToolTip(this.labelBauwerksteil, "Bauwerksteil");
			// 
			// labelSanierungScope
			// 
			this.labelSanierungScope.Location = new System.Drawing.Point(511, 112);
			this.labelSanierungScope.Name = "labelSanierungScope";
			this.labelSanierungScope.Size = new System.Drawing.Size(113, 16);
			this.labelSanierungScope.TabIndex = 19;
			this.labelSanierungScope.Text = "Umfang";
			this.labelSanierungScope.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip.SetToolTip(this.labelSanierungScope, "Sanierungsumfang");
			// 
			// labelProcedureName
			// 
			this.labelProcedureName.Location = new System.Drawing.Point(499, 85);
			this.labelProcedureName.Name = "labelProcedureName";
			this.labelProcedureName.Size = new System.Drawing.Size(125, 16);
			this.labelProcedureName.TabIndex = 17;
			this.labelProcedureName.Text = "Verfahren";
			this.labelProcedureName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip.SetToolTip(this.labelProcedureName, "Verfahrensbezeichnung");
			// 
			// buttonRemoveObject
			// 
			this.buttonRemoveObject.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonRemoveObject.Location = new System.Drawing.Point(340, 644);
			this.buttonRemoveObject.Name = "buttonRemoveObject";
			this.buttonRemoveObject.Size = new System.Drawing.Size(33, 23);
			this.buttonRemoveObject.TabIndex = 8;
			this.buttonRemoveObject.Text = "-";
			this.buttonRemoveObject.UseVisualStyleBackColor = true;
			// 
			// buttonAddMassnahme
			// 
			this.buttonAddMassnahme.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonAddMassnahme.Location = new System.Drawing.Point(409, 408);
			this.buttonAddMassnahme.Name = "buttonAddMassnahme";
			this.buttonAddMassnahme.Size = new System.Drawing.Size(33, 23);
			this.buttonAddMassnahme.TabIndex = 7;
			this.buttonAddMassnahme.Text = "+";
			this.toolTip.SetToolTip(this.buttonAddMassnahme, "Make a duplicate Massnahme from selected one.");
			this.buttonAddMassnahme.UseVisualStyleBackColor = true;
			// 
			// listBoxMassnahmen
			// 
			this.listBoxMassnahmen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.listBoxMassnahmen.FormattingEnabled = true;
			this.listBoxMassnahmen.Location = new System.Drawing.Point(409, 84);
			this.listBoxMassnahmen.Name = "listBoxMassnahmen";
			this.listBoxMassnahmen.Size = new System.Drawing.Size(72, 316);
			this.listBoxMassnahmen.TabIndex = 3;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(30, 45);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(39, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "Order: ";
			// 
			// labelOrderName
			// 
			this.labelOrderName.AutoSize = true;
			this.labelOrderName.Location = new System.Drawing.Point(75, 45);
			this.labelOrderName.Name = "labelOrderName";
			this.labelOrderName.Size = new System.Drawing.Size(121, 13);
			this.labelOrderName.TabIndex = 5;
			this.labelOrderName.Text = "Beispieldaten Sanierung";
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumn1.HeaderText = "Bezeichnung";
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.dataGridViewTextBoxColumn2.HeaderText = "Typ";
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			this.dataGridViewTextBoxColumn2.ReadOnly = true;
			this.dataGridViewTextBoxColumn2.ToolTipText = "Objekttyp";
			this.dataGridViewTextBoxColumn2.Width = 50;
			// 
			// dataGridViewTextBoxColumn3
			// 
			this.dataGridViewTextBoxColumn3.HeaderText = "Art";
			this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			this.dataGridViewTextBoxColumn3.ReadOnly = true;
			this.dataGridViewTextBoxColumn3.ToolTipText = "EntwaesserungsArt";
			this.dataGridViewTextBoxColumn3.Width = 40;
			// 
			// dataGridViewTextBoxColumn4
			// 
			this.dataGridViewTextBoxColumn4.HeaderText = "Mat";
			this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
			this.dataGridViewTextBoxColumn4.ReadOnly = true;
			this.dataGridViewTextBoxColumn4.ToolTipText = "Material";
			this.dataGridViewTextBoxColumn4.Width = 40;
			// 
			// dataGridViewTextBoxColumn5
			// 
			this.dataGridViewTextBoxColumn5.HeaderText = "Dm";
			this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
			this.dataGridViewTextBoxColumn5.ReadOnly = true;
			this.dataGridViewTextBoxColumn5.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewTextBoxColumn5.ToolTipText = "Diameter";
			this.dataGridViewTextBoxColumn5.Width = 40;
			// 
			// dataGridViewComboBoxCustomColumn1
			// 
			this.dataGridViewComboBoxCustomColumn1.HeaderText = "ArtMassnahme";
			this.dataGridViewComboBoxCustomColumn1.Name = "dataGridViewComboBoxCustomColumn1";
			this.dataGridViewComboBoxCustomColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewComboBoxCustomColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// dataGridViewTextBoxColumn6
			// 
			this.dataGridViewTextBoxColumn6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumn6.HeaderText = "Station";
			this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
			this.dataGridViewTextBoxColumn6.ReadOnly = true;
			this.dataGridViewTextBoxColumn6.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewTextBoxColumn6.ToolTipText = "Profilkennziffer_Bauteilform";
			// 
			// dataGridViewTextBoxColumn7
			// 
			this.dataGridViewTextBoxColumn7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumn7.HeaderText = "Kode";
			this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
			this.dataGridViewTextBoxColumn7.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn8
			// 
			this.dataGridViewTextBoxColumn8.HeaderText = "Ch1";
			this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
			this.dataGridViewTextBoxColumn8.ReadOnly = true;
			this.dataGridViewTextBoxColumn8.Width = 30;
			// 
			// dataGridViewTextBoxColumn9
			// 
			this.dataGridViewTextBoxColumn9.HeaderText = "Ch2";
			this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
			this.dataGridViewTextBoxColumn9.ReadOnly = true;
			this.dataGridViewTextBoxColumn9.Width = 30;
			// 
			// dataGridViewTextBoxColumn10
			// 
			this.dataGridViewTextBoxColumn10.HeaderText = "Von";
			this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
			this.dataGridViewTextBoxColumn10.ReadOnly = true;
			this.dataGridViewTextBoxColumn10.Width = 40;
			// 
			// dataGridViewTextBoxColumn11
			// 
			this.dataGridViewTextBoxColumn11.HeaderText = "Bis";
			this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
			this.dataGridViewTextBoxColumn11.ReadOnly = true;
			this.dataGridViewTextBoxColumn11.Width = 40;
			// 
			// dataGridViewTextBoxColumn12
			// 
			this.dataGridViewTextBoxColumn12.HeaderText = "Line";
			this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
			this.dataGridViewTextBoxColumn12.ReadOnly = true;
			this.dataGridViewTextBoxColumn12.Width = 40;
			// 
			// dataGridViewTextBoxColumn13
			// 
			this.dataGridViewTextBoxColumn13.HeaderText = "Klass";
			this.dataGridViewTextBoxColumn13.Name = "dataGridViewTextBoxColumn13";
			this.dataGridViewTextBoxColumn13.ReadOnly = true;
			this.dataGridViewTextBoxColumn13.Width = 40;
			// 
			// dataGridViewTextBoxColumn14
			// 
			this.dataGridViewTextBoxColumn14.HeaderText = "Klass";
			this.dataGridViewTextBoxColumn14.Name = "dataGridViewTextBoxColumn14";
			this.dataGridViewTextBoxColumn14.ReadOnly = true;
			this.dataGridViewTextBoxColumn14.Width = 40;
			// 
			// dataGridViewComboBoxColumn1
			// 
			this.dataGridViewComboBoxColumn1.HeaderText = "PB";
			this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
			this.dataGridViewComboBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewComboBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.dataGridViewComboBoxColumn1.ToolTipText = "Profilkennziffer_Bauteilform";
			this.dataGridViewComboBoxColumn1.Width = 40;
			// 
			// buttonOk
			// 
			this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOk.Location = new System.Drawing.Point(1254, 704);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 7;
			this.buttonOk.Text = "Ok";
			this.buttonOk.UseVisualStyleBackColor = true;
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(1382, 24);
			this.menuStrip1.TabIndex = 8;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.fileToolStripMenuItem.Text = "File";
			// 
			// closeToolStripMenuItem
			// 
			this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
			this.closeToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
			this.closeToolStripMenuItem.Text = "Close";
			this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
			// 
			// toolsToolStripMenuItem
			// 
			this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editOrderToolStripMenuItem,
            this.toolStripSeparator1,
            this.loadPositionsFileToolStripMenuItem,
            this.damageCalculatorToolStripMenuItem});
			this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			this.toolsToolStripMenuItem.Size = new System.Drawing.Size(47, 20);
			this.toolsToolStripMenuItem.Text = "Tools";
			// 
			// editOrderToolStripMenuItem
			// 
			this.editOrderToolStripMenuItem.Name = "editOrderToolStripMenuItem";
			this.editOrderToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
			this.editOrderToolStripMenuItem.Text = "Edit order";
			this.editOrderToolStripMenuItem.Click += new System.EventHandler(this.editOrderToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(170, 6);
			// 
			// loadPositionsFileToolStripMenuItem
			// 
			this.loadPositionsFileToolStripMenuItem.Name = "loadPositionsFileToolStripMenuItem";
			this.loadPositionsFileToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
			this.loadPositionsFileToolStripMenuItem.Text = "Load Positions file";
			this.loadPositionsFileToolStripMenuItem.Click += new System.EventHandler(this.loadPositionsFileToolStripMenuItem_Click);
			// 
			// damageCalculatorToolStripMenuItem
			// 
			this.damageCalculatorToolStripMenuItem.Name = "damageCalculatorToolStripMenuItem";
			this.damageCalculatorToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
			this.damageCalculatorToolStripMenuItem.Text = "Damage calculator";
			this.damageCalculatorToolStripMenuItem.Click += new System.EventHandler(this.damageCalculatorToolStripMenuItem_Click);
			// 
			// buttonDamageCalc
			// 
			this.buttonDamageCalc.Location = new System.Drawing.Point(1053, 43);
			this.buttonDamageCalc.Name = "buttonDamageCalc";
			this.buttonDamageCalc.Size = new System.Drawing.Size(75, 23);
			this.buttonDamageCalc.TabIndex = 45;
			this.buttonDamageCalc.Text = "button1";
			this.buttonDamageCalc.UseVisualStyleBackColor = true;
			// 
			// ColumnObjectBezeichnung
			// 
			this.ColumnObjectBezeichnung.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnObjectBezeichnung.HeaderText = "BEZEICHNUNG";
			this.ColumnObjectBezeichnung.Name = "ColumnObjectBezeichnung";
			this.ColumnObjectBezeichnung.ReadOnly = true;
			// 
			// ColumnObjectTyp
			// 
			this.ColumnObjectTyp.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.ColumnObjectTyp.HeaderText = "TYP";
			this.ColumnObjectTyp.Name = "ColumnObjectTyp";
			this.ColumnObjectTyp.ReadOnly = true;
			this.ColumnObjectTyp.ToolTipText = "Objekttyp";
			this.ColumnObjectTyp.Width = 50;
			// 
			// ColumnObjectArt
			// 
			this.ColumnObjectArt.HeaderText = "ART";
			this.ColumnObjectArt.Name = "ColumnObjectArt";
			this.ColumnObjectArt.ReadOnly = true;
			this.ColumnObjectArt.ToolTipText = "EntwaesserungsArt";
			this.ColumnObjectArt.Width = 40;
			// 
			// ColumnObjectMaterial
			// 
			this.ColumnObjectMaterial.HeaderText = "MAT";
			this.ColumnObjectMaterial.Name = "ColumnObjectMaterial";
			this.ColumnObjectMaterial.ReadOnly = true;
			this.ColumnObjectMaterial.ToolTipText = "Material";
			this.ColumnObjectMaterial.Width = 40;
			// 
			// ColumnObjectDiameter
			// 
			this.ColumnObjectDiameter.HeaderText = "DM";
			this.ColumnObjectDiameter.Name = "ColumnObjectDiameter";
			this.ColumnObjectDiameter.ReadOnly = true;
			this.ColumnObjectDiameter.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.ColumnObjectDiameter.ToolTipText = "Diameter";
			this.ColumnObjectDiameter.Width = 40;
			// 
			// ColumnObjectArtMassnahme
			// 
			this.ColumnObjectArtMassnahme.HeaderText = "MASS";
			this.ColumnObjectArtMassnahme.Name = "ColumnObjectArtMassnahme";
			this.ColumnObjectArtMassnahme.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.ColumnObjectArtMassnahme.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.ColumnObjectArtMassnahme.ToolTipText = "ArtMassnahme";
			this.ColumnObjectArtMassnahme.Width = 60;
			// 
			// MainOrderView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(1382, 742);
			this.Controls.Add(this.buttonDamageCalc);
			this.Controls.Add(this.comboBoxProfilkennziffer);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.sanierungPositionsControl);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.comboBoxBauwerksteil);
			this.Controls.Add(this.comboBoxUmfang);
			this.Controls.Add(this.labelOrderName);
			this.Controls.Add(this.comboBoxVerfahren);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonDeleteMassnahme);
			this.Controls.Add(this.dgvObjects);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.listBoxMassnahmen);
			this.Controls.Add(this.textBoxSanierungKommentar);
			this.Controls.Add(this.label17);
			this.Controls.Add(this.buttonAddMassnahme);
			this.Controls.Add(this.textBoxLichte2);
			this.Controls.Add(this.buttonRemoveObject);
			this.Controls.Add(this.label13);
			this.Controls.Add(this.labelProcedureName);
			this.Controls.Add(this.textBoxLichte1);
			this.Controls.Add(this.labelSanierungScope);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.labelBauwerksteil);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "MainOrderView";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Refurbishment";
			((System.ComponentModel.ISupportInitialize)(this.dgvObjects)).EndInit();
			this.contextMenuStripDgvObjects.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvStations)).EndInit();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.ListBox listBoxMassnahmen;
		/// <summary>
		/// Each row Tag holds the SingleObject the row was built from.
		/// </summary>
		private System.Windows.Forms.DataGridView dgvObjects;
		private System.Windows.Forms.Button buttonRemoveObject;
		private System.Windows.Forms.Button buttonAddMassnahme;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox textBoxLagedatenKommentar;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.TextBox textBoxPositionTo;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.TextBox textBoxPositionFrom;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.TextBox textBoxEndStation;
		private System.Windows.Forms.Label label19;
		/// <summary>
		/// Bound to LagedatenStationierungAnfang and also written by the station selection and
		/// scope handlers.
		/// </summary>
		private System.Windows.Forms.TextBox textBoxStartStation;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.TextBox textBoxSanierungKommentar;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.TextBox textBoxLichte2;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox textBoxLichte1;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label labelBauwerksteil;
		private System.Windows.Forms.Label labelSanierungScope;
		private System.Windows.Forms.Label labelProcedureName;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Button buttonMaterialEdit;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Button buttonDeleteMassnahme;
		/// <summary>
		/// Each row Tag holds either an RZustand or a KZustand, depending on which Set…Stations
		/// method filled the grid.
		/// </summary>
		private System.Windows.Forms.DataGridView dgvStations;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn13;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn14;
		private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
		private System.Windows.Forms.Button buttonKodeTable;
		private System.Windows.Forms.Label labelKodeExplanation;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelOrderName;
		private MyUtilities.Forms.ComboBox2 comboBoxVerfahren;
		private MyUtilities.Forms.ComboBox2 comboBoxUmfang;
		private MyUtilities.Forms.ComboBox2 comboBoxBauwerksteil;
		private MyUtilities.Forms.ComboBox2 comboBoxDirection;
		private MyUtilities.Forms.ComboBox2 comboBoxMaterialVerbund2;
		private MyUtilities.Forms.ComboBox2 comboBoxMaterialVerbund1;
		private MyUtilities.Forms.ComboBox2 comboBoxMaterialPrimaer;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripDgvObjects;
		private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
		/// <summary>
		/// Exposed through the Positions property.
		/// </summary>
		private Inventory.View.Orders.SanierungPositionsControls.SanierungPositionsControl sanierungPositionsControl;
		private MyUtilities.Forms.ComboBox2 comboBoxProfilkennziffer;
		private System.Windows.Forms.Label label4;
		private Inventory.View.DataGridViewColumns.DataGridViewComboBoxCustomColumn dataGridViewComboBoxCustomColumn1;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column6;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column7;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column8;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column9;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column11;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column12;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column13;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column10;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editOrderToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem loadPositionsFileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
		private System.Windows.Forms.Button buttonDamageCalc;
		private System.Windows.Forms.ToolStripMenuItem damageCalculatorToolStripMenuItem;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnObjectBezeichnung;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnObjectTyp;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnObjectArt;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnObjectMaterial;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnObjectDiameter;
		/// <summary>
		/// Its data source is set in the constructor, and its Index selects the column in the
		/// painting and value-changed handlers.
		/// </summary>
		private Inventory.View.DataGridViewColumns.DataGridViewComboBoxCustomColumn ColumnObjectArtMassnahme;

		#endregion
	}
}
