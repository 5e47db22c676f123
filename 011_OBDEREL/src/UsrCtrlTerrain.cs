/*
 * Edits the settings of one terrain line in a WinForms user control, reading from and writing to
 * an interop terrain interface. Initialize stores the section options and the terrain, and hides
 * the code rows when _Opt.IsLSect is set. DisplayTerrainData then fills the controls from the
 * terrain, and StoreTerrainData writes the edited values back, so the calls must come in that
 * order. The shared flag _bIsUpdating stays true from construction until DisplayTerrainData
 * finishes, and it keeps programmatic changes from reaching the terrain. After that, the
 * own-station and backwards check boxes write to the terrain at once, and they raise
 * BeforeChanging and AfterChanging around each write.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace OBDEREL
{
    public partial class UsrCtrlTerrain : UserControl
    {

        /// <summary>
        /// Raised by the own-station and backwards check-box handlers just before they write to the
        /// terrain, and only when _bIsUpdating is false.
        /// </summary>
        public delegate void BeforeChangingEventHandler(object sender, EventArgs e);
        public event BeforeChangingEventHandler BeforeChanging;

        /// <summary>
        /// Raised after that terrain write, before the own-station handler refreshes its dependent
        /// fields.
        /// </summary>
        public delegate void AfterChangingEventHandler(object sender, EventArgs e);
        public event AfterChangingEventHandler AfterChanging;

        public UsrCtrlTerrain()
        {
            // The flag is set before InitializeComponent because the designer code assigns Text to
            // txtOwnStartStation, which fires TextChanged through the handler wired in its
            // property setter. The flag makes that handler return early.
            _bIsUpdating = true;
            InitializeComponent();
        }

        // UserControl overrides dispose to clean up the component list.
        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is not null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;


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

        internal virtual Label lblDescription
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

        internal virtual Label lblSourceDimension
        {
            get
            {
                return _lblSourceDimension;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblSourceDimension = value;
            }
        }

        internal virtual C123ComboBox cmbSourceDimension
        {
            get
            {
                return _cmbSourceDimension;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Moves the handler from the old combo box to the new one, so the assignment in
                // InitializeComponent wires the event. The check-box and text-box properties below
                // follow the same pattern.
                EventHandler eventHandler = cmbSourceDimension_SelectedIndexChanged;
                C123ComboBox cmbSourceDimension = _cmbSourceDimension;
                if (cmbSourceDimension is not null)
                {
                    cmbSourceDimension.SelectedIndexChanged -= eventHandler;
                }

                _cmbSourceDimension = value;
                cmbSourceDimension = _cmbSourceDimension;
                if (cmbSourceDimension is not null)
                {
                    cmbSourceDimension.SelectedIndexChanged += eventHandler;
                }
            }
        }

        internal virtual CheckBox chkOwnStation
        {
            get
            {
                return _chkOwnStation;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = chkOwnStation_CheckedChanged;
                CheckBox chkOwnStation = _chkOwnStation;
                if (chkOwnStation is not null)
                {
                    chkOwnStation.CheckedChanged -= eventHandler;
                }

                _chkOwnStation = value;
                chkOwnStation = _chkOwnStation;
                if (chkOwnStation is not null)
                {
                    chkOwnStation.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual TextBox txtOwnStartStation
        {
            get
            {
                return _txtOwnStartStation;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = txtOwnStartStation_TextChanged;
                TextBox txtOwnStartStation = _txtOwnStartStation;
                if (txtOwnStartStation is not null)
                {
                    txtOwnStartStation.TextChanged -= eventHandler;
                }

                _txtOwnStartStation = value;
                txtOwnStartStation = _txtOwnStartStation;
                if (txtOwnStartStation is not null)
                {
                    txtOwnStartStation.TextChanged += eventHandler;
                }
            }
        }

        internal virtual Label lblOwnStartStation
        {
            get
            {
                return _lblOwnStartStation;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblOwnStartStation = value;
            }
        }

        internal virtual CheckBox chkBackwards
        {
            get
            {
                return _chkBackwards;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = chkBackwards_CheckedChanged;
                CheckBox chkBackwards = _chkBackwards;
                if (chkBackwards is not null)
                {
                    chkBackwards.CheckedChanged -= eventHandler;
                }

                _chkBackwards = value;
                chkBackwards = _chkBackwards;
                if (chkBackwards is not null)
                {
                    chkBackwards.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual TextBox txtDA66Code
        {
            get
            {
                return _txtDA66Code;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _txtDA66Code = value;
            }
        }

        internal virtual Label lblDA66Code
        {
            get
            {
                return _lblDA66Code;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblDA66Code = value;
            }
        }

        internal virtual TextBox txtParallelDistance
        {
            get
            {
                return _txtParallelDistance;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _txtParallelDistance = value;
            }
        }

        internal virtual Label lblParallelDistance
        {
            get
            {
                return _lblParallelDistance;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblParallelDistance = value;
            }
        }

        internal virtual CheckBox chkParallel
        {
            get
            {
                return _chkParallel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = chkParallel_CheckedChanged;
                CheckBox chkParallel = _chkParallel;
                if (chkParallel is not null)
                {
                    chkParallel.CheckedChanged -= eventHandler;
                }

                _chkParallel = value;
                chkParallel = _chkParallel;
                if (chkParallel is not null)
                {
                    chkParallel.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual Label lblParallelDA66Code
        {
            get
            {
                return _lblParallelDA66Code;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblParallelDA66Code = value;
            }
        }

        internal virtual TextBox txtParallelDA66Code
        {
            get
            {
                return _txtParallelDA66Code;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _txtParallelDA66Code = value;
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

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            lblSourceDimension = new Label();
            txtDescription = new TextBox();
            lblDescription = new Label();
            cmbSourceDimension = new C123ComboBox();
            chkOwnStation = new CheckBox();
            txtOwnStartStation = new TextBox();
            lblOwnStartStation = new Label();
            chkBackwards = new CheckBox();
            txtDA66Code = new TextBox();
            lblDA66Code = new Label();
            txtParallelDistance = new TextBox();
            lblParallelDistance = new Label();
            chkParallel = new CheckBox();
            txtParallelDA66Code = new TextBox();
            lblParallelDA66Code = new Label();
            ttip = new ToolTip(components);
            SuspendLayout();
            // 
            // lblSourceDimension
            // 
            lblSourceDimension.BackColor = SystemColors.Window;
            lblSourceDimension.BorderStyle = BorderStyle.FixedSingle;
            lblSourceDimension.Location = new Point(0, 19);
            lblSourceDimension.Name = "lblSourceDimension";
            lblSourceDimension.Size = new Size(100, 20);
            lblSourceDimension.TabIndex = 3;
            lblSourceDimension.Text = "Datenquelle";
            lblSourceDimension.TextAlign = ContentAlignment.MiddleLeft;
            ttip.SetToolTip(lblSourceDimension, "Gibt an, ob die Geländelinie aus 2D- oder 3D-Daten besteht");
            // 
            // txtDescription
            // 
            txtDescription.BorderStyle = BorderStyle.FixedSingle;
            txtDescription.Location = new Point(99, 0);
            txtDescription.Name = "txtDescription";
            txtDescription.Size = new Size(101, 20);
            txtDescription.TabIndex = 2;
            txtDescription.Text = "txtDescription";
            ttip.SetToolTip(txtDescription, "Legt die Bezeichnung der Geländelinie fest");
            // 
            // lblDescription
            // 
            lblDescription.BackColor = SystemColors.Window;
            lblDescription.BorderStyle = BorderStyle.FixedSingle;
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new Size(100, 20);
            lblDescription.TabIndex = 1;
            lblDescription.Text = "Bezeichnung";
            lblDescription.TextAlign = ContentAlignment.MiddleLeft;
            ttip.SetToolTip(lblDescription, "Legt die Bezeichnung der Geländelinie fest");
            // 
            // cmbSourceDimension
            // 
            cmbSourceDimension.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbSourceDimension.DropDownWidth = 101;
            cmbSourceDimension.Items.AddRange(new object[] { "2D", "3D" });
            cmbSourceDimension.Location = new Point(99, 18);
            cmbSourceDimension.MaxDropDownItems = 12;
            cmbSourceDimension.Name = "cmbSourceDimension";
            cmbSourceDimension.Size = new Size(101, 21);
            cmbSourceDimension.TabIndex = 4;
            ttip.SetToolTip(cmbSourceDimension, "Gibt an, ob die Geländelinie aus 2D- oder 3D-Daten besteht");
            // 
            // chkOwnStation
            // 
            chkOwnStation.FlatStyle = FlatStyle.Flat;
            chkOwnStation.Location = new Point(5, 41);
            chkOwnStation.Name = "chkOwnStation";
            chkOwnStation.Size = new Size(139, 24);
            chkOwnStation.TabIndex = 5;
            chkOwnStation.Text = "Eigene Stationierung";
            ttip.SetToolTip(chkOwnStation, "Legt fest, ob die Stationierung der Geländelinie unterschiedlich als die Achse sein soll");
            // 
            // txtOwnStartStation
            // 
            txtOwnStartStation.BorderStyle = BorderStyle.FixedSingle;
            txtOwnStartStation.Location = new Point(99, 82);
            txtOwnStartStation.Name = "txtOwnStartStation";
            txtOwnStartStation.Size = new Size(101, 20);
            txtOwnStartStation.TabIndex = 8;
            txtOwnStartStation.Text = "txtOwnStartStation";
            ttip.SetToolTip(txtOwnStartStation, "Nur bei 3D: legt bei Eigener Stationierung die Station des ersten (oder letzten bei \"rückläufig\") Geländepunktes fest");
            // 
            // lblOwnStartStation
            // 
            lblOwnStartStation.BackColor = SystemColors.Window;
            lblOwnStartStation.BorderStyle = BorderStyle.FixedSingle;
            lblOwnStartStation.Location = new Point(0, 82);
            lblOwnStartStation.Name = "lblOwnStartStation";
            lblOwnStartStation.Size = new Size(100, 20);
            lblOwnStartStation.TabIndex = 7;
            lblOwnStartStation.Text = "Anfangsstation";
            lblOwnStartStation.TextAlign = ContentAlignment.MiddleLeft;
            ttip.SetToolTip(lblOwnStartStation, "Nur bei 3D: legt bei Eigener Stationierung die Station des ersten (oder letzten bei \"rückläufig\") Geländepunktes fest");
            // 
            // chkBackwards
            // 
            chkBackwards.FlatStyle = FlatStyle.Flat;
            chkBackwards.Location = new Point(5, 60);
            chkBackwards.Name = "chkBackwards";
            chkBackwards.TabIndex = 6;
            chkBackwards.Text = "rückläufig";
            ttip.SetToolTip(chkBackwards, "Nur bei 3D: legt fest, ob sich Anfangsstation auf ersten oder letzten Geländepunkt bezieht");
            // 
            // txtDA66Code
            // 
            txtDA66Code.BorderStyle = BorderStyle.FixedSingle;
            txtDA66Code.Location = new Point(99, 106);
            txtDA66Code.Name = "txtDA66Code";
            txtDA66Code.Size = new Size(101, 20);
            txtDA66Code.TabIndex = 10;
            txtDA66Code.Text = "txtDA66Code";
            ttip.SetToolTip(txtDA66Code, "Legt die Kennzahl der Geländelinie nach REB-VB 21.013 fest");
            // 
            // lblDA66Code
            // 
            lblDA66Code.BackColor = SystemColors.Window;
            lblDA66Code.BorderStyle = BorderStyle.FixedSingle;
            lblDA66Code.Location = new Point(0, 106);
            lblDA66Code.Name = "lblDA66Code";
            lblDA66Code.Size = new Size(100, 20);
            lblDA66Code.TabIndex = 9;
            lblDA66Code.Text = "Kennzahl (REB)";
            lblDA66Code.TextAlign = ContentAlignment.MiddleLeft;
            ttip.SetToolTip(lblDA66Code, "Legt die Kennzahl der Geländelinie nach REB-VB 21.013 fest");
            // 
            // txtParallelDistance
            // 
            txtParallelDistance.BorderStyle = BorderStyle.FixedSingle;
            txtParallelDistance.Location = new Point(309, 82);
            txtParallelDistance.Name = "txtParallelDistance";
            txtParallelDistance.Size = new Size(101, 20);
            txtParallelDistance.TabIndex = 13;
            txtParallelDistance.Text = "txtParallelDistance";
            ttip.SetToolTip(txtParallelDistance, "Gibt den Abstand in z-Richtung der Paralellen zur Geländelinie an");
            // 
            // lblParallelDistance
            // 
            lblParallelDistance.BackColor = SystemColors.Window;
            lblParallelDistance.BorderStyle = BorderStyle.FixedSingle;
            lblParallelDistance.Location = new Point(210, 82);
            lblParallelDistance.Name = "lblParallelDistance";
            lblParallelDistance.Size = new Size(100, 20);
            lblParallelDistance.TabIndex = 12;
            lblParallelDistance.Text = "Abstand";
            lblParallelDistance.TextAlign = ContentAlignment.MiddleLeft;
            ttip.SetToolTip(lblParallelDistance, "Gibt den Abstand in z-Richtung der Paralellen zur Geländelinie an");
            // 
            // chkParallel
            // 
            chkParallel.FlatStyle = FlatStyle.Flat;
            chkParallel.Location = new Point(215, 60);
            chkParallel.Name = "chkParallel";
            chkParallel.Size = new Size(139, 24);
            chkParallel.TabIndex = 11;
            chkParallel.Text = "Parallele zeichnen";
            ttip.SetToolTip(chkParallel, "Gibt an, ob eine parallele Polylinie zur gewählten Geländelinie gezeichnet werden soll (z.B. Humusschicht)");
            // 
            // txtParallelDA66Code
            // 
            txtParallelDA66Code.BorderStyle = BorderStyle.FixedSingle;
            txtParallelDA66Code.Location = new Point(309, 106);
            txtParallelDA66Code.Name = "txtParallelDA66Code";
            txtParallelDA66Code.Size = new Size(101, 20);
            txtParallelDA66Code.TabIndex = 15;
            txtParallelDA66Code.Text = "txtParallelDA66Code";
            ttip.SetToolTip(txtParallelDA66Code, "Legt die Kennzahl der Parallelen zur Geländelinie nach REB-VB 21.013 fest");
            // 
            // lblParallelDA66Code
            // 
            lblParallelDA66Code.BackColor = SystemColors.Window;
            lblParallelDA66Code.BorderStyle = BorderStyle.FixedSingle;
            lblParallelDA66Code.Location = new Point(210, 106);
            lblParallelDA66Code.Name = "lblParallelDA66Code";
            lblParallelDA66Code.Size = new Size(100, 20);
            lblParallelDA66Code.TabIndex = 14;
            lblParallelDA66Code.Text = "Kennzahl (REB)";
            lblParallelDA66Code.TextAlign = ContentAlignment.MiddleLeft;
            ttip.SetToolTip(lblParallelDA66Code, "Legt die Kennzahl der Parallelen zur Geländelinie nach REB-VB 21.013 fest");
            // 
            // UsrCtrlTerrain
            // 
            Controls.AddRange(new Control[] { txtParallelDistance, lblParallelDistance, chkParallel, txtParallelDA66Code, lblParallelDA66Code, txtOwnStartStation, lblOwnStartStation, lblSourceDimension, txtDescription, lblDescription, cmbSourceDimension, chkBackwards, chkOwnStation, txtDA66Code, lblDA66Code });
            Name = "UsrCtrlTerrain";
            Size = new Size(410, 126);
            ResumeLayout(false);
        }

        public void Initialize(ref C123SECTOPT opt)
        {
            // _itfTerr is copied out of the options here, and every Display, Store and Enable
            // method below dereferences it.
            _Opt = opt;

            _itfTerr = _Opt.ITerr;

            if (_Opt.IsLSect)
            {
                lblDA66Code.Visible = false;
                txtDA66Code.Visible = false;
                lblParallelDA66Code.Visible = false;
                txtParallelDA66Code.Visible = false;
                // Removes the row of the two hidden code fields, which sits at y = 106 with height
                // 20, so the designer height of 126 becomes 106.
                Size = new Size(Size.Width, checked(Size.Height - 20));
            }

            // Every check-box handler returns early while this is set, so the control stays silent
            // until DisplayTerrainData has filled it from the terrain and cleared the flag.
            _bIsUpdating = true;
        }

        /// <summary>
        /// Requires Initialize to have run first, since it reads _Opt and _itfTerr. The description
        /// goes through the section, keyed by the terrain's Name, while the other values are set on
        /// the terrain directly.
        /// </summary>
        public void StoreTerrainData()
        {
            _Opt.ISect.SetTerrainDescription(_itfTerr.Name, txtDescription.Text);
            StoreOwnStation();
            _itfTerr.BorderlineNumber = txtDA66Code.Text;
            StoreParallelTerrain();
        }

        private void DisplayOwnStation()
        {
            // OwnStation is an integer on the terrain, so any nonzero value counts as checked.
            bool bOwnStation = _itfTerr.OwnStation != 0;

            chkOwnStation.Checked = bOwnStation;
            // The backwards box and the start station follow the own-station state.
            // DisplayTerrainData has set _bIsUpdating, so clearing chkBackwards here writes
            // nothing back to the terrain.
            EnableBackwardsCheck(bOwnStation);
            EnableOwnStation(bOwnStation);
            Debug.Assert((~_itfTerr.Backwards | Conversions.ToInteger(bOwnStation)) != 0);
            // Checked is assigned after EnableBackwardsCheck, so the terrain's stored Backwards
            // value is the one that is shown.
            chkBackwards.Checked = _itfTerr.Backwards != 0;
        }

        private void StoreOwnStation()
        {
            bool bOwnStation = chkOwnStation.Checked;

            if (bOwnStation)
                _itfTerr.OwnStation = 1;

            else
            {
                _itfTerr.OwnStation = 0;
            }

            // When own station is off, Backwards and OwnStartStation stay as they are on the
            // terrain. EnableOwnStation and EnableBackwardsCheck can then show them again later.
            if (bOwnStation)
            {
                // Only for 3d
                if (_itfTerr.Sect2dBase == 0 & _itfTerr.ThirdDimension != 0)
                {
                    // rückläufig and Anfangsstation
                    if (chkBackwards.Checked)
                        _itfTerr.Backwards = 1;

                    else
                    {
                        _itfTerr.Backwards = 0;
                    }
                }

                // For 2D terrain the start-station field is always blank and disabled, so it is
                // not read here.
                if (_itfTerr.ThirdDimension != 0)
                    if (Operators.CompareString(txtOwnStartStation.Text, "", false) == 0)
                    {
                        Debug.Assert(false);   // Must be there
                        _itfTerr.OwnStartStation = 0.0d;
                    }

                    else
                    {
                        _itfTerr.OwnStartStation = Conversions.ToDouble(txtOwnStartStation.Text);
                    }
            }
        }

        private void DisplayParallelTerrain()
        {
            // Setting chkParallel.Checked fires chkParallel_CheckedChanged, which does not check
            // _bIsUpdating. When the value changes, EnableParallel therefore runs twice, both
            // times reading the same terrain values.
            bool bParallel = _itfTerr.HasParallel != 0;
            chkParallel.Checked = bParallel;
            EnableParallel(bParallel);
        }

        private void StoreParallelTerrain()
        {
            bool bParallel = chkParallel.Checked;

            if (bParallel)
            {
                _itfTerr.HasParallel = 1;
                _itfTerr.ParallelDistance = Conversions.ToDouble(txtParallelDistance.Text);
                _itfTerr.ParallelBorderlineNumber = txtParallelDA66Code.Text;
            }

            else
            {
                // Distance and code are left on the terrain when the parallel is switched off.
                // Checking the box again makes EnableParallel reload those earlier values.
                _itfTerr.HasParallel = 0;
            }
        }

        private void cmbSourceDimension_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void chkOwnStation_CheckedChanged(object sender, EventArgs e)
        {
            // Returns early during Initialize and DisplayTerrainData, so filling the control
            // neither writes OwnStation nor raises the change events.
            if (_bIsUpdating)
                return;
            {
                BeforeChangingEventHandler BeforeChangingEvent = BeforeChanging;
                if (BeforeChangingEvent is not null)
                {
                    BeforeChangingEvent(RuntimeHelpers.GetObjectValue(sender), e);
                }

                bool bOwnStation = chkOwnStation.Checked;

                if (bOwnStation)
                    _itfTerr.OwnStation = 1;

                else
                {
                    _itfTerr.OwnStation = 0;
                }

                AfterChangingEventHandler AfterChangingEvent = AfterChanging;
                if (AfterChangingEvent is not null)
                {
                    AfterChangingEvent(RuntimeHelpers.GetObjectValue(sender), e);
                }

                // The flag is raised again while the dependent fields are refreshed. Without it,
                // EnableBackwardsCheck(false) would uncheck chkBackwards and fire its handler,
                // which would write Backwards = 0 and raise the change events a second time. The
                // start-station text change would also trigger the colour check.
                _bIsUpdating = true;
                EnableBackwardsCheck(chkOwnStation.Checked);
                EnableOwnStation(chkOwnStation.Checked);
                _bIsUpdating = false;
            }
        }

        /// <summary>
        /// Runs only for user clicks on an enabled box. The asserts state the conditions under
        /// which EnableBackwardsCheck enables it.
        /// </summary>
        private void chkBackwards_CheckedChanged(object sender, EventArgs e)
        {
            if (_bIsUpdating)
                return;
            {
                BeforeChangingEventHandler BeforeChangingEvent = BeforeChanging;
                if (BeforeChangingEvent is not null)
                {
                    BeforeChangingEvent(RuntimeHelpers.GetObjectValue(sender), e);
                }

                Debug.Assert(chkOwnStation.Checked);
                Debug.Assert(_itfTerr.Sect2dBase == 0 & _itfTerr.ThirdDimension != 0);

                if (chkBackwards.Checked)
                    _itfTerr.Backwards = 1;

                else
                {
                    _itfTerr.Backwards = 0;
                }

                AfterChangingEventHandler AfterChangingEvent = AfterChanging;
                if (AfterChangingEvent is not null)
                {
                    AfterChangingEvent(RuntimeHelpers.GetObjectValue(sender), e);
                }
            }
        }

        /// <summary>
        /// Only enables or disables and fills the parallel fields; the terrain is not changed until
        /// StoreParallelTerrain. Checking the box reloads the distance and code from the terrain,
        /// which replaces any text typed earlier.
        /// </summary>
        private void chkParallel_CheckedChanged(object sender, EventArgs e)
        {
            EnableParallel(chkParallel.Checked);
        }

        private void EnableDescription(bool bEnable)
        {
            // Disabling blanks the text and resets a pink error background to the normal window
            // colour. The other Enable methods do the same for their fields.
            if (bEnable == false)
            {
                txtDescription.Text = "";
                txtDescription.BackColor = SystemColors.Window;
            }

            lblDescription.Enabled = bEnable;
            txtDescription.Enabled = bEnable;
        }

        private void EnableOwnStationCheck(bool bEnable)
        {
            // Unchecking fires chkOwnStation_CheckedChanged, which writes OwnStation = 0 unless
            // _bIsUpdating is set.
            if (bEnable == false)
                chkOwnStation.Checked = false;
            chkOwnStation.Enabled = bEnable;
        }

        private void EnableBackwardsCheck(bool bEnable)
        {
            if (bEnable == false)
                chkBackwards.Checked = false;

            // The box is enabled only when bEnable is true, the terrain is 3D and Sect2dBase is 0.
            // For example, ThirdDimension = 1 with Sect2dBase = 0 and bEnable = true enables it,
            // while Sect2dBase = 1 disables it whatever bEnable is.
            if (_itfTerr.Sect2dBase != 0 | _itfTerr.ThirdDimension == 0)
                chkBackwards.Enabled = false;

            else
            {
                chkBackwards.Enabled = bEnable;
            }
        }

        private void EnableOwnStation(bool bEnable)
        {
            if (_itfTerr.ThirdDimension != 0)
            {
                // Enabling loads the stored start station in StationFormat, so anything typed
                // before own station was switched off is replaced.
                if (bEnable)
                    txtOwnStartStation.Text = _itfTerr.OwnStartStation.ToString(C123SECTOPT.StationFormat);

                else
                {
                    txtOwnStartStation.Text = "";
                    txtOwnStartStation.BackColor = SystemColors.Window;
                }

                lblOwnStartStation.Enabled = bEnable;
                txtOwnStartStation.Enabled = bEnable;
            }

            else
            {
                lblOwnStartStation.Enabled = false;
                txtOwnStartStation.Enabled = false;
                txtOwnStartStation.Text = "";
                txtOwnStartStation.BackColor = SystemColors.Window;
            }
        }

        private void EnableParallel(bool bEnable)
        {
            // The sub-methods blank the fields when disabling; the terrain values are only read
            // back into the fields when enabling.
            EnableParallelDistance(bEnable);
            EnableParallelDA66Code(bEnable);

            if (bEnable)
            {
                txtParallelDistance.Text = _itfTerr.ParallelDistance.ToString(C123SECTOPT.CoordFormat);
                txtParallelDA66Code.Text = _itfTerr.ParallelBorderlineNumber;
            }
        }

        private void EnableParallelDistance(bool bEnable)
        {
            if (bEnable == false)
            {
                txtParallelDistance.Text = "";
                txtParallelDistance.BackColor = SystemColors.Window;
            }

            lblParallelDistance.Enabled = bEnable;
            txtParallelDistance.Enabled = bEnable;
        }

        private void EnableParallelDA66Code(bool bEnable)
        {
            if (bEnable == false)
            {
                txtParallelDA66Code.Text = "";
                txtParallelDA66Code.BackColor = SystemColors.Window;
            }

            lblParallelDA66Code.Enabled = bEnable;
            txtParallelDA66Code.Enabled = bEnable;
        }

        /// <summary>
        /// The terrain line being edited, taken from _Opt in Initialize. Every read and write in
        /// this control goes through it.
        /// </summary>
        private Interop.C123YardXRXLib.I123SectTerrain _itfTerr;
        /// <summary>
        /// True from construction until DisplayTerrainData ends, and briefly inside
        /// chkOwnStation_CheckedChanged. While it is set, the own-station, backwards and
        /// start-station handlers return without acting.
        /// </summary>
        private bool _bIsUpdating;
        /// <summary>
        /// Section options from Initialize; they supply the terrain, the section used for the
        /// description, and the IsLSect layout switch.
        /// </summary>
        private C123SECTOPT _Opt;
        private TextBox _txtDescription;
        private Label _lblDescription;
        private Label _lblSourceDimension;
        private C123ComboBox _cmbSourceDimension;
        private CheckBox _chkOwnStation;

        private TextBox _txtOwnStartStation;

        private Label _lblOwnStartStation;
        private CheckBox _chkBackwards;
        private TextBox _txtDA66Code;
        private Label _lblDA66Code;
        private TextBox _txtParallelDistance;
        private Label _lblParallelDistance;
        private CheckBox _chkParallel;
        private Label _lblParallelDA66Code;
        private TextBox _txtParallelDA66Code;
        private ToolTip _ttip;
    
        /// <summary>
        /// Shows the current terrain line; the check-box handlers work again afterwards.
        /// </summary>
        public void DisplayTerrainData()
        {
            // Raised first so that the check-box assignments in DisplayOwnStation and
            // DisplayParallelTerrain do not write to the terrain or raise events while the
            // controls are filled.
            _bIsUpdating = true;
            EnableDescription(true);
            txtDescription.Text = _itfTerr.Description;
            // The source-dimension label is overwritten with "2D" or "3D", which replaces its
            // designer caption.
            lblSourceDimension.Text = _itfTerr.ThirdDimension != 0 ? "3D" : "2D";
            txtDA66Code.Text = _itfTerr.BorderlineNumber;
            // Enabling the own-station box must come before DisplayOwnStation sets its Checked
            // state.
            EnableOwnStationCheck(true);
            DisplayOwnStation();
            DisplayParallelTerrain();
            _bIsUpdating = false;
        }

        private void txtOwnStartStation_TextChanged(object sender, EventArgs e)
        {
            // Skipped while filling or while the field is disabled, so the blanking done by
            // EnableOwnStation never turns the field pink.
            if (_bIsUpdating || !txtOwnStartStation.Enabled)
                return;
            // Empty or non-numeric text, such as "12a", fails double.TryParse and turns the field
            // light pink. Valid numbers restore the window colour.
            txtOwnStartStation.BackColor = double.TryParse(txtOwnStartStation.Text, out _) ? SystemColors.Window : Color.LightPink;
        }
}
}
