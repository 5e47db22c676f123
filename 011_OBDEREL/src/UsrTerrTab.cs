/*
 * A WinForms user control that shows the terrain lines of one section. It edits the current line's
 * data and vertices through two child controls, and adds, removes, re-slopes and exports lines and
 * vertices through the section and terrain interfaces taken from the options object. Initialize
 * must run first, then UpdateData. UpdateData rebuilds the terrain list, points the terrain
 * interface at the current line with SetTerrain, shows its data and rebuilds the vertex list. Most
 * actions first write pending editor input back (StoreData or StoreSelectedVertex) and then call
 * UpdateData. _bIsUpdating stops selection events from starting a nested update while the terrain
 * list is refilled.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using OBDEREL;
using Interop.C123YardXRXLib;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace OBDEREL
{
    public partial class UsrTerrTab : UserControl
    {
        public UsrTerrTab()
        {
            // Starting with no current terrain makes StoreData return at once until
            // RebuildTerrainListBox has picked a terrain.
            _sCurrentTerrain = null;

            // This call is required by the designer.
            InitializeComponent();
        }

        // Designer stuff below!

        // UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            // The components container owns the tooltip, so disposing it here releases the tooltip
            // along with this control.
            if (disposing)
            {
                if (components is not null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        private IContainer components;
        private UsrCtrlTerrVert _usrTerrVertex;
        private Button _btnTerrExport;
        private Button _btnAddVertex;
        private Button _btnAddTerrain;
        private ListView _lstVertices;
        private ColumnHeader _hdrStation;
        private ColumnHeader _hdrHeight;
        private Button _btnRemoveVertex;
        private Button _btnErase;
        private UsrCtrlTerrain _usrCtrlTerrain;
        private ToolTip _ttip;
        private ListBox _lstTerrains;
        private GroupBox _GroupBox1;
        private Button _buttonChangeEndSlope;
        private Button _buttonChangeStartSlope;
        private TextBox _textBoxSlope;
        private Label _Label1;
        private Button _ButtonAddTerrainMulti;
        private Button _ButtonDeleteMulti;
        private Label _lblVertices;

        /// <summary>
        /// Each wrapper property with a handler works the same way: the setter unhooks the handler
        /// from the old control and hooks it to the new one. A freshly created delegate still
        /// removes the earlier one because delegates to the same method on the same instance
        /// compare equal. Synchronized locks the instance during the swap.
        /// </summary>
        internal virtual UsrCtrlTerrVert usrTerrVertex
        {
            get
            {
                return _usrTerrVertex;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                UsrCtrlTerrVert.PickVertexEventHandler PickVertexEventHandler = new(usrTerrVertex_PickVertex);
                if (_usrTerrVertex is not null)
                {
                    _usrTerrVertex.PickVertex -= PickVertexEventHandler;
                }

                _usrTerrVertex = value;
                if (_usrTerrVertex is not null)
                {
                    _usrTerrVertex.PickVertex += PickVertexEventHandler;
                }
            }
        }

        internal virtual Button btnTerrExport
        {
            get
            {
                return _btnTerrExport;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler EventHandler = new(btnTerrExport_Click);
                if (_btnTerrExport is not null)
                {
                    _btnTerrExport.Click -= EventHandler;
                }

                _btnTerrExport = value;
                if (_btnTerrExport is not null)
                {
                    _btnTerrExport.Click += EventHandler;
                }
            }
        }

        internal virtual Button btnAddVertex
        {
            get
            {
                return _btnAddVertex;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler EventHandler = new(btnAddVertex_Click);
                if (_btnAddVertex is not null)
                {
                    _btnAddVertex.Click -= EventHandler;
                }

                _btnAddVertex = value;
                if (_btnAddVertex is not null)
                {
                    _btnAddVertex.Click += EventHandler;
                }
            }
        }

        internal virtual Button btnAddTerrain
        {
            get
            {
                return _btnAddTerrain;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler EventHandler = new(btnAddTerrain_Click);
                if (_btnAddTerrain is not null)
                {
                    _btnAddTerrain.Click -= EventHandler;
                }

                _btnAddTerrain = value;
                if (_btnAddTerrain is not null)
                {
                    _btnAddTerrain.Click += EventHandler;
                }
            }
        }

        internal virtual ListView lstVertices
        {
            get
            {
                return _lstVertices;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler EventHandler = new(lstVertices_SelectedIndexChanged);
                if (_lstVertices is not null)
                {
                    _lstVertices.SelectedIndexChanged -= EventHandler;
                }

                _lstVertices = value;
                if (_lstVertices is not null)
                {
                    _lstVertices.SelectedIndexChanged += EventHandler;
                }
            }
        }

        internal virtual ColumnHeader hdrStation
        {
            get
            {
                return _hdrStation;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _hdrStation = value;
            }
        }

        internal virtual ColumnHeader hdrHeight
        {
            get
            {
                return _hdrHeight;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _hdrHeight = value;
            }
        }

        internal virtual Button btnRemoveVertex
        {
            get
            {
                return _btnRemoveVertex;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler EventHandler = new(btnRemoveVertex_Click);
                if (_btnRemoveVertex is not null)
                {
                    _btnRemoveVertex.Click -= EventHandler;
                }

                _btnRemoveVertex = value;
                if (_btnRemoveVertex is not null)
                {
                    _btnRemoveVertex.Click += EventHandler;
                }
            }
        }

        internal virtual Button btnErase
        {
            get
            {
                return _btnErase;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler EventHandler = new(btnErase_Click);
                if (_btnErase is not null)
                {
                    _btnErase.Click -= EventHandler;
                }

                _btnErase = value;
                if (_btnErase is not null)
                {
                    _btnErase.Click += EventHandler;
                }
            }
        }

        internal virtual UsrCtrlTerrain usrCtrlTerrain
        {
            get
            {
                return _usrCtrlTerrain;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // This control raises two events, and both are rewired: BeforeChanging saves
                // pending vertex edits and AfterChanging refreshes the vertex editor.
                UsrCtrlTerrain.AfterChangingEventHandler AfterChangingEventHandler = new(usrCtrlTerrain_AfterChanging);
                UsrCtrlTerrain.BeforeChangingEventHandler BeforeChangingEventHandler = new(usrCtrlTerrain_BeforeChanging);
                if (_usrCtrlTerrain is not null)
                {
                    _usrCtrlTerrain.AfterChanging -= AfterChangingEventHandler;
                    _usrCtrlTerrain.BeforeChanging -= BeforeChangingEventHandler;
                }

                _usrCtrlTerrain = value;
                if (_usrCtrlTerrain is not null)
                {
                    _usrCtrlTerrain.AfterChanging += AfterChangingEventHandler;
                    _usrCtrlTerrain.BeforeChanging += BeforeChangingEventHandler;
                }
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

        internal virtual ListBox lstTerrains
        {
            get
            {
                return _lstTerrains;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler EventHandler = new(lstTerrains_SelectedIndexChanged);
                if (_lstTerrains is not null)
                {
                    _lstTerrains.SelectedIndexChanged -= EventHandler;
                }

                _lstTerrains = value;
                if (_lstTerrains is not null)
                {
                    _lstTerrains.SelectedIndexChanged += EventHandler;
                }
            }
        }

        internal virtual GroupBox GroupBox1
        {
            get
            {
                return _GroupBox1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _GroupBox1 = value;
            }
        }

        internal virtual Button buttonChangeEndSlope
        {
            get
            {
                return _buttonChangeEndSlope;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler EventHandler = new(buttonChangeEndSlope_Click);
                if (_buttonChangeEndSlope is not null)
                {
                    _buttonChangeEndSlope.Click -= EventHandler;
                }

                _buttonChangeEndSlope = value;
                if (_buttonChangeEndSlope is not null)
                {
                    _buttonChangeEndSlope.Click += EventHandler;
                }
            }
        }

        internal virtual Button buttonChangeStartSlope
        {
            get
            {
                return _buttonChangeStartSlope;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler EventHandler = new(buttonChangeStartSlope_Click);
                if (_buttonChangeStartSlope is not null)
                {
                    _buttonChangeStartSlope.Click -= EventHandler;
                }

                _buttonChangeStartSlope = value;
                if (_buttonChangeStartSlope is not null)
                {
                    _buttonChangeStartSlope.Click += EventHandler;
                }
            }
        }

        internal virtual TextBox textBoxSlope
        {
            get
            {
                return _textBoxSlope;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _textBoxSlope = value;
            }
        }

        internal virtual Label Label1
        {
            get
            {
                return _Label1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }

        internal virtual Button ButtonAddTerrainMulti
        {
            get
            {
                return _ButtonAddTerrainMulti;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler EventHandler = new(btnAddTerrainMulti_Click);
                if (_ButtonAddTerrainMulti is not null)
                {
                    _ButtonAddTerrainMulti.Click -= EventHandler;
                }

                _ButtonAddTerrainMulti = value;
                if (_ButtonAddTerrainMulti is not null)
                {
                    _ButtonAddTerrainMulti.Click += EventHandler;
                }
            }
        }

        internal virtual Button ButtonDeleteMulti
        {
            get
            {
                return _ButtonDeleteMulti;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler EventHandler = new(ButtonDeleteMulti_Click);
                if (_ButtonDeleteMulti is not null)
                {
                    _ButtonDeleteMulti.Click -= EventHandler;
                }

                _ButtonDeleteMulti = value;
                if (_ButtonDeleteMulti is not null)
                {
                    _ButtonDeleteMulti.Click += EventHandler;
                }
            }
        }

        internal virtual Label lblVertices
        {
            get
            {
                return _lblVertices;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblVertices = value;
            }
        }

        /// <summary>
        /// Assigning each new control through its wrapper property is what attaches the event
        /// handlers. The erase, multi-delete and remove-vertex buttons start disabled;
        /// RebuildTerrainListBox and EnableButtons enable them later. lstTerrains is anchored top
        /// and bottom, so it is the one control that stretches with the height; the rest stay
        /// pinned to an edge.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(UsrTerrTab));
            lblVertices = new Label();
            btnTerrExport = new Button();
            btnAddVertex = new Button();
            btnAddTerrain = new Button();
            lstVertices = new ListView();
            hdrStation = new ColumnHeader();
            hdrHeight = new ColumnHeader();
            btnRemoveVertex = new Button();
            btnErase = new Button();
            ttip = new ToolTip(components);
            buttonChangeStartSlope = new Button();
            buttonChangeEndSlope = new Button();
            ButtonAddTerrainMulti = new Button();
            ButtonDeleteMulti = new Button();
            lstTerrains = new ListBox();
            GroupBox1 = new GroupBox();
            textBoxSlope = new TextBox();
            Label1 = new Label();
            usrCtrlTerrain = new UsrCtrlTerrain();
            usrTerrVertex = new UsrCtrlTerrVert();
            GroupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // lblVertices
            // 
            lblVertices.Location = new Point(0, 207);
            lblVertices.Name = "lblVertices";
            lblVertices.Size = new Size(100, 16);
            lblVertices.TabIndex = 42;
            lblVertices.Text = "Geländepunkte";
            // 
            // btnTerrExport
            // 
            btnTerrExport.Image = (Image)resources.GetObject("btnTerrExport.Image");
            btnTerrExport.Location = new Point(246, 29);
            btnTerrExport.Name = "btnTerrExport";
            btnTerrExport.Size = new Size(26, 25);
            btnTerrExport.TabIndex = 6;
            ttip.SetToolTip(btnTerrExport, "Speichert gewählte Geländelinie in Datei");
            // 
            // btnAddVertex
            // 
            btnAddVertex.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnAddVertex.Image = (Image)resources.GetObject("btnAddVertex.Image");
            btnAddVertex.Location = new Point(210, 709);
            btnAddVertex.Name = "btnAddVertex";
            btnAddVertex.Size = new Size(26, 25);
            btnAddVertex.TabIndex = 9;
            ttip.SetToolTip(btnAddVertex, "Fügt der Geländelinie einen neuen Punkt hinzu");
            // 
            // btnAddTerrain
            // 
            btnAddTerrain.Image = (Image)resources.GetObject("btnAddTerrain.Image");
            btnAddTerrain.Location = new Point(207, 0);
            btnAddTerrain.Name = "btnAddTerrain";
            btnAddTerrain.Size = new Size(26, 25);
            btnAddTerrain.TabIndex = 3;
            ttip.SetToolTip(btnAddTerrain, "Fügt eine neue Geländelinie aus Polylinie oder Datei hinzu");
            // 
            // lstVertices
            // 
            lstVertices.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lstVertices.Columns.AddRange(new ColumnHeader[] { hdrStation, hdrHeight });
            lstVertices.FullRowSelect = true;
            lstVertices.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lstVertices.HideSelection = false;
            lstVertices.Location = new Point(0, 505);
            lstVertices.MultiSelect = false;
            lstVertices.Name = "lstVertices";
            lstVertices.Size = new Size(200, 259);
            lstVertices.TabIndex = 7;
            lstVertices.UseCompatibleStateImageBehavior = false;
            lstVertices.View = View.Details;
            // 
            // hdrStation
            // 
            hdrStation.Text = "Station";
            hdrStation.Width = 98;
            // 
            // hdrHeight
            // 
            hdrHeight.Text = "Höhe";
            hdrHeight.Width = 98;
            // 
            // btnRemoveVertex
            // 
            btnRemoveVertex.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnRemoveVertex.Enabled = false;
            btnRemoveVertex.Image = (Image)resources.GetObject("btnRemoveVertex.Image");
            btnRemoveVertex.Location = new Point(210, 739);
            btnRemoveVertex.Name = "btnRemoveVertex";
            btnRemoveVertex.Size = new Size(26, 25);
            btnRemoveVertex.TabIndex = 10;
            ttip.SetToolTip(btnRemoveVertex, "Löscht den gewählten Punkt");
            // 
            // btnErase
            // 
            btnErase.Enabled = false;
            btnErase.Image = (Image)resources.GetObject("btnErase.Image");
            btnErase.Location = new Point(207, 29);
            btnErase.Name = "btnErase";
            btnErase.Size = new Size(26, 25);
            btnErase.TabIndex = 4;
            ttip.SetToolTip(btnErase, "Löscht gewählte Geländelinie");
            // 
            // buttonChangeStartSlope
            // 
            buttonChangeStartSlope.Location = new Point(56, 17);
            buttonChangeStartSlope.Name = "buttonChangeStartSlope";
            buttonChangeStartSlope.Size = new Size(87, 23);
            buttonChangeStartSlope.TabIndex = 1;
            buttonChangeStartSlope.Text = "Fix Start";
            ttip.SetToolTip(buttonChangeStartSlope, "Ändert die Neigung zum definierten Anfangs- oder Endpunkt");
            buttonChangeStartSlope.UseVisualStyleBackColor = true;
            // 
            // buttonChangeEndSlope
            // 
            buttonChangeEndSlope.Location = new Point(56, 45);
            buttonChangeEndSlope.Name = "buttonChangeEndSlope";
            buttonChangeEndSlope.Size = new Size(87, 23);
            buttonChangeEndSlope.TabIndex = 2;
            buttonChangeEndSlope.Text = "Fix Ende";
            ttip.SetToolTip(buttonChangeEndSlope, "Ändert die Neigung zum definierten Anfangs- oder Endpunkt");
            buttonChangeEndSlope.UseVisualStyleBackColor = true;
            // 
            // ButtonAddTerrainMulti
            // 
            ButtonAddTerrainMulti.Image = (Image)resources.GetObject("ButtonAddTerrainMulti.Image");
            ButtonAddTerrainMulti.Location = new Point(289, 0);
            ButtonAddTerrainMulti.Name = "ButtonAddTerrainMulti";
            ButtonAddTerrainMulti.Size = new Size(26, 25);
            ButtonAddTerrainMulti.TabIndex = 45;
            ButtonAddTerrainMulti.Text = " ";
            ttip.SetToolTip(ButtonAddTerrainMulti, "Fügt mehrere Geländelinien aus Polylinien hinzu");
            // 
            // ButtonDeleteMulti
            // 
            ButtonDeleteMulti.Enabled = false;
            ButtonDeleteMulti.Image = (Image)resources.GetObject("ButtonDeleteMulti.Image");
            ButtonDeleteMulti.Location = new Point(289, 29);
            ButtonDeleteMulti.Name = "ButtonDeleteMulti";
            ButtonDeleteMulti.Size = new Size(26, 25);
            ButtonDeleteMulti.TabIndex = 46;
            ttip.SetToolTip(ButtonDeleteMulti, "Löscht multiple Geländelinien");
            // 
            // lstTerrains
            // 
            lstTerrains.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            lstTerrains.Location = new Point(0, 0);
            lstTerrains.Name = "lstTerrains";
            lstTerrains.Size = new Size(200, 329);
            lstTerrains.TabIndex = 43;
            // 
            // GroupBox1
            // 
            GroupBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            GroupBox1.Controls.Add(buttonChangeEndSlope);
            GroupBox1.Controls.Add(buttonChangeStartSlope);
            GroupBox1.Controls.Add(textBoxSlope);
            GroupBox1.Controls.Add(Label1);
            GroupBox1.Location = new Point(259, 690);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.Size = new Size(149, 75);
            GroupBox1.TabIndex = 44;
            GroupBox1.TabStop = false;
            GroupBox1.Text = "Neue Neigung";
            // 
            // textBoxSlope
            // 
            textBoxSlope.Location = new Point(6, 32);
            textBoxSlope.Name = "textBoxSlope";
            textBoxSlope.Size = new Size(32, 20);
            textBoxSlope.TabIndex = 0;
            textBoxSlope.Text = "5.0";
            // 
            // Label1
            // 
            Label1.AutoSize = true;
            Label1.Location = new Point(41, 35);
            Label1.Name = "Label1";
            Label1.Size = new Size(15, 13);
            Label1.TabIndex = 3;
            Label1.Text = "%";
            // 
            // usrCtrlTerrain
            // 
            usrCtrlTerrain.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            usrCtrlTerrain.Location = new Point(0, 347);
            usrCtrlTerrain.Name = "usrCtrlTerrain";
            usrCtrlTerrain.Size = new Size(410, 126);
            usrCtrlTerrain.TabIndex = 2;
            // 
            // usrTerrVertex
            // 
            usrTerrVertex.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            usrTerrVertex.Location = new Point(210, 503);
            usrTerrVertex.Name = "usrTerrVertex";
            usrTerrVertex.Size = new Size(200, 187);
            usrTerrVertex.TabIndex = 8;
            usrTerrVertex.VertIndex = -1;
            // 
            // UsrTerrTab
            // 
            Controls.Add(ButtonDeleteMulti);
            Controls.Add(ButtonAddTerrainMulti);
            Controls.Add(GroupBox1);
            Controls.Add(lstTerrains);
            Controls.Add(btnErase);
            Controls.Add(usrCtrlTerrain);
            Controls.Add(usrTerrVertex);
            Controls.Add(btnTerrExport);
            Controls.Add(btnAddVertex);
            Controls.Add(btnAddTerrain);
            Controls.Add(lstVertices);
            Controls.Add(btnRemoveVertex);
            Controls.Add(lblVertices);
            Name = "UsrTerrTab";
            Size = new Size(506, 770);
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            ResumeLayout(false);
        }

        // End of Designer stuff


        // conts for reading terrain data from terrain manager
        private const string C123_TERRAIN_TEXT_FILE_FILTER = "Text Dateien|*.txt|Alle Dateien|*.*";

        /// <summary>
        /// The section and terrain interfaces come from the options object in Initialize. The
        /// terrain interface works on whichever line SetTerrain chose last.
        /// </summary>
        private Co123Sect _itfSect;
        private Co123SectTerrain _itfTerr;
        /// <summary>
        /// Holds the vertex last read from the terrain. SetCurVertex replaces it only when a row is
        /// selected, so with no selection it keeps an older vertex.
        /// </summary>
        private C123COMTerrainVertex _terrVertex;
        /// <summary>
        /// Name of the terrain that is being edited. UpdateData uses it only when lstTerrains has
        /// no selected item.
        /// </summary>
        private string _sCurrentTerrain;
        /// <summary>
        /// Set while the terrain list is refilled, so that ChangeCombo ignores the selection
        /// changes this causes.
        /// </summary>
        private bool _bIsUpdating;
        private C123SECTOPT _Opt;
        /// <summary>
        /// The sections last passed to UpdateData, kept for the multi-add and multi-remove dialogs.
        /// </summary>
        private System.Collections.Generic.IEnumerable<dlgSectOpt.ListBoxSectItem> allQSects;

        /// <summary>
        /// Must run before any other member, because every later method uses _itfSect, _itfTerr or
        /// _Opt.
        /// </summary>
        public void Initialize(ref C123SECTOPT opt)
        {
            _Opt = opt;
            _itfSect = (Co123Sect)_Opt.ISect;
            _itfTerr = (Co123SectTerrain)_Opt.ITerr;
            usrCtrlTerrain.Initialize(ref _Opt);
            usrTerrVertex.Initialize(ref _Opt);
            // The multi add and delete buttons are shown only for the section kind flagged by
            // IsQSect.
            ButtonAddTerrainMulti.Visible = _Opt.IsQSect;
            ButtonDeleteMulti.Visible = _Opt.IsQSect;
            // For the section kind flagged by IsLSect, the label, vertex list and vertex editor
            // move up 20 px and the list grows by 20 px, so its bottom edge stays put. For
            // example, the list top goes from 505 to 485, the height from 259 to 279, and the
            // bottom stays at 764.
            if (_Opt.IsLSect)
            {
                lblVertices.Location = new Point(lblVertices.Location.X, lblVertices.Location.Y - 20);
                lstVertices.Location = new Point(lstVertices.Location.X, lstVertices.Location.Y - 20);
                lstVertices.Size = new Size(lstVertices.Width, lstVertices.Height + 20);
                usrTerrVertex.Location = new Point(usrTerrVertex.Location.X, usrTerrVertex.Location.Y - 20);
            }
        }

        /// <summary>
        /// Refills the list with one item per terrain and selects sNewCurrent if that name is
        /// present, or else the first item. It also sets _sCurrentTerrain to match.
        /// </summary>
        public void RebuildTerrainListBox(string sNewCurrent)
        {
            // Without this flag, Clear and the SelectedIndex assignment below would fire
            // SelectedIndexChanged and run ChangeCombo in the middle of the rebuild.
            _bIsUpdating = true;
            lstTerrains.Items.Clear();
            string[] sTerrains = (string[])_itfSect.GetTerrains();
            int iNew = -1;
            int i, iItem;
            var loopTo = Information.UBound(sTerrains, 1);
            for (i = 0; i <= loopTo; i++)
            {
                // SetTerrain is needed only to read each description, so after the loop the
                // interface points at the last terrain in the array. Callers that need the current
                // line must call SetTerrain again, as UpdateData does.
                _itfTerr.SetTerrain(sTerrains[i]);
                var it = new TerrainListBoxItem();
                it._strName = sTerrains[i];
                it._strDescr = _itfTerr.Description;
                iItem = lstTerrains.Items.Add(it);
                // CompareString with false is an ordinal, case-sensitive comparison, so names must
                // match exactly.
                if (Operators.CompareString(sNewCurrent, sTerrains[i], false) == 0)
                    iNew = iItem;
            }

            if (iNew >= 0)
            {
                lstTerrains.SelectedIndex = iNew;
                _sCurrentTerrain = sTerrains[iNew];
            }
            else
            {
                lstTerrains.SelectedIndex = 0;
                _sCurrentTerrain = sTerrains[0];
            }

            // The terrain named TERR_0 can never be erased. Both delete buttons are disabled while
            // it is current.
            btnErase.Enabled = Operators.CompareString(_sCurrentTerrain, "TERR_0", false) != 0;
            ButtonDeleteMulti.Enabled = btnErase.Enabled;
            _bIsUpdating = false;
        }

        /// <summary>
        /// Returns the row index, or -1 unless exactly one row is selected. MultiSelect is off, so
        /// the only other case is an empty selection. Rows are added in vertex order, so the row
        /// index equals the vertex index stored in the Tag.
        /// </summary>
        public int GetSelectedVertexIndex()
        {
            ListView.SelectedListViewItemCollection si;
            si = lstVertices.SelectedItems;
            if (si.Count != 1)
                return -1;
            else
                return si[0].Index;
        }

        /// <summary>
        /// Loads the selected vertex into the editor and then updates the buttons. With no
        /// selection it passes index -1 together with whatever _terrVertex already held.
        /// </summary>
        public void SetCurVertex()
        {
            int iIndex = GetSelectedVertexIndex();
            if (iIndex >= 0)
                _terrVertex = _itfTerr[(short)iIndex];
            usrTerrVertex.DisplayVertex(_terrVertex, (short)iIndex);
            EnableButtons();
        }

        /// <summary>
        /// Runs when the user picks another terrain. The old line's data and vertex edits are
        /// stored first, while _itfTerr still points at it, and UpdateData then switches to the
        /// newly selected item.
        /// </summary>
        public void ChangeCombo()
        {
            if (!_bIsUpdating)
            {
                usrCtrlTerrain.StoreTerrainData();
                usrTerrVertex.StoreVertex();
                // Clears the editor's vertex index so that the vertex list rebuild that follows
                // starts with no editor row.
                usrTerrVertex.VertIndex = -1;
                UpdateData(null);
            }
        }

        void EnableButtons()
        {
            // The ternary yields -1, with all bits set, when a row is selected, so the AND is
            // nonzero exactly when a row is selected and bReal is nonzero. For example, one
            // selected row with bReal 1 gives -1 & 1 = 1, so the buttons are enabled. Vertices
            // with bReal 0, shown in gray, can never be removed or re-sloped.
            if (((lstVertices.SelectedItems.Count > 0 ? -1 : 0) & _terrVertex.bReal) != 0)
            {
                btnRemoveVertex.Enabled = true;
                // "Fix Start" rewrites the height of the selected vertex from the one after it, so
                // it needs a row after the selection. "Fix Ende" rewrites the following vertex, so
                // it needs a row after the selection as well.
                buttonChangeStartSlope.Enabled = lstVertices.SelectedItems[0].Index < lstVertices.Items.Count - 1;
                buttonChangeEndSlope.Enabled = lstVertices.SelectedItems[0].Index < lstVertices.Items.Count - 1;
            }
            else
            {
                btnRemoveVertex.Enabled = false;
                buttonChangeStartSlope.Enabled = false;
                buttonChangeEndSlope.Enabled = false;
            }
        }

        /// <summary>
        /// Writes the editor back to the terrain and then refreshes the row whose Tag equals the
        /// editor's VertIndex. The Tag holds a boxed short, and ConditionalCompareObjectEqual
        /// compares it by value with VertIndex. When VertIndex is -1 no row matches and no row text
        /// changes.
        /// </summary>
        void StoreSelectedVertex()
        {
            usrTerrVertex.StoreVertex();
            foreach (ListViewItem li in lstVertices.Items)
            {
                if (Operators.ConditionalCompareObjectEqual(li.Tag, usrTerrVertex.VertIndex, false))
                {
                    li.SubItems[0].Text = usrTerrVertex.VertStation().ToString(C123SECTOPT.StationFormat);
                    li.SubItems[1].Text = usrTerrVertex.VertHeight().ToString(C123SECTOPT.CoordFormat);
                    break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the rows from the terrain and selects again the row that had the same vertex
        /// index, so the selection survives edits that rebuild the list. After a delete, the same
        /// index selects the vertex that moved into that place, or nothing if the index is now past
        /// the end.
        /// </summary>
        void UpdateVertexList()
        {
            int iVert = -1;
            usrTerrVertex.VertIndex = -1;
            lstVertices.BeginUpdate();
            if (lstVertices.SelectedItems.Count > 0)
                iVert = Conversions.ToInteger(lstVertices.SelectedItems[0].Tag);
            lstVertices.Items.Clear();
            // With zero vertices the upper bound is -1 and the loop adds no rows.
            short sc = _itfTerr.VertexCount;
            short i;
            var loopTo = (short)(sc - 1);
            for (i = 0; i <= loopTo; i++)
            {
                _terrVertex = _itfTerr[i];
                var li = new ListViewItem();
                li.Text = _terrVertex.dStation.ToString(C123SECTOPT.StationFormat);
                li.SubItems.Add(_terrVertex.dZ.ToString(C123SECTOPT.CoordFormat));
                li.Tag = i;
                // Gray marks vertices whose bReal is 0, and red marks real vertices whose bValid
                // is 0. Any other vertex keeps the default color.
                if (_terrVertex.bReal == 0)
                    li.ForeColor = Color.DarkGray;
                else if (_terrVertex.bValid == 0)
                    li.ForeColor = Color.Red;
                if (Operators.ConditionalCompareObjectEqual(li.Tag, iVert, false))
                    li.Selected = true;
                lstVertices.Items.Add(li);
            }

            // Runs inside BeginUpdate and EndUpdate, so the editor and buttons are updated before
            // the list repaints.
            SetCurVertex();
            lstVertices.EndUpdate();
        }

        void btnAddTerrain_Click(object sender, EventArgs e)
        {
            AddTerrain();
        }

        void btnAddTerrainMulti_Click(object sender, EventArgs e)
        {
            AddTerrainMulti();
        }

        void btnAddVertex_Click(object sender, EventArgs e)
        {
            AddVertex();
        }

        void btnRemoveVertex_Click(object sender, EventArgs e)
        {
            RemoveVertex();
        }

        /// <summary>
        /// The order matters. StoreSelectedVertex still sees the previously edited index in the
        /// editor and saves it, and only then does SetCurVertex load the new row.
        /// </summary>
        void lstVertices_SelectedIndexChanged(object sender, EventArgs e)
        {
            StoreSelectedVertex();
            SetCurVertex();
        }

        void usrTerrVertex_PickVertex(object sender, EventArgs e)
        {
            ChangeVertexPositionTroughPick();
        }

        void lstTerrains_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeCombo();
        }

        void usrCtrlTerrain_AfterChanging(object sender, EventArgs e)
        {
            SetCurVertex();
        }

        /// <summary>
        /// Saves the vertex being edited before the terrain control changes the data, so those
        /// edits are not lost when AfterChanging reloads the editor.
        /// </summary>
        void usrCtrlTerrain_BeforeChanging(object sender, EventArgs e)
        {
            StoreSelectedVertex();
        }

        private void buttonChangeStartSlope_Click(object sender, EventArgs e)
        {
            double newSlope;
            // The text is parsed with the current culture. If parsing fails, a message is shown
            // and nothing changes.
            if (!double.TryParse(textBoxSlope.Text, out newSlope))
            {
                MessageBox.Show(string.Format("Invalid value {0}", textBoxSlope.Text), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            updateSlope(newSlope, true);
        }

        private void buttonChangeEndSlope_Click(object sender, EventArgs e)
        {
            double newSlope;
            if (!double.TryParse(textBoxSlope.Text, out newSlope))
            {
                MessageBox.Show(string.Format("Invalid value {0}", textBoxSlope.Text), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            updateSlope(newSlope, false);
        }

        /// <summary>
        /// The slope in percent times the horizontal distance gives the height difference. For
        /// example, vertices at (0,0) and (3,4) are 5 apart, so 5.0% gives 0.25. With updateStart
        /// the selected vertex becomes next.dZ + 0.25; otherwise the next vertex becomes
        /// selected.dZ - 0.25. A positive slope therefore always means the line falls from the
        /// selected vertex to the next one.
        /// </summary>
        private void updateSlope(double slope, bool updateStart)
        {
            int iIndex = GetSelectedVertexIndex();
            if (iIndex >= 0)
                _terrVertex = _itfTerr[(short)iIndex];

            var terrVert = _itfTerr[(short)iIndex];
            var terrVertNext = _itfTerr[(short)(iIndex + 1)];

            double dx = terrVertNext.dX - terrVert.dX;
            double dy = terrVertNext.dY - terrVert.dY;
            double dDistance = Math.Sqrt(dx * dx + dy * dy);
            double dSlope = slope / 100.0 * dDistance;
            if (updateStart)
            {
                terrVert.dZ = terrVertNext.dZ + dSlope;
                _itfTerr.UpdateVertex3d((short)iIndex, terrVert.dX, terrVert.dY, terrVert.dZ);
            }
            else
            {
                terrVertNext.dZ = terrVert.dZ - dSlope;
                _itfTerr.UpdateVertex3d((short)(iIndex + 1), terrVertNext.dX, terrVertNext.dY, terrVertNext.dZ);
            }

            // UpdateVertex3d changes only the terrain, so the lists are rebuilt here to show the
            // new height.
            UpdateData(null);
            
        }

        /// <summary>
        /// Test to load 0.66 data.
        /// </summary>
        void Button066_Click(object sender, EventArgs e)
        {
            var loader = new Load066();
            var stations = loader.Load();
            if (stations == null)
            {
                return;
            }
            // Get all the terrains
            int terrainCount = _Opt.ITerr.VertexCount;

            foreach (var station in stations)
            {
                var stationInMeter = station.Station / 1000.0;
                bool stationInTerrainFound = false;
                C123COMTerrainVertex stationTerrain = default;
                for (int i = 0; i < terrainCount; i++)
                {
                    var terrPoint = _Opt.ITerr[(short)i];
                    if (Math.Abs(terrPoint.dStation - stationInMeter) < 0.00001)
                    {
                        stationTerrain = terrPoint;
                        stationInTerrainFound = true;
                        break;
                    }
                }
                if (!stationInTerrainFound)
                {
                    MessageBox.Show(String.Format("Station {0} not found!", stationInMeter.ToString("0.000")));
                    continue;
                }

                // Update the Levellines
                foreach (var line in station.Levellines)
                {
                }
            }
        }
        private void tryAutoZoom()
        {
            if (dlgSectOpt.AutoZoom)
                _Opt.ISect.ZoomExtents();
        }

        /// <summary>
        /// The list shows the description through ToString, while _strName is the key passed to
        /// SetTerrain and compared in RebuildTerrainListBox.
        /// </summary>
        public class TerrainListBoxItem
        {
            public string _strName;
            public string _strDescr;

            public override string ToString()
            {
                return _strDescr;
            }
        }
    
        /// <summary>
        /// Rebuilds the terrain list and shows the current terrain and its vertices; sects (when
        /// given) are the sections of the dialog, for adding and erasing on several at once.
        /// </summary>
        public void UpdateData(System.Collections.Generic.IEnumerable<dlgSectOpt.ListBoxSectItem> sects)
        {
            // Passing null keeps the sections from an earlier call, which is what every internal
            // caller does.
            if (sects is not null)
                allQSects = sects;
            // The selected list item takes precedence over _sCurrentTerrain, so a terrain picked
            // in the list becomes the current one. _sCurrentTerrain only serves as the fallback
            // when nothing is selected.
            RebuildTerrainListBox(lstTerrains.SelectedItem is TerrainListBoxItem it ? it._strName : _sCurrentTerrain);
            // This must come after the rebuild, which leaves the interface on the last listed
            // terrain, and before the terrain data and vertices are read.
            _itfTerr.SetTerrain(_sCurrentTerrain);
            usrCtrlTerrain.DisplayTerrainData();
            UpdateVertexList();
            _bIsUpdating = false;
        }

        /// <summary>
        /// Saves pending terrain and vertex edits to the current terrain. SetTerrain runs first so
        /// that the data is written to that line and not to the last one the interface visited.
        /// </summary>
        public void StoreData()
        {
            if (_sCurrentTerrain is null)
                return;
            _itfTerr.SetTerrain(_sCurrentTerrain);
            usrCtrlTerrain.StoreTerrainData();
            StoreSelectedVertex();
        }

        void AddTerrain()
        {
            StoreData();
            // The list is rebuilt with the new name, which selects it, so the UpdateData that
            // follows picks it up as SelectedItem and makes it current.
            string sNew = _itfSect.AddNewTerrain2();
            RebuildTerrainListBox(sNew);
            UpdateData(null);
        }

        void AddTerrainMulti()
        {
            StoreData();
            var dlg = new dlgMultiAdd();
            // The dialog receives the sections last passed to UpdateData, and the list is
            // refreshed after it closes whatever it did.
            dlg.InitializeTerrainAdd(ref _Opt, allQSects);
            dlg.ShowDialog(this);
            UpdateData(null);
        }

        void ButtonDeleteMulti_Click(object sender, EventArgs e)
        {
            StoreData();
            var dlg = new dlgMultiAdd();
            dlg.InitializeTerrainRemove(ref _Opt, allQSects, _sCurrentTerrain);
            dlg.ShowDialog(this);
            // Setting this name matters only when the list has no selection. Otherwise UpdateData
            // takes the selected name, and if that name is gone RebuildTerrainListBox falls back
            // to the first item.
            _sCurrentTerrain = "TERR_0";
            UpdateData(null);
        }

        void btnErase_Click(object sender, EventArgs e)
        {
            // TERR_0 is kept, so erasing it is a no-op, even though the button is already disabled
            // for it.
            if (Operators.CompareString(_sCurrentTerrain, "TERR_0", false) == 0)
                return;
            _itfSect.RemoveTerrain(_sCurrentTerrain);
            _sCurrentTerrain = "TERR_0";
            // Clearing the selection makes UpdateData fall back to TERR_0 instead of looking for
            // the name that was just removed.
            lstTerrains.SelectedIndex = -1;
            UpdateData(null);
        }

        void AddVertex()
        {
            StoreSelectedVertex();
            // Inserts relative to the selected vertex, or passes -1 when nothing is selected. The
            // checked cast throws OverflowException if the index does not fit in a short. The list
            // is then rebuilt so that it shows the new vertex.
            _itfTerr.InsertVertex(Handle, checked((short)GetSelectedVertexIndex()));
            UpdateData(null);
        }

        /// <summary>
        /// Does nothing without a selection. EnableButtons already keeps the button disabled for
        /// vertices whose bReal is 0.
        /// </summary>
        void RemoveVertex()
        {
            int iIndex = GetSelectedVertexIndex();
            if (iIndex < 0)
                return;
            _itfTerr.DeleteVertex(checked((short)iIndex));
            UpdateData(null);
        }

        void ChangeVertexPositionTroughPick()
        {
            int iIndex = GetSelectedVertexIndex();
            if (iIndex < 0)
                return;
            // The terrain interface receives the control's window handle together with the
            // selected index. The lists are rebuilt afterwards to show the new position.
            _itfTerr.MoveVertexPosition(Handle, checked((short)iIndex));
            UpdateData(null);
        }

        /// <summary>
        /// Writes the vertices of the current terrain as text: station, height, x, y, description.
        /// </summary>
        void btnTerrExport_Click(object sender, EventArgs e)
        {
            // Stores pending edits first, so that the file matches what the user sees.
            StoreData();
            string strKey = C123SECTOPT.C123_FILE_DIALOG_TERRAIN;
            var dlg = new SaveFileDialog { Filter = C123_TERRAIN_TEXT_FILE_FILTER };
            var defaults = new C123VBDefaults { Key = C123SECTOPT.C123_FILE_DIALOG_REG_KEY };
            // The start folder is read with RegString under the file dialog key and saved again
            // after a file is chosen, so the next export opens in the same folder.
            dlg.InitialDirectory = defaults.RegString(ref strKey);
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            defaults.SetRegString(ref strKey, System.IO.Path.GetDirectoryName(dlg.FileName));
            // StreamWriter overwrites an existing file and writes one tab-separated line per
            // vertex, in vertex order.
            using (var w = new System.IO.StreamWriter(dlg.FileName))
            {
                for (short i = 0; i < _itfTerr.VertexCount; i++)
                {
                    var v = _itfTerr[i];
                    w.WriteLine(v.dStation.ToString(C123SECTOPT.StationFormat) + "\t" + v.dZ.ToString(C123SECTOPT.CoordFormat) + "\t" + v.dX.ToString(C123SECTOPT.CoordFormat) + "\t" + v.dY.ToString(C123SECTOPT.CoordFormat) + "\t" + v.cDescription);
                }
            }
        }
}

}
