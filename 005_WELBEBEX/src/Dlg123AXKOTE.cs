/*
 * Collects everything needed to place axis kote blocks along a road axis, then drives the
 * IAxisKote interface of ComManager. On load it fills the axes, the blocks, the attribute
 * functions built by InitializeAttributes, and the placement modes. The user maps each attribute
 * function to a block attribute. StoreAttribute copies the side panel into the active
 * CAxisKoteAttribute whenever the selection changes. btnOk_Click saves the settings, validates,
 * and passes axis, geometry, block, attributes, station span, offset, rotation and modes to
 * IAxisKote in that order. It then closes the form, calls Go, and advances the numbering start
 * value by the count Go returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using C123AXGUI;

namespace WELBEBEX
{
	public class Dlg123AXKOTE : Form
	{
		#region Registry keys

		/// <summary>
		/// Registry key shared with CAxisKoteAttribute for per-attribute values and used by
		/// _Defaults for the dialog options below.
		/// </summary>
		public const string C123_AXIS_KOTE_REG_KEY = @"Software\talnorio\AxisKote";
		private const string REG_STR_BLOCK = "LastBlock";
		private const string REG_STR_OFFSET_TYPE = "OffsetType";
		private const string REG_STR_ALIGNED_ROTATION = "AlignedRotation";
		private const string REG_STR_ROTATION_PLUS_INDEX = "Rotation";
		private const string REG_STR_POLYLINE_INTERVAL = "PolyInterval";
		private const string REG_STR_STATION_INTERVAL = "StationInterval";
		private const string REG_STR_LOAD_BLOCK_FILE_FIR = "AxisKote";
		private const string REG_STR_DONOT_ALIGN_TO_ROAD_HEIGHT = "DoNotAlignToRoadHeight";

		/// <summary>
		/// Placeholder used both as the first entry of cmbAttributes (no attribute assigned) and as
		/// the only block when the drawing has none. Several checks compare against it by text.
		/// </summary>
		private const string STR_NO_SELECTION = "<kein>";

		private const short C123HELP_AXIS_KOTE = 69;

		#endregion

		#region Controls

		private ComboBox cmbAxis, cmbOffsetType, cmbAlignRotation;
		private GroupBox groupBox1, groupBox2, groupBox3;
		private Label lblAxis, lblOffset1, lblOffset2, lblOffset3, lblInterval;
		private TextBox txtOffset1, txtOffset2, txtOffset3, txtInterval;
		private Button btnLoadBlock, btnOk, btnCancel;
		private ListBox lstAttributeFunctions;
		private CheckedListBox clbSource;
		private CheckBox chkAlignRotation;
		private Button btnHelp;
		private Label lblOffset3Suffix;
		private ComboBox cmbBlocks;
		#endregion

		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtStartStation;
		internal System.Windows.Forms.Button btnPickStartStation;
		internal System.Windows.Forms.Button btnPickEndStation;
		private System.Windows.Forms.TextBox txtEndStation;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox chkAlignToRoadHeight;
		private System.Windows.Forms.PictureBox pictureBox1;
		private ListBox listBoxAssignedAttributes;
		private System.ComponentModel.IContainer components = null;

		// Interface pointers to be used everywhere in the program->globals

		private ComManager _pComMgr;
		/// <summary>
		/// Coordinates passed to SetGeometry. A length of exactly 3 switches the dialog into single
		/// point mode.
		/// </summary>
		private double[] _arCoords;

		#region Attributierung

		/// <summary>
		/// Attribute function whose values the side panel currently shows. StoreAttribute writes
		/// the panel back into it before it is replaced.
		/// </summary>
		private CAxisKoteAttribute _pActiveAttr;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.Windows.Forms.Label labelErrorPlaceholder;
		/// <summary>
		/// Source item last selected in clbSource. Its IntervalString receives the text of
		/// txtInterval.
		/// </summary>
		private CSourceItem _pActiveSource;
		#endregion

		private C123Defaults _Defaults;

		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Panel panelAttribut;
		private System.Windows.Forms.Label lblAttributes;
		private System.Windows.Forms.ComboBox cmbAttributes;
		private System.Windows.Forms.Panel panelPrefix;
		private System.Windows.Forms.Label lblPrefix;
		private System.Windows.Forms.TextBox txtPrefix;
		private System.Windows.Forms.Panel panelSuffix;
		private System.Windows.Forms.Label lblSuffix;
		private System.Windows.Forms.TextBox txtSuffix;
		private System.Windows.Forms.Panel panelPrecision;
		private System.Windows.Forms.Label lblPrecision;
		private System.Windows.Forms.ComboBox cmbPrecision;
		private System.Windows.Forms.Panel panelValue;
		private System.Windows.Forms.Label lblValue;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
		/// <summary>
		/// The attribute functions in display order. The same objects are listed in
		/// lstAttributeFunctions, mapped by RefreshAssignedAttributes and written to the registry.
		/// </summary>
		private System.Collections.ArrayList _arAttributes;
		/// <summary>
		/// Parsed by ValidateUserInput and then consumed by btnOk_Click.
		/// </summary>
		double _dOffset1, _dOffset2, _dOffset3;		// offset values
		/// <summary>
		/// The order here sets the order of clbSource and, through the CSourceItem constructor,
		/// each item's type code.
		/// </summary>
		private static List<KeyValuePair<KotePositions, string>> kotePositionNames = new()
		{
				 new KeyValuePair<KotePositions, string>(KotePositions.GeometricPoints,
								"An Punkten der Linie/Polylinie"),
				new KeyValuePair<KotePositions, string>(KotePositions.PolylineInterval,
								"An Intervall auf der Linie/Polylinie"),
				new KeyValuePair<KotePositions, string>(KotePositions.AxisInterval,
								"An Stationsintervall"),
				new KeyValuePair<KotePositions, string>(KotePositions.AxisPoints,
								"An Achshauptpunkten"),
				new KeyValuePair<KotePositions, string>(KotePositions.Profiles,
								"An Querprofilen"),
				new KeyValuePair<KotePositions, string>(KotePositions.LS,
								"An Gradientenhauptpunkten"),
				new KeyValuePair<KotePositions, string>(KotePositions.Manual,
								"An Stellen mit Stationierung")
		};

		public Dlg123AXKOTE(

			// mandatory tlb interface pointer: c123-interface connection
			ComManager pComMgr,

			// interface option and data pointers
			double[] arCoords)

		{
			InitializeComponent();

			// store C123 interface pointers 
			_pComMgr = pComMgr;
			_arCoords = arCoords;
			// _Defaults is bound to the axis kote key; btnLoadBlock_Click switches it temporarily
			// and restores it.
			_Defaults = new C123Defaults();
			_Defaults.Key = C123_AXIS_KOTE_REG_KEY;

			InitializeAttributes();

			_pActiveAttr = null;
			_pActiveSource = null;

			// In single point mode the "Mehrfaches Einfügen" group is hidden on load, so the form
			// is shortened to drop the space it would take.
			if (SinglePoint)
			{
				Height -= 150;
			}
		}

		/// <summary>
		/// Each attribute is created with constructor defaults and then immediately overlaid with
		/// its stored registry values.
		/// </summary>
		private void InitializeAttributes()
		{
			_arAttributes = new ArrayList();
			_arAttributes.Add(new CAxisKoteAttribute("Numbering", "Nummerierung", (int)CAxisKoteAttribute.AttributesTypes.Manual));
			_arAttributes.Add(new CAxisKoteAttribute("Descr0", "Festtext 1", (int)CAxisKoteAttribute.AttributesTypes.Static));
			_arAttributes.Add(new CAxisKoteAttribute("Descr1", "Festtext 2", (int)CAxisKoteAttribute.AttributesTypes.Static));
			_arAttributes.Add(new CAxisKoteAttribute("Descr2", "Festtext 3", (int)CAxisKoteAttribute.AttributesTypes.Static));
			_arAttributes.Add(new CAxisKoteAttribute("XCoord", "X-Koordinate", (int)CAxisKoteAttribute.AttributesTypes.Value));
			_arAttributes.Add(new CAxisKoteAttribute("YCoord", "Y-Koordinate", (int)CAxisKoteAttribute.AttributesTypes.Y_Value));
			_arAttributes.Add(new CAxisKoteAttribute("Height", "Höhe der Fahrbahn", (int)CAxisKoteAttribute.AttributesTypes.RoadHeight));
			_arAttributes.Add(new CAxisKoteAttribute("Station", "Station", (int)CAxisKoteAttribute.AttributesTypes.Station));
			_arAttributes.Add(new CAxisKoteAttribute("KoteHeight", "Höhe der Kote", (int)CAxisKoteAttribute.AttributesTypes.Height));
			_arAttributes.Add(new CAxisKoteAttribute("AxisDist", "Achsabstand", (int)CAxisKoteAttribute.AttributesTypes.AxisDist));
			_arAttributes.Add(new CAxisKoteAttribute("DAxisHeight", "Delta Versatz", (int)CAxisKoteAttribute.AttributesTypes.DAxisHeight));
			_arAttributes.Add(new CAxisKoteAttribute("DAxisKoteHeight", "Delta Z Achse", (int)CAxisKoteAttribute.AttributesTypes.DAxisKoteHeight));
			_arAttributes.Add(new CAxisKoteAttribute("WidthDistance", "Abstand XY Rand", (int)CAxisKoteAttribute.AttributesTypes.WidthDistance));
			_arAttributes.Add(new CAxisKoteAttribute("WidthDeltaZ", "Delta Z Rand", (int)CAxisKoteAttribute.AttributesTypes.WidthHeight));

			foreach (CAxisKoteAttribute attr in _arAttributes)
			{
				attr.ReadFromRegistry();
			}
		}

		private bool SinglePoint
		{
			// Exactly three coordinate values count as one point; any other length means
			// multi-point mode.
			get { return _arCoords.Length == 3; }
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer support method- do not reformat or edit with source code editor
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dlg123AXKOTE));
			this.cmbAxis = new System.Windows.Forms.ComboBox();
			this.lblAxis = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lblOffset3Suffix = new System.Windows.Forms.Label();
			this.cmbAlignRotation = new System.Windows.Forms.ComboBox();
			this.txtOffset3 = new System.Windows.Forms.TextBox();
			this.lblOffset3 = new System.Windows.Forms.Label();
			this.txtOffset2 = new System.Windows.Forms.TextBox();
			this.lblOffset2 = new System.Windows.Forms.Label();
			this.txtOffset1 = new System.Windows.Forms.TextBox();
			this.lblOffset1 = new System.Windows.Forms.Label();
			this.cmbOffsetType = new System.Windows.Forms.ComboBox();
			this.chkAlignRotation = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.panelAttribut = new System.Windows.Forms.Panel();
			this.lblAttributes = new System.Windows.Forms.Label();
			this.cmbAttributes = new System.Windows.Forms.ComboBox();
			this.panelPrefix = new System.Windows.Forms.Panel();
			this.lblPrefix = new System.Windows.Forms.Label();
			this.txtPrefix = new System.Windows.Forms.TextBox();
			this.panelSuffix = new System.Windows.Forms.Panel();
			this.lblSuffix = new System.Windows.Forms.Label();
			this.txtSuffix = new System.Windows.Forms.TextBox();
			this.panelPrecision = new System.Windows.Forms.Panel();
			this.lblPrecision = new System.Windows.Forms.Label();
			this.cmbPrecision = new System.Windows.Forms.ComboBox();
			this.panelValue = new System.Windows.Forms.Panel();
			this.lblValue = new System.Windows.Forms.Label();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.listBoxAssignedAttributes = new System.Windows.Forms.ListBox();
			this.chkAlignToRoadHeight = new System.Windows.Forms.CheckBox();
			this.lstAttributeFunctions = new System.Windows.Forms.ListBox();
			this.btnLoadBlock = new System.Windows.Forms.Button();
			this.cmbBlocks = new System.Windows.Forms.ComboBox();
			this.labelErrorPlaceholder = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.txtInterval = new System.Windows.Forms.TextBox();
			this.lblInterval = new System.Windows.Forms.Label();
			this.clbSource = new System.Windows.Forms.CheckedListBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.btnHelp = new System.Windows.Forms.Button();
			this.txtStartStation = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnPickStartStation = new System.Windows.Forms.Button();
			this.btnPickEndStation = new System.Windows.Forms.Button();
			this.txtEndStation = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.panelAttribut.SuspendLayout();
			this.panelPrefix.SuspendLayout();
			this.panelSuffix.SuspendLayout();
			this.panelPrecision.SuspendLayout();
			this.panelValue.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// cmbAxis
			// 
			this.cmbAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAxis.Location = new System.Drawing.Point(61, 12);
			this.cmbAxis.Name = "cmbAxis";
			this.cmbAxis.Size = new System.Drawing.Size(355, 21);
			this.cmbAxis.TabIndex = 1;
			this.cmbAxis.SelectedIndexChanged += new System.EventHandler(this.cmbAxis_SelectedIndexChanged);
			// 
			// lblAxis
			// 
			this.lblAxis.Location = new System.Drawing.Point(8, 12);
			this.lblAxis.Name = "lblAxis";
			this.lblAxis.Size = new System.Drawing.Size(56, 21);
			this.lblAxis.TabIndex = 0;
			this.lblAxis.Text = "Achse:";
			this.lblAxis.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.lblOffset3Suffix);
			this.groupBox1.Controls.Add(this.cmbAlignRotation);
			this.groupBox1.Controls.Add(this.txtOffset3);
			this.groupBox1.Controls.Add(this.lblOffset3);
			this.groupBox1.Controls.Add(this.txtOffset2);
			this.groupBox1.Controls.Add(this.lblOffset2);
			this.groupBox1.Controls.Add(this.txtOffset1);
			this.groupBox1.Controls.Add(this.lblOffset1);
			this.groupBox1.Controls.Add(this.cmbOffsetType);
			this.groupBox1.Controls.Add(this.chkAlignRotation);
			this.groupBox1.Location = new System.Drawing.Point(8, 346);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(406, 137);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = " Versatz ";
			// 
			// lblOffset3Suffix
			// 
			this.lblOffset3Suffix.Location = new System.Drawing.Point(372, 72);
			this.lblOffset3Suffix.Name = "lblOffset3Suffix";
			this.lblOffset3Suffix.Size = new System.Drawing.Size(24, 20);
			this.lblOffset3Suffix.TabIndex = 9;
			this.lblOffset3Suffix.Text = "[%]";
			this.lblOffset3Suffix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbAlignRotation
			// 
			this.cmbAlignRotation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAlignRotation.Items.AddRange(new object[] {
            "-",
            "+90°",
            "+180°",
            "+270°"});
			this.cmbAlignRotation.Location = new System.Drawing.Point(216, 104);
			this.cmbAlignRotation.Name = "cmbAlignRotation";
			this.cmbAlignRotation.Size = new System.Drawing.Size(64, 21);
			this.cmbAlignRotation.TabIndex = 8;
			// 
			// txtOffset3
			// 
			this.txtOffset3.Location = new System.Drawing.Point(304, 72);
			this.txtOffset3.Name = "txtOffset3";
			this.txtOffset3.Size = new System.Drawing.Size(64, 20);
			this.txtOffset3.TabIndex = 6;
			this.txtOffset3.Text = "txtOffset3";
			// 
			// lblOffset3
			// 
			this.lblOffset3.Location = new System.Drawing.Point(216, 72);
			this.lblOffset3.Name = "lblOffset3";
			this.lblOffset3.Size = new System.Drawing.Size(80, 20);
			this.lblOffset3.TabIndex = 5;
			this.lblOffset3.Text = "lblOffset3";
			this.lblOffset3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtOffset2
			// 
			this.txtOffset2.Location = new System.Drawing.Point(304, 48);
			this.txtOffset2.Name = "txtOffset2";
			this.txtOffset2.Size = new System.Drawing.Size(64, 20);
			this.txtOffset2.TabIndex = 4;
			this.txtOffset2.Text = "txtOffset2";
			// 
			// lblOffset2
			// 
			this.lblOffset2.Location = new System.Drawing.Point(216, 48);
			this.lblOffset2.Name = "lblOffset2";
			this.lblOffset2.Size = new System.Drawing.Size(80, 20);
			this.lblOffset2.TabIndex = 3;
			this.lblOffset2.Text = "lblOffset2";
			this.lblOffset2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtOffset1
			// 
			this.txtOffset1.Location = new System.Drawing.Point(304, 24);
			this.txtOffset1.Name = "txtOffset1";
			this.txtOffset1.Size = new System.Drawing.Size(64, 20);
			this.txtOffset1.TabIndex = 2;
			this.txtOffset1.Text = "txtOffset1";
			// 
			// lblOffset1
			// 
			this.lblOffset1.Location = new System.Drawing.Point(216, 24);
			this.lblOffset1.Name = "lblOffset1";
			this.lblOffset1.Size = new System.Drawing.Size(80, 20);
			this.lblOffset1.TabIndex = 1;
			this.lblOffset1.Text = "lblOffset1";
			this.lblOffset1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbOffsetType
			// 
			this.cmbOffsetType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOffsetType.Items.AddRange(new object[] {
            "<kein>",
            "Delta X, Y, Z",
            "Delta Station, Abstand, Z",
            "Delta Station, Abstand; Neigung"});
			this.cmbOffsetType.Location = new System.Drawing.Point(16, 24);
			this.cmbOffsetType.Name = "cmbOffsetType";
			this.cmbOffsetType.Size = new System.Drawing.Size(184, 21);
			this.cmbOffsetType.TabIndex = 0;
			this.cmbOffsetType.SelectedIndexChanged += new System.EventHandler(this.cmbOffsetType_SelectedIndexChanged);
			// 
			// chkAlignRotation
			// 
			this.chkAlignRotation.Location = new System.Drawing.Point(16, 104);
			this.chkAlignRotation.Name = "chkAlignRotation";
			this.chkAlignRotation.Size = new System.Drawing.Size(184, 21);
			this.chkAlignRotation.TabIndex = 7;
			this.chkAlignRotation.Text = "Drehung nach Achse ausrichten";
			this.chkAlignRotation.CheckedChanged += new System.EventHandler(this.chkAlignRotation_CheckedChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.flowLayoutPanel1);
			this.groupBox2.Controls.Add(this.listBoxAssignedAttributes);
			this.groupBox2.Controls.Add(this.chkAlignToRoadHeight);
			this.groupBox2.Controls.Add(this.lstAttributeFunctions);
			this.groupBox2.Controls.Add(this.btnLoadBlock);
			this.groupBox2.Controls.Add(this.cmbBlocks);
			this.groupBox2.Controls.Add(this.labelErrorPlaceholder);
			this.groupBox2.Location = new System.Drawing.Point(8, 72);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(481, 268);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = " Block ";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel1.Controls.Add(this.panelAttribut);
			this.flowLayoutPanel1.Controls.Add(this.panelPrefix);
			this.flowLayoutPanel1.Controls.Add(this.panelSuffix);
			this.flowLayoutPanel1.Controls.Add(this.panelPrecision);
			this.flowLayoutPanel1.Controls.Add(this.panelValue);
			this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel2);
			this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(255, 56);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(213, 137);
			this.flowLayoutPanel1.TabIndex = 121;
			// 
			// panelAttribut
			// 
			this.panelAttribut.AutoSize = true;
			this.panelAttribut.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panelAttribut.Controls.Add(this.lblAttributes);
			this.panelAttribut.Controls.Add(this.cmbAttributes);
			this.panelAttribut.Location = new System.Drawing.Point(0, 5);
			this.panelAttribut.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.panelAttribut.Name = "panelAttribut";
			this.panelAttribut.Size = new System.Drawing.Size(201, 21);
			this.panelAttribut.TabIndex = 2;
			// 
			// lblAttributes
			// 
			this.lblAttributes.Location = new System.Drawing.Point(3, 0);
			this.lblAttributes.Margin = new System.Windows.Forms.Padding(0);
			this.lblAttributes.Name = "lblAttributes";
			this.lblAttributes.Size = new System.Drawing.Size(61, 21);
			this.lblAttributes.TabIndex = 3;
			this.lblAttributes.Text = "Attribut:";
			this.lblAttributes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbAttributes
			// 
			this.cmbAttributes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAttributes.Location = new System.Drawing.Point(80, 0);
			this.cmbAttributes.Margin = new System.Windows.Forms.Padding(0);
			this.cmbAttributes.Name = "cmbAttributes";
			this.cmbAttributes.Size = new System.Drawing.Size(121, 21);
			this.cmbAttributes.TabIndex = 4;
			// 
			// panelPrefix
			// 
			this.panelPrefix.AutoSize = true;
			this.panelPrefix.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panelPrefix.Controls.Add(this.lblPrefix);
			this.panelPrefix.Controls.Add(this.txtPrefix);
			this.panelPrefix.Location = new System.Drawing.Point(0, 31);
			this.panelPrefix.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.panelPrefix.MinimumSize = new System.Drawing.Size(100, 20);
			this.panelPrefix.Name = "panelPrefix";
			this.panelPrefix.Size = new System.Drawing.Size(180, 21);
			this.panelPrefix.TabIndex = 6;
			// 
			// lblPrefix
			// 
			this.lblPrefix.Location = new System.Drawing.Point(3, 0);
			this.lblPrefix.Margin = new System.Windows.Forms.Padding(0);
			this.lblPrefix.Name = "lblPrefix";
			this.lblPrefix.Size = new System.Drawing.Size(61, 21);
			this.lblPrefix.TabIndex = 5;
			this.lblPrefix.Text = "Prefix:";
			this.lblPrefix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtPrefix
			// 
			this.txtPrefix.Location = new System.Drawing.Point(80, 0);
			this.txtPrefix.Margin = new System.Windows.Forms.Padding(0);
			this.txtPrefix.Name = "txtPrefix";
			this.txtPrefix.Size = new System.Drawing.Size(100, 20);
			this.txtPrefix.TabIndex = 6;
			this.txtPrefix.Text = "txtPrefix";
			// 
			// panelSuffix
			// 
			this.panelSuffix.AutoSize = true;
			this.panelSuffix.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panelSuffix.Controls.Add(this.lblSuffix);
			this.panelSuffix.Controls.Add(this.txtSuffix);
			this.panelSuffix.Location = new System.Drawing.Point(0, 57);
			this.panelSuffix.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.panelSuffix.MinimumSize = new System.Drawing.Size(100, 20);
			this.panelSuffix.Name = "panelSuffix";
			this.panelSuffix.Size = new System.Drawing.Size(180, 21);
			this.panelSuffix.TabIndex = 8;
			// 
			// lblSuffix
			// 
			this.lblSuffix.Location = new System.Drawing.Point(3, 0);
			this.lblSuffix.Margin = new System.Windows.Forms.Padding(0);
			this.lblSuffix.Name = "lblSuffix";
			this.lblSuffix.Size = new System.Drawing.Size(61, 21);
			this.lblSuffix.TabIndex = 7;
			this.lblSuffix.Text = "Suffix:";
			this.lblSuffix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtSuffix
			// 
			this.txtSuffix.Location = new System.Drawing.Point(80, 0);
			this.txtSuffix.Margin = new System.Windows.Forms.Padding(0);
			this.txtSuffix.Name = "txtSuffix";
			this.txtSuffix.Size = new System.Drawing.Size(100, 20);
			this.txtSuffix.TabIndex = 8;
			this.txtSuffix.Text = "txtSuffix";
			// 
			// panelPrecision
			// 
			this.panelPrecision.AutoSize = true;
			this.panelPrecision.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panelPrecision.Controls.Add(this.lblPrecision);
			this.panelPrecision.Controls.Add(this.cmbPrecision);
			this.panelPrecision.Location = new System.Drawing.Point(0, 83);
			this.panelPrecision.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.panelPrecision.MinimumSize = new System.Drawing.Size(100, 20);
			this.panelPrecision.Name = "panelPrecision";
			this.panelPrecision.Size = new System.Drawing.Size(201, 21);
			this.panelPrecision.TabIndex = 9;
			// 
			// lblPrecision
			// 
			this.lblPrecision.Location = new System.Drawing.Point(3, 0);
			this.lblPrecision.Margin = new System.Windows.Forms.Padding(0);
			this.lblPrecision.Name = "lblPrecision";
			this.lblPrecision.Size = new System.Drawing.Size(74, 21);
			this.lblPrecision.TabIndex = 9;
			this.lblPrecision.Text = "Genauigkeit:";
			this.lblPrecision.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbPrecision
			// 
			this.cmbPrecision.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPrecision.Items.AddRange(new object[] {
            "0",
            "0.0",
            "0.00",
            "0.000",
            "0.0000",
            "0.00000",
            "0.000000"});
			this.cmbPrecision.Location = new System.Drawing.Point(80, 0);
			this.cmbPrecision.Margin = new System.Windows.Forms.Padding(0);
			this.cmbPrecision.Name = "cmbPrecision";
			this.cmbPrecision.Size = new System.Drawing.Size(121, 21);
			this.cmbPrecision.TabIndex = 10;
			// 
			// panelValue
			// 
			this.panelValue.AutoSize = true;
			this.panelValue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panelValue.Controls.Add(this.lblValue);
			this.panelValue.Controls.Add(this.txtValue);
			this.panelValue.Location = new System.Drawing.Point(0, 109);
			this.panelValue.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.panelValue.MinimumSize = new System.Drawing.Size(100, 20);
			this.panelValue.Name = "panelValue";
			this.panelValue.Size = new System.Drawing.Size(180, 21);
			this.panelValue.TabIndex = 10;
			// 
			// lblValue
			// 
			this.lblValue.Location = new System.Drawing.Point(3, 0);
			this.lblValue.Margin = new System.Windows.Forms.Padding(0);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(74, 21);
			this.lblValue.TabIndex = 11;
			this.lblValue.Text = "Wert:";
			this.lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtValue
			// 
			this.txtValue.Location = new System.Drawing.Point(80, 0);
			this.txtValue.Margin = new System.Windows.Forms.Padding(0);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(100, 20);
			this.txtValue.TabIndex = 12;
			this.txtValue.Text = "txtValue";
			// 
			// flowLayoutPanel2
			// 
			this.flowLayoutPanel2.AutoSize = true;
			this.flowLayoutPanel2.Location = new System.Drawing.Point(3, 133);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			this.flowLayoutPanel2.Size = new System.Drawing.Size(0, 0);
			this.flowLayoutPanel2.TabIndex = 3;
			//
			// listBoxAssignedAttributes
			// 
			this.listBoxAssignedAttributes.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.listBoxAssignedAttributes.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.listBoxAssignedAttributes.Items.AddRange(new object[] {
            "Nummerierung",
            "Festtext",
            "Festtext",
            "Festtext",
            "X-Koordinate",
            "Y-Koordinate",
            "Höhe der Fahrbahn",
            "Station",
            "Höhe der Kote",
            "Achsabstand",
            "Delta Versatz",
            "Delta Achshöhe",
            "Width",
            "Width delta Z"});
			this.listBoxAssignedAttributes.Location = new System.Drawing.Point(134, 56);
			this.listBoxAssignedAttributes.Name = "listBoxAssignedAttributes";
			this.listBoxAssignedAttributes.Size = new System.Drawing.Size(106, 186);
			this.listBoxAssignedAttributes.TabIndex = 14;
			//
			// chkAlignToRoadHeight
			//
			this.chkAlignToRoadHeight.Location = new System.Drawing.Point(278, 205);
			this.chkAlignToRoadHeight.Name = "chkAlignToRoadHeight";
			this.chkAlignToRoadHeight.Size = new System.Drawing.Size(199, 24);
			this.chkAlignToRoadHeight.TabIndex = 13;
			this.chkAlignToRoadHeight.Text = "Höhe an Fahrbahnhöhe ausrichten";
			// 
			// lstAttributeFunctions
			// 
			this.lstAttributeFunctions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.lstAttributeFunctions.Items.AddRange(new object[] {
            "Nummerierung",
            "Festtext",
            "Festtext",
            "Festtext",
            "X-Koordinate",
            "Y-Koordinate",
            "Höhe der Fahrbahn",
            "Station",
            "Höhe der Kote",
            "Achsabstand",
            "Delta Versatz",
            "Delta Achshöhe",
            "Width distance",
            "Width delta Z"});
			this.lstAttributeFunctions.Location = new System.Drawing.Point(16, 56);
			this.lstAttributeFunctions.Name = "lstAttributeFunctions";
			this.lstAttributeFunctions.Size = new System.Drawing.Size(112, 186);
			this.lstAttributeFunctions.TabIndex = 2;
			this.lstAttributeFunctions.SelectedIndexChanged += new System.EventHandler(this.lstAttributeFunctions_SelectedIndexChanged);
			// 
			// btnLoadBlock
			// 
			this.btnLoadBlock.Location = new System.Drawing.Point(160, 23);
			this.btnLoadBlock.Name = "btnLoadBlock";
			this.btnLoadBlock.Size = new System.Drawing.Size(23, 23);
			this.btnLoadBlock.TabIndex = 1;
			this.btnLoadBlock.Text = "...";
			this.btnLoadBlock.Click += new System.EventHandler(this.btnLoadBlock_Click);
			// 
			// cmbBlocks
			// 
			this.cmbBlocks.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbBlocks.Location = new System.Drawing.Point(16, 24);
			this.cmbBlocks.Name = "cmbBlocks";
			this.cmbBlocks.Size = new System.Drawing.Size(136, 21);
			this.cmbBlocks.TabIndex = 0;
			this.cmbBlocks.SelectedIndexChanged += new System.EventHandler(this.cmbBlocks_SelectedIndexChanged);
			// 
			// labelErrorPlaceholder
			// 
			this.labelErrorPlaceholder.AutoSize = true;
			this.labelErrorPlaceholder.Location = new System.Drawing.Point(224, 215);
			this.labelErrorPlaceholder.Name = "labelErrorPlaceholder";
			this.labelErrorPlaceholder.Size = new System.Drawing.Size(16, 13);
			this.labelErrorPlaceholder.TabIndex = 15;
			this.labelErrorPlaceholder.Text = "   ";
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this.txtInterval);
			this.groupBox3.Controls.Add(this.lblInterval);
			this.groupBox3.Controls.Add(this.clbSource);
			this.groupBox3.Location = new System.Drawing.Point(8, 489);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(406, 146);
			this.groupBox3.TabIndex = 4;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = " Mehrfaches Einfügen ";
			// 
			// txtInterval
			// 
			this.txtInterval.Location = new System.Drawing.Point(320, 112);
			this.txtInterval.Name = "txtInterval";
			this.txtInterval.Size = new System.Drawing.Size(64, 20);
			this.txtInterval.TabIndex = 2;
			this.txtInterval.Text = "txtInterval";
			// 
			// lblInterval
			// 
			this.lblInterval.Location = new System.Drawing.Point(264, 112);
			this.lblInterval.Name = "lblInterval";
			this.lblInterval.Size = new System.Drawing.Size(48, 20);
			this.lblInterval.TabIndex = 1;
			this.lblInterval.Text = "Intervall:";
			this.lblInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// clbSource
			// 
			this.clbSource.Items.AddRange(new object[] {
            "An Punkten der Linie/Polylinie",
            "An Intervall auf der Linie/Polylinie",
            "An Stationsintervall",
            "An Achshauptpunkten",
            "An Querprofilen",
            "An Gradientenhauptpunkten",
            "An manueller Stationierung"});
			this.clbSource.Location = new System.Drawing.Point(16, 24);
			this.clbSource.Name = "clbSource";
			this.clbSource.Size = new System.Drawing.Size(232, 109);
			this.clbSource.TabIndex = 0;
			this.clbSource.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbSource_ItemCheck);
			this.clbSource.SelectedIndexChanged += new System.EventHandler(this.clbSource_SelectedIndexChanged);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.Location = new System.Drawing.Point(497, 547);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 5;
			this.btnOk.Text = "Ok";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(497, 579);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Abbrechen";
			// 
			// openFileDialog
			// 
			this.openFileDialog.DefaultExt = "*.dwg";
			this.openFileDialog.Filter = "AutoCAD-Zeichnungen|*.dwg|Alle Dateien|*.*";
			// 
			// btnHelp
			// 
			this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnHelp.Location = new System.Drawing.Point(497, 611);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(75, 23);
			this.btnHelp.TabIndex = 7;
			this.btnHelp.Text = "Hilfe";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// txtStartStation
			// 
			this.txtStartStation.Location = new System.Drawing.Point(130, 42);
			this.txtStartStation.Name = "txtStartStation";
			this.txtStartStation.Size = new System.Drawing.Size(64, 20);
			this.txtStartStation.TabIndex = 9;
			this.txtStartStation.Text = "txtStartStation";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(62, 42);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 21);
			this.label1.TabIndex = 8;
			this.label1.Text = "Station von:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnPickStartStation
			// 
			this.btnPickStartStation.Image = ((System.Drawing.Image)(resources.GetObject("btnPickStartStation.Image")));
			this.btnPickStartStation.Location = new System.Drawing.Point(202, 40);
			this.btnPickStartStation.Name = "btnPickStartStation";
			this.btnPickStartStation.Size = new System.Drawing.Size(26, 25);
			this.btnPickStartStation.TabIndex = 116;
			this.btnPickStartStation.Click += new System.EventHandler(this.btnPickStartStation_Click);
			// 
			// btnPickEndStation
			// 
			this.btnPickEndStation.Image = ((System.Drawing.Image)(resources.GetObject("btnPickEndStation.Image")));
			this.btnPickEndStation.Location = new System.Drawing.Point(388, 40);
			this.btnPickEndStation.Name = "btnPickEndStation";
			this.btnPickEndStation.Size = new System.Drawing.Size(26, 25);
			this.btnPickEndStation.TabIndex = 119;
			this.btnPickEndStation.Click += new System.EventHandler(this.btnPickEndStation_Click);
			// 
			// txtEndStation
			// 
			this.txtEndStation.Location = new System.Drawing.Point(316, 42);
			this.txtEndStation.Name = "txtEndStation";
			this.txtEndStation.Size = new System.Drawing.Size(64, 20);
			this.txtEndStation.TabIndex = 118;
			this.txtEndStation.Text = "txtEndStation";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(248, 42);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 21);
			this.label2.TabIndex = 117;
			this.label2.Text = "Station bis:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(496, 11);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(78, 289);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 120;
			this.pictureBox1.TabStop = false;
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// Dlg123AXKOTE
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(579, 643);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.btnPickEndStation);
			this.Controls.Add(this.txtEndStation);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnPickStartStation);
			this.Controls.Add(this.txtStartStation);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.cmbAxis);
			this.Controls.Add(this.lblAxis);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Dlg123AXKOTE";
			this.ShowInTaskbar = false;
			this.Text = "Dlg123AXKOTE";
			this.Load += new System.EventHandler(this.Dlg123AXKOTE_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.panelAttribut.ResumeLayout(false);
			this.panelPrefix.ResumeLayout(false);
			this.panelPrefix.PerformLayout();
			this.panelSuffix.ResumeLayout(false);
			this.panelSuffix.PerformLayout();
			this.panelPrecision.ResumeLayout(false);
			this.panelValue.ResumeLayout(false);
			this.panelValue.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void Dlg123AXKOTE_Load(object sender, EventArgs e)
		{
			// FillCollection fills the axis list and returns the index to select. Setting it
			// raises cmbAxis_SelectedIndexChanged, which activates the axis and fills the station
			// boxes.
			cmbAxis.SelectedIndex = CRoadAxis.FillCollection(_pComMgr, cmbAxis.Items);

			// The block list is cleared and then given an index, which raises
			// cmbBlocks_SelectedIndexChanged. This fills cmbAttributes before the attribute list
			// selects its first entry below.
			FillBlockComboBox(_Defaults.String(REG_STR_BLOCK));
			// Replaces the designer's placeholder strings with the CAxisKoteAttribute objects.
			// Selecting index 0 then loads the first attribute into the panel; _pActiveAttr is
			// still null, so StoreAttribute stores nothing.
			FillAttributeFunctionsList();
			lstAttributeFunctions.SelectedIndex = 0;

			HandleNoBlockLoaded();

			Text = SinglePoint ? "Achskote einfügen" : "Achskoten einfügen";

			groupBox3.Visible = !SinglePoint;
			// The registry keeps the negated flag, and btnOk_Click writes it back negated as well.
			chkAlignToRoadHeight.Checked = !_Defaults.Boolean(REG_STR_DONOT_ALIGN_TO_ROAD_HEIGHT);

			// Setting the index raises cmbOffsetType_SelectedIndexChanged, which enables and
			// labels the offset boxes. The stored index must lie between 0 and 3.
			cmbOffsetType.SelectedIndex = _Defaults.Int(REG_STR_OFFSET_TYPE);
			txtOffset1.Text = 0.0.ToString("#0.000");
			txtOffset2.Text = 0.0.ToString("#0.000");
			txtOffset3.Text = 0.0.ToString("#0.000");

			chkAlignRotation.Checked = _Defaults.Boolean(REG_STR_ALIGNED_ROTATION);
			// Called directly because setting Checked to its current value raises no
			// CheckedChanged event, yet cmbAlignRotation must still match.
			chkAlignRotation_CheckedChanged(null, null);

			cmbAlignRotation.SelectedIndex = _Defaults.Int(REG_STR_ROTATION_PLUS_INDEX);

			FillSourceListBox();

			// The interval box stays disabled until a checked interval mode is selected in
			// clbSource.
			txtInterval.Text = "";
			lblInterval.Enabled = false;
			txtInterval.Enabled = false;
		}

		private void btnLoadBlock_Click(object sender, EventArgs e)
		{
			// _Defaults is switched to the file dialog key so the last block directory is read and
			// written there. The key is restored at the end, because all other _Defaults calls
			// expect C123_AXIS_KOTE_REG_KEY.
			_Defaults.Key = ComManager.C123_FILE_DLG_REG_KEY;

			//-> get the last used or initial C123 directory for dialogue
			openFileDialog.InitialDirectory = _Defaults.String(REG_STR_LOAD_BLOCK_FILE_FIR);

			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				string strNewSelectedBlock;
				if (_pComMgr.LoadBlockDefinition(openFileDialog.FileName, out strNewSelectedBlock))
				{
					FillBlockComboBox(strNewSelectedBlock);

					// Clearing the active attribute makes the following call skip StoreAttribute.
					// This keeps the refilled combo of the new block from being written into the
					// previously shown attribute. The call then reloads the panel for the current
					// list selection.
					_pActiveAttr = null;
					lstAttributeFunctions_SelectedIndexChanged(sender, e);
				}
				// store initial importer dialog directory: even if block load fails, this may be useful for users
				// extract directory part and store them (write)
				_Defaults.SetString(REG_STR_LOAD_BLOCK_FILE_FIR, System.IO.Path.GetDirectoryName(openFileDialog.FileName));
			}
			// reset loaded key
			_Defaults.Key = C123_AXIS_KOTE_REG_KEY;
		}


		private void cmbBlocks_SelectedIndexChanged(object sender, EventArgs e)
		{
			// fetch attributes from newly selected block
			ArrayList arAttributes = _pComMgr.GetAttributesOfBlock(cmbBlocks.SelectedItem.ToString());

			// Enables or disables the attribute editors according to whether a real block is
			// selected.
			HandleNoBlockLoaded();

			cmbAttributes.Items.Clear();
			// Index 0 is always the placeholder, so block attributes start at index 1.
			// StoreAttribute and lstAttributeFunctions_SelectedIndexChanged rely on this.
			cmbAttributes.Items.Add(STR_NO_SELECTION);
			for (int i = 0; i < arAttributes.Count; i++)
			{
				cmbAttributes.Items.Add(arAttributes[i]);
			}
		}

		private void HandleNoBlockLoaded()
		{
			// Compares the displayed text, so the editors are disabled exactly when the
			// placeholder block is shown.
			var bEnable = cmbBlocks.Text != STR_NO_SELECTION;

			cmbAttributes.Enabled = bEnable;
			txtValue.Enabled = bEnable;
			txtPrefix.Enabled = bEnable;
			txtSuffix.Enabled = bEnable;
			cmbPrecision.Enabled = bEnable;
		}


		/// <summary>
		/// Rebuilds the block list from the drawing and selects strNewSelectedBlock if present.
		/// Example: with blocks A and B and a stored name C, C is not found, so
		/// LoadBlockDefinition(C) is tried. If that succeeds, C is appended as index 2 and
		/// selected; otherwise index 0 (A) is selected.
		/// </summary>
		private void FillBlockComboBox(string strNewSelectedBlock)
		{
			cmbBlocks.Items.Clear();
			ArrayList arBlocks = _pComMgr.GetBlockNames();
			int nNewSelectedBlockIdx = -1;
			for (int i = 0; i < arBlocks.Count; i++)
			{
				int nIdx = cmbBlocks.Items.Add(arBlocks[i]);
				if (strNewSelectedBlock != null && (string)arBlocks[i] == strNewSelectedBlock)
				{
					nNewSelectedBlockIdx = nIdx;
				}
			}
			if (strNewSelectedBlock.Length > 0 && nNewSelectedBlockIdx == -1)
			{
				// the new block could not be found in the initial list from the last selected block: try to load it
				if (_pComMgr.LoadBlockDefinition(strNewSelectedBlock))
				{
					nNewSelectedBlockIdx = cmbBlocks.Items.Add(strNewSelectedBlock);
				}
			}
			// A drawing without blocks still gets one entry, so SelectedIndex 0 is valid and the
			// placeholder disables attribute editing.
			if (cmbBlocks.Items.Count == 0)
			{
				cmbBlocks.Items.Add(STR_NO_SELECTION);
			}
			cmbBlocks.SelectedIndex = nNewSelectedBlockIdx < 0 ? 0 : nNewSelectedBlockIdx;
		}

		private void FillAttributeFunctionsList()
		{
			lstAttributeFunctions.Items.Clear();

			foreach (CAxisKoteAttribute attr in _arAttributes)
			{
				lstAttributeFunctions.Items.Add(attr);
			}
		}

		private void FillSourceListBox()
		{
			// In single point mode the list keeps its designer strings, but its group is hidden.
			// Neither ValidateUserInput nor btnOk_Click iterates it in that mode.
			if (SinglePoint) return;

			clbSource.Items.Clear();

			foreach (var namePair in kotePositionNames)
			{
				var item = new CSourceItem(namePair.Value, namePair.Key);

				switch (namePair.Key)
				{
					case KotePositions.PolylineInterval:
						// Only Interval is seeded from the registry; IntervalString stays empty.
						// ValidateUserInput reparses Interval from IntervalString.
						item.Interval = _Defaults.Double(REG_STR_POLYLINE_INTERVAL);
						break;
					case KotePositions.AxisInterval:
						item.Interval = _Defaults.Double(REG_STR_STATION_INTERVAL);
						break;
				}

				clbSource.Items.Add(item);
			}
		}

		private void lstAttributeFunctions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The handler is detached while the combo is set from code. Otherwise its
			// StoreAttribute call would copy the old panel values into the newly selected
			// attribute. It is attached again at the end.
			cmbAttributes.SelectedIndexChanged -= cmbAttributes_SelectedIndexChanged;

			// Saves the panel into the previously active attribute before _pActiveAttr changes.
			StoreAttribute();

			_pActiveAttr = (CAxisKoteAttribute)lstAttributeFunctions.SelectedItem;

			if (_pActiveAttr.Attr == null)
			{
				cmbAttributes.SelectedIndex = 0;
			}
			else
			{
				int nIdx = cmbAttributes.FindStringExact(_pActiveAttr.Attr);
				// FindStringExact returns -1 when the stored attribute is not in the current
				// block, so the display falls back to the placeholder.
				cmbAttributes.SelectedIndex = nIdx > 0 ? nIdx : 0;
			}

			// Precision serves directly as the index into the seven formats "0" to "0.000000", so
			// it must lie between 0 and 6. For example, 3 shows "0.000".
			cmbPrecision.SelectedIndex = _pActiveAttr.Precision;
			txtPrefix.Text = _pActiveAttr.Prefix;
			txtSuffix.Text = _pActiveAttr.Suffix;
			txtValue.Text = _pActiveAttr.Value;

			// Static texts hide prefix and suffix and show their fixed value. Numbering shows
			// prefix, suffix and a start value. Numeric attributes show precision instead of a
			// value.
			panelPrefix.Visible = !_pActiveAttr.Static;
			panelSuffix.Visible = !_pActiveAttr.Static;
			if (_pActiveAttr.Static)
			{
				lblValue.Text = "Wert:";
			}
			else
			{
				lblValue.Text = "Startwert:";
			}
			panelPrecision.Visible = _pActiveAttr.Numeric;

			panelValue.Visible = !_pActiveAttr.Numeric;

			cmbAttributes.SelectedIndexChanged += cmbAttributes_SelectedIndexChanged;
			RefreshAssignedAttributes();
		}

		/// <summary>
		/// Checks, in order: the station range, the block, the offsets, duplicate attribute
		/// assignments and, in multi-point mode, the chosen placement modes. It shows a message and
		/// returns false at the first failure. Parsed offsets are left in the _dOffset fields for
		/// btnOk_Click.
		/// </summary>
		private bool ValidateUserInput()
		{
			try
			{
				var start = Convert.ToDouble(txtStartStation.Text);
				var end = Convert.ToDouble(txtEndStation.Text);

				// Equal stations are rejected as well: 10.00 to 10.00 fails.
				if (end <= start)
				{
					MessageBox.Show("\"Station von\" ist größer als \"Station bis\".");
					return false;
				}
			}
			catch
			{
				MessageBox.Show("Station von/bis konnte nicht umgewandelt werden.");
				return false;
			}

			if (cmbBlocks.Text == STR_NO_SELECTION)
			{
				MessageBox.Show("Es wurde kein Block gewählt.");
				return false;
			}

			try
			{
				_dOffset1 = Convert.ToDouble(txtOffset1.Text);
				_dOffset2 = Convert.ToDouble(txtOffset2.Text);
				_dOffset3 = Convert.ToDouble(txtOffset3.Text);
			}
			catch
			{
				MessageBox.Show("Versatz-Werte konnten nicht umgewandelt werden.");
				return false;
			}

			// check attributes for duplicates
			foreach (string s in cmbAttributes.Items)
			{
				// For each attribute name in the block, a second attribute function mapped to the
				// same name fails validation. For example, Station and KoteHeight both mapped to
				// "H" stop at the second match.
				bool bFoundLocalInstance = false;

				foreach (CAxisKoteAttribute attr in _arAttributes)
				{
					if (attr.Attr != null && s == attr.Attr)
					{
						if (bFoundLocalInstance)
						{
							MessageBox.Show("Das Attribut " + s + " ist mehrfach vergeben!");
							return false;
						}
						bFoundLocalInstance = true;
					}
				}
			}

			// Single point mode needs no placement mode.
			if (SinglePoint) return true;

			//determine need for interval and make sure at least one point mode selected
			var nSelected = 0;
			foreach (CSourceItem csi in clbSource.Items)
			{
				if (csi.Checked) nSelected++;

				//perform interval-conversion and check
				if (csi.Checked && csi.HasInterval)
				{
					// ConvertInterval reads IntervalString, so a checked interval mode fails here
					// unless text was typed into txtInterval.
					if (!csi.ConvertInterval())
					{
						MessageBox.Show("Intervall konnte nicht umgewandelt werden.");
						return false;
					}
					if (csi.Interval <= 0)
					{
						MessageBox.Show("Intervall muss größer als Null sein.");
						return false;
					}

					// Accepted intervals are kept as registry defaults for the next session.
					if (csi.Kote == KotePositions.PolylineInterval) _Defaults.SetDouble(REG_STR_POLYLINE_INTERVAL, csi.Interval);
					if (csi.Kote == KotePositions.AxisInterval) _Defaults.SetDouble(REG_STR_STATION_INTERVAL, csi.Interval);
				}
			}
			if (nSelected == 0)
			{
				MessageBox.Show("Bitte wählen Sie mindestens einen Punkt unter \"Mehrfaches Einfügen\".");
				return false;
			}
			return true;
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// Settings are saved before validation, so the choices survive even when validation
			// fails and the dialog stays open.
			_Defaults.SetString(REG_STR_BLOCK, cmbBlocks.Text);

			//store attribute that needs to be stored before registry save (-> final attribute)
			StoreAttribute();

			// iterate attributes, writing them to the registry
			foreach (CAxisKoteAttribute attrTemp in _arAttributes)
			{
				// StoreAttribute above has already copied the panel into the active attribute, so
				// its latest edits are included here.
				attrTemp.WriteToRegistry();
			}

			// general options
			_Defaults.SetBoolean(REG_STR_DONOT_ALIGN_TO_ROAD_HEIGHT, !chkAlignToRoadHeight.Checked);
			_Defaults.SetInteger(REG_STR_OFFSET_TYPE, cmbOffsetType.SelectedIndex);
			_Defaults.SetBoolean(REG_STR_ALIGNED_ROTATION, chkAlignRotation.Checked);
			_Defaults.SetInteger(REG_STR_ROTATION_PLUS_INDEX, cmbAlignRotation.SelectedIndex);

			// Called to flush txtInterval into the active source item's IntervalString before
			// ValidateUserInput parses it.
			clbSource_SelectedIndexChanged(sender, e);

			// validate user input
			if (!ValidateUserInput()) return;

			// reset values and interface
			_pComMgr.IAxisKote.Reset();

			// The axis index comes from the item selected in cmbAxis, the same one activated in
			// cmbAxis_SelectedIndexChanged.
			CAxesListItem pAxisItem = (CAxesListItem)cmbAxis.SelectedItem;
			_pComMgr.IAxisKote.SetAxisIndex(pAxisItem.AxisDataIndex);
			_pComMgr.IAxisKote.SetGeometry(_arCoords);
			_pComMgr.IAxisKote.SetBlock(cmbBlocks.Text);

			int nNumberingValue = 0;
			foreach (CAxisKoteAttribute attr in _arAttributes)
			{
				// mark attributes as numeric/static in the interface
				if (attr.Numeric && attr.Attr != null)
				{
					// In all three branches, attributes without a block attribute are skipped.
					_pComMgr.IAxisKote.SetNumericAttr(attr.Type, attr.Attr, attr.Prefix, attr.Suffix, attr.Precision);
				}

				if (attr.Static && attr.Attr != null)
				{
					_pComMgr.IAxisKote.SetDescr(attr.Attr, attr.Value);
				}

				if (attr.Numbering && attr.Attr != null)
				{
					try
					{
						// The start value must be an integer. On failure the click ends with the
						// dialog open, after IAxisKote has already been reset and partly
						// configured.
						nNumberingValue = Convert.ToInt32(attr.Value);
					}
					catch
					{
						MessageBox.Show("Startwert der Nummerierung konnte nicht umgewandelt werden.");
						return;
					}
					_pComMgr.IAxisKote.SetDescrAttribute(attr.Attr, attr.Prefix, attr.Suffix, nNumberingValue);
				}
			}
			// initialize kote span
			double dStart = Convert.ToDouble(txtStartStation.Text);
			double dEnd = Convert.ToDouble(txtEndStation.Text);
			_pComMgr.IAxisKote.SetActiveSpan(dStart, dEnd);
			// The checkbox is passed inverted: checked sends 0, unchecked sends 1.
			_pComMgr.IAxisKote.SetAlignToRoadHeight(chkAlignToRoadHeight.Checked ? 0 : 1);

			// initialize offset

			if (cmbOffsetType.SelectedIndex == 3)
			{
				// Slope is entered in percent and passed as a fraction, so 2.5 becomes 0.025.
				// ValidateUserInput reparses _dOffset3 on each click, so the scaling never
				// compounds.
				_dOffset3 *= 0.01;
			}

			_pComMgr.IAxisKote.SetOffset(cmbOffsetType.SelectedIndex, _dOffset1, _dOffset2, _dOffset3);

			if (chkAlignRotation.Checked)
			{
				// Each combo step is a quarter turn in radians: index 2 ("+180°") gives π.
				double dAlignToRotation = cmbAlignRotation.SelectedIndex * Math.PI / 2;
				_pComMgr.IAxisKote.SetRotation(dAlignToRotation);
			}

			if (cmbBlocks.Text == STR_NO_SELECTION)
			{
				Close();
				return;
			}

			if (SinglePoint)
			{
				// Single point mode always uses the geometry vertex mode.
				_pComMgr.IAxisKote.UseGeometryVertices();
			}
			else
			{
				foreach (CSourceItem csi in clbSource.Items)
				{
					if (csi.Checked)
					{
						// Type codes come from CSourceItem. Each checked mode adds its own call,
						// so several modes can be combined.
						switch (csi.Type)
						{
							case 0:
								_pComMgr.IAxisKote.UseGeometryVertices();
								break;
							case 1:
								_pComMgr.IAxisKote.UseGeometryInterval(csi.Interval);
								break;
							case 2:
								_pComMgr.IAxisKote.UseAxisInterval(csi.Interval);
								break;
							case 3:
								_pComMgr.IAxisKote.UseAxisPoints();
								break;
							case 4:
								_pComMgr.IAxisKote.UseQSects();
								break;
							case 5:
								_pComMgr.IAxisKote.UseGradientPoints();
								break;
							case 6:
								_pComMgr.IAxisKote.UseAxisStations();
								break;
						}
					}
				}
			}

			// hide dialogue now, so the user has a chance to see the result of the action
			Close();

			// The form is closed before Go runs, so the drawing is visible while kotes are placed.
			// The returned count is added to the numbering below.
			int nNumbered = _pComMgr.IAxisKote.Go();

			// update the numbering field
			foreach (CAxisKoteAttribute attr in _arAttributes)
			{
				if (attr.Numbering && attr.Attr != null)
				{
					// The next start value is the start plus the returned count. For example,
					// start 5 with 12 returned stores 17.
					attr.Value = (nNumberingValue + nNumbered).ToString();
					attr.WriteToRegistry();
				}
			}
		}

		/// <summary>
		/// Copies the side panel into _pActiveAttr. It does nothing without an active attribute or
		/// while the placeholder block is shown, so existing assignments survive. The combo
		/// placeholder at index 0 clears the assignment.
		/// </summary>
		private void StoreAttribute()
		{
			if (_pActiveAttr == null || cmbBlocks.Text == STR_NO_SELECTION) return;

			if (cmbAttributes.SelectedIndex > 0)
			{
				_pActiveAttr.Attr = cmbAttributes.SelectedItem.ToString();
			}
			else
			{
				_pActiveAttr.Attr = null;
			}

			_pActiveAttr.Value = txtValue.Text;
			_pActiveAttr.Prefix = txtPrefix.Text;
			_pActiveAttr.Suffix = txtSuffix.Text;
			_pActiveAttr.Precision = cmbPrecision.SelectedIndex;
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			// Opens the help topic identified by C123HELP_AXIS_KOTE.
			_pComMgr.IApp.CallHelp(C123HELP_AXIS_KOTE);
		}

		private void cmbOffsetType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 0 (<kein>) disables all three offset boxes, and only index 3 shows the percent
			// suffix.
			txtOffset1.Enabled = cmbOffsetType.SelectedIndex > 0;
			txtOffset2.Enabled = cmbOffsetType.SelectedIndex > 0;
			txtOffset3.Enabled = cmbOffsetType.SelectedIndex > 0;
			lblOffset3Suffix.Visible = cmbOffsetType.SelectedIndex == 3;

			switch (cmbOffsetType.SelectedIndex)
			{
				case 0:
					lblOffset1.Text = "Delta X:";
					lblOffset2.Text = "Delta Y:";
					lblOffset3.Text = "Delta Z:";
					break;
				case 1:
					lblOffset1.Text = "Delta X:";
					lblOffset2.Text = "Delta Y:";
					lblOffset3.Text = "Delta Z:";
					break;
				case 2:
					lblOffset1.Text = "Delta Station:";
					lblOffset2.Text = "Delta Abstand:";
					lblOffset3.Text = "Delta Z:";
					break;
				case 3:
					lblOffset1.Text = "Delta Station:";
					lblOffset2.Text = "Delta Abstand:";
					lblOffset3.Text = "Neigung:";
					break;
			}
		}

		private void chkAlignRotation_CheckedChanged(object sender, EventArgs e)
		{
			cmbAlignRotation.Enabled = chkAlignRotation.Checked;
		}

		/// <summary>
		/// Saves the typed interval into the previously active item before switching. btnOk_Click
		/// also calls this only to flush that text.
		/// </summary>
		private void clbSource_SelectedIndexChanged(object sender, EventArgs e)
		{
			// preserve active values, if any
			if (_pActiveSource != null)
			{
				_pActiveSource.IntervalString = txtInterval.Text;
			}

			//fetch objectitem selected in checkboxlist (not to be confused with checked item!)
			object selected = clbSource.SelectedItem;
			// SelectedItem is null when nothing is selected, and the previous active item is kept.
			if (selected == null) return;

			_pActiveSource = (CSourceItem)selected;
			if (_pActiveSource == null) return;

			// handle interval box
			lblInterval.Enabled = _pActiveSource.HasInterval && _pActiveSource.Checked;
			txtInterval.Enabled = _pActiveSource.HasInterval && _pActiveSource.Checked;
			txtInterval.Text = _pActiveSource.IntervalString;
		}

		private void clbSource_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// ItemCheck fires before the state changes, hence e.NewValue. The state is recorded on
			// _pActiveSource, the last selected item, not looked up through e.Index.
			if (_pActiveSource == null) return;

			//update checkbox state for current value
			_pActiveSource.Checked = (e.NewValue == CheckState.Checked);

			// handle interval box
			lblInterval.Enabled = _pActiveSource.HasInterval && _pActiveSource.Checked;
			// Same rule as in clbSource_SelectedIndexChanged, applied as soon as the check state
			// changes.
			txtInterval.Enabled = _pActiveSource.HasInterval && _pActiveSource.Checked;
		}

		private void cmbAxis_SelectedIndexChanged(object sender, EventArgs e)
		{
			CAxesListItem pAxisItem = (CAxesListItem)cmbAxis.SelectedItem;
			// Makes this axis active in ComManager, so IRoadAxis and GetActiveAxis refer to it.
			// The station boxes are reset to the axis's full range.
			_pComMgr.SetActiveAxis(pAxisItem.AxisDataIndex);

			// display overall start/end stations of the selected axis data
			txtStartStation.Text = _pComMgr.IRoadAxis.StartStation.ToString("#0.00");
			txtEndStation.Text = _pComMgr.IRoadAxis.EndStation.ToString("#0.00");
		}

		private void btnPickStartStation_Click(object sender, EventArgs e)
		{
			double dStation;

			// When PickStation returns false, the text box is left unchanged.
			if (_pComMgr.GetActiveAxis().PickStation(this, out dStation))
			{
				txtStartStation.Text = dStation.ToString("#0.00");
			}
		}

		private void btnPickEndStation_Click(object sender, EventArgs e)
		{
			double dStation;

			if (_pComMgr.GetActiveAxis().PickStation(this, out dStation))
			{
				txtEndStation.Text = dStation.ToString("#0.00");
			}
		}

		/// <summary>
		/// Lists each function's assigned block attribute, or "-", in the same order as
		/// lstAttributeFunctions, and flags duplicates through the error icon. Empty and null
		/// assignments both count as unassigned.
		/// </summary>
		private void RefreshAssignedAttributes()
		{
			errorProvider1.SetError(labelErrorPlaceholder, null);
			listBoxAssignedAttributes.Items.Clear();
			var nonemptyAttributes = _arAttributes
					.Cast<CAxisKoteAttribute>()
					.Select(x => String.IsNullOrEmpty(x.Attr) ? null : x.Attr)
					.ToList();
			var displayableAttributes = nonemptyAttributes
					.Select(x => x ?? "-");
			listBoxAssignedAttributes.Items.AddRange(displayableAttributes.ToArray());
			var duplicatedAttributes = nonemptyAttributes
					.Where(x => x != null)
					.GroupBy(x => x)
					.Where(x => x.Count() > 1)
					.ToList();
			if (duplicatedAttributes.Any())
			{
				// Each duplicated name appears once, on its own line.
				errorProvider1.SetError(labelErrorPlaceholder, "Attribute sind mehrfach zugewiesen!\n" + String.Join("\n", duplicatedAttributes.Select(x => x.Key).ToArray()));
			}
		}

		private void cmbAttributes_SelectedIndexChanged(Object sender, System.EventArgs e)
		{
			// Keeps the assignment list and the duplicate warning current while the user changes
			// the combo.
			StoreAttribute();
			RefreshAssignedAttributes();
		}
	}
}
