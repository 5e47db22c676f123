/*
 * Edits the cross-slope vertices of the active road axis through two station/value lists, one per
 * side, plus text boxes for the selected vertex. Selecting an item loads it into the boxes, and
 * changing selection or leaving a box writes edits back through SaveDetails, which updates the
 * axis and rebuilds the list from it. Slopes are shown in percent but passed to the axis as
 * fractions. In every edit mode except eIndependent, inserts, removals and value changes are
 * repeated on the opposite side with the value negated. m_bIsUpdating suppresses nested event
 * handling while the code itself changes selections or checkboxes, and Initialize must run before
 * DisplayData or any handler that touches m_pAxis.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using WELBEBEX.Export;
using WELBEBEX.ExportImport.Core;

namespace WELBEBEX
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CUsrTabCrossSlope : System.Windows.Forms.UserControl, IAxisSlopeStations
	{
		#region UI

		private System.Windows.Forms.ToolTip ttip;
		internal System.Windows.Forms.Button btnPickCoords;
		internal System.Windows.Forms.TextBox txtStation;
		internal System.Windows.Forms.Label lblStation;
		internal System.Windows.Forms.TextBox txtValue;
		internal System.Windows.Forms.Label lblValue;
		private CUsrStationValueList lstLeftXSlope;
		private System.Windows.Forms.Label lblSelection;
		private System.ComponentModel.IContainer components;
		private CUsrStationValueList lstRightXSlope;
		private System.Windows.Forms.CheckBox chkLeftOnly;
		private System.Windows.Forms.Label lblEditLeftRight;
		private System.Windows.Forms.CheckBox chkRightOnly;
		internal System.Windows.Forms.TextBox txtDeltaS;
		internal System.Windows.Forms.Label lblDeltaS;
		private System.Windows.Forms.Label lblDeltaS_Explain;
		private System.Windows.Forms.Button buttonExport;
		private System.Windows.Forms.Button buttonImport;

		#endregion

		/// <summary>
		/// Only used in Initialize to look up the active axis.
		/// </summary>
		private ComManager m_pComMgr;
		/// <summary>
		/// Axis whose cross-slope vertices are edited; it is null until Initialize runs.
		/// </summary>
		private CRoadAxis m_pAxis;
		/// <summary>
		/// Re-entrancy guard: while it is set, the selection, leave and checkbox handlers return at
		/// once, so programmatic changes do not store or refill a second time.
		/// </summary>
		private bool m_bIsUpdating;
		/// <summary>
		/// Item whose data sits in the text boxes, or null for no selection; its ChainIndex is the
		/// vertex index on the axis for side m_bLeftSelected.
		/// </summary>
		private CRoadCrossSlopeItem m_pSelItem;
		private bool m_bLeftSelected;

		/// <summary>
		/// Local copy of the axis edit mode, kept in step by DisplayData and HandleEditModeChanged.
		/// </summary>
		private ERoadCrossSlopeEditMode m_eEditMode;

		public CUsrTabCrossSlope()
		{
			InitializeComponent();

			m_bIsUpdating = false;
			m_pSelItem = null;

			// Only the add and remove buttons of the two lists are used here.
			lstLeftXSlope.AddPolylineButton.Visible = false;
			lstRightXSlope.AddPolylineButton.Visible = false;
			lstLeftXSlope.PickVertexFromDwgButton.Visible = false;
			lstRightXSlope.PickVertexFromDwgButton.Visible = false;

			// With no selection, ShowDetails just blanks the boxes and never reads m_pAxis, which
			// is still null at this point.
			ShowDetails();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUsrTabCrossSlope));
			this.ttip = new System.Windows.Forms.ToolTip(this.components);
			this.btnPickCoords = new System.Windows.Forms.Button();
			this.txtStation = new System.Windows.Forms.TextBox();
			this.lblStation = new System.Windows.Forms.Label();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.lblValue = new System.Windows.Forms.Label();
			this.chkLeftOnly = new System.Windows.Forms.CheckBox();
			this.chkRightOnly = new System.Windows.Forms.CheckBox();
			this.txtDeltaS = new System.Windows.Forms.TextBox();
			this.lblDeltaS = new System.Windows.Forms.Label();
			this.lstRightXSlope = new CUsrStationValueList();
			this.lstLeftXSlope = new CUsrStationValueList();
			this.lblSelection = new System.Windows.Forms.Label();
			this.lblEditLeftRight = new System.Windows.Forms.Label();
			this.lblDeltaS_Explain = new System.Windows.Forms.Label();
			this.buttonExport = new System.Windows.Forms.Button();
			this.buttonImport = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnPickCoords
			// 
			this.btnPickCoords.Image = ((System.Drawing.Image)(resources.GetObject("btnPickCoords.Image")));
			this.btnPickCoords.Location = new System.Drawing.Point(208, 321);
			this.btnPickCoords.Name = "btnPickCoords";
			this.btnPickCoords.Size = new System.Drawing.Size(26, 25);
			this.btnPickCoords.TabIndex = 115;
			this.ttip.SetToolTip(this.btnPickCoords, "Graphisch editieren");
			this.btnPickCoords.Click += new System.EventHandler(this.btnPickCoords_Click);
			// 
			// txtStation
			// 
			this.txtStation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtStation.Location = new System.Drawing.Point(101, 321);
			this.txtStation.Name = "txtStation";
			this.txtStation.Size = new System.Drawing.Size(100, 20);
			this.txtStation.TabIndex = 111;
			this.txtStation.Text = "txtStation";
			this.ttip.SetToolTip(this.txtStation, "Gibt die Stationierung des gewählten Punkts an");
			this.txtStation.Leave += new System.EventHandler(this.txtStation_Leave);
			// 
			// lblStation
			// 
			this.lblStation.BackColor = System.Drawing.SystemColors.Window;
			this.lblStation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblStation.Location = new System.Drawing.Point(2, 321);
			this.lblStation.Name = "lblStation";
			this.lblStation.Size = new System.Drawing.Size(100, 20);
			this.lblStation.TabIndex = 110;
			this.lblStation.Text = "Station";
			this.lblStation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblStation, "Gibt die Stationierung des gewählten Punkts an");
			// 
			// txtValue
			// 
			this.txtValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtValue.Location = new System.Drawing.Point(101, 340);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(100, 20);
			this.txtValue.TabIndex = 113;
			this.txtValue.Text = "txtValue";
			this.ttip.SetToolTip(this.txtValue, "Gibt die Querneigung an der Stelle des gewählten Punkts an");
			this.txtValue.Leave += new System.EventHandler(this.txtValue_Leave);
			// 
			// lblValue
			// 
			this.lblValue.BackColor = System.Drawing.SystemColors.Window;
			this.lblValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblValue.Location = new System.Drawing.Point(2, 340);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(100, 20);
			this.lblValue.TabIndex = 112;
			this.lblValue.Text = "Wert";
			this.lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblValue, "Gibt die Querneigung an der Stelle des gewählten Punkts an");
			// 
			// chkLeftOnly
			// 
			this.chkLeftOnly.Appearance = System.Windows.Forms.Appearance.Button;
			this.chkLeftOnly.Location = new System.Drawing.Point(290, 321);
			this.chkLeftOnly.Name = "chkLeftOnly";
			this.chkLeftOnly.Size = new System.Drawing.Size(70, 24);
			this.chkLeftOnly.TabIndex = 117;
			this.chkLeftOnly.Text = "Links";
			this.chkLeftOnly.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ttip.SetToolTip(this.chkLeftOnly, "Exklusives Editieren der Querneigung Links aktivieren/aufheben");
			this.chkLeftOnly.CheckedChanged += new System.EventHandler(this.chkLeftOnly_CheckedChanged);
			// 
			// chkRightOnly
			// 
			this.chkRightOnly.Appearance = System.Windows.Forms.Appearance.Button;
			this.chkRightOnly.Location = new System.Drawing.Point(360, 321);
			this.chkRightOnly.Name = "chkRightOnly";
			this.chkRightOnly.Size = new System.Drawing.Size(70, 24);
			this.chkRightOnly.TabIndex = 118;
			this.chkRightOnly.Text = "Rechts";
			this.chkRightOnly.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ttip.SetToolTip(this.chkRightOnly, "Exklusives Editieren der Querneigung Rechts aktivieren/aufheben");
			this.chkRightOnly.CheckedChanged += new System.EventHandler(this.chkOnlyRight_CheckedChanged);
			// 
			// txtDeltaS
			// 
			this.txtDeltaS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDeltaS.Location = new System.Drawing.Point(101, 368);
			this.txtDeltaS.Name = "txtDeltaS";
			this.txtDeltaS.Size = new System.Drawing.Size(100, 20);
			this.txtDeltaS.TabIndex = 121;
			this.txtDeltaS.Text = "txtDeltaS";
			this.ttip.SetToolTip(this.txtDeltaS, "Gibt die Querneigung an der Stelle des gewählten Punkts an");
			this.txtDeltaS.Enter += new System.EventHandler(this.txtDeltaS_Enter);
			this.txtDeltaS.Leave += new System.EventHandler(this.txtDeltaS_Leave);
			// 
			// lblDeltaS
			// 
			this.lblDeltaS.BackColor = System.Drawing.SystemColors.Window;
			this.lblDeltaS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblDeltaS.Location = new System.Drawing.Point(2, 368);
			this.lblDeltaS.Name = "lblDeltaS";
			this.lblDeltaS.Size = new System.Drawing.Size(100, 20);
			this.lblDeltaS.TabIndex = 120;
			this.lblDeltaS.Text = "delta s";
			this.lblDeltaS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblDeltaS, "Gibt die Querneigung an der Stelle des gewählten Punkts an");
			// 
			// lstRightXSlope
			// 
			this.lstRightXSlope.ColumnCount = 2;
			this.lstRightXSlope.ColumnWidth0 = 80;
			this.lstRightXSlope.ColumnWidth1 = 80;
			this.lstRightXSlope.ColumnWidth2 = 0;
			this.lstRightXSlope.HeaderText1 = "Wert [%]";
			this.lstRightXSlope.HeaderText2 = "";
			this.lstRightXSlope.Location = new System.Drawing.Point(232, 2);
			this.lstRightXSlope.Name = "lstRightXSlope";
			this.lstRightXSlope.SelectedIndex = -1;
			this.lstRightXSlope.Size = new System.Drawing.Size(198, 284);
			this.lstRightXSlope.TabIndex = 109;
			this.lstRightXSlope.Title = "Rechts";
			this.lstRightXSlope.YOrderAddPolylineButton = 2;
			this.lstRightXSlope.YOrderAddVertexButton = 1;
			this.lstRightXSlope.YOrderPickFromDwgButton = 3;
			this.lstRightXSlope.YOrderRemoveVertexButton = 0;
			this.lstRightXSlope.SelectedIndexChanged += new System.EventHandler(this.lstRightWidth_SelectedIndexChanged);
			this.lstRightXSlope.AddButtonClick += new System.EventHandler(this.lstRightWidth_AddButtonClick);
			this.lstRightXSlope.RemoveButtonClick += new System.EventHandler(this.lstRightWidth_RemoveButtonClick);
			// 
			// lstLeftXSlope
			// 
			this.lstLeftXSlope.ColumnCount = 2;
			this.lstLeftXSlope.ColumnWidth0 = 80;
			this.lstLeftXSlope.ColumnWidth1 = 80;
			this.lstLeftXSlope.ColumnWidth2 = 0;
			this.lstLeftXSlope.HeaderText1 = "Wert [%]";
			this.lstLeftXSlope.HeaderText2 = "";
			this.lstLeftXSlope.Location = new System.Drawing.Point(2, 2);
			this.lstLeftXSlope.Name = "lstLeftXSlope";
			this.lstLeftXSlope.SelectedIndex = -1;
			this.lstLeftXSlope.Size = new System.Drawing.Size(198, 284);
			this.lstLeftXSlope.TabIndex = 108;
			this.lstLeftXSlope.Title = "Links";
			this.lstLeftXSlope.YOrderAddPolylineButton = 2;
			this.lstLeftXSlope.YOrderAddVertexButton = 1;
			this.lstLeftXSlope.YOrderPickFromDwgButton = 3;
			this.lstLeftXSlope.YOrderRemoveVertexButton = 0;
			this.lstLeftXSlope.SelectedIndexChanged += new System.EventHandler(this.lstLeftWidth_SelectedIndexChanged);
			this.lstLeftXSlope.AddButtonClick += new System.EventHandler(this.lstLeftWidth_AddButtonClick);
			this.lstLeftXSlope.RemoveButtonClick += new System.EventHandler(this.lstLeftWidth_RemoveButtonClick);
			// 
			// lblSelection
			// 
			this.lblSelection.Location = new System.Drawing.Point(2, 301);
			this.lblSelection.Name = "lblSelection";
			this.lblSelection.Size = new System.Drawing.Size(100, 20);
			this.lblSelection.TabIndex = 114;
			this.lblSelection.Text = "Auswahl";
			this.lblSelection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblEditLeftRight
			// 
			this.lblEditLeftRight.Location = new System.Drawing.Point(290, 301);
			this.lblEditLeftRight.Name = "lblEditLeftRight";
			this.lblEditLeftRight.Size = new System.Drawing.Size(100, 20);
			this.lblEditLeftRight.TabIndex = 119;
			this.lblEditLeftRight.Text = "Bearbeiten:";
			this.lblEditLeftRight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblDeltaS_Explain
			// 
			this.lblDeltaS_Explain.Location = new System.Drawing.Point(2, 390);
			this.lblDeltaS_Explain.Name = "lblDeltaS_Explain";
			this.lblDeltaS_Explain.Size = new System.Drawing.Size(264, 23);
			this.lblDeltaS_Explain.TabIndex = 122;
			this.lblDeltaS_Explain.Text = "Anrampungsneigung zur nächten Stelle [%]";
			// 
			// buttonExport
			// 
			this.buttonExport.Location = new System.Drawing.Point(290, 368);
			this.buttonExport.Name = "buttonExport";
			this.buttonExport.Size = new System.Drawing.Size(70, 23);
			this.buttonExport.TabIndex = 123;
			this.buttonExport.Text = "Export";
			this.ttip.SetToolTip(this.buttonExport, "Speichert Querneigungen in Datei, *.SLP");
			this.buttonExport.UseVisualStyleBackColor = true;
			this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
			// 
			// buttonImport
			// 
			this.buttonImport.Location = new System.Drawing.Point(360, 368);
			this.buttonImport.Name = "buttonImport";
			this.buttonImport.Size = new System.Drawing.Size(70, 23);
			this.buttonImport.TabIndex = 124;
			this.buttonImport.Text = "Import";
			this.ttip.SetToolTip(this.buttonImport, "Importiert Querneigungen aus Datei, *.SLP");
			this.buttonImport.UseVisualStyleBackColor = true;
			this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
			// 
			// CUsrTabCrossSlope
			// 
			this.Controls.Add(this.buttonImport);
			this.Controls.Add(this.buttonExport);
			this.Controls.Add(this.lblDeltaS_Explain);
			this.Controls.Add(this.txtDeltaS);
			this.Controls.Add(this.lblDeltaS);
			this.Controls.Add(this.lblEditLeftRight);
			this.Controls.Add(this.chkRightOnly);
			this.Controls.Add(this.chkLeftOnly);
			this.Controls.Add(this.btnPickCoords);
			this.Controls.Add(this.lblSelection);
			this.Controls.Add(this.txtStation);
			this.Controls.Add(this.lblStation);
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.lblValue);
			this.Controls.Add(this.lstRightXSlope);
			this.Controls.Add(this.lstLeftXSlope);
			this.Name = "CUsrTabCrossSlope";
			this.Size = new System.Drawing.Size(459, 449);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/**************************************************************/

		public void Initialize(ComManager pComMgr)
		{
			m_pComMgr = pComMgr;
			// The axis is fetched once; a later change of the active axis is not seen until
			// Initialize is called again.
			m_pAxis = m_pComMgr.GetActiveAxis();
		}

		public void StoreData() => StoreDetails();

		public void DisplayData()
		{
			// The guard keeps the selection clearing inside FillCrossSlopeList and the checkbox
			// updates in ShowEditMode from running the handlers with stale details.
			m_bIsUpdating = true;

			//anzeigen ohne alles zu propagieren
			FillCrossSlopeList(true, -1);
			FillCrossSlopeList(false, -1);
			// The refill replaced every list item, so any held item no longer belongs to a list.
			m_pSelItem = null;
			ShowDetails();

			m_eEditMode = m_pAxis.CrossSlopeEditMode;
			ShowEditMode();

			m_bIsUpdating = false;
		}

		/// <summary>
		/// Rebuilds one side's list from the axis with new item objects, each tagged with its
		/// vertex index as ChainIndex; iNewSelected of -1 leaves nothing selected.
		/// </summary>
		private void FillCrossSlopeList(bool bLeft, short iNewSelected)
		{
			var pList = bLeft ? lstLeftXSlope : lstRightXSlope;


			pList.Items.Clear();

			int iCountWdth = m_pAxis.CrossSlopeVertexCount(bLeft);

			for (short i = 0; i < iCountWdth; i++)
			{
				double dStation;
				double dWidth;

				if (m_pAxis.GetCrossSlopeVertex(bLeft, i, out dStation, out dWidth))
				{
					CRoadCrossSlopeItem pItem = new CRoadCrossSlopeItem();
					pItem.Set(i, dStation, dWidth, true);

					pList.Items.Add(pItem);
				}
			}

			pList.SelectedIndex = iNewSelected;
			pList.CheckItemBkColor();
		}

		/// <summary>
		/// When an item is selected the delta box is left to ShowDeltaS, which fills it.
		/// </summary>
		private void ShowDetails() {
			if (m_pSelItem != null) {
				txtStation.Text = m_pSelItem.StationString;
				txtValue.Text = m_pSelItem.ValueString;
			}
			else {
				txtStation.Text = "";
				txtValue.Text = "";
				txtDeltaS.Text = "";
			}
			ShowDeltaS();
		}

		/// <summary>
		/// Shows the ramp slope from the selected vertex to the next one on the same side: value
		/// difference over station distance, times road width at the selected station, in percent.
		/// Example: 0.02 at 100 and -0.025 at 130 with width 3.5 gives (-0.045/30)*3.5*100 =
		/// -0.525. The box is enabled only when a next vertex exists.
		/// </summary>
		private void ShowDeltaS() {
			var enable = false;
			if (m_pSelItem != null) {
				var nextChainIndex = m_pSelItem.ChainIndex;
				nextChainIndex++;

				// No vertex at the next index, as for the last one, leaves the box disabled but
				// keeps its text.
				if (m_pAxis.GetCrossSlopeVertex(m_bLeftSelected, nextChainIndex, out var nextStation, out var nextWidth)) {
					var roadWidth = m_pAxis.GetRoadWidthAt(m_bLeftSelected, m_pSelItem.Station);

					//
					//   QNH          QNHb
					//   QNH ---------QNHb
					//       \        |
					//        \  y    |
					//       x \------| z?
					//          \     |
					//           \    |
					//            \   |
					//             \  |
					//              \ |
					//               \|
					//
					// x = StH = Straßenbreite (ist außerhalb dieses Elements zu stemmen)
					// y = StH + 2m
					// z = Anrampungsneigung = QNHb - QNH / StH
					//
					var deltaSlopePerWidth = ((nextWidth - m_pSelItem.Value) / (nextStation - m_pSelItem.Station)) * roadWidth;

					//
					// [-100% .. 100%]
					//
					deltaSlopePerWidth *= 100;
					txtDeltaS.Text = deltaSlopePerWidth.ToString(ComManager.SlopeDeltaSMask);

					enable = true;
				}
			} else {
				txtDeltaS.Text = "";
			}
			txtDeltaS.Enabled = enable;
			lblDeltaS.Enabled = enable;

			//readonly attribute
			if (!enable)
				txtDeltaS.BackColor = SystemColors.Window;
		}

		/// <summary>
		/// Static and fed every value explicitly so AddSlope and Replace can write items other than
		/// m_pSelItem. A text equal to the item's own formatted string reuses the stored number, so
		/// unedited fields are not re-parsed and rounded. A parse failure in either field aborts
		/// with nothing written, and nothing is written when neither field changed.
		/// </summary>
		private static void SaveDetails(CUsrTabCrossSlope control, CRoadAxis axis, CRoadCrossSlopeItem selectedItem, string stationText, string valueText, bool isLeft, bool isIndependent)
		{
			if (selectedItem == null)
				return;

			double station;
			double value;

			var changed = false;
			if (selectedItem.StationString == stationText)
			{
				station = selectedItem.Station;
			}
			else
			{
				// TryParse uses the current culture, which is why AddSlope and Replace format with
				// CultureInfo.CurrentCulture.
				if (!double.TryParse(stationText, out station))
					return;
				changed = true;
			}

			if (selectedItem.ValueString == valueText)
			{
				value = selectedItem.Value;
			}
			else
			{
				if (!double.TryParse(valueText, out value))
					return;
				// Entered text is percent, the axis takes fractions: "2.5" becomes 0.025.
				value /= 100.0;
				changed = true;
			}

			if (!changed)
				return;

			// The axis may move the vertex when its station changes; newSelected is its new index,
			// which becomes both the list selection and the item's ChainIndex.
			if (axis.SetCrossSlopeVertex(isLeft, selectedItem.ChainIndex, station, value, out var newSelected))
			{
				control.FillCrossSlopeList(isLeft, newSelected);
				selectedItem.Set(newSelected, station, value, false);
			}

			// SharedValue
			if (!isIndependent)
			{
				// -100 .. +100
				if (axis.SetCrossSlopeVertex(!isLeft, selectedItem.ChainIndex, station, -value, out newSelected))
				{
					// By now selectedItem.ChainIndex holds the index set above when the first
					// write succeeded.
					control.FillCrossSlopeList(!isLeft, -1);
				}
			}
		}

		private void StoreDetails() {
			// Mirroring is off only in eIndependent mode.
			SaveDetails(this, m_pAxis, m_pSelItem, txtStation.Text, txtValue.Text, m_bLeftSelected, m_eEditMode == ERoadCrossSlopeEditMode.eIndependent);
		}

		/// <summary>
		/// Inserts midway after the selected vertex when it has a successor, else appends 1.0 past
		/// the last vertex with the same value. Example: 100/0.02 and 120/0.03 give 110/0.025. The
		/// mirror insert's result is ignored. Reading list items by ChainIndex relies on
		/// FillCrossSlopeList keeping list order equal to chain order, and the append path needs at
		/// least one item.
		/// </summary>
		private void AddVertex(bool bLeft)
		{
			var list = bLeft ? lstLeftXSlope : lstRightXSlope;

			int iCount = m_pAxis.CrossSlopeVertexCount(bLeft);
			// Checks in debug builds that the list matches the axis.
			System.Diagnostics.Debug.Assert(iCount == list.Items.Count);

			short iNewSelected;

			if (m_pSelItem != null && m_pSelItem.ChainIndex < iCount - 1)
			{
				CRoadCrossSlopeItem pNext =
						list.Items[m_pSelItem.ChainIndex + 1] as CRoadCrossSlopeItem;

				var station = (m_pSelItem.Station + pNext.Station) / 2.0;

				if (!m_pAxis.InsertCrossSlopeVertex(bLeft, station, (m_pSelItem.Value + pNext.Value) / 2.0, out iNewSelected))
				{
					return;
				}

				if (m_eEditMode != ERoadCrossSlopeEditMode.eIndependent)
				{
					// -100 .. +100
					m_pAxis.InsertCrossSlopeVertex(!bLeft, station, -(m_pSelItem.Value + pNext.Value) / 2.0, out _);
				}
			}
			else
			{
				CRoadCrossSlopeItem pLast =
						list.Items[iCount - 1] as CRoadCrossSlopeItem;

				var station = pLast.Station + 1.0;

				if (!m_pAxis.InsertCrossSlopeVertex(bLeft, station, pLast.Value, out iNewSelected))
				{
					return;
				}

				if (m_eEditMode != ERoadCrossSlopeEditMode.eIndependent)
				{
					// -100 .. +100
					m_pAxis.InsertCrossSlopeVertex(!bLeft, station, -pLast.Value, out _);
				}
			}

			FillCrossSlopeList(bLeft, iNewSelected);
			if (m_eEditMode != ERoadCrossSlopeEditMode.eIndependent)
			{
				FillCrossSlopeList(!bLeft, -1);
			}
		}

		/// <summary>
		/// Without a current item, every selected list item is removed; with one, only that vertex.
		/// m_pSelItem is not reset here, so ClearSlope and Replace set it before each call.
		/// </summary>
		private void RemoveVertex(bool bLeft)
		{
			System.Diagnostics.Debug.Assert(bLeft == m_bLeftSelected);

			var list = bLeft ? lstLeftXSlope : lstRightXSlope;

			if (list == null)
				return;

			if (m_pSelItem == null)
			{
				//remove all selected items of list in reverse order

				if (list.SelectedItems.Count == 0)
					return;

				//build reverse sorted list
				var sl = new SortedList(list.SelectedItems.Count);
				// SortedList keys on ChainIndex so removal can run from the highest index down.
				foreach (ListViewItem i in list.SelectedItems)
				{
					CRoadCrossSlopeItem pItem = i as CRoadCrossSlopeItem;

					if (pItem != null)
					{
						sl.Add(pItem.ChainIndex, pItem);
					}
				}

				//process in reverse order
				for (int i = sl.Count - 1; i >= 0; i--)
				{
					CRoadCrossSlopeItem pItem = sl.GetByIndex(i)
									as CRoadCrossSlopeItem;

					m_pAxis.RemoveCrossSlopeVertex(bLeft, pItem.ChainIndex);
					if (m_eEditMode != ERoadCrossSlopeEditMode.eIndependent)
					{
						m_pAxis.RemoveCrossSlopeVertex(!bLeft, pItem.ChainIndex);
					}
				}

				//do it once the whole list has changed
				FillCrossSlopeList(bLeft, -1);
				if (m_eEditMode != ERoadCrossSlopeEditMode.eIndependent)
				{
					FillCrossSlopeList(!bLeft, -1);
				}
			}
			else
			{
				var chainIndex = m_pSelItem.ChainIndex;
				// The list is refilled only when the axis reports a removal.
				if (m_pAxis.RemoveCrossSlopeVertex(bLeft, chainIndex))
				{
					FillCrossSlopeList(bLeft, -1);
				}

				if (m_eEditMode != ERoadCrossSlopeEditMode.eIndependent)
				{
					if (m_pAxis.RemoveCrossSlopeVertex(!bLeft, chainIndex))
					{
						FillCrossSlopeList(!bLeft, -1);
					}
				}
			}
		}

		private void lstLeftWidth_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_bIsUpdating)
				return;

			m_bIsUpdating = true;

			// Must run before m_pSelItem and m_bLeftSelected change, as StoreDetails writes the
			// previous item.
			StoreDetails();
			// Only one item across both lists stays selected; the guard keeps this from entering
			// the right-side handler.
			lstRightXSlope.SelectedIndex = -1;

			m_bLeftSelected = true;
			m_pSelItem = lstLeftXSlope.SelectedItem as CRoadCrossSlopeItem;
			ShowDetails();

			m_bIsUpdating = false;
		}

		private void lstRightWidth_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_bIsUpdating)
				return;

			m_bIsUpdating = true;

			StoreDetails();
			// Same as the left handler with the sides swapped.
			lstLeftXSlope.SelectedIndex = -1;

			m_bLeftSelected = false;
			m_pSelItem = lstRightXSlope.SelectedItem as CRoadCrossSlopeItem;
			ShowDetails();

			m_bIsUpdating = false;
		}

		private void lstLeftWidth_AddButtonClick(object sender, EventArgs e)
		{
			AddVertex(true);
		}

		private void lstRightWidth_AddButtonClick(object sender, EventArgs e)
		{
			AddVertex(false);
		}

		private void lstLeftWidth_RemoveButtonClick(object sender, EventArgs e)
		{
			RemoveVertex(true);
		}

		private void lstRightWidth_RemoveButtonClick(object sender, EventArgs e)
		{
			RemoveVertex(false);
		}

		private void btnPickCoords_Click(object sender, EventArgs e)
		{
			if (m_pSelItem == null)
				return;

			// Picking in the drawing starts from the current station and value.
			if (m_pAxis.PickCrossSlopeStation(ParentForm, out double station, out double value, out double r, out short rs, m_bLeftSelected, true,
				m_pSelItem.Station, m_pSelItem.Value))
			{
				// When bit 0 of rs is clear, the picked value is dropped and only the station is
				// applied.
				if ((rs & 1) == 0)
					value = m_pSelItem.Value;

				if (m_pAxis.SetCrossSlopeVertex(m_bLeftSelected, m_pSelItem.ChainIndex, station, value, out var newSelection))
				{
					FillCrossSlopeList(m_bLeftSelected, newSelection);
				}

				if (m_eEditMode != ERoadCrossSlopeEditMode.eIndependent)
				{
					if (m_pAxis.SetCrossSlopeVertex(!m_bLeftSelected, m_pSelItem.ChainIndex, station, -value, out newSelection))
					{
						FillCrossSlopeList(!m_bLeftSelected, -1);
					}
				}
			}
		}

		private void txtStation_Leave(object sender, EventArgs e)
		{
			if (m_bIsUpdating)
				return;

			// Leaving a box commits its text at once.
			m_bIsUpdating = true;

			StoreDetails();

			m_bIsUpdating = false;
		}

		private void txtValue_Leave(object sender, EventArgs e)
		{
			if (m_bIsUpdating)
				return;

			m_bIsUpdating = true;

			StoreDetails();

			m_bIsUpdating = false;
		}

		/// <summary>
		/// eOnlyLeft disables the right list and eOnlyRight the left; eIndependent enables both and
		/// leaves both checkboxes unchecked.
		/// </summary>
		private void ShowEditMode()
		{
			lstLeftXSlope.Enabled = (m_eEditMode != ERoadCrossSlopeEditMode.eOnlyRight);
			lstRightXSlope.Enabled = (m_eEditMode != ERoadCrossSlopeEditMode.eOnlyLeft);

			chkLeftOnly.Checked = (m_eEditMode == ERoadCrossSlopeEditMode.eOnlyLeft);
			chkRightOnly.Checked = (m_eEditMode == ERoadCrossSlopeEditMode.eOnlyRight);
		}

		/// <summary>
		/// The checkboxes act as exclusive toggles: checking one unchecks the other, synchronises
		/// the axis from this side and refills only the opposite list; unchecking returns to
		/// eIndependent. The new mode is written back to the axis.
		/// </summary>
		private void HandleEditModeChanged(bool bLeft)
		{
			if (m_bIsUpdating)
				return;

			m_bIsUpdating = true;

			CheckBox pThis = bLeft ? chkLeftOnly : chkRightOnly;
			CheckBox pOther = bLeft ? chkRightOnly : chkLeftOnly;

			if (pThis.Checked)
			{
				pOther.Checked = false;

				// -100 .. +100
				m_pAxis.SynchronizeCrossSlope(bLeft);
				FillCrossSlopeList(!bLeft, -1);

				m_eEditMode = bLeft
					? ERoadCrossSlopeEditMode.eOnlyLeft
					: ERoadCrossSlopeEditMode.eOnlyRight;
			}
			else
			{
				pThis.Checked = false;
				m_eEditMode = ERoadCrossSlopeEditMode.eIndependent;
			}
			m_pAxis.CrossSlopeEditMode = m_eEditMode;

			ShowEditMode();
			m_bIsUpdating = false;
		}

		private void chkLeftOnly_CheckedChanged(object sender, EventArgs e)
		{
			HandleEditModeChanged(true);
		}

		private void chkOnlyRight_CheckedChanged(object sender, EventArgs e)
		{
			HandleEditModeChanged(false);
		}

		/// <summary>
		/// Recomputed on focus so editing starts from the current stored values.
		/// </summary>
		private void txtDeltaS_Enter(object sender, EventArgs e) {
			ShowDeltaS();
		}

		/// <summary>
		/// Inverse of ShowDeltaS: the selected vertex and the next station stay fixed and the next
		/// vertex's value is solved. Example: value 0.02 at 100, next at 130, width 3.5, entered
		/// -0.525 gives 0.02 + (-0.00525*30/3.5) = -0.025. Unparsable text restores the display; a
		/// width of zero falls back to CalcEdgeDistance.
		/// </summary>
		private void txtDeltaS_Leave(object sender, EventArgs e) {
			if (m_pSelItem == null) return;

			var indexNext = m_pSelItem.ChainIndex;
			indexNext++;

			if (!double.TryParse(txtDeltaS.Text, out var deltaSlopePerWidth)) {
				ShowDeltaS();
				return;
			}
			deltaSlopePerWidth /= 100.0;

			if (m_pAxis.GetCrossSlopeVertex(m_bLeftSelected, indexNext, out var nextStation, out var nextWidth)) {
				var roadWidth = m_pAxis.GetRoadWidthAt(m_bLeftSelected, m_pSelItem.Station);

				//
				// Don't update station, since station is target of
				// width change.
				// Instead of updating the station of m_pSelItem,
				// update width of next item instead (since delta slope n dependant).
				//
				nextWidth = m_pSelItem.Value + deltaSlopePerWidth * (nextStation - m_pSelItem.Station) / (roadWidth != 0 ? roadWidth : m_pAxis.CalcEdgeDistance);

				//
				// Update next item
				//
				if (m_pAxis.SetCrossSlopeVertex(m_bLeftSelected, indexNext, nextStation, nextWidth, out var _)) {
					// Reselects the current index so the edited vertex stays selected.
					FillCrossSlopeList(m_bLeftSelected, m_pSelItem.ChainIndex);
				}

				if (m_eEditMode != ERoadCrossSlopeEditMode.eIndependent) {
					if (m_pAxis.SetCrossSlopeVertex(!m_bLeftSelected, indexNext, nextStation, -nextWidth, out var _)) {
						FillCrossSlopeList(!m_bLeftSelected, -1);
					}
				}
			}
		}

		private void buttonImport_Click(object sender, EventArgs e) {
			// This control is handed to the importer, which fills the lists through the public
			// methods below.
			AxisSlopeImport.Load(this);
		}

		private void buttonExport_Click(object sender, EventArgs e) {
			// Cast throws if a list holds any item that is not a CRoadCrossSlopeItem.
			var left = lstLeftXSlope.Items.Cast<CRoadCrossSlopeItem>().ToList();
			var right = lstRightXSlope.Items.Cast<CRoadCrossSlopeItem>().ToList();


			AxisSlopeExport.Save(m_pAxis.Description, left, right);
		}

		/// <summary>
		/// Appends a vertex after the last one and then writes the given station and value into it,
		/// so the axis may move it into place. Text uses the current culture and percent to match
		/// SaveDetails parsing.
		/// </summary>
		public void AddSlope(StationData data, Side side) {
			m_pSelItem = null; // AddVertex => works on selected item => index oob
			AddVertex(side == Side.Left);

			var list = side == Side.Left ? lstLeftXSlope : lstRightXSlope;
			var target = (CRoadCrossSlopeItem)list.Items[list.Items.Count - 1];
			m_pSelItem = target;
			SaveDetails(this, m_pAxis, target, data.Station.ToString("0.000", CultureInfo.CurrentCulture), (data.Value * 100.0).ToString("0.0000", CultureInfo.CurrentCulture), side == Side.Left, m_eEditMode == ERoadCrossSlopeEditMode.eIndependent);

			m_pSelItem = null;
		}

		/// <summary>
		/// Removes from the end until one vertex remains; each pass picks the freshly rebuilt last
		/// item so RemoveVertex takes its single-item path. m_bLeftSelected is set to satisfy the
		/// assertion there.
		/// </summary>
		public void ClearSlope(Side side) {
			m_pSelItem = null;

			var list = side == Side.Left ? lstLeftXSlope : lstRightXSlope;
			m_bLeftSelected = side == Side.Left;
			m_bIsUpdating = true;
			while (list.Items.Count > 1) {
				m_pSelItem = (CRoadCrossSlopeItem)list.Items[list.Items.Count - 1];
				RemoveVertex(side == Side.Left);
			}
			m_bIsUpdating = false;
			m_pSelItem = null;
		}

		/// <summary>
		/// Unchecking the boxes while one is checked runs HandleEditModeChanged and sets
		/// eIndependent, so later AddVertex calls do not mirror. The list is then cut to one
		/// vertex, extended to data.Count by appending, and each position written. Empty data
		/// leaves one unchanged vertex.
		/// </summary>
		public void Replace(System.Collections.Generic.List<StationData> data, Side side) {
			var left = side == Side.Left;

			// Clear selection
			m_pSelItem = null;
			chkLeftOnly.Checked = false;
			chkRightOnly.Checked = false;

			// Remove all items, only 1 reamains by default
			var list = left ? lstLeftXSlope : lstRightXSlope;
			m_bLeftSelected = left;
			m_bIsUpdating = true;
			while (list.Items.Count > 1) {
				m_pSelItem = (CRoadCrossSlopeItem)list.Items[list.Items.Count - 1];
				RemoveVertex(left);
			}
			m_bIsUpdating = false;
			m_pSelItem = null;

			// Add until imported data length is reached
			// Available
			while (list.Items.Count < data.Count ) {
				AddVertex(left);
			}

			// Update all list items
			var pending = Enumerable.Range(0, data.Count).ToList();
			for (var i = 0; i < data.Count; i++) {
				var current = data[i];
				var target = (CRoadCrossSlopeItem)list.Items[pending[0]];
				pending.RemoveAt(0);
				var oldIndex = target.ChainIndex;

				var stationText = current.Station.ToString("0.000", CultureInfo.CurrentCulture);
				var valueText = current.Value * 100.0;
				var valueTextInInvariant = valueText.ToString("0.0000", CultureInfo.CurrentCulture);

				SaveDetails(this, m_pAxis, target, stationText, valueTextInInvariant, left, true);

				// Unwritten items between the old and new position shift by one when the axis reorders.
				var newIndex = target.ChainIndex;
				// Example: pending [1,2,3] and the vertex written at 0 moves to 2, so 1 and 2
				// shift down, giving [0,1,3]. If SaveDetails found nothing changed, the old and
				// new index match and nothing shifts.
				for (var k = 0; k < pending.Count; k++) {
					if (oldIndex < pending[k] && pending[k] <= newIndex) pending[k]--;
					else if (newIndex <= pending[k] && pending[k] < oldIndex) pending[k]++;
				}
			}

			// Ends with the first left item selected and shown.
			lstLeftXSlope.SelectedIndex = 0;
			lstRightXSlope.SelectedIndex = -1;

			m_bLeftSelected = true;
			m_pSelItem = (CRoadCrossSlopeItem)lstLeftXSlope.SelectedItem;
			ShowDetails();
		}
	}
}
