/*
 * Small modal dialog that edits one name. The constructor prefills the text box, its label and the
 * window title. The caller reads NewName after ShowDialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C123AXGUI;

namespace WELBEBEX
{
	public class Dlg123Rename : System.Windows.Forms.Form
	{

		#region Controls

		private System.Windows.Forms.Button btnOk, btnCancel;

		#endregion

		#region local control indices for error handling

		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblName;

		#endregion

		#region local data

		private System.ComponentModel.Container components = null;     // enables automatic disposal of components, if used

		#endregion



		public Dlg123Rename(string strName, string strCtrlLabel, string strTitle)
		{
			InitializeComponent();

			txtName.Text = strName;
			lblName.Text = strCtrlLabel;
			this.Text = strTitle;
		}

		#region Clean-up

		/// <summary>
		/// Clean-up code: is automatically executed before form ends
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

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer support method- do not reformat or edit with source code editor
		/// </summary>
		private void InitializeComponent()
		{
			this.txtName = new System.Windows.Forms.TextBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(8, 24);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(248, 20);
			this.txtName.TabIndex = 0;
			this.txtName.Text = "txtName";
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(104, 56);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "Ok";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(184, 56);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Abbrechen";
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(8, 8);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(248, 16);
			this.lblName.TabIndex = 3;
			this.lblName.Text = "lblName";
			// 
			// Dlg123Rename
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(264, 94);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.txtName);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Dlg123Rename";
			this.Text = "Dlg123Rename";
			this.Load += new System.EventHandler(this.Dlg123Rename_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void Dlg123Rename_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The Ok button's DialogResult is OK, so clicking it closes the dialog with that result
		/// without any code here.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
		}

		public string NewName
		{
			// Read straight from the text box, so it returns the text exactly as typed, including
			// an empty string.
			get { return txtName.Text; }
		}
	}
}
