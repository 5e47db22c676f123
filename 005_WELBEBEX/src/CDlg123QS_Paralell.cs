/*
 * Edits whether a parallel to the terrain line is drawn, its vertical offset and a borderline
 * code. The checkbox enables or disables the offset and code controls, both at construction and on
 * each change. Leave handlers normalise the input: the offset is parsed with a fallback and a zero
 * is replaced, while the code is cut to two characters. GetData normalises the offset before
 * reading it, so the value returned always parses.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace WELBEBEX
{
	public class CDlg123QS_Paralell : System.Windows.Forms.Form
	{
		const Int16 C123HELP_QSECT_DRAW_SURFACE = 100;

		private ComManager m_pComMgr;

		internal System.Windows.Forms.Button btnHelp;
		internal System.Windows.Forms.Button btnCancel;
		internal System.Windows.Forms.Button btnOk;
		internal System.Windows.Forms.TextBox txtOffset;
		internal System.Windows.Forms.Label lblOffset;
		internal System.Windows.Forms.TextBox txtBorderlineCode;
		internal System.Windows.Forms.Label lblBorderlineCode;
		private System.Windows.Forms.CheckBox chkDrawParalell;
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip ToolTip;
		
		
		public CDlg123QS_Paralell(ComManager pComMgr, bool bDrawParalell, double dDistance, string sBorderlineCode)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_pComMgr = pComMgr;

			this.chkDrawParalell.Checked = bDrawParalell;
			this.txtOffset.Text = dDistance.ToString(ComManager.WidthMask);
			this.txtBorderlineCode.Text = sBorderlineCode;

			// Set directly because assigning Checked raises CheckedChanged only when the value
			// actually changes.
			this.lblOffset.Enabled = bDrawParalell;
			this.txtOffset.Enabled = bDrawParalell;
			this.lblBorderlineCode.Enabled = bDrawParalell;
			this.txtBorderlineCode.Enabled = bDrawParalell;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CDlg123QS_Paralell));
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.txtOffset = new System.Windows.Forms.TextBox();
			this.lblOffset = new System.Windows.Forms.Label();
			this.txtBorderlineCode = new System.Windows.Forms.TextBox();
			this.lblBorderlineCode = new System.Windows.Forms.Label();
			this.chkDrawParalell = new System.Windows.Forms.CheckBox();
			this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// btnHelp
			// 
			this.btnHelp.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnHelp.Location = new System.Drawing.Point(248, 76);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.TabIndex = 7;
			this.btnHelp.Text = "Hilfe";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(248, 44);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Abbrechen";
			// 
			// btnOk
			// 
			this.btnOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(248, 12);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 5;
			this.btnOk.Text = "Ok";
			// 
			// txtOffset
			// 
			this.txtOffset.BackColor = System.Drawing.Color.White;
			this.txtOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtOffset.Location = new System.Drawing.Point(111, 42);
			this.txtOffset.Name = "txtOffset";
			this.txtOffset.TabIndex = 2;
			this.txtOffset.Text = "txtOffset";
			this.ToolTip.SetToolTip(this.txtOffset, "Gibt den vertikalen Abstand zur ursprünglichen Geländelinie an (+ nach oben, - na" +
				"ch unten)");
			this.txtOffset.Leave += new System.EventHandler(this.txtOffset_Leave);
			// 
			// lblOffset
			// 
			this.lblOffset.BackColor = System.Drawing.SystemColors.Window;
			this.lblOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblOffset.Location = new System.Drawing.Point(12, 42);
			this.lblOffset.Name = "lblOffset";
			this.lblOffset.Size = new System.Drawing.Size(100, 20);
			this.lblOffset.TabIndex = 1;
			this.lblOffset.Text = "Abstand";
			this.lblOffset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ToolTip.SetToolTip(this.lblOffset, "Gibt den vertikalen Abstand zur ursprünglichen Geländelinie an (+ nach oben, - na" +
				"ch unten)");
			// 
			// txtBorderlineCode
			// 
			this.txtBorderlineCode.BackColor = System.Drawing.Color.White;
			this.txtBorderlineCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtBorderlineCode.Location = new System.Drawing.Point(111, 68);
			this.txtBorderlineCode.Name = "txtBorderlineCode";
			this.txtBorderlineCode.TabIndex = 4;
			this.txtBorderlineCode.Text = "txtBorderlineCode";
			this.ToolTip.SetToolTip(this.txtBorderlineCode, "Gibt die Kennzahl der Geländelinie nach REB-VB 21.013 an");
			this.txtBorderlineCode.Leave += new System.EventHandler(this.txtBorderlineCode_Leave);
			// 
			// lblBorderlineCode
			// 
			this.lblBorderlineCode.BackColor = System.Drawing.SystemColors.Window;
			this.lblBorderlineCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblBorderlineCode.Location = new System.Drawing.Point(12, 68);
			this.lblBorderlineCode.Name = "lblBorderlineCode";
			this.lblBorderlineCode.Size = new System.Drawing.Size(100, 20);
			this.lblBorderlineCode.TabIndex = 3;
			this.lblBorderlineCode.Text = "REB Kennzahl";
			this.lblBorderlineCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ToolTip.SetToolTip(this.lblBorderlineCode, "Gibt die Kennzahl der Geländelinie nach REB-VB 21.013 an");
			// 
			// chkDrawParalell
			// 
			this.chkDrawParalell.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkDrawParalell.Location = new System.Drawing.Point(17, 10);
			this.chkDrawParalell.Name = "chkDrawParalell";
			this.chkDrawParalell.Size = new System.Drawing.Size(149, 24);
			this.chkDrawParalell.TabIndex = 0;
			this.chkDrawParalell.Text = "Paralelle einfügen";
			this.ToolTip.SetToolTip(this.chkDrawParalell, "Gibt an, ob eine Paralelle (z.B. als Humusschicht) zur Geländelinie gezeichnet we" +
				"rden soll");
			this.chkDrawParalell.CheckedChanged += new System.EventHandler(this.chkDrawParalell_CheckedChanged);
			// 
			// CDlg123QS_Paralell
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(335, 112);
			this.Controls.Add(this.chkDrawParalell);
			this.Controls.Add(this.txtOffset);
			this.Controls.Add(this.lblOffset);
			this.Controls.Add(this.txtBorderlineCode);
			this.Controls.Add(this.lblBorderlineCode);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CDlg123QS_Paralell";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Paralelle zur Geländelinie";
			this.ResumeLayout(false);

		}
		#endregion

		public void GetData(out bool bDrawParalell, out double dDistance, out string sBorderlineCode)
		{
			bDrawParalell = this.chkDrawParalell.Checked;
			// Unlike the Leave handler this parse has no fallback; txtOffset_Leave is run first
			// so the text is normalised even when the field was never left.
			txtOffset_Leave(this, System.EventArgs.Empty);
			dDistance = Convert.ToDouble(this.txtOffset.Text, null);
			sBorderlineCode = this.txtBorderlineCode.Text;
		}

		private void chkDrawParalell_CheckedChanged(object sender, System.EventArgs e)
		{
			this.lblOffset.Enabled = this.chkDrawParalell.Checked;
			this.txtOffset.Enabled = this.chkDrawParalell.Checked;
			this.lblBorderlineCode.Enabled = this.chkDrawParalell.Checked;
			this.txtBorderlineCode.Enabled = this.chkDrawParalell.Checked;
		}

		/// <summary>
		/// Both unparsable text and zero become -0.1, so the field never holds a zero offset. For
		/// example, "abc" or "0" is rewritten as -0.1 in WidthMask format.
		/// </summary>
		private void txtOffset_Leave(object sender, System.EventArgs e)
		{
			double dOff;
			try
			{
				dOff = Convert.ToDouble(this.txtOffset.Text, null);
			}
			catch
			{
				dOff = -0.1;
			}
			if(dOff == 0.0)
				dOff = -0.1;

			this.txtOffset.Text = dOff.ToString(ComManager.WidthMask);
		}

		/// <summary>
		/// Keeps only the first two characters, so "123" becomes "12". Shorter or empty text is
		/// left as it is.
		/// </summary>
		private void txtBorderlineCode_Leave(object sender, System.EventArgs e)
		{
			if(this.txtBorderlineCode.Text.Length > 2)
				this.txtBorderlineCode.Text = this.txtBorderlineCode.Text.Substring(0, 2);
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			m_pComMgr.IApp.CallHelp(C123HELP_QSECT_DRAW_SURFACE);		
		}
	}
}
