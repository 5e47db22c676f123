/*
 * A WinForms user control that edits the general settings of a longitudinal section held in a
 * C123SECTOPT options object. These settings are the description, the associated axis, the scale
 * and height factors, the scale value, the reference height, visibility margins, table extensions,
 * axis-description text and gradient drawing. Initialize must run first: it keeps the options and
 * hands the same field to three child controls. DisplayLSGeneralData copies values from _Opt.ISect
 * into the controls, and StoreLSGeneralData writes them back, delegating each child's part to that
 * child. Flags are exchanged with ISect as integers, with -1 written for checked and 0 for
 * unchecked; any nonzero value reads as true.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace OBDEREL;

[DesignerGenerated]
public partial class UsrLSectGenTab : UserControl
{
	/// <summary>
	/// Container that owns non-control components such as the tooltip, so that Dispose can release
	/// them together.
	/// </summary>
	private IContainer components;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("GroupBox8")]
	private GroupBox _GroupBox8;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("lblGradientRightPlusLength")]
	private Label _lblGradientRightPlusLength;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("lblGradientLeftPlusLength")]
	private Label _lblGradientLeftPlusLength;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("txtGradientRightPlusLength")]
	private TextBox _txtGradientRightPlusLength;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("txtGradientLeftPlusLength")]
	private TextBox _txtGradientLeftPlusLength;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("chkGradientDrawRightCloser")]
	private CheckBox _chkGradientDrawRightCloser;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("chkGradientDrawLeftCloser")]
	private CheckBox _chkGradientDrawLeftCloser;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("btnGradientUpdateUserPoly")]
	private Button _btnGradientUpdateUserPoly;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("chkGradientDraw")]
	private CheckBox _chkGradientDraw;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("lblAssociatedAxis")]
	private Label _lblAssociatedAxis;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("txtScaleFactor")]
	private TextBox _txtScaleFactor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("lblScaleFactor")]
	private Label _lblScaleFactor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("lblScaleValue")]
	private Label _lblScaleValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("lblRefHeight")]
	private Label _lblRefHeight;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("usrRefHeight")]
	private UsrCtrlRefHeight _usrRefHeight;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("txtAssociated")]
	private TextBox _txtAssociated;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("lblAssociated")]
	private Label _lblAssociated;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("txtDescription")]
	private TextBox _txtDescription;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("lbDescription")]
	private Label _lbDescription;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("usrTableExtensions")]
	private UsrCtrlTableExtensions _usrTableExtensions;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("usrVisibiltyMargins")]
	private UsrCtrlVisibiltyMargins _usrVisibiltyMargins;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("cmbScaleValue")]
	private C123ComboBox _cmbScaleValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("txtHeightFactor")]
	private TextBox _txtHeightFactor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("lblHeightFactor")]
	private Label _lblHeightFactor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("chkHasDescriptionAxis")]
	private CheckBox _chkHasDescriptionAxis;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("txtAxisDescTextHeight")]
	private TextBox _txtAxisDescTextHeight;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("lblAxisTextHeight")]
	private Label _lblAxisTextHeight;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[AccessedThroughProperty("ttip")]
	private ToolTip _ttip;

	/// <summary>
	/// Options set by Initialize; every handler and every Display or Store method reads the section
	/// through _Opt.ISect, so Initialize must have run before any of them.
	/// </summary>
	private C123SECTOPT _Opt;

	/// <summary>
	/// The section from _Opt.ISect, cast to the interop section type when Initialize runs.
	/// </summary>
	private Interop.C123YardXRXLib.Co123Sect _itfSect;

	internal virtual GroupBox GroupBox8
	{
		get
		{
			return _GroupBox8;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_GroupBox8 = value;
		}
	}

	internal virtual Label lblGradientRightPlusLength
	{
		get
		{
			return _lblGradientRightPlusLength;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_lblGradientRightPlusLength = value;
		}
	}

	internal virtual Label lblGradientLeftPlusLength
	{
		get
		{
			return _lblGradientLeftPlusLength;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_lblGradientLeftPlusLength = value;
		}
	}

	internal virtual TextBox txtGradientRightPlusLength
	{
		get
		{
			return _txtGradientRightPlusLength;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_txtGradientRightPlusLength = value;
		}
	}

	internal virtual TextBox txtGradientLeftPlusLength
	{
		get
		{
			return _txtGradientLeftPlusLength;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_txtGradientLeftPlusLength = value;
		}
	}

	internal virtual CheckBox chkGradientDrawRightCloser
	{
		get
		{
			return _chkGradientDrawRightCloser;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_chkGradientDrawRightCloser = value;
		}
	}

	internal virtual CheckBox chkGradientDrawLeftCloser
	{
		get
		{
			return _chkGradientDrawLeftCloser;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_chkGradientDrawLeftCloser = value;
		}
	}

	internal virtual Button btnGradientUpdateUserPoly
	{
		get
		{
			return _btnGradientUpdateUserPoly;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			// Moves the Click handler from the previous button to the newly assigned one, so the
			// handler stays attached to whichever instance the property holds; the assignment in
			// InitializeComponent is what wires the event.
			EventHandler value2 = btnGradientUpdateUserPoly_Click;
			Button btnGradientUpdateUserPoly = _btnGradientUpdateUserPoly;
			if (btnGradientUpdateUserPoly != null)
			{
				btnGradientUpdateUserPoly.Click -= value2;
			}
			_btnGradientUpdateUserPoly = value;
			btnGradientUpdateUserPoly = _btnGradientUpdateUserPoly;
			if (btnGradientUpdateUserPoly != null)
			{
				btnGradientUpdateUserPoly.Click += value2;
			}
		}
	}

	internal virtual CheckBox chkGradientDraw
	{
		get
		{
			return _chkGradientDraw;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			// Same handler-moving pattern as the button property, here for CheckedChanged.
			EventHandler value2 = chkGradientDraw_CheckedChanged;
			CheckBox chkGradientDraw = _chkGradientDraw;
			if (chkGradientDraw != null)
			{
				chkGradientDraw.CheckedChanged -= value2;
			}
			_chkGradientDraw = value;
			chkGradientDraw = _chkGradientDraw;
			if (chkGradientDraw != null)
			{
				chkGradientDraw.CheckedChanged += value2;
			}
		}
	}

	internal virtual Label lblAssociatedAxis
	{
		get
		{
			return _lblAssociatedAxis;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_lblAssociatedAxis = value;
		}
	}

	internal virtual TextBox txtScaleFactor
	{
		get
		{
			return _txtScaleFactor;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_txtScaleFactor = value;
		}
	}

	internal virtual Label lblScaleFactor
	{
		get
		{
			return _lblScaleFactor;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_lblScaleFactor = value;
		}
	}

	internal virtual Label lblScaleValue
	{
		get
		{
			return _lblScaleValue;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_lblScaleValue = value;
		}
	}

	internal virtual Label lblRefHeight
	{
		get
		{
			return _lblRefHeight;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_lblRefHeight = value;
		}
	}

	internal virtual UsrCtrlRefHeight usrRefHeight
	{
		get
		{
			return _usrRefHeight;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_usrRefHeight = value;
		}
	}

	internal virtual TextBox txtAssociated
	{
		get
		{
			return _txtAssociated;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_txtAssociated = value;
		}
	}

	internal virtual Label lblAssociated
	{
		get
		{
			return _lblAssociated;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_lblAssociated = value;
		}
	}

	internal virtual TextBox txtDescription
	{
		get
		{
			return _txtDescription;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_txtDescription = value;
		}
	}

	internal virtual Label lbDescription
	{
		get
		{
			return _lbDescription;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_lbDescription = value;
		}
	}

	internal virtual UsrCtrlTableExtensions usrTableExtensions
	{
		get
		{
			return _usrTableExtensions;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_usrTableExtensions = value;
		}
	}

	internal virtual UsrCtrlVisibiltyMargins usrVisibiltyMargins
	{
		get
		{
			return _usrVisibiltyMargins;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_usrVisibiltyMargins = value;
		}
	}

	internal virtual C123ComboBox cmbScaleValue
	{
		get
		{
			return _cmbScaleValue;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_cmbScaleValue = value;
		}
	}

	internal virtual TextBox txtHeightFactor
	{
		get
		{
			return _txtHeightFactor;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_txtHeightFactor = value;
		}
	}

	internal virtual Label lblHeightFactor
	{
		get
		{
			return _lblHeightFactor;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_lblHeightFactor = value;
		}
	}

	internal virtual CheckBox chkHasDescriptionAxis
	{
		get
		{
			return _chkHasDescriptionAxis;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			// Same pattern; because the handler writes to _Opt.ISect, it must not fire before
			// Initialize has set _Opt.
			EventHandler value2 = chkHasDescriptionAxis_CheckedChanged;
			CheckBox chkHasDescriptionAxis = _chkHasDescriptionAxis;
			if (chkHasDescriptionAxis != null)
			{
				chkHasDescriptionAxis.CheckedChanged -= value2;
			}
			_chkHasDescriptionAxis = value;
			chkHasDescriptionAxis = _chkHasDescriptionAxis;
			if (chkHasDescriptionAxis != null)
			{
				chkHasDescriptionAxis.CheckedChanged += value2;
			}
		}
	}

	internal virtual TextBox txtAxisDescTextHeight
	{
		get
		{
			return _txtAxisDescTextHeight;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			// Same pattern for Leave, the event that commits the axis text height.
			EventHandler value2 = txtAxisDescTextHeight_Leave;
			TextBox txtAxisDescTextHeight = _txtAxisDescTextHeight;
			if (txtAxisDescTextHeight != null)
			{
				txtAxisDescTextHeight.Leave -= value2;
			}
			_txtAxisDescTextHeight = value;
			txtAxisDescTextHeight = _txtAxisDescTextHeight;
			if (txtAxisDescTextHeight != null)
			{
				txtAxisDescTextHeight.Leave += value2;
			}
		}
	}

	internal virtual Label lblAxisTextHeight
	{
		get
		{
			return _lblAxisTextHeight;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_lblAxisTextHeight = value;
		}
	}

	internal virtual ToolTip ttip
	{
		get
		{
			return _ttip;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_ttip = value;
		}
	}

	public UsrLSectGenTab()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Disposes the component container (and with it the tooltip) before the base class disposes
	/// the child controls.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	[DebuggerStepThrough]
	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		this.GroupBox8 = new System.Windows.Forms.GroupBox();
		this.lblGradientRightPlusLength = new System.Windows.Forms.Label();
		this.lblGradientLeftPlusLength = new System.Windows.Forms.Label();
		this.txtGradientRightPlusLength = new System.Windows.Forms.TextBox();
		this.txtGradientLeftPlusLength = new System.Windows.Forms.TextBox();
		this.chkGradientDrawRightCloser = new System.Windows.Forms.CheckBox();
		this.chkGradientDrawLeftCloser = new System.Windows.Forms.CheckBox();
		this.btnGradientUpdateUserPoly = new System.Windows.Forms.Button();
		this.chkGradientDraw = new System.Windows.Forms.CheckBox();
		this.lblAssociatedAxis = new System.Windows.Forms.Label();
		this.txtScaleFactor = new System.Windows.Forms.TextBox();
		this.lblScaleFactor = new System.Windows.Forms.Label();
		this.lblScaleValue = new System.Windows.Forms.Label();
		this.lblRefHeight = new System.Windows.Forms.Label();
		this.usrRefHeight = new OBDEREL.UsrCtrlRefHeight();
		this.txtAssociated = new System.Windows.Forms.TextBox();
		this.lblAssociated = new System.Windows.Forms.Label();
		this.txtDescription = new System.Windows.Forms.TextBox();
		this.lbDescription = new System.Windows.Forms.Label();
		this.usrTableExtensions = new OBDEREL.UsrCtrlTableExtensions();
		this.usrVisibiltyMargins = new OBDEREL.UsrCtrlVisibiltyMargins();
		this.cmbScaleValue = new OBDEREL.C123ComboBox();
		this.txtHeightFactor = new System.Windows.Forms.TextBox();
		this.lblHeightFactor = new System.Windows.Forms.Label();
		this.ttip = new System.Windows.Forms.ToolTip(components);
		this.chkHasDescriptionAxis = new System.Windows.Forms.CheckBox();
		this.txtAxisDescTextHeight = new System.Windows.Forms.TextBox();
		this.lblAxisTextHeight = new System.Windows.Forms.Label();
		this.GroupBox8.SuspendLayout();
		base.SuspendLayout();
		this.GroupBox8.Controls.Add(this.lblGradientRightPlusLength);
		this.GroupBox8.Controls.Add(this.lblGradientLeftPlusLength);
		this.GroupBox8.Controls.Add(this.txtGradientRightPlusLength);
		this.GroupBox8.Controls.Add(this.txtGradientLeftPlusLength);
		this.GroupBox8.Controls.Add(this.chkGradientDrawRightCloser);
		this.GroupBox8.Controls.Add(this.chkGradientDrawLeftCloser);
		this.GroupBox8.Controls.Add(this.btnGradientUpdateUserPoly);
		this.GroupBox8.Controls.Add(this.chkGradientDraw);
		this.GroupBox8.Location = new System.Drawing.Point(6, 244);
		this.GroupBox8.Name = "GroupBox8";
		this.GroupBox8.Size = new System.Drawing.Size(402, 125);
		this.GroupBox8.TabIndex = 37;
		this.GroupBox8.TabStop = false;
		this.GroupBox8.Text = " Gradiente ";
		this.lblGradientRightPlusLength.Location = new System.Drawing.Point(176, 90);
		this.lblGradientRightPlusLength.Name = "lblGradientRightPlusLength";
		this.lblGradientRightPlusLength.Size = new System.Drawing.Size(100, 20);
		this.lblGradientRightPlusLength.TabIndex = 7;
		this.lblGradientRightPlusLength.Text = "Überlänge rechts:";
		this.lblGradientRightPlusLength.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.lblGradientLeftPlusLength.Location = new System.Drawing.Point(176, 63);
		this.lblGradientLeftPlusLength.Name = "lblGradientLeftPlusLength";
		this.lblGradientLeftPlusLength.Size = new System.Drawing.Size(100, 20);
		this.lblGradientLeftPlusLength.TabIndex = 6;
		this.lblGradientLeftPlusLength.Text = "Überlänge links:";
		this.lblGradientLeftPlusLength.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.txtGradientRightPlusLength.Location = new System.Drawing.Point(284, 90);
		this.txtGradientRightPlusLength.Name = "txtGradientRightPlusLength";
		this.txtGradientRightPlusLength.Size = new System.Drawing.Size(64, 20);
		this.txtGradientRightPlusLength.TabIndex = 5;
		this.txtGradientRightPlusLength.Text = "TextBox1";
		this.txtGradientLeftPlusLength.Location = new System.Drawing.Point(284, 63);
		this.txtGradientLeftPlusLength.Name = "txtGradientLeftPlusLength";
		this.txtGradientLeftPlusLength.Size = new System.Drawing.Size(64, 20);
		this.txtGradientLeftPlusLength.TabIndex = 4;
		this.txtGradientLeftPlusLength.Text = "TextBox1";
		this.chkGradientDrawRightCloser.Location = new System.Drawing.Point(22, 88);
		this.chkGradientDrawRightCloser.Name = "chkGradientDrawRightCloser";
		this.chkGradientDrawRightCloser.Size = new System.Drawing.Size(104, 24);
		this.chkGradientDrawRightCloser.TabIndex = 3;
		this.chkGradientDrawRightCloser.Text = "Abschluß rechts";
		this.chkGradientDrawLeftCloser.Location = new System.Drawing.Point(22, 61);
		this.chkGradientDrawLeftCloser.Name = "chkGradientDrawLeftCloser";
		this.chkGradientDrawLeftCloser.Size = new System.Drawing.Size(104, 24);
		this.chkGradientDrawLeftCloser.TabIndex = 2;
		this.chkGradientDrawLeftCloser.Text = "Abschluß links";
		this.btnGradientUpdateUserPoly.Location = new System.Drawing.Point(176, 22);
		this.btnGradientUpdateUserPoly.Name = "btnGradientUpdateUserPoly";
		this.btnGradientUpdateUserPoly.Size = new System.Drawing.Size(172, 23);
		this.btnGradientUpdateUserPoly.TabIndex = 1;
		this.btnGradientUpdateUserPoly.Text = "Anwenderpolylinie anpassen";
		this.chkGradientDraw.Location = new System.Drawing.Point(22, 24);
		this.chkGradientDraw.Name = "chkGradientDraw";
		this.chkGradientDraw.Size = new System.Drawing.Size(104, 24);
		this.chkGradientDraw.TabIndex = 0;
		this.chkGradientDraw.Text = "Anzeigen";
		this.lblAssociatedAxis.Location = new System.Drawing.Point(2, 29);
		this.lblAssociatedAxis.Name = "lblAssociatedAxis";
		this.lblAssociatedAxis.Size = new System.Drawing.Size(100, 20);
		this.lblAssociatedAxis.TabIndex = 102;
		this.lblAssociatedAxis.Text = "Achsbezug";
		this.lblAssociatedAxis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.txtScaleFactor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.txtScaleFactor.Location = new System.Drawing.Point(101, 81);
		this.txtScaleFactor.Name = "txtScaleFactor";
		this.txtScaleFactor.Size = new System.Drawing.Size(100, 20);
		this.txtScaleFactor.TabIndex = 99;
		this.txtScaleFactor.Text = "txtScaleFactor";
		this.ttip.SetToolTip(this.txtScaleFactor, "Legt den Skalierungsfaktor des Längenschnitts fest");
		this.lblScaleFactor.BackColor = System.Drawing.SystemColors.Window;
		this.lblScaleFactor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.lblScaleFactor.Location = new System.Drawing.Point(2, 81);
		this.lblScaleFactor.Name = "lblScaleFactor";
		this.lblScaleFactor.Size = new System.Drawing.Size(100, 20);
		this.lblScaleFactor.TabIndex = 98;
		this.lblScaleFactor.Text = "Skalierung";
		this.lblScaleFactor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.ttip.SetToolTip(this.lblScaleFactor, "Legt den Skalierungsfaktor des Längenschnitts fest");
		this.lblScaleValue.BackColor = System.Drawing.SystemColors.Window;
		this.lblScaleValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.lblScaleValue.Location = new System.Drawing.Point(213, 132);
		this.lblScaleValue.Name = "lblScaleValue";
		this.lblScaleValue.Size = new System.Drawing.Size(100, 21);
		this.lblScaleValue.TabIndex = 100;
		this.lblScaleValue.Text = "Maßstab";
		this.lblScaleValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.ttip.SetToolTip(this.lblScaleValue, "Gibt den Maßstab des Querprofils an (wird nur für die Beschriftung herangezogen)");
		this.lblRefHeight.BackColor = System.Drawing.SystemColors.Window;
		this.lblRefHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.lblRefHeight.Location = new System.Drawing.Point(2, 132);
		this.lblRefHeight.Name = "lblRefHeight";
		this.lblRefHeight.Size = new System.Drawing.Size(100, 21);
		this.lblRefHeight.TabIndex = 97;
		this.lblRefHeight.Text = "Referenzhöhe";
		this.lblRefHeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.ttip.SetToolTip(this.lblRefHeight, "Legt die Referenzhöhe des Schnittes fest");
		this.usrRefHeight.Location = new System.Drawing.Point(101, 132);
		this.usrRefHeight.Name = "usrRefHeight";
		this.usrRefHeight.Size = new System.Drawing.Size(100, 21);
		this.usrRefHeight.TabIndex = 96;
		this.usrRefHeight.Text = "UsrCtrlRefHeight1";
		this.ttip.SetToolTip(this.usrRefHeight, "Legt die Referenzhöhe des Schnittes fest");
		this.txtAssociated.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.txtAssociated.Location = new System.Drawing.Point(101, 49);
		this.txtAssociated.Name = "txtAssociated";
		this.txtAssociated.ReadOnly = true;
		this.txtAssociated.Size = new System.Drawing.Size(100, 20);
		this.txtAssociated.TabIndex = 95;
		this.txtAssociated.Text = "txtAssociated";
		this.ttip.SetToolTip(this.txtAssociated, "Gibt an, auf welche Achse sich der Längenschnitt bezieht");
		this.lblAssociated.BackColor = System.Drawing.SystemColors.Window;
		this.lblAssociated.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.lblAssociated.Location = new System.Drawing.Point(2, 49);
		this.lblAssociated.Name = "lblAssociated";
		this.lblAssociated.Size = new System.Drawing.Size(100, 20);
		this.lblAssociated.TabIndex = 94;
		this.lblAssociated.Text = "Achse";
		this.lblAssociated.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.ttip.SetToolTip(this.lblAssociated, "Gibt an, auf welche Achse sich der Längenschnitt bezieht");
		this.txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.txtDescription.Location = new System.Drawing.Point(101, 2);
		this.txtDescription.Name = "txtDescription";
		this.txtDescription.Size = new System.Drawing.Size(100, 20);
		this.txtDescription.TabIndex = 93;
		this.txtDescription.Text = "txtDescription";
		this.ttip.SetToolTip(this.txtDescription, "Gibt die Bezeichnung des Längenschnitts an");
		this.lbDescription.BackColor = System.Drawing.SystemColors.Window;
		this.lbDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.lbDescription.Location = new System.Drawing.Point(2, 2);
		this.lbDescription.Name = "lbDescription";
		this.lbDescription.Size = new System.Drawing.Size(100, 20);
		this.lbDescription.TabIndex = 92;
		this.lbDescription.Text = "Bezeichnung";
		this.lbDescription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.ttip.SetToolTip(this.lbDescription, "Gibt die Bezeichnung des Längenschnitts an");
		this.usrTableExtensions.Location = new System.Drawing.Point(211, 160);
		this.usrTableExtensions.Name = "usrTableExtensions";
		this.usrTableExtensions.Size = new System.Drawing.Size(204, 64);
		this.usrTableExtensions.TabIndex = 91;
		this.usrVisibiltyMargins.Location = new System.Drawing.Point(0, 160);
		this.usrVisibiltyMargins.Name = "usrVisibiltyMargins";
		this.usrVisibiltyMargins.Size = new System.Drawing.Size(204, 64);
		this.usrVisibiltyMargins.TabIndex = 90;
		this.cmbScaleValue.BackColor = System.Drawing.SystemColors.Window;
		this.cmbScaleValue.Enabled2 = true;
		this.cmbScaleValue.Items.AddRange(new object[9] { "10", "50", "100", "200", "500", "1000", "2000", "5000", "10000" });
		this.cmbScaleValue.Location = new System.Drawing.Point(312, 132);
		this.cmbScaleValue.Name = "cmbScaleValue";
		this.cmbScaleValue.Size = new System.Drawing.Size(100, 21);
		this.cmbScaleValue.TabIndex = 101;
		this.cmbScaleValue.Text = "cmbScaleValue";
		this.ttip.SetToolTip(this.cmbScaleValue, "Gibt den Maßstab des Querprofils an (wird nur für die Beschriftung herangezogen)");
		this.txtHeightFactor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.txtHeightFactor.Location = new System.Drawing.Point(101, 100);
		this.txtHeightFactor.Name = "txtHeightFactor";
		this.txtHeightFactor.Size = new System.Drawing.Size(100, 20);
		this.txtHeightFactor.TabIndex = 104;
		this.txtHeightFactor.Text = "txtHeightFactor";
		this.ttip.SetToolTip(this.txtHeightFactor, "Legt die Überhöhung des Längenschnitts fest");
		this.lblHeightFactor.BackColor = System.Drawing.SystemColors.Window;
		this.lblHeightFactor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.lblHeightFactor.Location = new System.Drawing.Point(2, 100);
		this.lblHeightFactor.Name = "lblHeightFactor";
		this.lblHeightFactor.Size = new System.Drawing.Size(100, 20);
		this.lblHeightFactor.TabIndex = 103;
		this.lblHeightFactor.Text = "Überhöhung";
		this.lblHeightFactor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.ttip.SetToolTip(this.lblHeightFactor, "Legt die Überhöhung des Längenschnitts fest");
		this.chkHasDescriptionAxis.AutoSize = true;
		this.chkHasDescriptionAxis.Location = new System.Drawing.Point(213, 3);
		this.chkHasDescriptionAxis.Name = "chkHasDescriptionAxis";
		this.chkHasDescriptionAxis.Size = new System.Drawing.Size(52, 17);
		this.chkHasDescriptionAxis.TabIndex = 105;
		this.chkHasDescriptionAxis.Text = "Label";
		this.chkHasDescriptionAxis.UseVisualStyleBackColor = true;
		this.txtAxisDescTextHeight.Location = new System.Drawing.Point(280, 1);
		this.txtAxisDescTextHeight.Name = "txtAxisDescTextHeight";
		this.txtAxisDescTextHeight.Size = new System.Drawing.Size(26, 20);
		this.txtAxisDescTextHeight.TabIndex = 106;
		this.lblAxisTextHeight.AutoSize = true;
		this.lblAxisTextHeight.Location = new System.Drawing.Point(315, 4);
		this.lblAxisTextHeight.Name = "lblAxisTextHeight";
		this.lblAxisTextHeight.Size = new System.Drawing.Size(52, 13);
		this.lblAxisTextHeight.TabIndex = 107;
		this.lblAxisTextHeight.Text = "Texthöhe";
		base.Controls.Add(this.lblAxisTextHeight);
		base.Controls.Add(this.txtAxisDescTextHeight);
		base.Controls.Add(this.chkHasDescriptionAxis);
		base.Controls.Add(this.txtHeightFactor);
		base.Controls.Add(this.lblHeightFactor);
		base.Controls.Add(this.lblAssociatedAxis);
		base.Controls.Add(this.txtScaleFactor);
		base.Controls.Add(this.lblScaleFactor);
		base.Controls.Add(this.lblScaleValue);
		base.Controls.Add(this.lblRefHeight);
		base.Controls.Add(this.usrRefHeight);
		base.Controls.Add(this.txtAssociated);
		base.Controls.Add(this.lblAssociated);
		base.Controls.Add(this.txtDescription);
		base.Controls.Add(this.lbDescription);
		base.Controls.Add(this.usrTableExtensions);
		base.Controls.Add(this.usrVisibiltyMargins);
		base.Controls.Add(this.cmbScaleValue);
		base.Controls.Add(this.GroupBox8);
		base.Name = "UsrLSectGenTab";
		base.Size = new System.Drawing.Size(418, 401);
		this.GroupBox8.ResumeLayout(false);
		this.GroupBox8.PerformLayout();
		base.ResumeLayout(false);
		base.PerformLayout();
	}

	public void Initialize(ref C123SECTOPT opt)
	{
		_Opt = opt;
		// The cast goes through object to reach the interop section type.
		_itfSect = (Interop.C123YardXRXLib.Co123Sect)(object)_Opt.ISect;
		// Each child control receives this control's _Opt field by reference, so all of them act
		// on the same options that this control uses.
		usrRefHeight.Initialize(ref _Opt);
		usrVisibiltyMargins.Initialize(ref _Opt);
		usrTableExtensions.Initialize(ref _Opt);
	}

	/// <summary>
	/// Enables or disables the closer checkboxes and the overlength labels and boxes together;
	/// chkGradientDraw and the update button are left alone. The return value is always null.
	/// </summary>
	public object LSGradientToggleGradientControls(bool bEnabled)
	{
		chkGradientDrawLeftCloser.Enabled = bEnabled;
		chkGradientDrawRightCloser.Enabled = bEnabled;
		lblGradientLeftPlusLength.Enabled = bEnabled;
		lblGradientRightPlusLength.Enabled = bEnabled;
		txtGradientLeftPlusLength.Enabled = bEnabled;
		txtGradientRightPlusLength.Enabled = bEnabled;
		return null;
	}

	private void btnGradientUpdateUserPoly_Click(object sender, EventArgs e)
	{
		LSGradientUpdateUserPoly();
	}

	private void chkGradientDraw_CheckedChanged(object sender, EventArgs e)
	{
		// Ticking draw enables the gradient detail controls, and unticking disables them. This
		// handler also fires when DisplayLSGeneralData changes Checked.
		LSGradientToggleGradientControls(chkGradientDraw.Checked);
	}

	private void txtAxisDescTextHeight_Leave(object sender, EventArgs e)
	{
		try
		{
			_Opt.ISect.AxisDescriptionTextHeight = Convert.ToDouble(txtAxisDescTextHeight.Text);
		}
		catch (Exception ex)
		{
			ProjectData.SetProjectError(ex);
			txtAxisDescTextHeight.Text = _Opt.ISect.AxisDescriptionTextHeight.ToString("#0.00");
			ProjectData.ClearProjectError();
		}
	}

	private void chkHasDescriptionAxis_CheckedChanged(object sender, EventArgs e)
	{
		txtAxisDescTextHeight.Enabled = chkHasDescriptionAxis.Checked;
		// Written immediately, not deferred to StoreLSGeneralData, so the flag changes as soon as
		// the box is toggled.
		_Opt.ISect.HasAxisDescription = (chkHasDescriptionAxis.Checked ? (-1) : 0);
	}

	private void LSGradientUpdateUserPoly()
	{
		// The gradient settings are stored first so the section updates its user polyline from the
		// values currently on screen. If a length box holds unparsable text, the exception leaves
		// this method and UpdateGradientUserPoly is not called.
		StoreLSGradient();
		_Opt.ISect.UpdateGradientUserPoly();
	}

	public void DisplayLSGeneralData()
	{
		txtDescription.Text = _Opt.ISect.Description;
		txtAssociated.Text = _Opt.ISect.AssociatedAxisDescription;
		// Both factors use the format shared through C123SECTOPT, so Store parses back the same
		// representation.
		txtScaleFactor.Text = _Opt.ISect.ScaleFactor.ToString(C123SECTOPT.ScaleFactorFormat);
		txtHeightFactor.Text = _Opt.ISect.HeightFactor.ToString(C123SECTOPT.ScaleFactorFormat);
		// The combo text shows the stored number, which need not be one of the preset scale items.
		cmbScaleValue.Text = Conversions.ToString(_Opt.ISect.ScaleValue);
		usrRefHeight.DisplayRefHeight();
		usrVisibiltyMargins.DisplayMargins();
		usrTableExtensions.DisplayTableExtensions();
		// When this changes Checked, the CheckedChanged handler runs and writes the same flag back
		// to the section.
		chkHasDescriptionAxis.Checked = _Opt.ISect.HasAxisDescription != 0;
		txtAxisDescTextHeight.Text = _Opt.ISect.AxisDescriptionTextHeight.ToString("#0.00");
		// Set explicitly because the handler only runs when Checked actually changes, which leaves
		// Enabled stale when the value was already equal.
		txtAxisDescTextHeight.Enabled = chkHasDescriptionAxis.Checked;
		bool hasGradient = _Opt.ISect.HasGradient != 0;
		// The draw checkbox and update button are usable only when the section reports a gradient.
		chkGradientDraw.Enabled = hasGradient;
		btnGradientUpdateUserPoly.Enabled = hasGradient;
		// Reads both closer flags and both overlength values in one call; the flags are integers,
		// nonzero meaning on.
		_Opt.ISect.GetGradientMarginData(out var bDrawL, out var bDrawR, out var dOffsetL, out var dOffsetR);
		// May fire chkGradientDraw_CheckedChanged, which toggles the detail controls from the box
		// alone; the call at the end of this method sets their final state.
		chkGradientDraw.Checked = _Opt.ISect.DrawGradientChild != 0;
		chkGradientDrawLeftCloser.Checked = bDrawL != 0;
		chkGradientDrawRightCloser.Checked = bDrawR != 0;
		txtGradientLeftPlusLength.Text = dOffsetL.ToString("#0.00");
		txtGradientRightPlusLength.Text = dOffsetR.ToString("#0.00");
		// The detail controls need both a gradient and drawing enabled. For example, HasGradient 0
		// with DrawGradientChild -1 leaves them disabled even though the box shows ticked.
		LSGradientToggleGradientControls(hasGradient && chkGradientDraw.Checked);
	}

	private void StoreLSGradient()
	{
		// This is written before the lengths are parsed; if either length text throws, the draw
		// flag has already been changed while the margin data is not.
		_Opt.ISect.DrawGradientChild = chkGradientDraw.Checked ? (-1) : 0;
		// Parsing happens while the arguments are evaluated, so a bad length means
		// SetGradientMarginData is never called.
		_Opt.ISect.SetGradientMarginData(chkGradientDrawLeftCloser.Checked ? (-1) : 0, chkGradientDrawRightCloser.Checked ? (-1) : 0, Convert.ToDouble(txtGradientLeftPlusLength.Text), Convert.ToDouble(txtGradientRightPlusLength.Text));
	}

	/// <summary>
	/// Writes happen in order. A conversion failure, for example non-numeric scale text, throws
	/// after the earlier fields were written and before the later ones, including the child
	/// controls.
	/// </summary>
	public void StoreLSGeneralData()
	{
		_Opt.ISect.Description = txtDescription.Text;
		_Opt.ISect.ScaleFactor = Convert.ToDouble(txtScaleFactor.Text);
		_Opt.ISect.HeightFactor = Convert.ToDouble(txtHeightFactor.Text);
		// The scale value is parsed from the combo text, so "500" from the list or a typed number
		// both become a double.
		_Opt.ISect.ScaleValue = Convert.ToDouble(cmbScaleValue.Text);
		usrRefHeight.StoreRefHeight();
		usrVisibiltyMargins.StoreMargins();
		usrTableExtensions.StoreTableExtensions();
		// Gradient settings are stored only when the section has a gradient, which matches Display
		// disabling those controls otherwise.
		if (_Opt.ISect.HasGradient != 0)
		{
			StoreLSGradient();
		}
	}
}
