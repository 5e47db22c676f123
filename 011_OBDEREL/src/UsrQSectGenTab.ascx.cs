/*
 * Shows and edits a section's general data through the I123Sect interface held in a C123SECTOPT
 * options object. Initialize must run first: it stores the options, takes their ISect interface
 * and initializes three child controls on that same options field. DisplayQSGeneralData copies
 * values from the interface into text boxes, the scale combo, the child controls and a checked
 * terrain list, and StoreQSGeneralData parses them and writes them back. Selecting a terrain item
 * loads that item's draw type and parameter into the editors below the list, after saving the
 * editors' current values into the item that was selected before.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Interop.C123YardXRXLib;
namespace OBDEREL
{
	public partial class UsrQSectGenTab : UserControl
	{
		private IContainer components;

		[AccessedThroughProperty("GroupBox7")]
		private GroupBox _GroupBox7;

		[AccessedThroughProperty("txtQSectLSectDrawParam")]
		private TextBox _txtQSectLSectDrawParam;

		[AccessedThroughProperty("lblQSectLSectDrawParam")]
		private Label _lblQSectLSectDrawParam;

		[AccessedThroughProperty("cmbQSectLSectDrawType")]
		private ComboBox _cmbQSectLSectDrawType;

		[AccessedThroughProperty("lstQSectLSectTerrains")]
		private ListView _lstQSectLSectTerrains;

		[AccessedThroughProperty("ColumnHeader1")]
		private ColumnHeader _ColumnHeader1;

		[AccessedThroughProperty("txtDescription")]
		private TextBox _txtDescription;

		[AccessedThroughProperty("lbDescription")]
		private Label _lbDescription;

		[AccessedThroughProperty("txtStation")]
		private TextBox _txtStation;

		[AccessedThroughProperty("lblStation")]
		private Label _lblStation;

		[AccessedThroughProperty("txtCurve")]
		private TextBox _txtCurve;

		[AccessedThroughProperty("lblCurve")]
		private Label _lblCurve;

		[AccessedThroughProperty("txtAssociated")]
		private TextBox _txtAssociated;

		[AccessedThroughProperty("lblAssociated")]
		private Label _lblAssociated;

		[AccessedThroughProperty("usrRefHeight")]
		private UsrCtrlRefHeight _usrRefHeight;

		[AccessedThroughProperty("usrVisibiltyMargins")]
		private UsrCtrlVisibiltyMargins _usrVisibiltyMargins;

		[AccessedThroughProperty("usrTableExtensions")]
		private UsrCtrlTableExtensions _usrTableExtensions;

		[AccessedThroughProperty("lblRefHeight")]
		private Label _lblRefHeight;

		[AccessedThroughProperty("txtScaleFactor")]
		private TextBox _txtScaleFactor;

		[AccessedThroughProperty("lblScaleFactor")]
		private Label _lblScaleFactor;

		[AccessedThroughProperty("lblScaleValue")]
		private Label _lblScaleValue;

		[AccessedThroughProperty("cmbScaleValue")]
		private C123ComboBox _cmbScaleValue;

		[AccessedThroughProperty("lblAssociatedAxis")]
		private Label _lblAssociatedAxis;

		[AccessedThroughProperty("ttip")]
		private ToolTip _ttip;

		[AccessedThroughProperty("txtHeightFactor")]
		private TextBox _txtHeightFactor;

		[AccessedThroughProperty("lblHeightFactor")]
		private Label _lblHeightFactor;

		/// <summary>
		/// Set in Initialize from _Opt.ISect; every display and store call reads or writes through
		/// it, so calling those before Initialize dereferences null.
		/// </summary>
		private I123Sect _itfSect;

		/// <summary>
		/// Set only by EnableStationAndCurve; while false (the default) StoreQSGeneralData leaves
		/// QSStation and Curve unchanged on the interface.
		/// </summary>
		private bool _bEnableQSChangeStation;

		/// <summary>
		/// Terrain item whose draw type and parameter the editors currently show;
		/// QSStoreLastSelectedLSectTerrain writes the editor values back into it, and Initialize
		/// clears it.
		/// </summary>
		private C123QSectLSectTerrainListboxItem pQSectLastSelection;

		/// <summary>
		/// Passed by reference to the child controls' Initialize calls, so they work on this field
		/// rather than the caller's variable.
		/// </summary>
		private C123SECTOPT _Opt;

		public UsrQSectGenTab()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		internal virtual GroupBox GroupBox7
		{
			get
			{
				return _GroupBox7;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_GroupBox7 = value;
			}
		}

		internal virtual TextBox txtQSectLSectDrawParam
		{
			get
			{
				return _txtQSectLSectDrawParam;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_txtQSectLSectDrawParam = value;
			}
		}

		internal virtual Label lblQSectLSectDrawParam
		{
			get
			{
				return _lblQSectLSectDrawParam;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblQSectLSectDrawParam = value;
			}
		}

		internal virtual ComboBox cmbQSectLSectDrawType
		{
			get
			{
				return _cmbQSectLSectDrawType;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_cmbQSectLSectDrawType = value;
			}
		}

		internal virtual ListView lstQSectLSectTerrains
		{
			get
			{
				return _lstQSectLSectTerrains;
			}
			// Besides storing the list, the setter moves the SelectedIndexChanged handler from the
			// old list to the new one, so the assignment in InitializeComponent is what wires the
			// selection handler.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = lstQSectLSectTerrains_SelectedIndexChanged;
				ListView lstQSectLSectTerrains = _lstQSectLSectTerrains;
				if (lstQSectLSectTerrains != null)
				{
					lstQSectLSectTerrains.SelectedIndexChanged -= value2;
				}
				_lstQSectLSectTerrains = value;
				lstQSectLSectTerrains = _lstQSectLSectTerrains;
				if (lstQSectLSectTerrains != null)
				{
					lstQSectLSectTerrains.SelectedIndexChanged += value2;
				}
			}
		}

		internal virtual ColumnHeader ColumnHeader1
		{
			get
			{
				return _ColumnHeader1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ColumnHeader1 = value;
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

		internal virtual TextBox txtStation
		{
			get
			{
				return _txtStation;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_txtStation = value;
			}
		}

		internal virtual Label lblStation
		{
			get
			{
				return _lblStation;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblStation = value;
			}
		}

		internal virtual TextBox txtCurve
		{
			get
			{
				return _txtCurve;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_txtCurve = value;
			}
		}

		internal virtual Label lblCurve
		{
			get
			{
				return _lblCurve;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblCurve = value;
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

		/// <summary>
		/// Builds the layout with German captions and tooltips. The draw type combo items are in
		/// fixed order, so their indices 0 to 2 are the values stored in m_iType. The terrain list
		/// has checkboxes and single selection, and each item's checked state is that terrain's
		/// enable flag.
		/// </summary>
		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			this.GroupBox7 = new global::System.Windows.Forms.GroupBox();
			this.txtQSectLSectDrawParam = new global::System.Windows.Forms.TextBox();
			this.lblQSectLSectDrawParam = new global::System.Windows.Forms.Label();
			this.cmbQSectLSectDrawType = new global::System.Windows.Forms.ComboBox();
			this.lstQSectLSectTerrains = new global::System.Windows.Forms.ListView();
			this.ColumnHeader1 = new global::System.Windows.Forms.ColumnHeader();
			this.usrVisibiltyMargins = new global::OBDEREL.UsrCtrlVisibiltyMargins();
			this.usrTableExtensions = new global::OBDEREL.UsrCtrlTableExtensions();
			this.txtDescription = new global::System.Windows.Forms.TextBox();
			this.lbDescription = new global::System.Windows.Forms.Label();
			this.txtStation = new global::System.Windows.Forms.TextBox();
			this.lblStation = new global::System.Windows.Forms.Label();
			this.txtCurve = new global::System.Windows.Forms.TextBox();
			this.lblCurve = new global::System.Windows.Forms.Label();
			this.txtAssociated = new global::System.Windows.Forms.TextBox();
			this.lblAssociated = new global::System.Windows.Forms.Label();
			this.usrRefHeight = new global::OBDEREL.UsrCtrlRefHeight();
			this.lblRefHeight = new global::System.Windows.Forms.Label();
			this.txtScaleFactor = new global::System.Windows.Forms.TextBox();
			this.lblScaleFactor = new global::System.Windows.Forms.Label();
			this.lblScaleValue = new global::System.Windows.Forms.Label();
			this.cmbScaleValue = new global::OBDEREL.C123ComboBox();
			this.lblAssociatedAxis = new global::System.Windows.Forms.Label();
			this.ttip = new global::System.Windows.Forms.ToolTip(this.components);
			this.txtHeightFactor = new global::System.Windows.Forms.TextBox();
			this.lblHeightFactor = new global::System.Windows.Forms.Label();
			this.GroupBox7.SuspendLayout();
			this.SuspendLayout();
			this.GroupBox7.Controls.AddRange(new global::System.Windows.Forms.Control[]
			{
				this.txtQSectLSectDrawParam,
				this.lblQSectLSectDrawParam,
				this.cmbQSectLSectDrawType,
				this.lstQSectLSectTerrains
			});
			this.GroupBox7.Location = new global::System.Drawing.Point(7, 243);
			this.GroupBox7.Name = "GroupBox7";
			this.GroupBox7.Size = new global::System.Drawing.Size(402, 120);
			this.GroupBox7.TabIndex = 64;
			this.GroupBox7.TabStop = false;
			this.GroupBox7.Text = " Darstellung aus Längenschnitt ";
			this.txtQSectLSectDrawParam.Location = new global::System.Drawing.Point(258, 84);
			this.txtQSectLSectDrawParam.Name = "txtQSectLSectDrawParam";
			this.txtQSectLSectDrawParam.Size = new global::System.Drawing.Size(64, 20);
			this.txtQSectLSectDrawParam.TabIndex = 3;
			this.txtQSectLSectDrawParam.Text = "txtQSectLSectDrawParam";
			this.lblQSectLSectDrawParam.Location = new global::System.Drawing.Point(258, 66);
			this.lblQSectLSectDrawParam.Name = "lblQSectLSectDrawParam";
			this.lblQSectLSectDrawParam.Size = new global::System.Drawing.Size(100, 18);
			this.lblQSectLSectDrawParam.TabIndex = 2;
			this.lblQSectLSectDrawParam.Text = "Parameter:";
			this.cmbQSectLSectDrawType.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbQSectLSectDrawType.Items.AddRange(new object[]
			{
				"Kreis",
				"Kreuz",
				"(Punkt)"
			});
			this.cmbQSectLSectDrawType.Location = new global::System.Drawing.Point(258, 30);
			this.cmbQSectLSectDrawType.Name = "cmbQSectLSectDrawType";
			this.cmbQSectLSectDrawType.Size = new global::System.Drawing.Size(121, 21);
			this.cmbQSectLSectDrawType.TabIndex = 1;
			this.lstQSectLSectTerrains.CheckBoxes = true;
			this.lstQSectLSectTerrains.Columns.AddRange(new global::System.Windows.Forms.ColumnHeader[]
			{
				this.ColumnHeader1
			});
			this.lstQSectLSectTerrains.FullRowSelect = true;
			this.lstQSectLSectTerrains.HeaderStyle = global::System.Windows.Forms.ColumnHeaderStyle.None;
			this.lstQSectLSectTerrains.HideSelection = false;
			this.lstQSectLSectTerrains.Location = new global::System.Drawing.Point(24, 30);
			this.lstQSectLSectTerrains.MultiSelect = false;
			this.lstQSectLSectTerrains.Name = "lstQSectLSectTerrains";
			this.lstQSectLSectTerrains.Size = new global::System.Drawing.Size(214, 74);
			this.lstQSectLSectTerrains.TabIndex = 0;
			this.lstQSectLSectTerrains.View = global::System.Windows.Forms.View.Details;
			this.ColumnHeader1.Width = 210;
			this.usrVisibiltyMargins.Location = new global::System.Drawing.Point(0, 159);
			this.usrVisibiltyMargins.Name = "usrVisibiltyMargins";
			this.usrVisibiltyMargins.Size = new global::System.Drawing.Size(204, 64);
			this.usrVisibiltyMargins.TabIndex = 69;
			this.usrTableExtensions.Location = new global::System.Drawing.Point(211, 159);
			this.usrTableExtensions.Name = "usrTableExtensions";
			this.usrTableExtensions.Size = new global::System.Drawing.Size(204, 64);
			this.usrTableExtensions.TabIndex = 70;
			this.txtDescription.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDescription.Location = new global::System.Drawing.Point(101, 2);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.TabIndex = 72;
			this.txtDescription.Text = "txtDescription";
			this.ttip.SetToolTip(this.txtDescription, "Gibt die Bezeichnung des Querprofils an");
			this.lbDescription.BackColor = global::System.Drawing.SystemColors.Window;
			this.lbDescription.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbDescription.Location = new global::System.Drawing.Point(2, 2);
			this.lbDescription.Name = "lbDescription";
			this.lbDescription.Size = new global::System.Drawing.Size(100, 20);
			this.lbDescription.TabIndex = 71;
			this.lbDescription.Text = "Bezeichnung";
			this.lbDescription.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lbDescription, "Gibt die Bezeichnung des Querprofils an");
			this.txtStation.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtStation.Location = new global::System.Drawing.Point(312, 80);
			this.txtStation.Name = "txtStation";
			this.txtStation.TabIndex = 77;
			this.txtStation.Text = "txtStation";
			this.ttip.SetToolTip(this.txtStation, "Gibt die Stationierung zur Achse an");
			this.lblStation.BackColor = global::System.Drawing.SystemColors.Window;
			this.lblStation.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblStation.Location = new global::System.Drawing.Point(213, 80);
			this.lblStation.Name = "lblStation";
			this.lblStation.Size = new global::System.Drawing.Size(100, 20);
			this.lblStation.TabIndex = 76;
			this.lblStation.Text = "Station";
			this.lblStation.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblStation, "Gibt die Stationierung zur Achse an");
			this.txtCurve.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtCurve.Location = new global::System.Drawing.Point(312, 99);
			this.txtCurve.Name = "txtCurve";
			this.txtCurve.TabIndex = 79;
			this.txtCurve.Text = "txtCurve";
			this.ttip.SetToolTip(this.txtCurve, "Gibt die Krümmung der Achse an der Station des Querprofils an");
			this.lblCurve.BackColor = global::System.Drawing.SystemColors.Window;
			this.lblCurve.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblCurve.Location = new global::System.Drawing.Point(213, 99);
			this.lblCurve.Name = "lblCurve";
			this.lblCurve.Size = new global::System.Drawing.Size(100, 20);
			this.lblCurve.TabIndex = 78;
			this.lblCurve.Text = "Krümmung";
			this.lblCurve.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblCurve, "Gibt die Krümmung der Achse an der Station des Querprofils an");
			this.txtAssociated.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtAssociated.Location = new global::System.Drawing.Point(101, 48);
			this.txtAssociated.Name = "txtAssociated";
			this.txtAssociated.ReadOnly = true;
			this.txtAssociated.TabIndex = 81;
			this.txtAssociated.Text = "txtAssociated";
			this.ttip.SetToolTip(this.txtAssociated, "Gibt das Achsobjekt an, auf das sich das Querprofil bezieht");
			this.lblAssociated.BackColor = global::System.Drawing.SystemColors.Window;
			this.lblAssociated.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblAssociated.Location = new global::System.Drawing.Point(2, 48);
			this.lblAssociated.Name = "lblAssociated";
			this.lblAssociated.Size = new global::System.Drawing.Size(100, 20);
			this.lblAssociated.TabIndex = 80;
			this.lblAssociated.Text = "lblAssociated";
			this.lblAssociated.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblAssociated, "Gibt das Achsobjekt an, auf das sich das Querprofil bezieht");
			this.usrRefHeight.Location = new global::System.Drawing.Point(101, 131);
			this.usrRefHeight.Name = "usrRefHeight";
			this.usrRefHeight.Size = new global::System.Drawing.Size(100, 21);
			this.usrRefHeight.TabIndex = 82;
			this.usrRefHeight.Text = "UsrCtrlRefHeight1";
			this.ttip.SetToolTip(this.usrRefHeight, "Legt die Referenzhöhe des Querprofils fest");
			this.lblRefHeight.BackColor = global::System.Drawing.SystemColors.Window;
			this.lblRefHeight.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblRefHeight.Location = new global::System.Drawing.Point(2, 131);
			this.lblRefHeight.Name = "lblRefHeight";
			this.lblRefHeight.Size = new global::System.Drawing.Size(100, 21);
			this.lblRefHeight.TabIndex = 83;
			this.lblRefHeight.Text = "Referenzhöhe";
			this.lblRefHeight.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblRefHeight, "Legt die Referenzhöhe des Querprofils fest");
			this.txtScaleFactor.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtScaleFactor.Location = new global::System.Drawing.Point(101, 80);
			this.txtScaleFactor.Name = "txtScaleFactor";
			this.txtScaleFactor.TabIndex = 85;
			this.txtScaleFactor.Text = "txtScaleFactor";
			this.ttip.SetToolTip(this.txtScaleFactor, "Legt die Skalierung des Querprofils fest");
			this.lblScaleFactor.BackColor = global::System.Drawing.SystemColors.Window;
			this.lblScaleFactor.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblScaleFactor.Location = new global::System.Drawing.Point(2, 80);
			this.lblScaleFactor.Name = "lblScaleFactor";
			this.lblScaleFactor.Size = new global::System.Drawing.Size(100, 20);
			this.lblScaleFactor.TabIndex = 84;
			this.lblScaleFactor.Text = "Skalierung";
			this.lblScaleFactor.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblScaleFactor, "Legt die Skalierung des Querprofils fest");
			this.lblScaleValue.BackColor = global::System.Drawing.SystemColors.Window;
			this.lblScaleValue.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblScaleValue.Location = new global::System.Drawing.Point(213, 131);
			this.lblScaleValue.Name = "lblScaleValue";
			this.lblScaleValue.Size = new global::System.Drawing.Size(100, 21);
			this.lblScaleValue.TabIndex = 86;
			this.lblScaleValue.Text = "Maßstab";
			this.lblScaleValue.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblScaleValue, "Gibt den Maßstab des Querprofils an (wird nur für die Beschriftung herangezogen)");
			this.cmbScaleValue.BackColor = global::System.Drawing.SystemColors.Window;
			this.cmbScaleValue.Enabled2 = true;
			this.cmbScaleValue.Items.AddRange(new object[]
			{
				"10",
				"50",
				"100",
				"200",
				"500",
				"1000",
				"2000",
				"5000",
				"10000"
			});
			this.cmbScaleValue.Location = new global::System.Drawing.Point(312, 131);
			this.cmbScaleValue.Name = "cmbScaleValue";
			this.cmbScaleValue.Size = new global::System.Drawing.Size(100, 21);
			this.cmbScaleValue.TabIndex = 88;
			this.cmbScaleValue.Text = "cmbScaleValue";
			this.ttip.SetToolTip(this.cmbScaleValue, "Gibt den Maßstab des Querprofils an (wird nur für die Beschriftung herangezogen)");
			this.lblAssociatedAxis.Location = new global::System.Drawing.Point(2, 28);
			this.lblAssociatedAxis.Name = "lblAssociatedAxis";
			this.lblAssociatedAxis.Size = new global::System.Drawing.Size(100, 20);
			this.lblAssociatedAxis.TabIndex = 89;
			this.lblAssociatedAxis.Text = "Achsbezug";
			this.lblAssociatedAxis.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.txtHeightFactor.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtHeightFactor.Location = new global::System.Drawing.Point(101, 99);
			this.txtHeightFactor.Name = "txtHeightFactor";
			this.txtHeightFactor.TabIndex = 106;
			this.txtHeightFactor.Text = "txtHeightFactor";
			this.ttip.SetToolTip(this.txtHeightFactor, "Legt die Überhöhung des Querprofils fest");
			this.lblHeightFactor.BackColor = global::System.Drawing.SystemColors.Window;
			this.lblHeightFactor.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblHeightFactor.Location = new global::System.Drawing.Point(2, 99);
			this.lblHeightFactor.Name = "lblHeightFactor";
			this.lblHeightFactor.Size = new global::System.Drawing.Size(100, 20);
			this.lblHeightFactor.TabIndex = 105;
			this.lblHeightFactor.Text = "Überhöhung";
			this.lblHeightFactor.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblHeightFactor, "Legt die Überhöhung des Querprofils fest");
			this.Controls.AddRange(new global::System.Windows.Forms.Control[]
			{
				this.txtHeightFactor,
				this.lblHeightFactor,
				this.lblAssociatedAxis,
				this.txtScaleFactor,
				this.lblScaleFactor,
				this.lblScaleValue,
				this.lblRefHeight,
				this.usrRefHeight,
				this.txtAssociated,
				this.lblAssociated,
				this.txtStation,
				this.lblStation,
				this.txtCurve,
				this.lblCurve,
				this.txtDescription,
				this.lbDescription,
				this.usrTableExtensions,
				this.usrVisibiltyMargins,
				this.GroupBox7,
				this.cmbScaleValue
			});
			this.Name = "UsrQSectGenTab";
			this.Size = new global::System.Drawing.Size(416, 445);
			this.GroupBox7.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Children are initialized after _Opt is assigned because they receive a reference to this
		/// control's copy of the options.
		/// </summary>
		public void Initialize(ref C123SECTOPT opt)
		{
			this._Opt = opt;
			this._itfSect = this._Opt.ISect;
			this.usrRefHeight.Initialize(ref this._Opt);
			this.usrVisibiltyMargins.Initialize(ref this._Opt);
			this.usrTableExtensions.Initialize(ref this._Opt);
			this.pQSectLastSelection = null;
		}

		/// <summary>
		/// Fills every field from _itfSect and rebuilds the terrain list from scratch, then
		/// refreshes the draw editors for the current selection.
		/// </summary>
		public void DisplayQSGeneralData()
		{
			this.txtDescription.Text = this._itfSect.Description;
			this.DisplayAssociation();
			this.txtStation.Text = this._itfSect.QSStation.ToString(C123SECTOPT.StationFormat);
			this.txtCurve.Text = this._itfSect.Curve.ToString(C123SECTOPT.CurveFormat);
			this.txtScaleFactor.Text = this._itfSect.ScaleFactor.ToString(C123SECTOPT.ScaleFactorFormat);
			this.txtHeightFactor.Text = this._itfSect.HeightFactor.ToString(C123SECTOPT.ScaleFactorFormat);
			this.cmbScaleValue.Text = Conversions.ToString(this._itfSect.ScaleValue);
			this.usrRefHeight.DisplayRefHeight();
			this.usrVisibiltyMargins.DisplayMargins();
			this.usrTableExtensions.DisplayTableExtensions();
			// The count is a short and the loop index is cast back with checked, so each index
			// passed to GetQSectLSectTerrain stays in the short range.
			short qSectLSectTerrainCount = this._itfSect.GetQSectLSectTerrainCount();
			this.lstQSectLSectTerrains.Items.Clear();
			for (int num = 0; num < qSectLSectTerrainCount; num++)
			{
				C123QSectLSectTerrainListboxItem c123QSectLSectTerrainListboxItem = new C123QSectLSectTerrainListboxItem();
				// Index, terrain name, draw type and parameter go straight into the item's fields
				// so StoreQSGeneralData can pass them back unchanged; station, curve and enable
				// only shape the displayed text and check state.
				this._itfSect.GetQSectLSectTerrain(checked((short)num), out c123QSectLSectTerrainListboxItem.m_iLSectIndex, out c123QSectLSectTerrainListboxItem.m_sTerrName, out string Station, out string Curve, out int Enable, out c123QSectLSectTerrainListboxItem.m_iType, out c123QSectLSectTerrainListboxItem.m_dParam);
				c123QSectLSectTerrainListboxItem.Text = Station;
				// Curve text is appended only for items with a non-negative index; for example
				// station "100.00" and curve "0.002" show as "100.00, 0.002", while an item with
				// index -1 shows just "100.00".
				if (c123QSectLSectTerrainListboxItem.m_iLSectIndex >= 0)
				{
					c123QSectLSectTerrainListboxItem.Text = c123QSectLSectTerrainListboxItem.Text + ", " + Curve;
				}
				// Any nonzero Enable value checks the item.
				c123QSectLSectTerrainListboxItem.Checked = Enable != 0;
				this.lstQSectLSectTerrains.Items.Add(c123QSectLSectTerrainListboxItem);
			}
			// Called directly, not through the event, so the editors are also updated after a
			// rebuild.
			this.QSectLSectTerrains_SelectedIndexChanged();
		}

		/// <summary>
		/// Moves the draw editors to the newly selected item. The editors are saved into the
		/// previous item before pQSectLastSelection is replaced and before the combo and text box
		/// are overwritten; reversing these steps would lose the user's edits or write the new
		/// item's values into the old one.
		/// </summary>
		private void QSectLSectTerrains_SelectedIndexChanged()
		{
			ListView.SelectedListViewItemCollection selectedItems = this.lstQSectLSectTerrains.SelectedItems;
			Debug.Assert(this.lstQSectLSectTerrains.SelectedItems.Count <= 1);
			if (selectedItems == null)
			{
				return;
			}
			C123QSectLSectTerrainListboxItem c123QSectLSectTerrainListboxItem = null;
			// MultiSelect is off, so this loop sees at most one item; with none selected the
			// variable stays null.
			foreach (ListViewItem item in selectedItems)
			{
				c123QSectLSectTerrainListboxItem = (C123QSectLSectTerrainListboxItem)item;
			}
			this.QSStoreLastSelectedLSectTerrain();
			this.pQSectLastSelection = c123QSectLSectTerrainListboxItem;
			bool flag = c123QSectLSectTerrainListboxItem != null;
			// Editors are enabled only when an item is selected and its index is non-negative;
			// otherwise they stay disabled.
			bool enabled = false;
			if (flag)
			{
				if (c123QSectLSectTerrainListboxItem.m_iLSectIndex >= 0)
				{
					enabled = true;
				}
			}
			this.cmbQSectLSectDrawType.Enabled = enabled;
			this.lblQSectLSectDrawParam.Enabled = enabled;
			this.txtQSectLSectDrawParam.Enabled = enabled;
			if (flag)
			{
				// m_iType must lie between -1 and 2, the range of indices the three-item combo
				// accepts.
				this.cmbQSectLSectDrawType.SelectedIndex = c123QSectLSectTerrainListboxItem.m_iType;
				// Two decimals are shown, for example 3.14159 becomes "3.14" and 0.5 becomes
				// "0.50".
				this.txtQSectLSectDrawParam.Text = c123QSectLSectTerrainListboxItem.m_dParam.ToString("#0.00");
			}
			else
			{
				// No selection clears both editors, so a later store into a new item does not pick
				// up stale values.
				this.cmbQSectLSectDrawType.SelectedIndex = -1;
				this.txtQSectLSectDrawParam.Text = "";
			}
		}

		/// <summary>
		/// Copies the editors into the previously selected item. The combo index, which is -1 when
		/// nothing is chosen, is cast under checked arithmetic. The parameter is replaced only if
		/// the text parses as a double in the current culture; otherwise the item keeps its old
		/// value.
		/// </summary>
		private void QSStoreLastSelectedLSectTerrain()
		{
			if (this.pQSectLastSelection != null)
			{
				checked
				{
					this.pQSectLastSelection.m_iType = (short)this.cmbQSectLSectDrawType.SelectedIndex;
					double dParam;
					if (double.TryParse(this.txtQSectLSectDrawParam.Text, out dParam))
					{
						this.pQSectLastSelection.m_dParam = dParam;
					}
				}
			}
		}

		/// <summary>
		/// Besides toggling the station and curve controls, sets the flag that decides whether
		/// StoreQSGeneralData writes them; disabling also resets their background to the window
		/// colour.
		/// </summary>
		private void EnableStationAndCurve(bool bEnable)
		{
			this._bEnableQSChangeStation = bEnable;
			if (!bEnable)
			{
				this.txtStation.BackColor = SystemColors.Window;
				this.txtCurve.BackColor = SystemColors.Window;
			}
			this.lblStation.Enabled = bEnable;
			this.txtStation.Enabled = bEnable;
			this.lblCurve.Enabled = bEnable;
			this.txtCurve.Enabled = bEnable;
		}

		/// <summary>
		/// Wired by the lstQSectLSectTerrains property setter.
		/// </summary>
		private void lstQSectLSectTerrains_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.QSectLSectTerrains_SelectedIndexChanged();
		}

		/// <summary>
		/// Carries the values read by GetQSectLSectTerrain so they can be passed back through
		/// SetQSectLSectTerrain.
		/// </summary>
		private class C123QSectLSectTerrainListboxItem : ListViewItem
		{
			public short m_iLSectIndex;
			public string m_sTerrName;
			public short m_iType;
			public double m_dParam;
		}
	
		/// <summary>
		/// Replaces the designer caption of lblAssociatedAxis with the interface's axis
		/// description.
		/// </summary>
		private void DisplayAssociation()
		{
			this.txtAssociated.Text = this._itfSect.AssociatedLSectDescription;
			this.lblAssociatedAxis.Text = this._itfSect.AssociatedAxisDescription;
		}

		/// <summary>
		/// Writes the general data back: description, station and curve (when they may change),
		/// factors, scale, reference height, margins, table extensions and the draw settings of the
		/// longitudinal-section terrains.
		/// </summary>
		public void StoreQSGeneralData()
		{
			this._itfSect.Description = this.txtDescription.Text;
			if (this._bEnableQSChangeStation)
			{
				this._itfSect.QSStation = Convert.ToDouble(this.txtStation.Text);
				this._itfSect.Curve = Convert.ToDouble(this.txtCurve.Text);
			}
			this._itfSect.ScaleFactor = Convert.ToDouble(this.txtScaleFactor.Text);
			this._itfSect.HeightFactor = Convert.ToDouble(this.txtHeightFactor.Text);
			this._itfSect.ScaleValue = Convert.ToDouble(this.cmbScaleValue.Text);
			this.usrRefHeight.StoreRefHeight();
			this.usrVisibiltyMargins.StoreMargins();
			this.usrTableExtensions.StoreTableExtensions();
			// Saves the editors into the currently selected item first, so edits made without
			// changing the selection are included in the loop.
			this.QSStoreLastSelectedLSectTerrain();
			foreach (C123QSectLSectTerrainListboxItem item in this.lstQSectLSectTerrains.Items)
			{
				// Each item is written back with its original index and name, its check state as 1
				// or 0, and its possibly edited draw type and parameter.
				this._itfSect.SetQSectLSectTerrain(item.m_iLSectIndex, item.m_sTerrName, item.Checked ? 1 : 0, item.m_iType, item.m_dParam);
			}
		}
}
}
