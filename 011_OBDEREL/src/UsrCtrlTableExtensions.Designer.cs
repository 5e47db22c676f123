using System.Diagnostics;
using System.Windows.Forms;

namespace OBDEREL;

public partial class UsrCtrlTableExtensions : UserControl
{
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
		this.lblCaption = new System.Windows.Forms.Label();
		this.txtLeft = new System.Windows.Forms.TextBox();
		this.lblLeft = new System.Windows.Forms.Label();
		this.txtRight = new System.Windows.Forms.TextBox();
		this.lblRight = new System.Windows.Forms.Label();
		this.ttip = new System.Windows.Forms.ToolTip(this.components);
		base.SuspendLayout();
		this.lblCaption.Location = new System.Drawing.Point(2, 2);
		this.lblCaption.Name = "lblCaption";
		this.lblCaption.Size = new System.Drawing.Size(100, 20);
		this.lblCaption.TabIndex = 20;
		this.lblCaption.Text = "Tabelle Überlänge";
		this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.txtLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.txtLeft.Location = new System.Drawing.Point(101, 22);
		this.txtLeft.Name = "txtLeft";
		this.txtLeft.TabIndex = 17;
		this.txtLeft.Text = "txtLeft";
		this.ttip.SetToolTip(this.txtLeft, "Gibt die Länge des Zeilenbeschriftungsbereichen des Schnittes an");
		this.lblLeft.BackColor = System.Drawing.SystemColors.Window;
		this.lblLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.lblLeft.Location = new System.Drawing.Point(2, 22);
		this.lblLeft.Name = "lblLeft";
		this.lblLeft.Size = new System.Drawing.Size(100, 20);
		this.lblLeft.TabIndex = 16;
		this.lblLeft.Text = "Links";
		this.lblLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.ttip.SetToolTip(this.lblLeft, "Gibt die Länge des Zeilenbeschriftungsbereichen des Schnittes an");
		this.txtRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.txtRight.Location = new System.Drawing.Point(101, 41);
		this.txtRight.Name = "txtRight";
		this.txtRight.TabIndex = 19;
		this.txtRight.Text = "txtRight";
		this.ttip.SetToolTip(this.txtRight, "Gibt den rechten Überstand der Zeilen des Schnittes an");
		this.lblRight.BackColor = System.Drawing.SystemColors.Window;
		this.lblRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.lblRight.Location = new System.Drawing.Point(2, 41);
		this.lblRight.Name = "lblRight";
		this.lblRight.Size = new System.Drawing.Size(100, 20);
		this.lblRight.TabIndex = 18;
		this.lblRight.Text = "Rechts";
		this.lblRight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.ttip.SetToolTip(this.lblRight, "Gibt den rechten Überstand der Zeilen des Schnittes an");
		base.Controls.Add(this.lblCaption);
		base.Controls.Add(this.txtLeft);
		base.Controls.Add(this.lblLeft);
		base.Controls.Add(this.txtRight);
		base.Controls.Add(this.lblRight);
		base.Name = "UsrCtrlTableExtensions";
		base.Size = new System.Drawing.Size(204, 64);
		base.ResumeLayout(false);
	}
}
