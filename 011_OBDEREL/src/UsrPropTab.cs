/*
 * A WinForms user control that edits how a section's props are drawn: rule flags, a regular
 * spacing, per-terrain vertex props, and a list of custom props with station, label, height
 * reference and height. Initialize must run first, because it takes the section, prop and terrain
 * interfaces from the options object. DisplayProps then copies their state into the controls, and
 * StoreProps writes it back. _itfProp and _itfTerr act on whichever prop or terrain was last
 * chosen with SetProp or SetTerrain, so each read or write picks its entry first.
 * _pCurrentCustomProp holds the row shown in the editor fields, and handlers save that row's edits
 * before the selection or the list changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using Interop.C123YardXRXLib;
namespace OBDEREL
{
	public partial class UsrPropTab :UserControl
	{
		/// <summary>
		/// Combo entry that pairs a height reference key with its display text; ToString returns
		/// the text, so the combo shows the text while code reads _strName.
		/// </summary>
		private class HeightRefsComboBoxItem
		{
			public string _strName;
			public string _strDescr;
			public HeightRefsComboBoxItem()
			{
			}

			public override string ToString()
			{
				return _strDescr;
			}
		}

		/// <summary>
		/// List row for one custom prop: _strName is the key passed to _itfProp.SetProp, _dStation
		/// caches the station for the first column and for station picking, and HeightRef keeps the
		/// key together with its display text.
		/// </summary>
		private class SectCustomPropItem :ListViewItem
		{
			public UsrPropTab _pPropTab;
			public double _dStation;
			public string _strName;
			private string _strHeightRef;
			private string _strHeightRefText;
			public SectCustomPropItem()
			{
			}

			public override string ToString()
			{
				// Gives the row's first-column text, formatted with the shared station format.
				return _dStation.ToString(C123SECTOPT.StationFormat);
			}

			public string HeightRef
			{
				get
				{
					return _strHeightRef;
				}

				set
				{
					_strHeightRef = value;
					// The display text is looked up through the owning tab, so _pPropTab must be
					// assigned before HeightRef; the lookup may move _itfTerr to another terrain.
					_strHeightRefText = _pPropTab.GetHeightRefText(value);
				}
			}

			public string HeightRefText
			{
				get
				{
					return _strHeightRefText;
				}
			}
		}
		/// <summary>
		/// Bit flags OR-ed into PropDrawRules; each is a distinct power of two, so regular plus end
		/// visible gives 1 | 4 = 5, and each bit is tested on its own.
		/// </summary>
		private const short C123_SECT_PROP_DRAW_REGULAR = 1;
		private const short C123_SECT_PROP_DRAW_START_VISIBLE = 2;
		private const short C123_SECT_PROP_DRAW_END_VISIBLE = 4;
		private const short C123_SECT_PROP_DRAW_QSECT = 8;
		private const short C123_SECT_PROP_DRAW_TERRAIN_EDGES = 16;
		/// <summary>
		/// GetHeightRefText maps these three height reference keys to fixed texts; any other key is
		/// looked up as a terrain.
		/// </summary>
		public const string C123_SCPHR_GRADIENT = "*GRADIENT";
		public const string C123_SCPHR_MAXIMUM = "*MAX";
		public const string C123_SCPHR_USER_DEF = "*USER_DEF";
		public const string C123_SCP_GRADIENT_TEXT = "Gradiente";
		public const string C123_SCP_MAXIMUM_TEXT = "Max. Höhe";
		public const string C123_SCP_USER_DEF_TEXT = "Benutzerdefiniert";
		/// <summary>
		/// Set only in Initialize; all reads and writes of section, prop and terrain data go
		/// through these three.
		/// </summary>
		private Interop.C123YardXRXLib.I123Sect _itfSect;
		private Interop.C123YardXRXLib.I123SectProp _itfProp;
		private Interop.C123YardXRXLib.I123SectTerrain _itfTerr;
		private C123SECTOPT _Opt;
		private SectCustomPropItem _pCurrentCustomProp;

		public UsrPropTab()
		{
			_pCurrentCustomProp = null;
			InitializeComponent();
		}
		// UserControl overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected  override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		// Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		
		private System.Windows.Forms.ToolTip _ttip;

        internal virtual System.Windows.Forms.ToolTip ttip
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

        
		private System.Windows.Forms.Button _btnCustomPropRemove;

        /// <summary>
        /// Like the other event-bearing control properties, the setter unhooks the handler from the
        /// old control and hooks it to the new one, so the handler follows whichever control is
        /// assigned.
        /// </summary>
        internal virtual System.Windows.Forms.Button btnCustomPropRemove
        {
			get
			{
				return _btnCustomPropRemove;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = this.btnCustomPropRemove_Click;
                System.Windows.Forms.Button button = _btnCustomPropRemove;
                if (button != null)
                {
                    button.Click -= eventHandler;
                }
				_btnCustomPropRemove = value;
				button = _btnCustomPropRemove;
				if (button != null)
				{
					button.Click += eventHandler;
				}

            }
		}

        
		private System.Windows.Forms.Button _btnCustomPropAdd;

        internal virtual System.Windows.Forms.Button btnCustomPropAdd
        {
			get
			{
				return _btnCustomPropAdd;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = this.btnCustomPropAdd_Click;
                System.Windows.Forms.Button button = _btnCustomPropAdd;
                if (button != null)
                {
                    button.Click -= eventHandler;
                }
                _btnCustomPropAdd = value;
				button = _btnCustomPropAdd;
				if (button != null)
				{
					button.Click += eventHandler;
				}


            }
		}

        
		private System.Windows.Forms.ListView _lstCustomProps;

        internal virtual System.Windows.Forms.ListView lstCustomProps
        {
			get
			{
				return _lstCustomProps;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Every selection change in the custom prop list saves the old row and then shows
				// the new one.
				EventHandler eventHandler = this.lstCustomProps_SelectedIndexChanged;
                System.Windows.Forms.ListView view = _lstCustomProps;
                if (view != null)
                {
                    view.SelectedIndexChanged -= eventHandler;
                }
                _lstCustomProps = value;
                view = _lstCustomProps;
                if (view != null)
                {
                    view.SelectedIndexChanged += eventHandler;
                }
            }
		}

        
		private System.Windows.Forms.ColumnHeader _hdrPropStation;

        internal virtual System.Windows.Forms.ColumnHeader hdrPropStation
        {
			get
			{
				return _hdrPropStation;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_hdrPropStation = value;
			}
		}

        
		private System.Windows.Forms.ColumnHeader _hdrTerrain;

        internal virtual System.Windows.Forms.ColumnHeader hdrTerrain
        {
			get
			{
				return _hdrTerrain;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_hdrTerrain = value;
			}
		}

        
		private System.Windows.Forms.Label _lblCustomProps;

        internal virtual System.Windows.Forms.Label lblCustomProps
        {
			get
			{
				return _lblCustomProps;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblCustomProps = value;
			}
		}

        
		private System.Windows.Forms.TextBox _txtStation;

        internal virtual System.Windows.Forms.TextBox txtStation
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

        
		private System.Windows.Forms.Label _lblStation;

        internal virtual System.Windows.Forms.Label lblStation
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

        
		private System.Windows.Forms.Label _lblDescription;

        internal virtual System.Windows.Forms.Label lblDescription
        {
			get
			{
				return _lblDescription;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblDescription = value;
			}
		}

        
		private System.Windows.Forms.Label _lblHeightReference;

        internal virtual System.Windows.Forms.Label lblHeightReference
        {
			get
			{
				return _lblHeightReference;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblHeightReference = value;
			}
		}

        
		private C123ComboBox _cmbHeightReference;

        internal virtual C123ComboBox cmbHeightReference
        {
			get
			{
				return _cmbHeightReference;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = this.cmbHeightReference_SelectedIndexChanged;
                C123ComboBox box = _cmbHeightReference;
                if (box != null)
                {
                    box.SelectedIndexChanged -= eventHandler;
                }
                _cmbHeightReference = value;
                box = _cmbHeightReference;
                if (box != null)
                {
                    box.SelectedIndexChanged += eventHandler;
                }
            }
		}

        
		private System.Windows.Forms.TextBox _txtHeight;

        internal virtual System.Windows.Forms.TextBox txtHeight
        {
			get
			{
				return _txtHeight;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_txtHeight = value;
			}
		}

        
		private System.Windows.Forms.Label _lblHeight;

        internal virtual System.Windows.Forms.Label lblHeight
        {
			get
			{
				return _lblHeight;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblHeight = value;
			}
		}

        
		private System.Windows.Forms.TextBox _txtDescription;

        internal virtual System.Windows.Forms.TextBox txtDescription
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

        
		private System.Windows.Forms.CheckBox _chkDrawAtAxis;

        internal virtual System.Windows.Forms.CheckBox chkDrawAtAxis
        {
			get
			{
				return _chkDrawAtAxis;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = this.chkDrawAtAxis_CheckedChanged;
                System.Windows.Forms.CheckBox box = _chkDrawAtAxis;
                if (box != null)
                {
                    box.CheckedChanged -= eventHandler;
                }
                _chkDrawAtAxis = value;
                box = _chkDrawAtAxis;
                if (box != null)
                {
                    box.CheckedChanged += eventHandler;
                }
            }
		}

        
		private System.Windows.Forms.Button _btnPickCoords;

        internal virtual System.Windows.Forms.Button btnPickCoords
        {
			get
			{
				return _btnPickCoords;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = this.btnPickCoords_Click;
                System.Windows.Forms.Button button = _btnPickCoords;
                if (button != null)
                {
                    button.Click -= eventHandler;
                }
                _btnPickCoords = value;
				button = _btnPickCoords;
				if (button != null)
				{
					button.Click += eventHandler;
				}
			}
		}

        
		private System.Windows.Forms.ListView _lstPropsAtTerrVertices;

        internal virtual System.Windows.Forms.ListView lstPropsAtTerrVertices
        {
			get
			{
				return _lstPropsAtTerrVertices;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lstPropsAtTerrVertices = value;
			}
		}

        
		private System.Windows.Forms.ColumnHeader _hdrPropTerrains;

        internal virtual System.Windows.Forms.ColumnHeader hdrPropTerrains
        {
			get
			{
				return _hdrPropTerrains;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_hdrPropTerrains = value;
			}
		}

        
		private System.Windows.Forms.CheckBox _chkPropsAtQSects;

        internal virtual System.Windows.Forms.CheckBox chkPropsAtQSects
        {
			get
			{
				return _chkPropsAtQSects;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_chkPropsAtQSects = value;
			}
		}

        
		private System.Windows.Forms.CheckBox _chkPropAtEndVisible;

        internal virtual System.Windows.Forms.CheckBox chkPropAtEndVisible
        {
			get
			{
				return _chkPropAtEndVisible;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_chkPropAtEndVisible = value;
			}
		}

        
		private System.Windows.Forms.CheckBox _chkPropAtStartVisible;

        internal virtual System.Windows.Forms.CheckBox chkPropAtStartVisible
        {
			get
			{
				return _chkPropAtStartVisible;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_chkPropAtStartVisible = value;
			}
		}

        
		private System.Windows.Forms.CheckBox _chkPropsRegular;

        internal virtual System.Windows.Forms.CheckBox chkPropsRegular
        {
			get
			{
				return _chkPropsRegular;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = this.chkPropsRegular_CheckedChanged;
                System.Windows.Forms.CheckBox box = _chkPropsRegular;
                if (box != null)
                {
                    box.CheckedChanged -= eventHandler;
                }
                _chkPropsRegular = value;
                box = _chkPropsRegular;
                if (box != null)
                {
                    box.CheckedChanged += eventHandler;
                }
            }
		}

        
		private System.Windows.Forms.Label _lblPropsAtTerrVertices;

        internal virtual System.Windows.Forms.Label lblPropsAtTerrVertices
        {
			get
			{
				return _lblPropsAtTerrVertices;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblPropsAtTerrVertices = value;
			}
		}

        
		private C123ComboBox _cmbRegPropDist;

        internal virtual C123ComboBox cmbRegPropDist
        {
			get
			{
				return _cmbRegPropDist;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_cmbRegPropDist = value;
			}
		}

        
		private System.Windows.Forms.Label _lblRegPropDistance;

        internal virtual System.Windows.Forms.Label lblRegPropDistance
        {
			get
			{
				return _lblRegPropDistance;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblRegPropDistance = value;
			}
		}

        
		private System.Windows.Forms.CheckBox _chkPropAtTerrainEdges;

        internal virtual System.Windows.Forms.CheckBox chkPropAtTerrainEdges
        {
			get
			{
				return _chkPropAtTerrainEdges;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_chkPropAtTerrainEdges = value;
			}
		}

        /// <summary>
        /// Assigning each control through its property here also wires that control's event
        /// handler.
        /// </summary>
        [DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsrPropTab));
			this.ttip = new System.Windows.Forms.ToolTip(this.components);
			this.btnCustomPropRemove = new System.Windows.Forms.Button();
			this.btnCustomPropAdd = new System.Windows.Forms.Button();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.lblDescription = new System.Windows.Forms.Label();
			this.lblHeightReference = new System.Windows.Forms.Label();
			this.txtStation = new System.Windows.Forms.TextBox();
			this.lblStation = new System.Windows.Forms.Label();
			this.cmbHeightReference = new C123ComboBox();
			this.txtHeight = new System.Windows.Forms.TextBox();
			this.lblHeight = new System.Windows.Forms.Label();
			this.chkDrawAtAxis = new System.Windows.Forms.CheckBox();
			this.btnPickCoords = new System.Windows.Forms.Button();
			this.cmbRegPropDist = new C123ComboBox();
			this.lblRegPropDistance = new System.Windows.Forms.Label();
			this.chkPropAtTerrainEdges = new System.Windows.Forms.CheckBox();
			this.lstCustomProps = new System.Windows.Forms.ListView();
			this.hdrPropStation = new System.Windows.Forms.ColumnHeader();
			this.hdrTerrain = new System.Windows.Forms.ColumnHeader();
			this.lblCustomProps = new System.Windows.Forms.Label();
			this.lblPropsAtTerrVertices = new System.Windows.Forms.Label();
			this.lstPropsAtTerrVertices = new System.Windows.Forms.ListView();
			this.hdrPropTerrains = new System.Windows.Forms.ColumnHeader();
			this.chkPropsAtQSects = new System.Windows.Forms.CheckBox();
			this.chkPropAtEndVisible = new System.Windows.Forms.CheckBox();
			this.chkPropAtStartVisible = new System.Windows.Forms.CheckBox();
			this.chkPropsRegular = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			//
			//btnCustomPropRemove
			//
			this.btnCustomPropRemove.Image = (Image) (resources.GetObject("btnCustomPropRemove.Image"));
			this.btnCustomPropRemove.Location = new System.Drawing.Point(210, 375);
			this.btnCustomPropRemove.Name = "btnCustomPropRemove";
			this.btnCustomPropRemove.Size = new System.Drawing.Size(26, 25);
			this.btnCustomPropRemove.TabIndex = 21;
			this.ttip.SetToolTip(this.btnCustomPropRemove, "Löscht die gewählte Stützstelle");
			//
			//btnCustomPropAdd
			//
			this.btnCustomPropAdd.Image = (Image) (resources.GetObject("btnCustomPropAdd.Image"));
			this.btnCustomPropAdd.Location = new System.Drawing.Point(210, 343);
			this.btnCustomPropAdd.Name = "btnCustomPropAdd";
			this.btnCustomPropAdd.Size = new System.Drawing.Size(26, 25);
			this.btnCustomPropAdd.TabIndex = 20;
			this.ttip.SetToolTip(this.btnCustomPropAdd, "Fügt eine neue Stützstelle hinzu");
			//
			//txtDescription
			//
			this.txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDescription.Location = new System.Drawing.Point(309, 275);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(101, 20);
			this.txtDescription.TabIndex = 18;
			this.txtDescription.Text = "txtDescription";
			this.ttip.SetToolTip(this.txtDescription, "Legt die Beschriftung der Stützstelle fest");
			//
			//lblDescription
			//
			this.lblDescription.BackColor = System.Drawing.SystemColors.Window;
			this.lblDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblDescription.Location = new System.Drawing.Point(210, 275);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(100, 20);
			this.lblDescription.TabIndex = 17;
			this.lblDescription.Text = "Beschriftung";
			this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblDescription, "Legt die Beschriftung der Stützstelle fest");
			//
			//lblHeightReference
			//
			this.lblHeightReference.BackColor = System.Drawing.SystemColors.Window;
			this.lblHeightReference.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblHeightReference.Location = new System.Drawing.Point(210, 224);
			this.lblHeightReference.Name = "lblHeightReference";
			this.lblHeightReference.Size = new System.Drawing.Size(100, 21);
			this.lblHeightReference.TabIndex = 13;
			this.lblHeightReference.Text = "Höhenbezug";
			this.lblHeightReference.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblHeightReference, "Gibt an, aus welcher Geländelinie (bzw. Gradiente) sich die Höhe errechnet");
			//
			//txtStation
			//
			this.txtStation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtStation.Location = new System.Drawing.Point(309, 167);
			this.txtStation.Name = "txtStation";
			this.txtStation.Size = new System.Drawing.Size(101, 20);
			this.txtStation.TabIndex = 11;
			this.txtStation.Text = "txtStation";
			this.ttip.SetToolTip(this.txtStation, "Legt die Stationierung der Stützstelle fest");
			//
			//lblStation
			//
			this.lblStation.BackColor = System.Drawing.SystemColors.Window;
			this.lblStation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblStation.Location = new System.Drawing.Point(210, 167);
			this.lblStation.Name = "lblStation";
			this.lblStation.Size = new System.Drawing.Size(100, 20);
			this.lblStation.TabIndex = 10;
			this.lblStation.Text = "Station";
			this.lblStation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblStation, "Legt die Stationierung der Stützstelle fest");
			//
			//cmbHeightReference
			//
			this.cmbHeightReference.BackColor = System.Drawing.SystemColors.Window;
			this.cmbHeightReference.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbHeightReference.DropDownWidth = 150;
			this.cmbHeightReference.Enabled2 = true;
			this.cmbHeightReference.Location = new System.Drawing.Point(309, 224);
			this.cmbHeightReference.MaxDropDownItems = 12;
			this.cmbHeightReference.Name = "cmbHeightReference";
			this.cmbHeightReference.Size = new System.Drawing.Size(101, 21);
			this.cmbHeightReference.TabIndex = 14;
			this.ttip.SetToolTip(this.cmbHeightReference, "Gibt an, aus welcher Geländelinie (bzw. Gradiente) sich die Höhe errechnet");
			//
			//txtHeight
			//
			this.txtHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtHeight.Location = new System.Drawing.Point(309, 244);
			this.txtHeight.Name = "txtHeight";
			this.txtHeight.Size = new System.Drawing.Size(101, 20);
			this.txtHeight.TabIndex = 16;
			this.txtHeight.Text = "txtHeight";
			this.ttip.SetToolTip(this.txtHeight, "Legt die Höhe fest, bis zu welcher die Stützstelle gezeichnet wird");
			//
			//lblHeight
			//
			this.lblHeight.BackColor = System.Drawing.SystemColors.Window;
			this.lblHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblHeight.Location = new System.Drawing.Point(210, 244);
			this.lblHeight.Name = "lblHeight";
			this.lblHeight.Size = new System.Drawing.Size(100, 20);
			this.lblHeight.TabIndex = 15;
			this.lblHeight.Text = "Höhe";
			this.lblHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblHeight, "Legt die Höhe fest, bis zu welcher die Stützstelle gezeichnet wird");
			//
			//chkDrawAtAxis
			//
			this.chkDrawAtAxis.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkDrawAtAxis.Location = new System.Drawing.Point(215, 299);
			this.chkDrawAtAxis.Name = "chkDrawAtAxis";
			this.chkDrawAtAxis.Size = new System.Drawing.Size(200, 24);
			this.chkDrawAtAxis.TabIndex = 19;
			this.chkDrawAtAxis.Text = "Stationierung im Lageplan zeichnen";
			this.ttip.SetToolTip(this.chkDrawAtAxis, "Legt fest, ob an der Achse die entsprechende Stationierung gezeichnet werden soll");
			//
			//btnPickCoords
			//
			this.btnPickCoords.Image = (Image) (resources.GetObject("btnPickCoords.Image"));
			this.btnPickCoords.Location = new System.Drawing.Point(384, 190);
			this.btnPickCoords.Name = "btnPickCoords";
			this.btnPickCoords.Size = new System.Drawing.Size(26, 25);
			this.btnPickCoords.TabIndex = 12;
			this.ttip.SetToolTip(this.btnPickCoords, "Ändert die Station der Stützstelle durch Auswahl in der Zeichnung");
			//
			//cmbRegPropDist
			//
			this.cmbRegPropDist.BackColor = System.Drawing.SystemColors.Window;
			this.cmbRegPropDist.DropDownWidth = 101;
			this.cmbRegPropDist.Enabled2 = true;
			this.cmbRegPropDist.Items.AddRange(new object[] {"1.0", "2.0", "5.0", "10.0", "20.0", "50.0", "100.0", "200.0", "500.0", "1000.0"});
			this.cmbRegPropDist.Location = new System.Drawing.Point(309, 24);
			this.cmbRegPropDist.MaxDropDownItems = 12;
			this.cmbRegPropDist.Name = "cmbRegPropDist";
			this.cmbRegPropDist.Size = new System.Drawing.Size(101, 21);
			this.cmbRegPropDist.TabIndex = 4;
			this.cmbRegPropDist.Text = "10.0";
			this.ttip.SetToolTip(this.cmbRegPropDist, "Gibt an, aus welcher Geländelinie (bzw. Gradiente) sich die Höhe errechnet");
			//
			//lblRegPropDistance
			//
			this.lblRegPropDistance.BackColor = System.Drawing.SystemColors.Window;
			this.lblRegPropDistance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblRegPropDistance.Location = new System.Drawing.Point(210, 24);
			this.lblRegPropDistance.Name = "lblRegPropDistance";
			this.lblRegPropDistance.Size = new System.Drawing.Size(100, 21);
			this.lblRegPropDistance.TabIndex = 3;
			this.lblRegPropDistance.Text = "Distanz";
			this.lblRegPropDistance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblRegPropDistance, "Gibt an, aus welcher Geländelinie (bzw. Gradiente) sich die Höhe errechnet");
			//
			//chkPropAtTerrainEdges
			//
			this.chkPropAtTerrainEdges.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkPropAtTerrainEdges.Location = new System.Drawing.Point(215, 91);
			this.chkPropAtTerrainEdges.Name = "chkPropAtTerrainEdges";
			this.chkPropAtTerrainEdges.Size = new System.Drawing.Size(184, 24);
			this.chkPropAtTerrainEdges.TabIndex = 22;
			this.chkPropAtTerrainEdges.Text = "Anfang/Ende von Geländelinien";
			this.ttip.SetToolTip(this.chkPropAtTerrainEdges, "Unabhängig von Einstellungen zu Geländepunkten");
			//
			//lstCustomProps
			//
			this.lstCustomProps.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.hdrPropStation, this.hdrTerrain});
			this.lstCustomProps.FullRowSelect = true;
			this.lstCustomProps.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lstCustomProps.HideSelection = false;
			this.lstCustomProps.Location = new System.Drawing.Point(0, 167);
			this.lstCustomProps.MultiSelect = false;
			this.lstCustomProps.Name = "lstCustomProps";
			this.lstCustomProps.Size = new System.Drawing.Size(200, 233);
			this.lstCustomProps.TabIndex = 9;
			this.lstCustomProps.UseCompatibleStateImageBehavior = false;
			this.lstCustomProps.View = System.Windows.Forms.View.Details;
			//
			//hdrPropStation
			//
			this.hdrPropStation.Text = "Station";
			//
			//hdrTerrain
			//
			this.hdrTerrain.Text = "Höhenbezug";
			this.hdrTerrain.Width = 136;
			//
			//lblCustomProps
			//
			this.lblCustomProps.Location = new System.Drawing.Point(0, 150);
			this.lblCustomProps.Name = "lblCustomProps";
			this.lblCustomProps.Size = new System.Drawing.Size(200, 16);
			this.lblCustomProps.TabIndex = 8;
			this.lblCustomProps.Text = "Benutzerdefinierte Stützstellen";
			//
			//lblPropsAtTerrVertices
			//
			this.lblPropsAtTerrVertices.Location = new System.Drawing.Point(0, 5);
			this.lblPropsAtTerrVertices.Name = "lblPropsAtTerrVertices";
			this.lblPropsAtTerrVertices.Size = new System.Drawing.Size(200, 16);
			this.lblPropsAtTerrVertices.TabIndex = 0;
			this.lblPropsAtTerrVertices.Text = "An Geländepunkten";
			//
			//lstPropsAtTerrVertices
			//
			this.lstPropsAtTerrVertices.CheckBoxes = true;
			this.lstPropsAtTerrVertices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.hdrPropTerrains});
			this.lstPropsAtTerrVertices.FullRowSelect = true;
			this.lstPropsAtTerrVertices.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lstPropsAtTerrVertices.HideSelection = false;
			this.lstPropsAtTerrVertices.Location = new System.Drawing.Point(0, 22);
			this.lstPropsAtTerrVertices.Name = "lstPropsAtTerrVertices";
			this.lstPropsAtTerrVertices.Size = new System.Drawing.Size(200, 108);
			this.lstPropsAtTerrVertices.TabIndex = 1;
			this.lstPropsAtTerrVertices.UseCompatibleStateImageBehavior = false;
			this.lstPropsAtTerrVertices.View = System.Windows.Forms.View.Details;
			//
			//hdrPropTerrains
			//
			this.hdrPropTerrains.Text = "Geländelinien";
			this.hdrPropTerrains.Width = 196;
			//
			//chkPropsAtQSects
			//
			this.chkPropsAtQSects.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkPropsAtQSects.Location = new System.Drawing.Point(215, 112);
			this.chkPropsAtQSects.Name = "chkPropsAtQSects";
			this.chkPropsAtQSects.Size = new System.Drawing.Size(104, 24);
			this.chkPropsAtQSects.TabIndex = 7;
			this.chkPropsAtQSects.Text = "An Querprofilen";
			//
			//chkPropAtEndVisible
			//
			this.chkPropAtEndVisible.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkPropAtEndVisible.Location = new System.Drawing.Point(215, 70);
			this.chkPropAtEndVisible.Name = "chkPropAtEndVisible";
			this.chkPropAtEndVisible.Size = new System.Drawing.Size(156, 24);
			this.chkPropAtEndVisible.TabIndex = 6;
			this.chkPropAtEndVisible.Text = "Ende sichtbarer Bereich";
			//
			//chkPropAtStartVisible
			//
			this.chkPropAtStartVisible.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkPropAtStartVisible.Location = new System.Drawing.Point(215, 50);
			this.chkPropAtStartVisible.Name = "chkPropAtStartVisible";
			this.chkPropAtStartVisible.Size = new System.Drawing.Size(154, 24);
			this.chkPropAtStartVisible.TabIndex = 5;
			this.chkPropAtStartVisible.Text = "Anfang sichtbarer Bereich";
			//
			//chkPropsRegular
			//
			this.chkPropsRegular.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkPropsRegular.Location = new System.Drawing.Point(215, 5);
			this.chkPropsRegular.Name = "chkPropsRegular";
			this.chkPropsRegular.Size = new System.Drawing.Size(152, 16);
			this.chkPropsRegular.TabIndex = 2;
			this.chkPropsRegular.Text = "Gleichmäßiges Intervall";
			//
			//UsrPropTab
			//
			this.Controls.Add(this.chkPropAtTerrainEdges);
			this.Controls.Add(this.lblRegPropDistance);
			this.Controls.Add(this.cmbRegPropDist);
			this.Controls.Add(this.lblPropsAtTerrVertices);
			this.Controls.Add(this.lstPropsAtTerrVertices);
			this.Controls.Add(this.chkPropsAtQSects);
			this.Controls.Add(this.chkPropAtEndVisible);
			this.Controls.Add(this.chkPropAtStartVisible);
			this.Controls.Add(this.chkPropsRegular);
			this.Controls.Add(this.btnPickCoords);
			this.Controls.Add(this.chkDrawAtAxis);
			this.Controls.Add(this.txtHeight);
			this.Controls.Add(this.lblHeight);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.lblHeightReference);
			this.Controls.Add(this.txtStation);
			this.Controls.Add(this.lblStation);
			this.Controls.Add(this.cmbHeightReference);
			this.Controls.Add(this.lblCustomProps);
			this.Controls.Add(this.btnCustomPropRemove);
			this.Controls.Add(this.btnCustomPropAdd);
			this.Controls.Add(this.lstCustomProps);
			this.Name = "UsrPropTab";
			this.Size = new System.Drawing.Size(410, 485);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		/// <summary>
		/// Only reads opt; the three interface references must be set before any Display or Store
		/// call.
		/// </summary>
		public void Initialize(ref C123SECTOPT opt)
		{
			_Opt = opt;
			_itfSect = _Opt.ISect;
			_itfProp = _Opt.IProp;
			_itfTerr = _Opt.ITerr;
		}

		/// <summary>
		/// Writes every control back to the section in this order: the rule flags, the regular
		/// distance, the per-terrain vertex flags, and last the selected custom prop. Example:
		/// regular and end visible checked, others unchecked, gives 1 | 4 = 5.
		/// </summary>
		public void StoreProps()
		{
			short shPropOption;
			ListViewItem Lvi;
			// Regular props
			shPropOption = 0;
			if (chkPropsRegular.Checked)
				shPropOption = C123_SECT_PROP_DRAW_REGULAR;
			if (chkPropAtStartVisible.Checked)
				shPropOption |= C123_SECT_PROP_DRAW_START_VISIBLE;
			if (chkPropAtEndVisible.Checked)
				shPropOption |= C123_SECT_PROP_DRAW_END_VISIBLE;
			if (chkPropAtTerrainEdges.Checked)
				shPropOption |= C123_SECT_PROP_DRAW_TERRAIN_EDGES;
			// The cross-section bit is written only when IsLSect is true, so for other sections it
			// is always cleared, matching the hidden checkbox.
			if (_Opt.IsLSect && chkPropsAtQSects.Checked)
				shPropOption |= C123_SECT_PROP_DRAW_QSECT;
			_itfSect.PropDrawRules = shPropOption;
			double dRegDist;
			// Text that does not parse leaves the stored distance unchanged.
			if (double.TryParse(cmbRegPropDist.Text, out dRegDist))
				_itfSect.PropRegularDistance = dRegDist;
			//lstPropsAtTerrVertices
			foreach (ListViewItem temp_loopVar_Lvi in lstPropsAtTerrVertices.Items)
			{
				Lvi = temp_loopVar_Lvi;
				// Tag holds the terrain key set in DisplayProps; selecting that terrain first
				// makes DrawPropsAtVertices apply to it.
				_itfTerr.SetTerrain(Conversions.ToString(Lvi.Tag));
				if (Lvi.Checked)
					_itfTerr.DrawPropsAtVertices = 1;
				else
					_itfTerr.DrawPropsAtVertices = 0;
			}
			StoreCustomPropDetails();
		}
		
		/// <summary>
		/// Erases the prop from the section by name only; the list and _pCurrentCustomProp still
		/// show it until DisplayCustomProps rebuilds them.
		/// </summary>
		public void RemoveCustomProp()
		{
			if (_pCurrentCustomProp == null)
				return;
			_itfSect.EraseCustomProp(_pCurrentCustomProp._strName);
		}
		
		private void btnCustomPropAdd_Click(object sender, EventArgs e)
		{
			// Edits are saved before adding, because the rebuild in AddCustomProp clears the
			// current row and would lose unsaved text.
			StoreCustomPropDetails();
			AddCustomProp();
		}
		
		private void btnCustomPropRemove_Click(object sender, EventArgs e)
		{
			RemoveCustomProp();
			// Passing null rebuilds the list with the first remaining row selected.
			DisplayCustomProps(null);
		}
		
		private void btnPickCoords_Click(object sender, EventArgs e)
		{
			// Pending edits are saved first; SelectStation then overwrites only the station and
			// saves again.
			StoreCustomPropDetails();
			SelectStation();
		}

		private void lstCustomProps_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The order matters: _pCurrentCustomProp still names the previously selected row here,
			// so its edits are saved before DisplayCustomPropDetails switches to the new row.
			// Swapped, the old text would be written into the new prop.
			StoreCustomPropDetails();
			DisplayCustomPropDetails();
		}
		
		private void chkPropsRegular_CheckedChanged(object sender, EventArgs e)
		{
			cmbRegPropDist.Enabled = chkPropsRegular.Checked;
			cmbRegPropDist.BackColor = System.Drawing.SystemColors.Window;
		}
		
		private void cmbHeightReference_SelectedIndexChanged(object sender, EventArgs e)
		{
			HeightRefsComboBoxItem SelectedItem;
			SelectedItem = (HeightRefsComboBoxItem) cmbHeightReference.SelectedItem;
			if (SelectedItem == null)
				return;
			// Height is editable only for the user-defined reference key. A cleared selection
			// returns above and leaves txtHeight as it was.
			txtHeight.Enabled = string.CompareOrdinal(SelectedItem._strName, C123_SCPHR_USER_DEF) == 0;
			txtHeight.BackColor = System.Drawing.SystemColors.Window;
		}

		private void chkDrawAtAxis_CheckedChanged(object sender, EventArgs e)
		{
		}
	
		/// <summary>
		/// Returns a fixed text for the three reserved keys, for example "*MAX" gives "Max. Höhe".
		/// Any other string is treated as a terrain key and its Description is returned, even when
		/// empty. It moves _itfTerr to that terrain.
		/// </summary>
		public string GetHeightRefText(string strHeightRef)
		{
			switch (strHeightRef)
			{
				case C123_SCPHR_GRADIENT: return C123_SCP_GRADIENT_TEXT;
				case C123_SCPHR_MAXIMUM: return C123_SCP_MAXIMUM_TEXT;
				case C123_SCPHR_USER_DEF: return C123_SCP_USER_DEF_TEXT;
			}
			_itfTerr.SetTerrain(strHeightRef);
			return _itfTerr.Description;
		}

		/// <summary>
		/// The reverse of StoreProps. For example rules 5 check the regular and end visible boxes
		/// and clear the others; the cross-section box is hidden and unchecked unless IsLSect.
		/// </summary>
		public void DisplayProps()
		{
			short shRules = _itfSect.PropDrawRules;
			chkPropsRegular.Checked = (shRules & C123_SECT_PROP_DRAW_REGULAR) != 0;
			chkPropAtStartVisible.Checked = (shRules & C123_SECT_PROP_DRAW_START_VISIBLE) != 0;
			chkPropAtEndVisible.Checked = (shRules & C123_SECT_PROP_DRAW_END_VISIBLE) != 0;
			chkPropAtTerrainEdges.Checked = (shRules & C123_SECT_PROP_DRAW_TERRAIN_EDGES) != 0;
			chkPropsAtQSects.Visible = _Opt.IsLSect;
			chkPropsAtQSects.Checked = _Opt.IsLSect && (shRules & C123_SECT_PROP_DRAW_QSECT) != 0;
			// Shown with two decimals: 10 becomes "10.00", 0.5 becomes "0.50".
			cmbRegPropDist.Text = _itfSect.PropRegularDistance.ToString("#0.00");
			// Set directly because assigning Checked its current value raises no CheckedChanged,
			// so the handler would not update the combo.
			cmbRegPropDist.Enabled = chkPropsRegular.Checked;
			lstPropsAtTerrVertices.Items.Clear();
			foreach (string strTerr in (string[])_itfSect.GetTerrains())
			{
				_itfTerr.SetTerrain(strTerr);
				// Rows show the terrain description, or the key when the description is empty; Tag
				// keeps the key for StoreProps.
				ListViewItem Lvi = new ListViewItem(_itfTerr.Description.Length > 0 ? _itfTerr.Description : strTerr);
				Lvi.Tag = strTerr;
				Lvi.Checked = _itfTerr.DrawPropsAtVertices != 0;
				lstPropsAtTerrVertices.Items.Add(Lvi);
			}
			// The references must be filled before DisplayCustomProps, because
			// DisplayCustomPropDetails selects the matching entry from this combo.
			cmbHeightReference.Items.Clear();
			foreach (string strRef in (string[])_itfSect.GetCustomPropReferences())
				cmbHeightReference.Items.Add(new HeightRefsComboBoxItem { _strName = strRef, _strDescr = GetHeightRefText(strRef) });
			DisplayCustomProps(null);
		}

		/// <summary>
		/// Lists the custom props of the section by station and selects the named one (none: the
		/// first).
		/// </summary>
		private void DisplayCustomProps(string strSelName)
		{
			// Cleared before the list is rebuilt, so selection events raised while rows are added
			// find no current row and save nothing over the props.
			_pCurrentCustomProp = null;
			lstCustomProps.Items.Clear();
			foreach (string strProp in (string[])_itfSect.GetCustomProps())
			{
				// Select the prop first so Station and HeightReference are read from it.
				_itfProp.SetProp(strProp);
				SectCustomPropItem item = new SectCustomPropItem { _pPropTab = this, _strName = strProp, _dStation = _itfProp.Station };
				item.HeightRef = _itfProp.HeightReference;
				item.Text = item.ToString();
				item.SubItems.Add(item.HeightRefText);
				lstCustomProps.Items.Add(item);
				// Only the row named strSelName is selected; if no name matches, no row is
				// selected and the editor fields are disabled.
				item.Selected = strProp == strSelName;
			}
			// Null selects the first row; a name that matches nothing selects none.
			if (strSelName == null && lstCustomProps.Items.Count > 0)
				lstCustomProps.Items[0].Selected = true;
			// Called directly so the fields match the new list even when no selection event fires,
			// for example on an empty list.
			DisplayCustomPropDetails();
		}

		private void DisplayCustomPropDetails()
		{
			// Exactly one selected row becomes current; otherwise there is none.
			_pCurrentCustomProp = lstCustomProps.SelectedItems.Count == 1 ? (SectCustomPropItem)lstCustomProps.SelectedItems[0] : null;
			bool bEnable = _pCurrentCustomProp != null;
			lblStation.Enabled = bEnable;
			txtStation.Enabled = bEnable;
			lblDescription.Enabled = bEnable;
			txtDescription.Enabled = bEnable;
			lblHeightReference.Enabled = bEnable;
			cmbHeightReference.Enabled = bEnable;
			chkDrawAtAxis.Enabled = bEnable;
			btnPickCoords.Enabled = bEnable;
			btnCustomPropRemove.Enabled = bEnable;
			if (!bEnable)
			{
				txtStation.Text = "";
				txtDescription.Text = "";
				txtHeight.Text = "";
				// txtHeight is cleared and disabled here because its enabled state otherwise
				// follows the height reference.
				txtHeight.Enabled = false;
				cmbHeightReference.SelectedIndex = -1;
				return;
			}
			_itfProp.SetProp(_pCurrentCustomProp._strName);
			txtStation.Text = _itfProp.Station.ToString(C123SECTOPT.StationFormat);
			txtDescription.Text = _itfProp.Description;
			txtHeight.Text = _itfProp.Height.ToString(C123SECTOPT.CoordFormat);
			chkDrawAtAxis.Checked = _itfProp.DrawAtAxis != 0;
			// Reset, then select the entry whose key matches the row. If the row's key is not
			// among the references, the combo stays empty.
			cmbHeightReference.SelectedIndex = -1;
			foreach (HeightRefsComboBoxItem item in cmbHeightReference.Items)
				if (item._strName == _pCurrentCustomProp.HeightRef)
					cmbHeightReference.SelectedItem = item;
			// Set directly because reselecting an entry that is already selected raises no
			// SelectedIndexChanged.
			txtHeight.Enabled = _pCurrentCustomProp.HeightRef == C123_SCPHR_USER_DEF;
		}

		private void StoreCustomPropDetails()
		{
			if (_pCurrentCustomProp == null)
				return;
			_itfProp.SetProp(_pCurrentCustomProp._strName);
			_itfProp.Station = Conversions.ToDouble(txtStation.Text);
			_itfProp.Description = txtDescription.Text;
			_itfProp.DrawAtAxis = chkDrawAtAxis.Checked ? 1 : 0;
			// With no entry selected, the stored height reference is left unchanged.
			if (cmbHeightReference.SelectedItem is HeightRefsComboBoxItem item)
			{
				_itfProp.HeightReference = item._strName;
				_pCurrentCustomProp.HeightRef = item._strName;
			}
			// Height is written only while txtHeight is enabled, that is, for the user-defined
			// reference.
			if (txtHeight.Enabled)
				_itfProp.Height = Conversions.ToDouble(txtHeight.Text);
			// The station is read back from the interface, so the row shows the value the
			// interface holds.
			_pCurrentCustomProp._dStation = _itfProp.Station;
			_pCurrentCustomProp.Text = _pCurrentCustomProp.ToString();
		}

		/// <summary>
		/// Adds a custom prop at a station picked in the drawing and selects it.
		/// </summary>
		private void AddCustomProp()
		{
			// Lets the user pick a station in the drawing, starting from the visible start
			// station. Then it adds a prop there and rebuilds the list with that prop selected.
			double dStation = _itfSect.SelectStation(Handle, _itfSect.VisibleStartStation, 0);
			string strName = _itfSect.AddCustomProp(dStation);
			DisplayCustomProps(strName);
		}

		private void SelectStation()
		{
			if (_pCurrentCustomProp == null)
				return;
			// The pick starts at the row's cached station; the result goes into txtStation and is
			// saved at once, which also refreshes the row text.
			double dStation = _itfSect.SelectStation(Handle, _pCurrentCustomProp._dStation, 1);
			txtStation.Text = dStation.ToString(C123SECTOPT.StationFormat);
			StoreCustomPropDetails();
		}
}
}
