/*
 * Edits the title, height, decimal places and frame lines of one or more section table rows.
 * Initialize caches the row and section interfaces from the options object. DisplayData keeps the
 * row keys in _strRows, loads the first row into the controls and enables them by count. StoreData
 * writes the controls back to each kept row. The frame check boxes map to style bits, and a frame
 * on all four sides is stored as the single ALL bit.
 */
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace OBDEREL
{
	[DesignerGenerated()]
	public class UsrCtrlSectRow : UserControl
	{
		// Fields
		private System.ComponentModel.IContainer components;
		internal CheckBox chkRowFrameTop;
		internal CheckBox chkRowFrameBottom;
		internal Label lblDecimals;
		internal TextBox txtRowHeight;
		internal Label lblRowHeight;
		internal TextBox txtTitle;
		internal Label lblTitle;
		internal C123ComboBox cmbDecimals;
		internal CheckBox chkRowFrameLeft;
		internal CheckBox chkRowFrameRight;
		internal Label lblFrame;
		internal ToolTip ttip;

		private C123SECTOPT _Opt;
		private Interop.C123YardXRXLib.Co123SectTableRow _itfRow;
		private Interop.C123YardXRXLib.Co123Sect _itfSect;

		/// <summary>
		/// Holds the row keys passed to SetTableRow. DisplayData sets it and StoreData reads it, so
		/// StoreData does nothing until DisplayData has received a non-empty list.
		/// </summary>
		public System.Collections.ArrayList _strRows;
		/// <summary>
		/// Highest index of cmbDecimals, whose nine entries at indices 0 to 8 equal the number of
		/// decimals.
		/// </summary>
		private const short MAX_PRECISION = 8;
		private const short BORDER_STYLE_TOP = 1;
		private const short BORDER_STYLE_BOTTOM = 2;
		private const short BORDER_STYLE_LEFT = 4;
		private const short BORDER_STYLE_RIGHT = 8;
		/// <summary>
		/// When set alone, the ALL bit stands for all four sides.
		/// </summary>
		private const short BORDER_STYLE_ALL = 16;

		// Constructor
		public UsrCtrlSectRow()
		{
			_strRows = null;
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.chkRowFrameTop = new CheckBox();
			this.chkRowFrameBottom = new CheckBox();
			this.lblFrame = new Label();
			this.chkRowFrameLeft = new CheckBox();
			this.chkRowFrameRight = new CheckBox();
			this.lblDecimals = new Label();
			this.txtRowHeight = new TextBox();
			this.lblRowHeight = new Label();
			this.txtTitle = new TextBox();
			this.lblTitle = new Label();
			this.cmbDecimals = new C123ComboBox();
			this.ttip = new ToolTip(this.components);
			this.SuspendLayout();
			//
			// chkRowFrameTop
			//
			this.chkRowFrameTop.Appearance = Appearance.Button;
			this.chkRowFrameTop.BackColor = System.Drawing.SystemColors.Control;
			this.chkRowFrameTop.FlatStyle = FlatStyle.System;
			this.chkRowFrameTop.Location = new System.Drawing.Point(15, 68);
			this.chkRowFrameTop.Name = "chkRowFrameTop";
			this.chkRowFrameTop.Size = new System.Drawing.Size(170, 15);
			this.chkRowFrameTop.TabIndex = 7;
			this.ttip.SetToolTip(this.chkRowFrameTop, "Legt fest, ob die Linie der oberen Umrandung der Zeile gezeichnet werden soll");
			//
			// chkRowFrameBottom
			//
			this.chkRowFrameBottom.Appearance = Appearance.Button;
			this.chkRowFrameBottom.FlatStyle = FlatStyle.System;
			this.chkRowFrameBottom.Location = new System.Drawing.Point(15, 104);
			this.chkRowFrameBottom.Name = "chkRowFrameBottom";
			this.chkRowFrameBottom.Size = new System.Drawing.Size(170, 15);
			this.chkRowFrameBottom.TabIndex = 10;
			this.ttip.SetToolTip(this.chkRowFrameBottom, "Legt fest, ob die Linie der unteren Umrandung der Zeile gezeichnet werden soll");
			//
			// lblFrame
			//
			this.lblFrame.BackColor = System.Drawing.SystemColors.Control;
			this.lblFrame.Location = new System.Drawing.Point(15, 81);
			this.lblFrame.Name = "lblFrame";
			this.lblFrame.Size = new System.Drawing.Size(170, 23);
			this.lblFrame.TabIndex = 11;
			this.lblFrame.Text = "Umrandung";
			this.lblFrame.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// chkRowFrameLeft
			//
			this.chkRowFrameLeft.Appearance = Appearance.Button;
			this.chkRowFrameLeft.FlatStyle = FlatStyle.System;
			this.chkRowFrameLeft.Location = new System.Drawing.Point(0, 68);
			this.chkRowFrameLeft.Name = "chkRowFrameLeft";
			this.chkRowFrameLeft.Size = new System.Drawing.Size(15, 51);
			this.chkRowFrameLeft.TabIndex = 8;
			this.ttip.SetToolTip(this.chkRowFrameLeft, "Legt fest, ob die Linie der linken Umrandung der Zeile gezeichnet werden soll");
			//
			// chkRowFrameRight
			//
			this.chkRowFrameRight.Appearance = Appearance.Button;
			this.chkRowFrameRight.FlatStyle = FlatStyle.System;
			this.chkRowFrameRight.Location = new System.Drawing.Point(185, 68);
			this.chkRowFrameRight.Name = "chkRowFrameRight";
			this.chkRowFrameRight.Size = new System.Drawing.Size(15, 51);
			this.chkRowFrameRight.TabIndex = 9;
			this.ttip.SetToolTip(this.chkRowFrameRight, "Legt fest, ob die Linie der rechten Umrandung der Zeile gezeichnet werden soll");
			//
			// lblDecimals
			//
			this.lblDecimals.BackColor = System.Drawing.SystemColors.Window;
			this.lblDecimals.BorderStyle = BorderStyle.FixedSingle;
			this.lblDecimals.Location = new System.Drawing.Point(0, 43);
			this.lblDecimals.Name = "lblDecimals";
			this.lblDecimals.Size = new System.Drawing.Size(100, 20);
			this.lblDecimals.TabIndex = 5;
			this.lblDecimals.Text = "Dezimalstellen";
			this.lblDecimals.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblDecimals, "Legt die Anzahl der Dezimalstellen der gewählten Zeile fest (wenn anwendbar)");
			//
			// txtRowHeight
			//
			this.txtRowHeight.BorderStyle = BorderStyle.FixedSingle;
			this.txtRowHeight.Location = new System.Drawing.Point(99, 24);
			this.txtRowHeight.Name = "txtRowHeight";
			this.txtRowHeight.Size = new System.Drawing.Size(101, 20);
			this.txtRowHeight.TabIndex = 4;
			this.txtRowHeight.Text = "txtRowHeight";
			this.ttip.SetToolTip(this.txtRowHeight, "Legt die Höhe der gewählten Zeile fest");
			//
			// lblRowHeight
			//
			this.lblRowHeight.BackColor = System.Drawing.SystemColors.Window;
			this.lblRowHeight.BorderStyle = BorderStyle.FixedSingle;
			this.lblRowHeight.Location = new System.Drawing.Point(0, 24);
			this.lblRowHeight.Name = "lblRowHeight";
			this.lblRowHeight.Size = new System.Drawing.Size(100, 20);
			this.lblRowHeight.TabIndex = 3;
			this.lblRowHeight.Text = "Zeilenhöhe";
			this.lblRowHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblRowHeight, "Legt die Höhe der gewählten Zeile fest");
			//
			// txtTitle
			//
			this.txtTitle.BorderStyle = BorderStyle.FixedSingle;
			this.txtTitle.Location = new System.Drawing.Point(99, 0);
			this.txtTitle.Name = "txtTitle";
			this.txtTitle.Size = new System.Drawing.Size(101, 20);
			this.txtTitle.TabIndex = 2;
			this.txtTitle.Text = "txtTitle";
			this.ttip.SetToolTip(this.txtTitle, "Legt die Bezeichnung der gewählten Zeile fest");
			//
			// lblTitle
			//
			this.lblTitle.BackColor = System.Drawing.SystemColors.Window;
			this.lblTitle.BorderStyle = BorderStyle.FixedSingle;
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(100, 20);
			this.lblTitle.TabIndex = 1;
			this.lblTitle.Text = "Titel";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblTitle, "Legt die Bezeichnung der gewählten Zeile fest");
			//
			// cmbDecimals
			//
			this.cmbDecimals.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbDecimals.DropDownWidth = 101;
			this.cmbDecimals.Items.AddRange(new object[] { "0", "0.0", "0.00", "0.000", "0.0000", "0.00000", "0.000000", "0.0000000", "0.00000000" });
			this.cmbDecimals.Location = new System.Drawing.Point(99, 42);
			this.cmbDecimals.MaxDropDownItems = 12;
			this.cmbDecimals.Name = "cmbDecimals";
			this.cmbDecimals.Size = new System.Drawing.Size(101, 21);
			this.cmbDecimals.TabIndex = 6;
			this.ttip.SetToolTip(this.cmbDecimals, "Legt die Anzahl der Dezimalstellen der gewählten Zeile fest (wenn anwendbar)");
			//
			// UsrCtrlSectRow
			//
			this.Controls.AddRange(new Control[] { this.lblDecimals, this.txtRowHeight, this.lblRowHeight, this.txtTitle, this.lblTitle, this.chkRowFrameRight, this.chkRowFrameLeft, this.chkRowFrameBottom, this.chkRowFrameTop, this.lblFrame, this.cmbDecimals });
			this.Name = "UsrCtrlSectRow";
			this.Size = new System.Drawing.Size(200, 120);
			this.ResumeLayout(false);
		}

		// Public methods
		public void Initialize(ref C123SECTOPT opt)
		{
			// Must run before DisplayData or StoreData, which use the cached interfaces.
			_Opt = opt;
			_itfRow = (Interop.C123YardXRXLib.Co123SectTableRow)_Opt.IRow;
			_itfSect = (Interop.C123YardXRXLib.Co123Sect)_Opt.ISect;
		}

		// Private methods
		private void EnableTitle(bool bEnable)
		{
			// Disabling also clears the text so no earlier value remains visible.
			if (!bEnable)
			{
				txtTitle.Text = "";
				txtTitle.BackColor = System.Drawing.SystemColors.Window;
			}

			lblTitle.Enabled = bEnable;
			txtTitle.Enabled = bEnable;
		}

		private void EnableOthers(bool bEnable)
		{
			if (!bEnable)
			{
				txtRowHeight.Text = "";
				cmbDecimals.SelectedIndex = -1;
				chkRowFrameTop.Checked = false;
				chkRowFrameBottom.Checked = false;
				chkRowFrameLeft.Checked = false;
				chkRowFrameRight.Checked = false;
				txtRowHeight.BackColor = System.Drawing.SystemColors.Window;
				cmbDecimals.BackColor = System.Drawing.SystemColors.Window;
			}

			lblRowHeight.Enabled = bEnable;
			txtRowHeight.Enabled = bEnable;
			lblDecimals.Enabled = bEnable;
			cmbDecimals.Enabled = bEnable;
			chkRowFrameTop.Enabled = bEnable;
			chkRowFrameBottom.Enabled = bEnable;
			chkRowFrameLeft.Enabled = bEnable;
			chkRowFrameRight.Enabled = bEnable;
			lblFrame.Enabled = bEnable;
		}
	
		/// <summary>
		/// Shows the selected rows (null or none: all disabled). The title is edited for one row
		/// only; height, decimals and frame are shown from the first row and written to all.
		/// </summary>
		public void DisplayData(ref System.Collections.ArrayList rows)
		{
			_strRows = rows;
			bool bAny = rows != null && rows.Count > 0;
			EnableTitle(bAny && rows.Count == 1);
			EnableOthers(bAny);
			if (!bAny)
				return;
			_itfRow.SetTableRow((string)rows[0]);
			if (rows.Count == 1)
				txtTitle.Text = _itfRow.Title;
			txtRowHeight.Text = _itfRow.Height.ToString("#0.00");
			// Precision is capped at the last entry, so a precision of 10 shows index 8.
			cmbDecimals.SelectedIndex = System.Math.Min((int)_itfRow.DataPrecision, MAX_PRECISION);
			short style = _itfRow.Style;
			bool bAll = (style & BORDER_STYLE_ALL) != 0;
			chkRowFrameTop.Checked = bAll || (style & BORDER_STYLE_TOP) != 0;
			chkRowFrameBottom.Checked = bAll || (style & BORDER_STYLE_BOTTOM) != 0;
			chkRowFrameLeft.Checked = bAll || (style & BORDER_STYLE_LEFT) != 0;
			chkRowFrameRight.Checked = bAll || (style & BORDER_STYLE_RIGHT) != 0;
		}

		public void StoreData()
		{
			if (_strRows == null || _strRows.Count == 0)
				return;
			short style = 0;
			if (chkRowFrameTop.Checked) style |= BORDER_STYLE_TOP;
			if (chkRowFrameBottom.Checked) style |= BORDER_STYLE_BOTTOM;
			if (chkRowFrameLeft.Checked) style |= BORDER_STYLE_LEFT;
			if (chkRowFrameRight.Checked) style |= BORDER_STYLE_RIGHT;
			// Four ticked boxes become the ALL bit alone. For example, top and left give 1 | 4 =
			// 5, but all four give 16, not 15.
			if (style == (BORDER_STYLE_TOP | BORDER_STYLE_BOTTOM | BORDER_STYLE_LEFT | BORDER_STYLE_RIGHT))
				style = BORDER_STYLE_ALL;
			foreach (string row in _strRows)
			{
				_itfRow.SetTableRow(row);
				// The title is written only when a single row is edited, matching DisplayData.
				if (_strRows.Count == 1)
					_itfRow.Title = txtTitle.Text;
				if (txtRowHeight.Text.Length > 0)
					_itfRow.Height = System.Convert.ToDouble(txtRowHeight.Text);
				if (cmbDecimals.SelectedIndex >= 0)
					_itfRow.DataPrecision = (short)cmbDecimals.SelectedIndex;
				_itfRow.Style = style;
			}
		}
}
}
