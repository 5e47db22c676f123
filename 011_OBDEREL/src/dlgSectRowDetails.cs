/*
 * Shows and edits the settings of one section-table row: at which kinds of points the row's values
 * are calculated, and, for rows of type 8, the reference terrain, sign mode and correction value
 * of a height difference. Initialize stores the options object and the multi-update callback,
 * takes the row interface from it and calls DisplayData. DisplayData reads the row's flags through
 * GetReasons, shows only the checkboxes the row allows, stacks them, and fills the terrain list.
 * Clicking Ok runs StoreData, which writes the flags back, hands a row-updating callback to
 * multiUpdate and saves the height-difference details, then StoreLocation saves the window
 * position that the Load handler restores. Initialize has to run before the form loads, because
 * the Load handler and DisplayData both read _Opt.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using System.Windows.Forms;
using System.Drawing;

namespace OBDEREL
{
	public class dlgSectRowDetails : System.Windows.Forms.Form
	{

		/// <summary>
		/// Owns the ToolTip created in InitializeComponent, so disposing the container in Dispose
		/// also releases the tooltip.
		/// </summary>
		private System.ComponentModel.IContainer components;
		[DebuggerNonUserCode()]
		public dlgSectRowDetails() : base()
		{
			// The Load handler restores the saved window position from _Opt.Defaults.
			Load += dlgSectRowDetails_Load;
			InitializeComponent();
		}

		// Das Formular überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit Dispose, not during
			// finalization.
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private System.Windows.Forms.CheckBox _chkOwnTerrainVertices;

		/// <summary>
		/// Each control is reached through a wrapper property over a private field, and its setter
		/// is marked Synchronized.
		/// </summary>
		internal virtual System.Windows.Forms.CheckBox chkOwnTerrainVertices {
			get { return _chkOwnTerrainVertices; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _chkOwnTerrainVertices = value; }
		}

		private System.Windows.Forms.CheckBox _chkOtherTerrainVertices;

		internal virtual System.Windows.Forms.CheckBox chkOtherTerrainVertices {
			get { return _chkOtherTerrainVertices; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _chkOtherTerrainVertices = value; }
		}

		private System.Windows.Forms.CheckBox _chkCustomProps;

		internal virtual System.Windows.Forms.CheckBox chkCustomProps {
			get { return _chkCustomProps; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _chkCustomProps = value; }
		}

		private System.Windows.Forms.CheckBox _chkRegularProps;

		internal virtual System.Windows.Forms.CheckBox chkRegularProps {
			get { return _chkRegularProps; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _chkRegularProps = value; }
		}

		private System.Windows.Forms.CheckBox _chkQSects;

		internal virtual System.Windows.Forms.CheckBox chkQSects {
			get { return _chkQSects; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _chkQSects = value; }
		}

		private System.Windows.Forms.CheckBox _chkAllTerrainVertices;

		internal virtual System.Windows.Forms.CheckBox chkAllTerrainVertices {
			get { return _chkAllTerrainVertices; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _chkAllTerrainVertices = value; }
		}

		private System.Windows.Forms.Button _btnHelp;

		internal virtual System.Windows.Forms.Button btnHelp {
			get { return _btnHelp; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _btnHelp = value; }
		}

		private System.Windows.Forms.Button _btnCancel;

		internal virtual System.Windows.Forms.Button btnCancel {
			get { return _btnCancel; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _btnCancel = value; }
		}

		private System.Windows.Forms.Button _btnOk;

		internal virtual System.Windows.Forms.Button btnOk {
			get { return _btnOk; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				// Detaching from the old button and attaching to the new one keeps btnOk_Click
				// wired to exactly one button, so the single assignment in InitializeComponent is
				// what connects the Ok handler.
				EventHandler value_1 = this.btnOk_Click;
                var buttonOk = this._btnOk;
                if (buttonOk != null) {
                    buttonOk.Click -= new EventHandler(value_1);
                }
				_btnOk = value;
                buttonOk = this._btnOk;
                if (buttonOk != null) {
                    buttonOk.Click += new EventHandler(value_1);
                } 
			}
		}

		private System.Windows.Forms.CheckBox _chkGradientProps;

		internal virtual System.Windows.Forms.CheckBox chkGradientProps {
			get { return _chkGradientProps; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _chkGradientProps = value; }
		}

		private System.Windows.Forms.Label _lbl2ndTerrain;

		internal virtual System.Windows.Forms.Label lbl2ndTerrain {
			get { return _lbl2ndTerrain; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _lbl2ndTerrain = value; }
		}

		private C123ComboBox _cmb2ndTerrain;

		internal virtual C123ComboBox cmb2ndTerrain {
			get { return _cmb2ndTerrain; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _cmb2ndTerrain = value; }
		}

		private System.Windows.Forms.ToolTip _ToolTip;

		internal virtual System.Windows.Forms.ToolTip ToolTip {
			get { return _ToolTip; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _ToolTip = value; }
		}

		private System.Windows.Forms.Label _lblPropReasonTitle;

		internal virtual System.Windows.Forms.Label lblPropReasonTitle {
			get { return _lblPropReasonTitle; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _lblPropReasonTitle = value; }
		}

		private System.Windows.Forms.Label _lblTerrDiffSign;

		internal virtual System.Windows.Forms.Label lblTerrDiffSign {
			get { return _lblTerrDiffSign; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _lblTerrDiffSign = value; }
		}

		private C123ComboBox _cmbTerrDiffSign;

		internal virtual C123ComboBox cmbTerrDiffSign {
			get { return _cmbTerrDiffSign; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _cmbTerrDiffSign = value; }
		}

		private System.Windows.Forms.TextBox _txtCorrectionValue;

		internal virtual System.Windows.Forms.TextBox txtCorrectionValue {
			get { return _txtCorrectionValue; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _txtCorrectionValue = value; }
		}

		private System.Windows.Forms.Label _lblCorrectionValue;

		internal virtual System.Windows.Forms.Label lblCorrectionValue {
			get { return _lblCorrectionValue; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _lblCorrectionValue = value; }
		}

		private System.Windows.Forms.CheckBox _chkVisibilityMargins;

		internal virtual System.Windows.Forms.CheckBox chkVisibilityMargins {
			get { return _chkVisibilityMargins; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _chkVisibilityMargins = value; }
		}
		/// <summary>
		/// Builds the designer layout. DisplayData later moves the checkboxes and the
		/// height-difference controls and resizes the form, so the positions here are only starting
		/// values.
		/// </summary>
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(dlgSectRowDetails));
			this.chkOwnTerrainVertices = new System.Windows.Forms.CheckBox();
			this.chkOtherTerrainVertices = new System.Windows.Forms.CheckBox();
			this.chkVisibilityMargins = new System.Windows.Forms.CheckBox();
			this.chkCustomProps = new System.Windows.Forms.CheckBox();
			this.chkRegularProps = new System.Windows.Forms.CheckBox();
			this.chkQSects = new System.Windows.Forms.CheckBox();
			this.chkAllTerrainVertices = new System.Windows.Forms.CheckBox();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.chkGradientProps = new System.Windows.Forms.CheckBox();
			this.lbl2ndTerrain = new System.Windows.Forms.Label();
			this.cmb2ndTerrain = new C123ComboBox();
			this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.lblPropReasonTitle = new System.Windows.Forms.Label();
			this.lblTerrDiffSign = new System.Windows.Forms.Label();
			this.cmbTerrDiffSign = new C123ComboBox();
			this.txtCorrectionValue = new System.Windows.Forms.TextBox();
			this.lblCorrectionValue = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			//chkOwnTerrainVertices
			//
			this.chkOwnTerrainVertices.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkOwnTerrainVertices.Location = new System.Drawing.Point(17, 56);
			this.chkOwnTerrainVertices.Name = "chkOwnTerrainVertices";
			this.chkOwnTerrainVertices.Size = new System.Drawing.Size(250, 24);
			this.chkOwnTerrainVertices.TabIndex = 0;
			this.chkOwnTerrainVertices.Text = "Geländepunkte an eigener Geländelinie";
			this.ToolTip.SetToolTip(this.chkOwnTerrainVertices, "Stellt Werte an Punkten der eigenen Geländelinie dar");
			//
			//chkOtherTerrainVertices
			//
			this.chkOtherTerrainVertices.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkOtherTerrainVertices.Location = new System.Drawing.Point(17, 82);
			this.chkOtherTerrainVertices.Name = "chkOtherTerrainVertices";
			this.chkOtherTerrainVertices.Size = new System.Drawing.Size(250, 24);
			this.chkOtherTerrainVertices.TabIndex = 1;
			this.chkOtherTerrainVertices.Text = "Geländepunkten an weiteren Geländelinien";
			this.ToolTip.SetToolTip(this.chkOtherTerrainVertices, "Stellt Werte an Punkten aller anderen Geländelinien dar");
			//
			//chkVisibilityMargins
			//
			this.chkVisibilityMargins.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkVisibilityMargins.Location = new System.Drawing.Point(17, 160);
			this.chkVisibilityMargins.Name = "chkVisibilityMargins";
			this.chkVisibilityMargins.Size = new System.Drawing.Size(250, 24);
			this.chkVisibilityMargins.TabIndex = 2;
			this.chkVisibilityMargins.Text = "Anfang/Ende des sichtbaren Bereichs";
			this.ToolTip.SetToolTip(this.chkVisibilityMargins, "Stellt Werte an Anfang und Ende des sichtbaren Bereichs dar");
			//
			//chkCustomProps
			//
			this.chkCustomProps.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkCustomProps.Location = new System.Drawing.Point(17, 134);
			this.chkCustomProps.Name = "chkCustomProps";
			this.chkCustomProps.Size = new System.Drawing.Size(250, 24);
			this.chkCustomProps.TabIndex = 3;
			this.chkCustomProps.Text = "Benutzerdefinierte Stützstellen";
			this.ToolTip.SetToolTip(this.chkCustomProps, "Stellt Werte an benutzerdefinierten Stützstellen dar");
			//
			//chkRegularProps
			//
			this.chkRegularProps.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkRegularProps.Location = new System.Drawing.Point(17, 108);
			this.chkRegularProps.Name = "chkRegularProps";
			this.chkRegularProps.Size = new System.Drawing.Size(250, 24);
			this.chkRegularProps.TabIndex = 4;
			this.chkRegularProps.Text = "Regelmäßige Stützstellen";
			this.ToolTip.SetToolTip(this.chkRegularProps, "Stellt Werte im regelmäßigen Intervall dar");
			//
			//chkQSects
			//
			this.chkQSects.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkQSects.Location = new System.Drawing.Point(17, 186);
			this.chkQSects.Name = "chkQSects";
			this.chkQSects.Size = new System.Drawing.Size(250, 24);
			this.chkQSects.TabIndex = 5;
			this.chkQSects.Text = "Stützstellen zu Querprofilen";
			this.ToolTip.SetToolTip(this.chkQSects, "Stellt Werte an Stellen der Querprofile dar");
			//
			//chkAllTerrainVertices
			//
			this.chkAllTerrainVertices.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkAllTerrainVertices.Location = new System.Drawing.Point(17, 30);
			this.chkAllTerrainVertices.Name = "chkAllTerrainVertices";
			this.chkAllTerrainVertices.Size = new System.Drawing.Size(250, 24);
			this.chkAllTerrainVertices.TabIndex = 7;
			this.chkAllTerrainVertices.Text = "Punkte an Geländelinien";
			this.ToolTip.SetToolTip(this.chkAllTerrainVertices, "Stellt Werte an allen Geländepunkten dar");
			//
			//btnHelp
			//
			this.btnHelp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnHelp.Location = new System.Drawing.Point(325, 76);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(75, 23);
			this.btnHelp.TabIndex = 13;
			this.btnHelp.Text = "Hilfe";
			//
			//btnCancel
			//
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(325, 44);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "Abbrechen";
			//
			//btnOk
			//
			this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(325, 12);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 11;
			this.btnOk.Text = "Ok";
			//
			//chkGradientProps
			//
			this.chkGradientProps.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkGradientProps.Location = new System.Drawing.Point(17, 212);
			this.chkGradientProps.Name = "chkGradientProps";
			this.chkGradientProps.Size = new System.Drawing.Size(250, 24);
			this.chkGradientProps.TabIndex = 14;
			this.chkGradientProps.Text = "Hauptpunkte der Gradiente";
			this.ToolTip.SetToolTip(this.chkGradientProps, "Stellt Werte an den Hauptpunkten der Gradiente dar");
			//
			//lbl2ndTerrain
			//
			this.lbl2ndTerrain.BackColor = System.Drawing.SystemColors.Window;
			this.lbl2ndTerrain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbl2ndTerrain.Location = new System.Drawing.Point(12, 246);
			this.lbl2ndTerrain.Name = "lbl2ndTerrain";
			this.lbl2ndTerrain.Size = new System.Drawing.Size(100, 21);
			this.lbl2ndTerrain.TabIndex = 102;
			this.lbl2ndTerrain.Text = "Höhendifferenz zu";
			this.lbl2ndTerrain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ToolTip.SetToolTip(this.lbl2ndTerrain, "Berechnet Werte aus Höhendifferenz zu angegebenem Gelände bzw. Gradiente");
			//
			//cmb2ndTerrain
			//
			this.cmb2ndTerrain.BackColor = System.Drawing.SystemColors.Window;
			this.cmb2ndTerrain.Enabled2 = true;
			this.cmb2ndTerrain.Location = new System.Drawing.Point(111, 246);
			this.cmb2ndTerrain.Name = "cmb2ndTerrain";
			this.cmb2ndTerrain.Size = new System.Drawing.Size(100, 21);
			this.cmb2ndTerrain.TabIndex = 103;
			this.cmb2ndTerrain.Text = "cmb2ndTerrain";
			this.ToolTip.SetToolTip(this.cmb2ndTerrain, "Berechnet Werte aus Höhendifferenz zu angegebenem Gelände bzw. Gradiente");
			//
			//lblPropReasonTitle
			//
			this.lblPropReasonTitle.Location = new System.Drawing.Point(12, 12);
			this.lblPropReasonTitle.Name = "lblPropReasonTitle";
			this.lblPropReasonTitle.Size = new System.Drawing.Size(257, 23);
			this.lblPropReasonTitle.TabIndex = 104;
			this.lblPropReasonTitle.Text = "Zahlenwerte der Stationierung:";
			//
			//lblTerrDiffSign
			//
			this.lblTerrDiffSign.BackColor = System.Drawing.SystemColors.Window;
			this.lblTerrDiffSign.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblTerrDiffSign.Location = new System.Drawing.Point(12, 271);
			this.lblTerrDiffSign.Name = "lblTerrDiffSign";
			this.lblTerrDiffSign.Size = new System.Drawing.Size(100, 21);
			this.lblTerrDiffSign.TabIndex = 105;
			this.lblTerrDiffSign.Text = "Vorzeichen";
			this.lblTerrDiffSign.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ToolTip.SetToolTip(this.lblTerrDiffSign, "Gibt dem errechneten Wert das angegebene Vorzeichen bzw. stellt Werte ohne Vorzeic" + "hen dar (absolut)");
			//
			//cmbTerrDiffSign
			//
			this.cmbTerrDiffSign.BackColor = System.Drawing.SystemColors.Window;
			this.cmbTerrDiffSign.Enabled2 = true;
			this.cmbTerrDiffSign.Items.AddRange(new object[] {
				"Absoluter Wert",
				"Eigene - Referenz",
				"Referenz - Eigene"
			});
			this.cmbTerrDiffSign.Location = new System.Drawing.Point(111, 271);
			this.cmbTerrDiffSign.Name = "cmbTerrDiffSign";
			this.cmbTerrDiffSign.Size = new System.Drawing.Size(100, 21);
			this.cmbTerrDiffSign.TabIndex = 106;
			this.cmbTerrDiffSign.Text = "cmbTerrDiffSign";
			this.ToolTip.SetToolTip(this.cmbTerrDiffSign, "Gibt dem errechneten Wert das angegebene Vorzeichen bzw. stellt Werte ohne Vorzeic" + "hen dar (absolut)");
			//
			//txtCorrectionValue
			//
			this.txtCorrectionValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtCorrectionValue.Location = new System.Drawing.Point(111, 291);
			this.txtCorrectionValue.Name = "txtCorrectionValue";
			this.txtCorrectionValue.Size = new System.Drawing.Size(100, 20);
			this.txtCorrectionValue.TabIndex = 108;
			this.txtCorrectionValue.Text = "txtCorrectionValue";
			this.ToolTip.SetToolTip(this.txtCorrectionValue, "Addiert den angegebenen Wert zum errechneten Wert");
			//
			//lblCorrectionValue
			//
			this.lblCorrectionValue.BackColor = System.Drawing.SystemColors.Window;
			this.lblCorrectionValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblCorrectionValue.Location = new System.Drawing.Point(12, 291);
			this.lblCorrectionValue.Name = "lblCorrectionValue";
			this.lblCorrectionValue.Size = new System.Drawing.Size(100, 20);
			this.lblCorrectionValue.TabIndex = 107;
			this.lblCorrectionValue.Text = "Korrekturwert";
			this.lblCorrectionValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ToolTip.SetToolTip(this.lblCorrectionValue, "Addiert den angegebenen Wert zum errechneten Wert");
			//
			//dlgSectRowDetails
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(411, 324);
			this.Controls.Add(this.txtCorrectionValue);
			this.Controls.Add(this.lblCorrectionValue);
			this.Controls.Add(this.lblTerrDiffSign);
			this.Controls.Add(this.cmbTerrDiffSign);
			this.Controls.Add(this.lblPropReasonTitle);
			this.Controls.Add(this.lbl2ndTerrain);
			this.Controls.Add(this.cmb2ndTerrain);
			this.Controls.Add(this.chkGradientProps);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.chkAllTerrainVertices);
			this.Controls.Add(this.chkQSects);
			this.Controls.Add(this.chkRegularProps);
			this.Controls.Add(this.chkCustomProps);
			this.Controls.Add(this.chkVisibilityMargins);
			this.Controls.Add(this.chkOtherTerrainVertices);
			this.Controls.Add(this.chkOwnTerrainVertices);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgSectRowDetails";
			this.ShowInTaskbar = false;
			this.Text = "dlgSectRowDetails";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// The row being edited. StoreData and multiUpdate callbacks re-point it to other rows
		/// through SetTableRow.
		/// </summary>
		private Interop.C123YardXRXLib.Co123SectTableRow _itfRow;
		private C123SECTOPT _Opt;
		private const short C123_STRR_NOT_POSSIBLE = 0;
		/// <summary>
		/// The row flags are bit masks: bit value 1 means the option is available for this row, bit
		/// value 16 means it is switched on. For example, 17 shows a checked box, 1 shows an
		/// unchecked box, and a value without bit 1 hides the box.
		/// </summary>
		private const short C123_STRR_POSSIBLE = 1;
		private const short C123_STRR_ENABLED = 16;
		private const short C123_STRR_DISABLED = 0;
		/// <summary>
		/// Vertical step between stacked checkboxes, the same spacing the designer uses (30, 56, 82
		/// and so on).
		/// </summary>
		private const int C123_STRR_ROW_HEIGHT = 26;
		/// <summary>
		/// Name given to the gradient entry in cmb2ndTerrain. It is also stored as
		/// OtherTerrainForHeightDiff when that entry is selected.
		/// </summary>
		private const string C123_TERR_GRADIENT = "*GRADIENT";

		/// <summary>
		/// Keys under which the dialog's desktop position is read from and written to
		/// _Opt.Defaults.
		/// </summary>
		private const string FORM_POS_X = "SectRowDetailOptPosX";
		private const string FORM_POS_Y = "SectRowDetailOptPosY";
		/// <summary>
		/// Called with the current row name and a callback that takes another row name and applies
		/// the same flags to that row.
		/// </summary>
		private Action<string, Action<string>> multiUpdate;

		public void Initialize(ref C123SECTOPT opt, Action<string,Action<string>> multiUpdate)
		{
			this.multiUpdate = multiUpdate;
			this._Opt = opt;
			// The generic row object from the options is cast to the table-row interface that
			// exposes GetReasons, SetReasons and the height-difference members.
			this._itfRow = (Interop.C123YardXRXLib.Co123SectTableRow) this._Opt.IRow;
			DisplayData();
		}
		/// <summary>
		/// Writes the dialog state back into the row and any rows reached through multiUpdate.
		/// </summary>
		public void StoreData()
		{
			short p, q, r, s, u, v, w, aa;
			// A hidden checkbox always yields 0, even if it is still checked from earlier, so
			// options the row does not offer are stored as off. The written values are only 16 or
			// 0 and never include the availability bit.
			if (chkAllTerrainVertices.Visible & chkAllTerrainVertices.Checked)
					p = C123_STRR_ENABLED; else p = C123_STRR_DISABLED;
            if (chkOwnTerrainVertices.Visible & chkOwnTerrainVertices.Checked)
					q = C123_STRR_ENABLED; else q = C123_STRR_DISABLED;
            if (chkOtherTerrainVertices.Visible & chkOtherTerrainVertices.Checked)
					r = C123_STRR_ENABLED; else r = C123_STRR_DISABLED;
            if (chkRegularProps.Visible & chkRegularProps.Checked)
					s = C123_STRR_ENABLED; else s = C123_STRR_DISABLED;
            if (chkCustomProps.Visible & chkCustomProps.Checked)
					u = C123_STRR_ENABLED; else u = C123_STRR_DISABLED;
            if (chkVisibilityMargins.Visible & chkVisibilityMargins.Checked)
					v = C123_STRR_ENABLED; else v = C123_STRR_DISABLED;
            if (chkQSects.Visible & chkQSects.Checked)
					w = C123_STRR_ENABLED; else w = C123_STRR_DISABLED;
			if (chkGradientProps.Visible & chkGradientProps.Checked)
					aa = C123_STRR_ENABLED; else aa = C123_STRR_DISABLED;
            _itfRow.SetReasons(p, q, r, s, u, v, w, aa);
			// The name is captured before multiUpdate runs, because each callback re-points
			// _itfRow to another row with SetTableRow.
			string strRowName = this._itfRow.Name;
			// The lambda captures the eight computed flags, so every row it is called for receives
			// the same settings as this row.
			multiUpdate(strRowName, (x) => {
                this._itfRow.SetTableRow(x);
					this._itfRow.SetReasons(p, q, r, s, u, v, w, aa);
			});
			// Re-selects the original row after the callbacks, so the height-difference settings
			// below are written to it and not to the last row the callbacks visited.
			this._itfRow.SetTableRow(strRowName);
            // Must match the type check in DisplayData. Only these rows show the height-difference
            // controls.
            bool rowTypeSurface = (this._itfRow.TypeInt == 8);
            if (rowTypeSurface)
            {
                UsrTerrTab.TerrainListBoxItem itmSelected = (UsrTerrTab.TerrainListBoxItem) this.cmb2ndTerrain.SelectedItem;
					// With no selection, SelectedItem is null and the stored reference terrain is
					// left as it was.
					if (! Information.IsNothing(itmSelected))
                    this._itfRow.OtherTerrainForHeightDiff = itmSelected._strName;

						double dblCorrectionValue = 0;
						// Empty or non-numeric text gives a correction of 0. Conversion uses the
						// current culture's number format.
						if (txtCorrectionValue.Text.Length > 0 && Information.IsNumeric(txtCorrectionValue.Text))
							dblCorrectionValue = Conversions.ToDouble(txtCorrectionValue.Text);
						short intSelectedIndex;
						// The index matches the item order of cmbTerrDiffSign: 0 is absolute
						// value, 1 is own minus reference, 2 is reference minus own. If nothing is
						// selected, -1 is passed on.
						intSelectedIndex = (short) cmbTerrDiffSign.SelectedIndex;
						this._itfRow.SetHeightDiffDetails(intSelectedIndex, dblCorrectionValue);
            }
        }
		/// <summary>
		/// Fills the controls from the row. It can be called again after Initialize, because the
		/// terrain list is cleared before it is refilled.
		/// </summary>
		public void DisplayData()
		{
			this.Text = this._itfRow.Description;
			short intCalcAllowed;
			short intOwnTVAllowed; short intOtherTVAllowed;
			short intRegPropAllowed; short intCustPropAllowed;
			short intVisMarginsAllowed; short intRailsXSAllowed;
			short intGradPropAllowed;
            this._itfRow.GetReasons(out intCalcAllowed, out intOwnTVAllowed, out intOtherTVAllowed, out intRegPropAllowed, out intCustPropAllowed, out intVisMarginsAllowed, out intRailsXSAllowed, out intGradPropAllowed);
			// Next free y position. Each visible checkbox is placed at intTop and advances it by
			// 26, so hidden boxes leave no gaps. For example, if the first box is hidden and the
			// next two are shown, they land at 30 and 56.
			int intTop = 30;
			// Example: a flag of 17 gives 17 & 1 = 1, so the box is available, and 17 & 16 = 16,
			// so it is checked.
			bool blnAvailable = (intCalcAllowed & C123_STRR_POSSIBLE) > 0;
            bool blnChecked = (intCalcAllowed & C123_STRR_ENABLED) > 0;
            // This box is not moved because its designer position is already the starting value
            // 30.
            chkAllTerrainVertices.Visible = blnAvailable;
            if (blnAvailable)
            {
				chkAllTerrainVertices.Checked = blnChecked;
					intTop += C123_STRR_ROW_HEIGHT;
            }
			blnAvailable = (intOwnTVAllowed & C123_STRR_POSSIBLE) > 0;
            blnChecked = (intOwnTVAllowed & C123_STRR_ENABLED) > 0;
            chkOwnTerrainVertices.Visible = blnAvailable;
            if (blnAvailable)
            {
                chkOwnTerrainVertices.Checked = blnChecked;
					chkOwnTerrainVertices.Location = new System.Drawing.Point(chkOwnTerrainVertices.Location.X, intTop);
					intTop += C123_STRR_ROW_HEIGHT;
            }
			blnAvailable = (intOtherTVAllowed & C123_STRR_POSSIBLE) > 0;
            blnChecked = (intOtherTVAllowed & C123_STRR_ENABLED) > 0;
            chkOtherTerrainVertices.Visible = blnAvailable;
            if (blnAvailable)
            {
                chkOtherTerrainVertices.Checked = blnChecked;
					chkOtherTerrainVertices.Location = new System.Drawing.Point(chkOtherTerrainVertices.Location.X, intTop);
					intTop += C123_STRR_ROW_HEIGHT;
            }
			blnAvailable = (intRegPropAllowed & C123_STRR_POSSIBLE) > 0;
            blnChecked = (intRegPropAllowed & C123_STRR_ENABLED) > 0;
            chkRegularProps.Visible = blnAvailable;
            if (blnAvailable)
            {
                chkRegularProps.Checked = blnChecked;
					chkRegularProps.Location = new System.Drawing.Point(chkRegularProps.Location.X, intTop);
					intTop += C123_STRR_ROW_HEIGHT;
            }
			blnAvailable = (intCustPropAllowed & C123_STRR_POSSIBLE) > 0;
            blnChecked = (intCustPropAllowed & C123_STRR_ENABLED) > 0;
            chkCustomProps.Visible = blnAvailable;
            if (blnAvailable)
            {
                chkCustomProps.Checked = blnChecked;
					chkCustomProps.Location = new System.Drawing.Point(chkCustomProps.Location.X, intTop);
					intTop += C123_STRR_ROW_HEIGHT;
            }
			blnAvailable = (intVisMarginsAllowed & C123_STRR_POSSIBLE) > 0;
            blnChecked = (intVisMarginsAllowed & C123_STRR_ENABLED) > 0;
            chkVisibilityMargins.Visible = blnAvailable;
            if (blnAvailable)
            {
                chkVisibilityMargins.Checked = blnChecked;
					chkVisibilityMargins.Location = new System.Drawing.Point(chkVisibilityMargins.Location.X, intTop);
					intTop += C123_STRR_ROW_HEIGHT;
            }
			blnAvailable = (intRailsXSAllowed & C123_STRR_POSSIBLE) > 0;
            blnChecked = (intRailsXSAllowed & C123_STRR_ENABLED) > 0;
            chkQSects.Visible = blnAvailable;
            if (blnAvailable)
            {
                chkQSects.Checked = blnChecked;
					chkQSects.Location = new System.Drawing.Point(chkQSects.Location.X, intTop);
					intTop += C123_STRR_ROW_HEIGHT;
            }
			blnAvailable = (intGradPropAllowed & C123_STRR_POSSIBLE) > 0;
            blnChecked = (intGradPropAllowed & C123_STRR_ENABLED) > 0;
            chkGradientProps.Visible = blnAvailable;
            if (blnAvailable)
            {
                chkGradientProps.Checked = blnChecked;
					chkGradientProps.Location = new System.Drawing.Point(chkGradientProps.Location.X, intTop);
					intTop += C123_STRR_ROW_HEIGHT;
            }
            // Only type 8 rows show the reference-terrain and sign selectors and get the taller
            // form.
            bool rowTypeSurface = (this._itfRow.TypeInt == 8);
            lbl2ndTerrain.Visible = rowTypeSurface;
            cmb2ndTerrain.Visible = rowTypeSurface;
            lblTerrDiffSign.Visible = rowTypeSurface;
            cmbTerrDiffSign.Visible = rowTypeSurface;
            if (rowTypeSurface)
            {
					string strBaseTerrain = this._itfRow.BaseTerrain, strTerrainForDiff, strCurTerrain;
                strTerrainForDiff = this._itfRow.OtherTerrainForHeightDiff;
                this.cmb2ndTerrain.Items.Clear();
                // UBound on dimension 1 is the last index, so the loop includes the final terrain
                // name.
                string[] ObjList = (string[]) _Opt.ISect.GetTerrains();
					int itmIndex = -1;
					int newItmIndex;
					int intIndex;
					for (intIndex = 0; intIndex <= Information.UBound(ObjList,1); intIndex++)
					{
						strCurTerrain = ObjList[intIndex];
						// The row's own base terrain is left out of the reference list. The
						// comparison is binary, so names that differ only in case count as
						// different.
						if (Operators.CompareString(strBaseTerrain, strCurTerrain, false) != 0)
						{
						// ITerr is pointed at each terrain in turn to read its description, so it
						// is left on the last terrain listed.
						this._Opt.ITerr.SetTerrain(strCurTerrain);
							UsrTerrTab.TerrainListBoxItem itmNew = new UsrTerrTab.TerrainListBoxItem();
								itmNew._strName = strCurTerrain;
							itmNew._strDescr = this._Opt.ITerr.Description;
							newItmIndex = this.cmb2ndTerrain.Items.Add(itmNew);
							// Remembers the position of the stored reference terrain. If no name
							// matches, itmIndex stays -1 and the combo shows no selection.
							if (Operators.CompareString(strTerrainForDiff, strCurTerrain, false) == 0)
							        itmIndex = newItmIndex;
						}
					}
					// The gradient entry is added last, and only for a section of the IsLSect kind
					// that has a gradient (HasGradient nonzero).
					if (this._Opt.IsLSect && this._Opt.ISect.HasGradient != 0)
					{
					UsrTerrTab.TerrainListBoxItem itmNew = new UsrTerrTab.TerrainListBoxItem();
							itmNew._strName = C123_TERR_GRADIENT;
						itmNew._strDescr = "Gradiente";
						newItmIndex = this.cmb2ndTerrain.Items.Add(itmNew);
						if (Operators.CompareString(strTerrainForDiff, C123_TERR_GRADIENT, false) == 0)
						        itmIndex = newItmIndex;
					}
					this.cmb2ndTerrain.SelectedIndex = itmIndex;

					short intTypeSelected;
					double dblCorrectionValue;
					this._itfRow.GetHeightDiffDetails(out intTypeSelected, out dblCorrectionValue);
					// Stored sign types 1 and 2 map to the matching combo items. Any other value,
					// including 0, falls back to absolute value.
					if (intTypeSelected == 1)
						this.cmbTerrDiffSign.SelectedIndex = 1;
					else if (intTypeSelected == 2)
						this.cmbTerrDiffSign.SelectedIndex = 2;
					else
                        this.cmbTerrDiffSign.SelectedIndex = 0;
					// The correction is shown with the coordinate number format shared through
					// C123SECTOPT.
					this.txtCorrectionValue.Text = dblCorrectionValue.ToString(C123SECTOPT.CoordFormat);

						// The height-difference controls are placed at fixed coordinates,
						// independent of how many checkboxes were shown above.
						this.lbl2ndTerrain.Location = new System.Drawing.Point(12, 220);
						this.cmb2ndTerrain.Location = new System.Drawing.Point(111, 220);
						this.lblTerrDiffSign.Location = new System.Drawing.Point(12, 245);
						this.cmbTerrDiffSign.Location = new System.Drawing.Point(111, 245);
						this.lblCorrectionValue.Location = new System.Drawing.Point(12, 265);
						this.txtCorrectionValue.Location = new System.Drawing.Point(111, 265);
						this.Size = new System.Drawing.Size(417, 323);
            }
            else
					this.Size = new System.Drawing.Size(417, 242);
		}
		/// <summary>
		/// Reads the saved position from the defaults store. The key is passed by ref, so strKey is
		/// reassigned before the second read.
		/// </summary>
		private void RestoreLocation()
		{
			string strKey = FORM_POS_X;
			int intPosX = _Opt.Defaults.Int(ref strKey);
			strKey = FORM_POS_Y;
			int intPosY = _Opt.Defaults.Int(ref strKey);
			this.SetDesktopLocation(intPosX, intPosY);
		}
		/// <summary>
		/// Saves the current desktop position under the same two keys that RestoreLocation reads.
		/// </summary>
		private void StoreLocation()
		{
			string strKey = FORM_POS_X;
			this._Opt.Defaults.SetRegInteger(ref strKey, base.DesktopLocation.X);
			strKey = FORM_POS_Y;
			this._Opt.Defaults.SetRegInteger(ref strKey, base.DesktopLocation.Y);
		}
		/// <summary>
		/// The row data is stored first and the position second. Because btnOk has DialogResult.OK,
		/// the dialog closes after this handler returns.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
                this.StoreData();
                this.StoreLocation();
		}
		/// <summary>
		/// Runs when the form first loads, after Initialize has supplied _Opt, and moves the dialog
		/// to its last saved position.
		/// </summary>
		private void dlgSectRowDetails_Load(object sender, System.EventArgs e)
		{
                this.RestoreLocation();
		}
	}
}
