/*
 * Loads the areas (closed) and lengths (open) of the active section from the section COM
 * interfaces, lists them, lets the user edit their type and vertices, and previews them in
 * usrAreaDisplay. Initialize must run first, because every rebuild reads through the interfaces it
 * stores. DisplayAreas replaces _aliAreas through UpdateAreaCollection and refills both lists.
 * Selection events pass through SelectedAreaChanged, which writes back the previous selection's
 * data before UpdateDetails fills the vertex list and type combo. Each edit calls the section or
 * area interface and then rebuilds everything through DisplayAreas.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Interop.C123YardXRXLib;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace OBDEREL
{
	public partial class UsrAreaTab : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// initialized stays false until Initialize runs, so the size-change handler cannot rebuild
		/// before the interfaces exist.
		/// </summary>
		public UsrAreaTab() : base()
		{
			initialized = false;
			_aliAreas = new ArrayList();
			
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
		}
        private bool initialized;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The components container owns the tooltip, so disposing it releases the tooltip with
        /// this control.
        /// </summary>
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

		/// <summary>
		/// Each event handler is attached right after its control is created. The items added to
		/// the three lists here are cleared when DisplayAreas and UpdateDetails fill them at run
		/// time.
		/// </summary>
		[DebuggerStepThrough()]private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsrAreaTab));
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new string[] {
            "999"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))));
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new string[] {
            "2"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))));
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new string[] {
            "3"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))));
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new string[] {
            "4"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))));
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new string[] {
            "5"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))));
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new string[] {
            "99"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))));
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new string[] {
            "1"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))));
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new string[] {
            "2"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))));
            System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new string[] {
            "3"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))));
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new string[] {
            "4"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))));
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new string[] {
            "1"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))));
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new string[] {
            "2"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))));
            System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new string[] {
            "3"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))));
            System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem(new string[] {
            "4"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))));
            this.btnExport = new System.Windows.Forms.Button();
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            this.GroupBox10 = new System.Windows.Forms.GroupBox();
            this.Label6 = new System.Windows.Forms.Label();
            this.cmbAreaType = new System.Windows.Forms.ComboBox();
            this.cmbAreaType.TextChanged += new System.EventHandler(this.cmbAreaType_TextChanged);
            this.cmbAreaType.Format += new ListControlConvertEventHandler(this.cmbAreaType_Format);
            this.btnAreaVertexErase = new System.Windows.Forms.Button();
            this.btnAreaVertexErase.Click += new System.EventHandler(this.btnAreaVertexErase_Click);
            this.btnAreaVertexEdit = new System.Windows.Forms.Button();
            this.btnAreaVertexEdit.Click += new System.EventHandler(this.btnAreaVertexEdit_Click);
            this.btnAreaVertexNew = new System.Windows.Forms.Button();
            this.btnAreaVertexNew.Click += new System.EventHandler(this.btnAreaVertexNew_Click);
            this.lstAreaVerts = new System.Windows.Forms.ListView();
            this.lstAreaVerts.SelectedIndexChanged += new System.EventHandler(this.lstAreaVerts_SelectedIndexChanged);
            this.ColumnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.lstLengths = new System.Windows.Forms.ListView();
            this.lstLengths.SelectedIndexChanged += new System.EventHandler(this.lstLengths_SelectedIndexChanged);
            this.ColumnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.btnAreaRemove = new System.Windows.Forms.Button();
            this.btnAreaRemove.Click += new System.EventHandler(this.btnAreaRemove_Click);
            this.btnAreaRemove.EnabledChanged += new System.EventHandler(this.btnAreaRemove_EnabledChanged);
            this.btnAreaUpdate = new System.Windows.Forms.Button();
            this.btnAreaUpdate.Click += new System.EventHandler(this.btnAreaUpdate_Click);
            this.btnAddArea = new System.Windows.Forms.Button();
            this.btnAddArea.Click += new System.EventHandler(this.btnAddArea_Click);
            this.lstAreas = new System.Windows.Forms.ListView();
            this.lstAreas.SelectedIndexChanged += new System.EventHandler(this.lstAreas_SelectedIndexChanged);
            this.hdrAreaType = new System.Windows.Forms.ColumnHeader();
            this.hdrAreaSize = new System.Windows.Forms.ColumnHeader();
            this.ttip = new System.Windows.Forms.ToolTip(this.components);
            this.ButtonAddAreaMulti = new System.Windows.Forms.Button();
            this.ButtonAddAreaMulti.Click += new System.EventHandler(this.ButtonAddAreaMulti_Click);
            this.ButtonDeleteMulti = new System.Windows.Forms.Button();
            this.ButtonDeleteMulti.Click += new System.EventHandler(this.ButtonDeleteMulti_Click);
            this.usrAreaDisplay = new OBDEREL.UsrCtrlAreaDisplay();
            this.usrAreaDisplay.SizeChanged += new System.EventHandler(this.usrAreaDisplay_SizeChanged);
            this.GroupBox10.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnExport
            // 
            this.btnExport.Image = ((System.Drawing.Image)(resources.GetObject("btnExport.Image")));
            this.btnExport.Location = new System.Drawing.Point(271, 0);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(26, 25);
            this.btnExport.TabIndex = 17;
            this.ttip.SetToolTip(this.btnExport, "Längen- und Flächeninformationen in Datei speichern");
            // 
            // GroupBox10
            // 
            this.GroupBox10.Controls.Add(this.Label6);
            this.GroupBox10.Controls.Add(this.cmbAreaType);
            this.GroupBox10.Controls.Add(this.btnAreaVertexErase);
            this.GroupBox10.Controls.Add(this.btnAreaVertexEdit);
            this.GroupBox10.Controls.Add(this.btnAreaVertexNew);
            this.GroupBox10.Controls.Add(this.lstAreaVerts);
            this.GroupBox10.Location = new System.Drawing.Point(237, 112);
            this.GroupBox10.Name = "GroupBox10";
            this.GroupBox10.Size = new System.Drawing.Size(216, 216);
            this.GroupBox10.TabIndex = 16;
            this.GroupBox10.TabStop = false;
            this.GroupBox10.Text = " Eigenschaften ";
            // 
            // Label6
            // 
            this.Label6.Location = new System.Drawing.Point(8, 17);
            this.Label6.Name = "Label6";
            this.Label6.Size = new System.Drawing.Size(100, 15);
            this.Label6.TabIndex = 5;
            this.Label6.Text = "Name:";
            this.Label6.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // cmbAreaType
            // 
            this.cmbAreaType.Location = new System.Drawing.Point(9, 35);
            this.cmbAreaType.Name = "cmbAreaType";
            this.cmbAreaType.Size = new System.Drawing.Size(121, 21);
            this.cmbAreaType.TabIndex = 4;
            // 
            // btnAreaVertexErase
            // 
            this.btnAreaVertexErase.Image = ((System.Drawing.Image)(resources.GetObject("btnAreaVertexErase.Image")));
            this.btnAreaVertexErase.Location = new System.Drawing.Point(180, 118);
            this.btnAreaVertexErase.Name = "btnAreaVertexErase";
            this.btnAreaVertexErase.Size = new System.Drawing.Size(26, 25);
            this.btnAreaVertexErase.TabIndex = 3;
            this.ttip.SetToolTip(this.btnAreaVertexErase, "Löscht den gewählten Punkt");
            // 
            // btnAreaVertexEdit
            // 
            this.btnAreaVertexEdit.Image = ((System.Drawing.Image)(resources.GetObject("btnAreaVertexEdit.Image")));
            this.btnAreaVertexEdit.Location = new System.Drawing.Point(180, 90);
            this.btnAreaVertexEdit.Name = "btnAreaVertexEdit";
            this.btnAreaVertexEdit.Size = new System.Drawing.Size(26, 25);
            this.btnAreaVertexEdit.TabIndex = 2;
            this.ttip.SetToolTip(this.btnAreaVertexEdit, "Ändert die Position des gewählten Punktes in der Zeichnung");
            // 
            // btnAreaVertexNew
            // 
            this.btnAreaVertexNew.Image = ((System.Drawing.Image)(resources.GetObject("btnAreaVertexNew.Image")));
            this.btnAreaVertexNew.Location = new System.Drawing.Point(180, 62);
            this.btnAreaVertexNew.Name = "btnAreaVertexNew";
            this.btnAreaVertexNew.Size = new System.Drawing.Size(26, 25);
            this.btnAreaVertexNew.TabIndex = 1;
            this.ttip.SetToolTip(this.btnAreaVertexNew, "Fügt dem gewählten Polygonzug einen neuen Punkt hinzu");
            // 
            // lstAreaVerts
            // 
            this.lstAreaVerts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeader2,
            this.ColumnHeader3,
            this.ColumnHeader4});
            this.lstAreaVerts.FullRowSelect = true;
            this.lstAreaVerts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstAreaVerts.HideSelection = false;
            this.lstAreaVerts.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem9,
            listViewItem10,
            listViewItem11,
            listViewItem12,
            listViewItem13,
            listViewItem14});
            this.lstAreaVerts.Location = new System.Drawing.Point(9, 62);
            this.lstAreaVerts.MultiSelect = false;
            this.lstAreaVerts.Name = "lstAreaVerts";
            this.lstAreaVerts.Size = new System.Drawing.Size(165, 145);
            this.lstAreaVerts.TabIndex = 0;
            this.lstAreaVerts.UseCompatibleStateImageBehavior = false;
            this.lstAreaVerts.View = System.Windows.Forms.View.Details;
            // 
            // ColumnHeader2
            // 
            this.ColumnHeader2.Text = "Nr.";
            this.ColumnHeader2.Width = 29;
            // 
            // ColumnHeader3
            // 
            this.ColumnHeader3.Text = "X";
            this.ColumnHeader3.Width = 55;
            // 
            // ColumnHeader4
            // 
            this.ColumnHeader4.Text = "Y";
            this.ColumnHeader4.Width = 55;
            // 
            // lstLengths
            // 
            this.lstLengths.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeader5,
            this.ColumnHeader6});
            this.lstLengths.FullRowSelect = true;
            this.lstLengths.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstLengths.HideSelection = false;
            this.lstLengths.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem15,
            listViewItem16,
            listViewItem17,
            listViewItem18});
            this.lstLengths.Location = new System.Drawing.Point(0, 201);
            this.lstLengths.MultiSelect = false;
            this.lstLengths.Name = "lstLengths";
            this.lstLengths.Size = new System.Drawing.Size(222, 118);
            this.lstLengths.TabIndex = 15;
            this.lstLengths.UseCompatibleStateImageBehavior = false;
            this.lstLengths.View = System.Windows.Forms.View.Details;
            // 
            // ColumnHeader5
            // 
            this.ColumnHeader5.Text = "Längentyp";
            this.ColumnHeader5.Width = 130;
            // 
            // ColumnHeader6
            // 
            this.ColumnHeader6.Text = "Länge";
            this.ColumnHeader6.Width = 65;
            // 
            // btnAreaRemove
            // 
            this.btnAreaRemove.Image = ((System.Drawing.Image)(resources.GetObject("btnAreaRemove.Image")));
            this.btnAreaRemove.Location = new System.Drawing.Point(228, 58);
            this.btnAreaRemove.Name = "btnAreaRemove";
            this.btnAreaRemove.Size = new System.Drawing.Size(26, 25);
            this.btnAreaRemove.TabIndex = 14;
            this.ttip.SetToolTip(this.btnAreaRemove, "Löscht gewählte Länge/Fläche");
            // 
            // btnAreaUpdate
            // 
            this.btnAreaUpdate.Image = ((System.Drawing.Image)(resources.GetObject("btnAreaUpdate.Image")));
            this.btnAreaUpdate.Location = new System.Drawing.Point(228, 30);
            this.btnAreaUpdate.Name = "btnAreaUpdate";
            this.btnAreaUpdate.Size = new System.Drawing.Size(26, 25);
            this.btnAreaUpdate.TabIndex = 13;
            this.ttip.SetToolTip(this.btnAreaUpdate, "Aktualisiert die Länge/Fläche aus veränderter Polylinie");
            // 
            // btnAddArea
            // 
            this.btnAddArea.Image = ((System.Drawing.Image)(resources.GetObject("btnAddArea.Image")));
            this.btnAddArea.Location = new System.Drawing.Point(228, 2);
            this.btnAddArea.Name = "btnAddArea";
            this.btnAddArea.Size = new System.Drawing.Size(26, 25);
            this.btnAddArea.TabIndex = 12;
            this.ttip.SetToolTip(this.btnAddArea, "Fügt eine neue Länge/Fläche aus Polylinie hinzu");
            // 
            // lstAreas
            // 
            this.lstAreas.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hdrAreaType,
            this.hdrAreaSize});
            this.lstAreas.FullRowSelect = true;
            this.lstAreas.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstAreas.HideSelection = false;
            this.lstAreas.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem19,
            listViewItem20,
            listViewItem21,
            listViewItem22});
            this.lstAreas.Location = new System.Drawing.Point(0, 0);
            this.lstAreas.MultiSelect = false;
            this.lstAreas.Name = "lstAreas";
            this.lstAreas.Size = new System.Drawing.Size(222, 195);
            this.lstAreas.TabIndex = 11;
            this.lstAreas.UseCompatibleStateImageBehavior = false;
            this.lstAreas.View = System.Windows.Forms.View.Details;
            // 
            // hdrAreaType
            // 
            this.hdrAreaType.Text = "Flächentyp";
            this.hdrAreaType.Width = 130;
            // 
            // hdrAreaSize
            // 
            this.hdrAreaSize.Text = "Fläche";
            this.hdrAreaSize.Width = 65;
            // 
            // ButtonAddAreaMulti
            // 
            this.ButtonAddAreaMulti.Image = ((System.Drawing.Image)(resources.GetObject("ButtonAddAreaMulti.Image")));
            this.ButtonAddAreaMulti.Location = new System.Drawing.Point(319, 2);
            this.ButtonAddAreaMulti.Name = "ButtonAddAreaMulti";
            this.ButtonAddAreaMulti.Size = new System.Drawing.Size(26, 25);
            this.ButtonAddAreaMulti.TabIndex = 46;
            this.ButtonAddAreaMulti.Text = " ";
            this.ttip.SetToolTip(this.ButtonAddAreaMulti, "Fügt multiple Flächen/Längen aus Polylinien hinzu");
            // 
            // ButtonDeleteMulti
            // 
            this.ButtonDeleteMulti.Enabled = false;
            this.ButtonDeleteMulti.Image = ((System.Drawing.Image)(resources.GetObject("ButtonDeleteMulti.Image")));
            this.ButtonDeleteMulti.Location = new System.Drawing.Point(319, 58);
            this.ButtonDeleteMulti.Name = "ButtonDeleteMulti";
            this.ButtonDeleteMulti.Size = new System.Drawing.Size(26, 25);
            this.ButtonDeleteMulti.TabIndex = 47;
            this.ttip.SetToolTip(this.ButtonDeleteMulti, "Löscht multiple gewählte Flächen/Längen");
            // 
            // usrAreaDisplay
            // 
            this.usrAreaDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Bottom)));
            this.usrAreaDisplay.Location = new System.Drawing.Point(0, 334);
            this.usrAreaDisplay.Name = "usrAreaDisplay";
            this.usrAreaDisplay.Size = new System.Drawing.Size(621, 134);
            this.usrAreaDisplay.TabIndex = 18;
            // 
            // UsrAreaTab
            // 
            this.Controls.Add(this.ButtonDeleteMulti);
            this.Controls.Add(this.ButtonAddAreaMulti);
            this.Controls.Add(this.usrAreaDisplay);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.GroupBox10);
            this.Controls.Add(this.lstLengths);
            this.Controls.Add(this.btnAreaRemove);
            this.Controls.Add(this.btnAreaUpdate);
            this.Controls.Add(this.btnAddArea);
            this.Controls.Add(this.lstAreas);
            this.Name = "UsrAreaTab";
            this.Size = new System.Drawing.Size(623, 470);
            this.GroupBox10.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        internal virtual System.Windows.Forms.Button btnExport { get; set; }

        internal virtual System.Windows.Forms.GroupBox GroupBox10 { get; set; }

        internal virtual System.Windows.Forms.Label Label6 { get; set; }

        internal virtual System.Windows.Forms.ComboBox cmbAreaType { get; set; }

        internal virtual System.Windows.Forms.Button btnAreaVertexErase { get; set; }


        internal virtual System.Windows.Forms.Button btnAreaVertexEdit { get; set; }


        internal virtual System.Windows.Forms.Button btnAreaVertexNew { get; set; }


        internal virtual System.Windows.Forms.ListView lstAreaVerts { get; set; }


        internal virtual System.Windows.Forms.ColumnHeader ColumnHeader2 { get; set; }


        internal virtual System.Windows.Forms.ColumnHeader ColumnHeader3 { get; set; }


        internal virtual System.Windows.Forms.ColumnHeader ColumnHeader4 { get; set; }


        internal virtual System.Windows.Forms.ListView lstLengths { get; set; }


        internal virtual System.Windows.Forms.ColumnHeader ColumnHeader5 { get; set; }


        internal virtual System.Windows.Forms.ColumnHeader ColumnHeader6 { get; set; }


        internal virtual System.Windows.Forms.Button btnAreaRemove { get; set; }


        internal virtual System.Windows.Forms.Button btnAreaUpdate { get; set; }


        internal virtual System.Windows.Forms.Button btnAddArea { get; set; }


        internal virtual System.Windows.Forms.ListView lstAreas { get; set; }


        internal virtual System.Windows.Forms.ColumnHeader hdrAreaType { get; set; }


        internal virtual System.Windows.Forms.ColumnHeader hdrAreaSize { get; set; }


        internal virtual UsrCtrlAreaDisplay usrAreaDisplay { get; set; }


        internal virtual System.Windows.Forms.Button ButtonAddAreaMulti { get; set; }


        internal virtual System.Windows.Forms.Button ButtonDeleteMulti { get; set; }


        internal virtual System.Windows.Forms.ToolTip ttip { get; set; }

        /// <summary>
        /// Filter pairs for the SaveFileDialog in CreateAreaTextFile: text files first, then all
        /// files.
        /// </summary>
        private const string C123_AREA_TEXT_FILE_FILTER = "Text Dateien|*.txt|Alle Dateien|*.*";
        private I123Sect _itfSect;
        /// <summary>
        /// Stateful cursor: SetActiveArea selects which area the following calls act on, so every
        /// per-area call here sets it first.
        /// </summary>
        private I123QSectArea _itfArea;
        /// <summary>
        /// Set while DisplayAreas runs so that a nested call returns at once instead of rebuilding
        /// the lists in the middle of a rebuild.
        /// </summary>
        private bool bIsUpdating;
        private C123SECTOPT _Opt;

		/// <summary>
		/// opt is only read, although it is passed by ref. The last selection is reset so that no
		/// StoreData call reaches an area from a previously loaded section.
		/// </summary>
		public void Initialize(ref C123SECTOPT opt)
		{
			_Opt = opt;
			_itfSect = _Opt.ISect;
			_itfArea = _Opt.IArea;
			_pLastSelection = null;
			initialized = true;
		}

		/// <summary>
		/// Holds C123AreaContainer entries for real areas and for terrain outlines.
		/// UpdateAreaCollection replaces it on every rebuild, and it is passed by ref to the
		/// preview.
		/// </summary>
		public ArrayList _aliAreas;
		/// <summary>
		/// Container whose edits have not yet been written back. StoreData is sent to it when the
		/// selection moves and before an add, a multi-edit or an export.
		/// </summary>
		private C123AreaContainer _pLastSelection;
		/// <summary>
		/// Kept from the last non-null argument to DisplayAreas and handed to dlgMultiAdd.
		/// </summary>
		private IEnumerable<dlgSectOpt.ListBoxSectItem> allQSects;

		/// <summary>
		/// A null sects keeps the previously cached section list. The method always returns null.
		/// </summary>
		public object DisplayAreas( IEnumerable<dlgSectOpt.ListBoxSectItem> sects =null)
		{
			object DisplayAreasRet = default(object);
			
			if (bIsUpdating) { return DisplayAreasRet; }

			if (sects != null) {
				allQSects = sects;
			}

			bIsUpdating = true;
			try {
			C123AreaContainer pArea;
			
			lstAreas.BeginUpdate();
			lstLengths.BeginUpdate();
			lstAreas.Items.Clear();
			lstLengths.Items.Clear();
			
			UpdateAreaCollection();

			foreach (C123AreaContainer pArea_loopVariable in _aliAreas) {
				pArea = pArea_loopVariable;
				// Only real entries appear in the lists; terrain containers are shown only in the
				// preview. The value is formatted with three decimals and the current culture's
				// grouping, for example 1234.5 becomes 1,234.500 under en-US.
				if (pArea._bReal) {
					var _with20 = new ListViewItem();
					_with20.Tag = pArea;
					_with20.Text = pArea._strType;
					_with20.SubItems.Add(string.Format("{0:n3}", pArea._dValue));
					
					if (pArea._bClosed) {
						lstAreas.Items.Add(_with20);
					} else {
						lstLengths.Items.Add(_with20);
					}
				}
			}
			
			lstAreas.EndUpdate();
			lstLengths.EndUpdate();
			// The rebuilt lists start with no selection, so multi-add stays off until
			// SelectedAreaChanged finds a selection.
			ButtonAddAreaMulti.Enabled = false;
			// With nothing selected, this clears the vertex list and repaints every area as
			// unselected.
			this.UpdateDetails();
			// The flag is reset on every exit, so a failed rebuild does not block later ones.
			} finally {
				bIsUpdating = false;
			}
			return DisplayAreasRet;
		}

		/// <summary>
		/// Flushes pending edits of the last selection into the area interface. This does nothing
		/// if no selection has been recorded.
		/// </summary>
		public object StoreAreaData()
		{
			object StoreAreaDataRet = default(object);
			
			if (_pLastSelection != null) {
				_pLastSelection.StoreData(_itfArea);
			}
			
			return StoreAreaDataRet;
		}

		/// <summary>
		/// Raised by dlgMultiAdd for each area it creates, so the lists and the section view follow
		/// each addition.
		/// </summary>
		private void AreaAddedEvent()
		{
			this.DisplayAreas();
			_Opt.ISect.Update();
		}

		/// <summary>
		/// The areas list is checked before the lengths list. The selection handlers clear the
		/// other list, so at most one of them holds a selection.
		/// </summary>
		public ListViewItem GetActiveLVItem()
		{
			if (lstAreas.SelectedItems.Count > 0) {
				return lstAreas.SelectedItems[0];
			} else if (lstLengths.SelectedItems.Count > 0) {
				return lstLengths.SelectedItems[0];
			} else {
				return null;
			}
		}

		public C123AreaContainer GetActiveArea()
		{
			if (lstAreas.SelectedItems.Count > 0) {
				return (C123AreaContainer)(lstAreas.SelectedItems[0].Tag);
			} else if (lstLengths.SelectedItems.Count > 0) {
				return (C123AreaContainer)(lstLengths.SelectedItems[0].Tag);
			} else {
				return null;
			}
		}

		/// <summary>
		/// The old selection's vertex choice is reset to -1, so selecting it again starts without a
		/// highlighted vertex.
		/// </summary>
		public object SelectedAreaChanged()
		{
			object SelectedAreaChangedRet = default(object);
			
			C123AreaContainer pNewSelection = GetActiveArea();
			
			if (pNewSelection != _pLastSelection) {
				if (_pLastSelection != null) {
					_pLastSelection.StoreData(_itfArea);
					_pLastSelection._iSelectedVert = -1;
				}
				
				_pLastSelection = pNewSelection;
			}
			
			ButtonAddAreaMulti.Enabled = pNewSelection != null;
			this.UpdateDetails();
			Debug.Assert(pNewSelection == GetActiveArea());
			usrAreaDisplay.PaintAreas(ref pNewSelection, ref this._aliAreas);
			return SelectedAreaChangedRet;
		}

		/// <summary>
		/// The comparison is by reference. UpdateAreaCollection builds new containers, so after a
		/// rebuild an earlier selection is not found and is dropped.
		/// </summary>
		private void CheckLastSelectionForValidity()
		{
			foreach (C123AreaContainer pArea in this._aliAreas) {
				
				if (_pLastSelection == pArea) {
					return;
				}
			}
			_pLastSelection = null;
		}

		public object UpdateDetails()
		{
			object UpdateDetailsRet = default(object);
			
			C123AreaContainer pSelection = GetActiveArea();
			if (pSelection == null) {
				this.EnableDetails(false);
				lstAreaVerts.Items.Clear();
				C123AreaContainer pNoSelection = null;
				usrAreaDisplay.PaintAreas(ref pNoSelection, ref this._aliAreas);
			} else {
				this.EnableDetails(true);
				pSelection.UpdateVertexListView(lstAreaVerts);
				cmbAreaType.Items.Clear();
				
				// The VB error state is cleared before the COM calls, so the Number check reflects
				// only these two calls. On an error the method returns with the combo left empty.
				Information.Err().Clear();
				string[] types;
				if (pSelection._bClosed) {
					types = (string[])_itfSect.GetAreaTypes();
				} else {
					types = (string[])_itfSect.GetLengthTypes();
				}
				
				if (Information.Err().Number != 0) { return UpdateDetailsRet; }

				// UBound gives the upper index and the loop includes it. An empty array gives -1,
				// so no items are added.
				int endN = Information.UBound(types, 1);

				for (int n = 0; n <= endN; n++) {
					cmbAreaType.Items.Add(types[n]);
				}
				this.EnableVertexButtons();
				
				// This raises TextChanged, but the text equals the stored type, so
				// AreaTypeTextChanged changes nothing.
				cmbAreaType.Text = pSelection._strType;
				_itfArea.SetActiveArea(pSelection._strName);
				// This overrides the true set by EnableDetails: update is offered only when the
				// interface reports that the area can be refreshed from the drawing.
				btnAreaUpdate.Enabled = (_itfArea.CanUpdateFromDwg() != 0);
			}
			
			return UpdateDetailsRet;
		}
		
		private void EnableDetails(bool bEnable)
		{
			lstAreaVerts.Enabled = bEnable;
			cmbAreaType.Enabled = bEnable;
			btnAreaRemove.Enabled = bEnable;
			btnAreaUpdate.Enabled = bEnable;
			EnableVertexButtons(bEnable);
		}

		/// <summary>
		/// The vertex number is read from the item's first column and truncated by Int, so "3"
		/// gives 3. With no single selection the container's vertex is -1.
		/// </summary>
		public object SelectedAreaVertexChanged()
		{
			object SelectedAreaVertexChangedRet = default(object);
			
			C123AreaContainer pSelection = GetActiveArea();
			if (pSelection == null) {
			} else {
				if (lstAreaVerts.SelectedItems.Count != 1) {
					pSelection._iSelectedVert = -1;
				} else {
					string strVertex = lstAreaVerts.SelectedItems[0].Text;
					pSelection._iSelectedVert = Conversions.ToInteger(Conversion.Int(strVertex));
				}
				
				this.EnableVertexButtons();
				Debug.Assert(pSelection == GetActiveArea());
				usrAreaDisplay.PaintAreas(ref pSelection, ref this._aliAreas);
			}
			
			return SelectedAreaVertexChangedRet;
		}

		/// <summary>
		/// A rename is ignored when another real entry already has that type. The comparison is
		/// case-sensitive (binary), so "Wall" and "wall" count as different. The combo then still
		/// shows the typed text while the container keeps its old type.
		/// </summary>
		public object AreaTypeTextChanged()
		{
			object AreaTypeTextChangedRet = default(object);
			
			C123AreaContainer pSelection = GetActiveArea();
			if (pSelection == null) {
				Debug.Assert(false);
			} else {
				string strText = cmbAreaType.Text;
				
				if (Operators.CompareString(strText, pSelection._strType, false) != 0) {
					foreach (C123AreaContainer pArea in this._aliAreas) {
						if (pArea != pSelection & pArea._bReal) {
							
							if (Operators.CompareString(pArea._strType, strText, false) == 0) {
								return AreaTypeTextChangedRet;
							}
						}
					}
					
					ListViewItem pItem = GetActiveLVItem();
					Debug.Assert(pItem != null);
					pItem.Text = strText;
					
					pSelection._strType = strText;
				}
			}
			
			return AreaTypeTextChangedRet;
		}

		/// <summary>
		/// Erase needs more than three vertices on a closed area and more than two on an open one,
		/// so deleting never leaves fewer than three or two. For example, a closed area with 4
		/// vertices can erase, but one with 3 cannot. New is always enabled while something is
		/// selected.
		/// </summary>
		public object EnableVertexButtons()
		{
			object EnableVertexButtonsRet = default(object);
			
			C123AreaContainer pSelection = GetActiveArea();
			
			if (pSelection == null) {
				this.EnableVertexButtons(false);
			} else {
				var nVertices = pSelection._aVIndices.Count;
				
				bool bNewEnabled = true;
				bool bEditEnabled = lstAreaVerts.SelectedItems.Count == 1;
				
				bool bEraseEnabled = ((lstAreaVerts.SelectedItems.Count == 1) && ((pSelection._bClosed && nVertices > 3) || (!pSelection._bClosed && nVertices > 2)));
				
				btnAreaVertexNew.Enabled = bNewEnabled;
				btnAreaVertexEdit.Enabled = bEditEnabled;
				btnAreaVertexErase.Enabled = bEraseEnabled;
			}
			
			return EnableVertexButtonsRet;
		}

		private object EnableVertexButtons(bool bEnable)
		{
			btnAreaVertexNew.Enabled = bEnable;
			btnAreaVertexEdit.Enabled = bEnable;
			btnAreaVertexErase.Enabled = bEnable;
			object EnableVertexButtonsRet = default(object);
			return EnableVertexButtonsRet;
		}

		/// <summary>
		/// The last selection is cleared before the rebuild so that StoreData is not sent to the
		/// removed area.
		/// </summary>
		public object EraseArea()
		{
			object EraseAreaRet = default(object);
			
			C123AreaContainer pSelection = GetActiveArea();
			if (pSelection == null) {
				this.EnableVertexButtons(false);
			} else {
				_itfSect.RemoveArea(pSelection._strName);
				_pLastSelection = null;
				this.DisplayAreas();
			}
			return EraseAreaRet;
		}

		public object UpdateAreaFromDwg()
		{
			object UpdateAreaFromDwgRet = default(object);
			
			C123AreaContainer pSelection = GetActiveArea();
			if (pSelection == null) {
				this.EnableVertexButtons(false);
			} else {
				_itfArea.SetActiveArea(pSelection._strName);
				_itfArea.UpdateFromDwg();
				this.DisplayAreas();
			}
			return UpdateAreaFromDwgRet;
		}

		private void btnAreaVertexNew_Click(object sender, EventArgs e)
		{
			AddNewVertex();
		}

		private void btnAreaVertexEdit_Click(object sender, EventArgs e)
		{
			EditVertex();
		}

		private void btnAreaVertexErase_Click(object sender, EventArgs e)
		{
			this.EraseVertex();
		}

		private void btnAreaRemove_Click(object sender, EventArgs e)
		{
			this.EraseArea();
		}

		private void btnAreaUpdate_Click(object sender, EventArgs e)
		{
			this.UpdateAreaFromDwg();
		}

		private void btnExport_Click(object sender, EventArgs e)
		{
			this.CreateAreaTextFile();
		}

		private void cmbAreaType_TextChanged(object sender, EventArgs e)
		{
			this.AreaTypeTextChanged();
		}

		/// <summary>
		/// Clearing the other list raises its own SelectedIndexChanged, which finds this list's
		/// item first, so both calls resolve to the same selection.
		/// </summary>
		private void lstAreas_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (lstAreas.SelectedItems.Count > 0)
				lstLengths.SelectedItems.Clear();
			this.SelectedAreaChanged();
		}

		private void lstLengths_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (lstLengths.SelectedItems.Count > 0)
				lstAreas.SelectedItems.Clear();
			this.SelectedAreaChanged();
		}

		private void lstAreaVerts_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.SelectedAreaVertexChanged();
		}

		private void btnAddArea_Click(object sender, EventArgs e)
		{
			tryAutoZoom();
			
			AddNewArea();
		}

		/// <summary>
		/// A resize rebuilds so that CalculateDisplayAreas rescales the preview to the new size.
		/// </summary>
		private void usrAreaDisplay_SizeChanged(object sender, EventArgs e)
		{
			if (!(this.initialized)) { return; }
			this.DisplayAreas();
		}

		private void cmbAreaType_Format(object sender, ListControlConvertEventArgs e)
		{
			
		}
		
		private void ButtonAddAreaMulti_Click(object sender, EventArgs e)
		{
			AddAreaMulti();
		}

		private void ButtonDeleteMulti_Click(object sender, EventArgs e)
		{
			EraseAreaMulti();
		}
		
		/// <summary>
		/// Multi-delete is available exactly when single remove is.
		/// </summary>
		private void btnAreaRemove_EnabledChanged(object sender, EventArgs e)
		{
			ButtonDeleteMulti.Enabled = btnAreaRemove.Enabled;
		}

		private void tryAutoZoom()
		{
			if (dlgSectOpt.AutoZoom) {
				_Opt.ISect.ZoomExtents();
			}
		}
	
		/// <summary>
		/// Reads the areas and lengths of the active section into containers for the lists and the
		/// preview (terrain lines are shown as inactive outlines), with their display scale.
		/// </summary>
		private void UpdateAreaCollection()
		{
			// Terrain vertices are stored as station/Z pairs, with the loop position as index.
			// Terrains without vertices are skipped. _aVerts is flat, so vertex k is at 2k and
			// 2k+1.
			_aliAreas = new ArrayList();
			foreach (string strArea in (string[])_itfSect.GetAreas())
				_aliAreas.Add(ReadArea(strArea));
			foreach (string strTerr in (string[])_itfSect.GetTerrains())
			{
				_Opt.ITerr.SetTerrain(strTerr);
				C123AreaContainer pTerr = new C123AreaContainer { _strName = strTerr, _strType = _Opt.ITerr.Description, _bReal = false, _bClosed = false, _pDisplay = usrAreaDisplay, _iSelectedVert = -1 };
				pTerr._cActive = DEF.GetColor(Def_Display_Color.TERRA);
				pTerr._cInactive = DEF.GetColor(Def_Display_Color.TERRA);
				for (short i = 0; i < _Opt.ITerr.VertexCount; i++)
				{
					var v = _Opt.ITerr[i];
					pTerr._aVerts.Add(v.dStation);
					pTerr._aVerts.Add(v.dZ);
					pTerr._aVIndices.Add(i);
				}
				if (pTerr._aVIndices.Count > 0)
					_aliAreas.Add(pTerr);
			}
			CheckLastSelectionForValidity();
			// Scaling runs only after areas and terrains are all collected, so the display extent
			// covers every entry.
			usrAreaDisplay.CalculateDisplayAreas(ref _aliAreas);
		}

		/// <summary>
		/// SetActiveArea comes first because every property read below comes from the active area.
		/// _dValue holds the area for closed entries and the length for open ones.
		/// </summary>
		private C123AreaContainer ReadArea(string strArea)
		{
			_itfArea.SetActiveArea(strArea);
			C123AreaContainer pArea = new C123AreaContainer { _strName = strArea, _strType = _itfArea.AreaType, _bReal = true, _pDisplay = usrAreaDisplay, _iSelectedVert = -1 };
			pArea._bClosed = _itfArea.IsClosed != 0;
			pArea._dValue = pArea._bClosed ? _itfArea.Area : _itfArea.Length;
			pArea._dX = _itfArea.CenterX;
			pArea._dY = _itfArea.CenterY;
			pArea._cActive = DEF.GetColor(Def_Display_Color.AREA_ACTIVE);
			pArea._cInactive = DEF.GetColor(Def_Display_Color.AREA);
			short nCount = _itfArea.GetVertexCount();
			for (short i = 0; i < nCount; i++)
			{
				_itfArea.GetVertex(i, out double dX, out double dY, out short iNamed);
				pArea._aVerts.Add(dX);
				pArea._aVerts.Add(dY);
				pArea._aVIndices.Add(iNamed);
			}
			return pArea;
		}

		/// <summary>
		/// Pending edits are stored before the new area becomes the active one on the shared
		/// interface.
		/// </summary>
		private void AddNewArea()
		{
			StoreAreaData();
			string strName = _itfSect.AddNewArea2();
			_itfArea.SetActiveArea(strName);
			_pLastSelection = null;
			DisplayAreas();
			_itfSect.Update();
		}

		/// <summary>
		/// The selected entry's type is passed to the dialog, which adds areas while it is open.
		/// Each creation rebuilds via AreaAddedEvent, and a final rebuild follows.
		/// </summary>
		private void AddAreaMulti()
		{
			C123AreaContainer pSelection = GetActiveArea();
			if (pSelection == null)
				return;
			StoreAreaData();
			var dlg = new dlgMultiAdd();
			dlg.AreaCreated += AreaAddedEvent;
			dlg.InitializeArea(pSelection._strType, ref _Opt, allQSects);
			dlg.ShowDialog(this);
			DisplayAreas();
		}

		private void EraseAreaMulti()
		{
			C123AreaContainer pSelection = GetActiveArea();
			if (pSelection == null)
				return;
			// Edits are stored and the selected area is made active before the removal dialog
			// opens. Afterwards the selection is dropped because the area may no longer exist.
			StoreAreaData();
			_itfArea.SetActiveArea(pSelection._strName);
			var dlg = new dlgMultiAdd();
			dlg.InitializeAreaRemove(ref _Opt, allQSects, pSelection._strName);
			dlg.ShowDialog(this);
			_pLastSelection = null;
			DisplayAreas();
		}

		/// <summary>
		/// Returns the number in the selected vertex row, or -1 without a single selection.
		/// </summary>
		private int SelectedVertex()
		{
			return lstAreaVerts.SelectedItems.Count == 1 ? Conversions.ToInteger(lstAreaVerts.SelectedItems[0].Text) : -1;
		}

		/// <summary>
		/// Without a selected vertex, the new vertex goes after the last stored vertex index. The
		/// checked cast throws OverflowException above 32767. This control's window handle is
		/// passed to the interface.
		/// </summary>
		private void AddNewVertex()
		{
			C123AreaContainer pSelection = GetActiveArea();
			if (pSelection == null)
				return;
			int iAfter = SelectedVertex();
			if (iAfter < 0)
				iAfter = Conversions.ToInteger(pSelection._aVIndices[pSelection._aVIndices.Count - 1]);
			_itfArea.SetActiveArea(pSelection._strName);
			_itfArea.InsertVertex(Handle, checked((short)iAfter));
			DisplayAreas();
		}

		private void EditVertex()
		{
			C123AreaContainer pSelection = GetActiveArea();
			int iVertex = SelectedVertex();
			if (pSelection == null || iVertex < 0)
				return;
			_itfArea.SetActiveArea(pSelection._strName);
			_itfArea.MoveVertexPosition(Handle, checked((short)iVertex));
			DisplayAreas();
		}

		private void EraseVertex()
		{
			C123AreaContainer pSelection = GetActiveArea();
			int iVertex = SelectedVertex();
			if (pSelection == null || iVertex < 0)
				return;
			_itfArea.SetActiveArea(pSelection._strName);
			_itfArea.DeleteVertex(checked((short)iVertex));
			DisplayAreas();
		}

		/// <summary>
		/// Writes the areas of the section as a text file (folder kept under File_Dialog Area).
		/// </summary>
		private void CreateAreaTextFile()
		{
			StoreAreaData();
			string strKey = C123SECTOPT.C123_FILE_DIALOG_AREA;
			var defaults = new C123VBDefaults { Key = C123SECTOPT.C123_FILE_DIALOG_REG_KEY };
			var dlg = new SaveFileDialog { Filter = C123_AREA_TEXT_FILE_FILTER, InitialDirectory = defaults.RegString(ref strKey) };
			if (dlg.ShowDialog(this) != DialogResult.OK)
				return;
			defaults.SetRegString(ref strKey, System.IO.Path.GetDirectoryName(dlg.FileName));
			_itfSect.CreateAreaTextFile(dlg.FileName);
		}
}
}
