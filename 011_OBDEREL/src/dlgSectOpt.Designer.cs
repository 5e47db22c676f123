using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace OBDEREL;

[DesignerGenerated]
public partial class dlgSectOpt : Form
{
	private System.ComponentModel.IContainer components;

	internal System.Windows.Forms.TabControl tabMain;

	internal System.Windows.Forms.TabPage tabGeneral;

	internal System.Windows.Forms.TabPage tabTerrains;

	internal System.Windows.Forms.TabPage tabRows;

	internal System.Windows.Forms.TabPage tabProps;

	internal System.Windows.Forms.TabPage tabAreas;

	internal UsrTerrTab usrTerrTab;

	internal usrRowTab usrRowTab;

	internal UsrPropTab usrPropTab;

	internal UsrAreaTab usrAreaTab;

	internal System.Windows.Forms.ListBox lstSections;

	internal System.Windows.Forms.Button btnPrevSection;

	internal System.Windows.Forms.Button btnNextSection;

	internal System.Windows.Forms.Button btnZoom;

	internal System.Windows.Forms.Button btnHelp;

	internal System.Windows.Forms.Button btnCancel;

	internal System.Windows.Forms.Button btnOk;

	internal System.Windows.Forms.Label lblListCaption;

	internal System.Windows.Forms.Button btnUpdate;

	internal System.Windows.Forms.Button btnRemoveSection;

	internal System.Windows.Forms.UserControl usrGenTab;

	internal System.Windows.Forms.ToolTip ttip;

	internal System.Windows.Forms.CheckBox CheckBoxAutoZoom;

	[DebuggerNonUserCode]
	public dlgSectOpt()
	{
		FormClosing += (sender, e) => closing();
		Load += dlgSectOpt_Load;
		_iLastSelTab = -1;
		_bUpdating = true;
		InitializeComponent();
	}

	[DebuggerNonUserCode]
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	[System.Diagnostics.DebuggerStepThrough]
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OBDEREL.dlgSectOpt));
		this.tabMain = new System.Windows.Forms.TabControl();
		this.tabGeneral = new System.Windows.Forms.TabPage();
		this.tabTerrains = new System.Windows.Forms.TabPage();
		this.usrTerrTab = new UsrTerrTab();
		this.tabRows = new System.Windows.Forms.TabPage();
		this.usrRowTab = new usrRowTab();
		this.tabProps = new System.Windows.Forms.TabPage();
		this.usrPropTab = new UsrPropTab();
		this.tabAreas = new System.Windows.Forms.TabPage();
		this.usrAreaTab = new UsrAreaTab();
		this.lstSections = new System.Windows.Forms.ListBox();
		this.btnPrevSection = new System.Windows.Forms.Button();
		this.btnNextSection = new System.Windows.Forms.Button();
		this.btnZoom = new System.Windows.Forms.Button();
		this.btnHelp = new System.Windows.Forms.Button();
		this.btnCancel = new System.Windows.Forms.Button();
		this.btnOk = new System.Windows.Forms.Button();
		this.btnUpdate = new System.Windows.Forms.Button();
		this.lblListCaption = new System.Windows.Forms.Label();
		this.ttip = new System.Windows.Forms.ToolTip(this.components);
		this.btnRemoveSection = new System.Windows.Forms.Button();
		this.CheckBoxAutoZoom = new System.Windows.Forms.CheckBox();
		this.tabMain.SuspendLayout();
		this.tabTerrains.SuspendLayout();
		this.tabRows.SuspendLayout();
		this.tabProps.SuspendLayout();
		this.tabAreas.SuspendLayout();
		base.SuspendLayout();
		this.tabMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.tabMain.Controls.Add(this.tabGeneral);
		this.tabMain.Controls.Add(this.tabTerrains);
		this.tabMain.Controls.Add(this.tabRows);
		this.tabMain.Controls.Add(this.tabProps);
		this.tabMain.Controls.Add(this.tabAreas);
		this.tabMain.Location = new System.Drawing.Point(3, 3);
		this.tabMain.Name = "tabMain";
		this.tabMain.SelectedIndex = 0;
		this.tabMain.Size = new System.Drawing.Size(574, 621);
		this.tabMain.TabIndex = 0;
		this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
		this.tabGeneral.Location = new System.Drawing.Point(4, 22);
		this.tabGeneral.Name = "tabGeneral";
		this.tabGeneral.Size = new System.Drawing.Size(566, 556);
		this.tabGeneral.TabIndex = 0;
		this.tabGeneral.Text = "Allgemein";
		this.tabTerrains.Controls.Add(this.usrTerrTab);
		this.tabTerrains.Location = new System.Drawing.Point(4, 22);
		this.tabTerrains.Name = "tabTerrains";
		this.tabTerrains.Size = new System.Drawing.Size(566, 595);
		this.tabTerrains.TabIndex = 1;
		this.tabTerrains.Text = "Geländelinien";
		this.usrTerrTab.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.usrTerrTab.BackColor = System.Drawing.SystemColors.Control;
		this.usrTerrTab.Location = new System.Drawing.Point(5, 9);
		this.usrTerrTab.Name = "usrTerrTab";
		this.usrTerrTab.Size = new System.Drawing.Size(558, 581);
		this.usrTerrTab.TabIndex = 0;
		this.tabRows.Controls.Add(this.usrRowTab);
		this.tabRows.Location = new System.Drawing.Point(4, 22);
		this.tabRows.Name = "tabRows";
		this.tabRows.Size = new System.Drawing.Size(566, 556);
		this.tabRows.TabIndex = 2;
		this.tabRows.Text = "Zeilen";
		this.usrRowTab.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.usrRowTab.Location = new System.Drawing.Point(5, 9);
		this.usrRowTab.Name = "usrRowTab";
		this.usrRowTab.Size = new System.Drawing.Size(558, 542);
		this.usrRowTab.TabIndex = 0;
		this.tabProps.Controls.Add(this.usrPropTab);
		this.tabProps.Location = new System.Drawing.Point(4, 22);
		this.tabProps.Name = "tabProps";
		this.tabProps.Size = new System.Drawing.Size(566, 556);
		this.tabProps.TabIndex = 3;
		this.tabProps.Text = "Stützstellen";
		this.usrPropTab.Location = new System.Drawing.Point(5, 9);
		this.usrPropTab.Name = "usrPropTab";
		this.usrPropTab.Size = new System.Drawing.Size(410, 485);
		this.usrPropTab.TabIndex = 0;
		this.tabAreas.Controls.Add(this.usrAreaTab);
		this.tabAreas.Location = new System.Drawing.Point(4, 22);
		this.tabAreas.Name = "tabAreas";
		this.tabAreas.Size = new System.Drawing.Size(566, 556);
		this.tabAreas.TabIndex = 4;
		this.tabAreas.Text = "Flächen";
		this.usrAreaTab.Location = new System.Drawing.Point(5, 9);
		this.usrAreaTab.Name = "usrAreaTab";
		this.usrAreaTab.Size = new System.Drawing.Size(466, 486);
		this.usrAreaTab.TabIndex = 0;
		this.lstSections.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		this.lstSections.Location = new System.Drawing.Point(587, 41);
		this.lstSections.Name = "lstSections";
		this.lstSections.Size = new System.Drawing.Size(128, 251);
		this.lstSections.TabIndex = 2;
		this.lstSections.SelectedIndexChanged += new System.EventHandler(this.lstSections_SelectedIndexChanged);
		this.btnPrevSection.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		this.btnPrevSection.Image = (System.Drawing.Image)resources.GetObject("btnPrevSection.Image");
		this.btnPrevSection.Location = new System.Drawing.Point(658, 298);
		this.btnPrevSection.Name = "btnPrevSection";
		this.btnPrevSection.Size = new System.Drawing.Size(26, 25);
		this.btnPrevSection.TabIndex = 5;
		this.ttip.SetToolTip(this.btnPrevSection, "Setzt den vorhergehenden Schnitt aktuell");
		this.btnPrevSection.Click += new System.EventHandler(this.btnPrevSection_Click);
		this.btnNextSection.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		this.btnNextSection.Image = (System.Drawing.Image)resources.GetObject("btnNextSection.Image");
		this.btnNextSection.Location = new System.Drawing.Point(689, 298);
		this.btnNextSection.Name = "btnNextSection";
		this.btnNextSection.Size = new System.Drawing.Size(26, 25);
		this.btnNextSection.TabIndex = 6;
		this.ttip.SetToolTip(this.btnNextSection, "Setzt den nachfolgenden Schnitt aktuell");
		this.btnNextSection.Click += new System.EventHandler(this.btnNextSection_Click);
		this.btnZoom.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		this.btnZoom.Image = (System.Drawing.Image)resources.GetObject("btnZoom.Image");
		this.btnZoom.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
		this.btnZoom.Location = new System.Drawing.Point(627, 298);
		this.btnZoom.Name = "btnZoom";
		this.btnZoom.Size = new System.Drawing.Size(26, 25);
		this.btnZoom.TabIndex = 4;
		this.ttip.SetToolTip(this.btnZoom, "Zoomt zum aktuellen Schnitt");
		this.btnZoom.Click += new System.EventHandler(this.btnZoom_Click);
		this.btnHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.btnHelp.Location = new System.Drawing.Point(640, 594);
		this.btnHelp.Name = "btnHelp";
		this.btnHelp.Size = new System.Drawing.Size(75, 23);
		this.btnHelp.TabIndex = 10;
		this.btnHelp.Text = "Hilfe";
		this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
		this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btnCancel.Location = new System.Drawing.Point(640, 562);
		this.btnCancel.Name = "btnCancel";
		this.btnCancel.Size = new System.Drawing.Size(75, 23);
		this.btnCancel.TabIndex = 9;
		this.btnCancel.Text = "Abbrechen";
		this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
		this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.btnOk.Location = new System.Drawing.Point(640, 530);
		this.btnOk.Name = "btnOk";
		this.btnOk.Size = new System.Drawing.Size(75, 23);
		this.btnOk.TabIndex = 8;
		this.btnOk.Text = "Ok";
		this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
		this.btnUpdate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		this.btnUpdate.Image = (System.Drawing.Image)resources.GetObject("btnUpdate.Image");
		this.btnUpdate.Location = new System.Drawing.Point(596, 298);
		this.btnUpdate.Name = "btnUpdate";
		this.btnUpdate.Size = new System.Drawing.Size(26, 25);
		this.btnUpdate.TabIndex = 3;
		this.ttip.SetToolTip(this.btnUpdate, "Aktualisiert den gewählten Schnitt");
		this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
		this.lblListCaption.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		this.lblListCaption.Location = new System.Drawing.Point(587, 18);
		this.lblListCaption.Name = "lblListCaption";
		this.lblListCaption.Size = new System.Drawing.Size(100, 23);
		this.lblListCaption.TabIndex = 1;
		this.lblListCaption.Text = "lblListCaption";
		this.lblListCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.btnRemoveSection.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		this.btnRemoveSection.Image = (System.Drawing.Image)resources.GetObject("btnRemoveSection.Image");
		this.btnRemoveSection.Location = new System.Drawing.Point(689, 328);
		this.btnRemoveSection.Name = "btnRemoveSection";
		this.btnRemoveSection.Size = new System.Drawing.Size(26, 25);
		this.btnRemoveSection.TabIndex = 7;
		this.ttip.SetToolTip(this.btnRemoveSection, "Löscht die aktuellen Schnitt");
		this.btnRemoveSection.Click += new System.EventHandler(this.btnRemoveSection_Click);
		this.CheckBoxAutoZoom.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		this.CheckBoxAutoZoom.AutoSize = true;
		this.CheckBoxAutoZoom.Location = new System.Drawing.Point(598, 359);
		this.CheckBoxAutoZoom.Name = "CheckBoxAutoZoom";
		this.CheckBoxAutoZoom.Size = new System.Drawing.Size(73, 17);
		this.CheckBoxAutoZoom.TabIndex = 11;
		this.CheckBoxAutoZoom.Text = "Autozoom";
		this.CheckBoxAutoZoom.UseVisualStyleBackColor = true;
		this.CheckBoxAutoZoom.CheckedChanged += new System.EventHandler(this.CheckBoxAutoZoom_CheckedChanged);
		base.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		base.ClientSize = new System.Drawing.Size(726, 627);
		base.Controls.Add(this.CheckBoxAutoZoom);
		base.Controls.Add(this.btnRemoveSection);
		base.Controls.Add(this.lblListCaption);
		base.Controls.Add(this.btnUpdate);
		base.Controls.Add(this.btnPrevSection);
		base.Controls.Add(this.btnNextSection);
		base.Controls.Add(this.btnZoom);
		base.Controls.Add(this.btnHelp);
		base.Controls.Add(this.btnCancel);
		base.Controls.Add(this.btnOk);
		base.Controls.Add(this.lstSections);
		base.Controls.Add(this.tabMain);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
		base.MinimizeBox = false;
		base.MinimumSize = base.Size;
		base.Name = "dlgSectOpt";
		base.ShowInTaskbar = false;
		this.Text = "dlgSectOpt";
		this.tabMain.ResumeLayout(false);
		this.tabTerrains.ResumeLayout(false);
		this.tabRows.ResumeLayout(false);
		this.tabProps.ResumeLayout(false);
		this.tabAreas.ResumeLayout(false);
		base.ResumeLayout(false);
		base.PerformLayout();
	}
}
