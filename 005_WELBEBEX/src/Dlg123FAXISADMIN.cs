/*
 * Manages road axes and their applets. cmbProfiles lists the axes returned by
 * CRoadAxis.FillCollection, and lstAxes lists the applets of the axis selected there. Axis actions
 * make the selected axis active in ComManager before calling IRoadAxis, then refill the list and
 * reselect the returned index. Applet actions rely on UpdateAppletListbox having activated the
 * axis when it was selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C123AXGUI;

namespace WELBEBEX
{
	public class Dlg123FAXISADMIN : System.Windows.Forms.Form

	{
		#region Controls

		private System.Windows.Forms.ListBox lstAxes;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnAppletRename;
		private System.Windows.Forms.Button btnAppletDelete;
		private System.Windows.Forms.Button btnAxesDelete;
		#endregion

		private System.ComponentModel.IContainer components = null;

		// Interface pointers to be used everywhere in the program->globals
		private ComManager _pComMgr;
		private System.Windows.Forms.Label lblProfiles, lblArea;
		private System.Windows.Forms.ComboBox cmbProfiles;
		private System.Windows.Forms.Button btnAxesInsert;
		private System.Windows.Forms.Button btnAxesRename;

		public Dlg123FAXISADMIN(

			// mandatory tlb interface pointer: c123-interface connection
			ComManager pComMgr
			)

		{
			InitializeComponent();

			// store C123 interface pointers 
			_pComMgr = pComMgr;
		}

		/// <summary>
		/// Clean-up-> automatically executed before the Dialog is destroyed (form ends)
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer support method- do not reformat or edit with source code editor
		/// </summary>
		private void InitializeComponent()
		{
			this.lstAxes = new System.Windows.Forms.ListBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lblArea = new System.Windows.Forms.Label();
			this.cmbProfiles = new System.Windows.Forms.ComboBox();
			this.lblProfiles = new System.Windows.Forms.Label();
			this.btnAxesInsert = new System.Windows.Forms.Button();
			this.btnAppletRename = new System.Windows.Forms.Button();
			this.btnAppletDelete = new System.Windows.Forms.Button();
			this.btnAxesDelete = new System.Windows.Forms.Button();
			this.btnAxesRename = new System.Windows.Forms.Button();
			this.lblArea.SuspendLayout();
			this.SuspendLayout();
			// 
			// lstAxes
			// 
			this.lstAxes.Location = new System.Drawing.Point(240, 8);
			this.lstAxes.Name = "lstAxes";
			this.lstAxes.Size = new System.Drawing.Size(248, 134);
			this.lstAxes.TabIndex = 6;
			this.lstAxes.SelectedIndexChanged += new System.EventHandler(this.lstAxes_SelectedIndexChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "groupBox1";
			// 
			// lblArea
			// 
			this.lblArea.Controls.Add(this.cmbProfiles);
			this.lblArea.Controls.Add(this.lblProfiles);
			this.lblArea.Location = new System.Drawing.Point(8, 8);
			this.lblArea.Name = "lblArea";
			this.lblArea.Size = new System.Drawing.Size(224, 120);
			this.lblArea.TabIndex = 1;
			this.lblArea.Text = " ";
			// 
			// cmbProfiles
			// 
			this.cmbProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbProfiles.Location = new System.Drawing.Point(24, 16);
			this.cmbProfiles.Name = "cmbProfiles";
			this.cmbProfiles.Size = new System.Drawing.Size(112, 21);
			this.cmbProfiles.TabIndex = 0;
			this.cmbProfiles.SelectedIndexChanged += new System.EventHandler(this.cmbProfiles_SelectedIndexChanged);
			// 
			// lblProfiles
			// 
			this.lblProfiles.Location = new System.Drawing.Point(152, 16);
			this.lblProfiles.Name = "lblProfiles";
			this.lblProfiles.Size = new System.Drawing.Size(56, 21);
			this.lblProfiles.TabIndex = 1;
			this.lblProfiles.Text = "Profile";
			this.lblProfiles.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnAxesInsert
			// 
			this.btnAxesInsert.Location = new System.Drawing.Point(32, 64);
			this.btnAxesInsert.Name = "btnAxesInsert";
			this.btnAxesInsert.TabIndex = 3;
			this.btnAxesInsert.Text = "Einfügen";
			this.btnAxesInsert.Click += new System.EventHandler(this.btnAxesInsert_Click);
			// 
			// btnAppletRename
			// 
			this.btnAppletRename.Location = new System.Drawing.Point(536, 8);
			this.btnAppletRename.Name = "btnAppletRename";
			this.btnAppletRename.TabIndex = 9;
			this.btnAppletRename.Text = "Benennen";
			this.btnAppletRename.Click += new System.EventHandler(this.btnAppletRename_Click);
			// 
			// btnAppletDelete
			// 
			this.btnAppletDelete.Location = new System.Drawing.Point(536, 88);
			this.btnAppletDelete.Name = "btnAppletDelete";
			this.btnAppletDelete.TabIndex = 11;
			this.btnAppletDelete.Text = "Löschen";
			this.btnAppletDelete.Click += new System.EventHandler(this.btnAppletDelete_Click);
			// 
			// btnAxesDelete
			// 
			this.btnAxesDelete.Location = new System.Drawing.Point(104, 64);
			this.btnAxesDelete.Name = "btnAxesDelete";
			this.btnAxesDelete.TabIndex = 4;
			this.btnAxesDelete.Text = "Löschen";
			this.btnAxesDelete.Click += new System.EventHandler(this.btnAxesDelete_Click);
			// 
			// btnAxesRename
			// 
			this.btnAxesRename.Location = new System.Drawing.Point(176, 64);
			this.btnAxesRename.Name = "btnAxesRename";
			this.btnAxesRename.TabIndex = 5;
			this.btnAxesRename.Text = "Benennen";
			this.btnAxesRename.Click += new System.EventHandler(this.btnAxesRename_Click);
			// 
			// Dlg123FAXISADMIN
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(626, 150);
			this.Controls.Add(this.btnAxesRename);
			this.Controls.Add(this.btnAppletDelete);
			this.Controls.Add(this.btnAppletRename);
			this.Controls.Add(this.btnAxesDelete);
			this.Controls.Add(this.btnAxesInsert);
			this.Controls.Add(this.lblArea);
			this.Controls.Add(this.lstAxes);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Dlg123FAXISADMIN";
			this.ShowInTaskbar = false;
			this.Text = "Dlg123FAXISADMIN";
			this.Load += new System.EventHandler(this.Dlg123FAXISADMIN_Load);
			this.lblArea.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void Dlg123FAXISADMIN_Load(object sender, EventArgs e)
		{
			lblArea.Text = "Achsen einfügen aus Profil";
			lblProfiles.Text = "Profile";
			btnAxesInsert.Text = "Einfügen";

			btnAppletRename.Text = "Benennen";
			btnAppletDelete.Text = "Löschen";

			// Setting the returned index raises cmbProfiles_SelectedIndexChanged, which loads the
			// applet list.
			cmbProfiles.SelectedIndex = CRoadAxis.FillCollection(_pComMgr, cmbProfiles.Items);
		}

		private void btnAxesInsert_Click(object sender, EventArgs e)
		{
			CRoadAxis pAxis = new CRoadAxis();

			// Nothing happens without a selected profile.
			if (cmbProfiles.SelectedIndex < 0) return;

			// StoreTo receives the selected list item. On success the list is refilled and the
			// returned index reselected.
			if (pAxis.StoreTo(_pComMgr, (CAxesListItem)cmbProfiles.SelectedItem))
			{
				cmbProfiles.SelectedIndex = CRoadAxis.FillCollection(_pComMgr, cmbProfiles.Items);
			}
		}

		private void btnAxesDelete_Click(object sender, EventArgs e)
		{
			if (cmbProfiles.SelectedIndex < 0) return;

			CAxesListItem pAxisItem = (CAxesListItem)cmbProfiles.SelectedItem;
			_pComMgr.SetActiveAxis(pAxisItem.AxisDataIndex);

			// Remove acts on the active axis, hence the SetActiveAxis call just before.
			_pComMgr.IRoadAxis.Remove();

			cmbProfiles.SelectedIndex = CRoadAxis.FillCollection(_pComMgr, cmbProfiles.Items);
		}

		private void btnAxesRename_Click(object sender, EventArgs e)
		{
			if (cmbProfiles.SelectedIndex < 0) return;

			CAxesListItem pAxisItem = (CAxesListItem)cmbProfiles.SelectedItem;
			_pComMgr.SetActiveAxis(pAxisItem.AxisDataIndex);

			Dlg123Rename RenameDlg = new Dlg123Rename(_pComMgr.IRoadAxis.Name, LanguageHelper.RM.GetString("STR_AXIS_NAME"), LanguageHelper.RM.GetString("STR_RENAME_AXIS"));

			// The axis name changes only when the rename dialog ends with OK.
			if (RenameDlg.ShowDialog(this) == DialogResult.OK)
			{
				_pComMgr.IRoadAxis.Name = RenameDlg.NewName;
				cmbProfiles.SelectedIndex = CRoadAxis.FillCollection(_pComMgr, cmbProfiles.Items);
			}
		}

		private void btnAppletRename_Click(object sender, EventArgs e)
		{
			if (lstAxes.SelectedIndex < 0) return;

			CRoadAxisApplet pApplet = (CRoadAxisApplet)lstAxes.SelectedItem;

			Dlg123Rename RenameDlg = new Dlg123Rename(pApplet.Name, LanguageHelper.RM.GetString("STR_AXIS_APPLET_NAME"), LanguageHelper.RM.GetString("STR_RENAME_APPLET"));

			if (RenameDlg.ShowDialog(this) == DialogResult.OK)
			{
				// SetAppletName works on the active axis, which UpdateAppletListbox set when this
				// axis was selected.
				_pComMgr.IRoadAxis.SetAppletName(pApplet.AppletIndex, RenameDlg.NewName);
				UpdateAppletListbox();
			}
		}

		private void btnAppletDelete_Click(object sender, EventArgs e)
		{
			if (lstAxes.SelectedIndex < 0) return;

			CRoadAxisApplet pApplet = (CRoadAxisApplet)lstAxes.SelectedItem;
			string strMsg = LanguageHelper.RM.GetString("MSG_APPLETDELETEREMIND1");
			strMsg += "   <" + pApplet.Name + ">\n";
			strMsg += LanguageHelper.RM.GetString("MSG_APPLETDELETEREMIND2");

			// Deletion runs only after the user confirms with OK.
			if (MessageBox.Show(strMsg, "", MessageBoxButtons.OKCancel) != DialogResult.OK) return;

			_pComMgr.IRoadAxis.RemoveApplet(pApplet.AppletIndex);
			UpdateAppletListbox();
		}

		private void UpdateAppletListbox()
		{
			lstAxes.Items.Clear();

			//-> fetch the applets for the selected axis
			CAxesListItem pAxisItem = (CAxesListItem)cmbProfiles.SelectedItem;
			// No applets are listed if no profile is selected, because SelectedItem is null then.
			if (pAxisItem == null)
			{
				btnAppletRename.Enabled = false;
				btnAppletDelete.Enabled = false;
				return;
			}
			_pComMgr.SetActiveAxis(pAxisItem.AxisDataIndex);

			CRoadAxisApplet.FillListBox(lstAxes.Items, _pComMgr);

			// The buttons are enabled only when applets exist. After that,
			// lstAxes_SelectedIndexChanged ties them to the selection.
			btnAppletRename.Enabled = (lstAxes.Items.Count > 0);
			btnAppletDelete.Enabled = (lstAxes.Items.Count > 0);
		}

		private void cmbProfiles_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateAppletListbox();
		}

		private void lstAxes_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Both buttons need a selected applet, because their handlers read SelectedItem.
			btnAppletRename.Enabled = lstAxes.SelectedIndex >= 0;
			btnAppletDelete.Enabled = lstAxes.SelectedIndex >= 0;
		}

	}
}
