/*
 * Lists the account positions held by a C123Elling object in a ListView and lets the user add,
 * edit and delete them and start two file exports. Initialize must be called before the form is
 * shown. The Load handler disables Bearbeiten and Löschen, fills the list through UpdateDisplay
 * and restores the window bounds from _Opt.Defaults. Each successful add, edit or delete goes
 * through the edit dialog or the data objects and ends with UpdateDisplay, which rebuilds every
 * row by asking each position to add its own list entries. The selection drives the enabled state
 * of the edit and delete buttons, and OK writes the window bounds back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using Interop.C123YardXRXLib;

namespace OBDEREL
{
    // Note: This class is declared as Partial in order to separate UI code from other code

    public partial class dlgAccountPositions : Form
    {
        /// <summary>
        /// Set by Initialize, and for the first two also by Init__. _Elling supplies the position
        /// list and the rebuild, _itf123AxData adds positions and writes the exports, and _Opt
        /// holds the Defaults store for the window bounds.
        /// </summary>
        private C123Elling _Elling;
        private I123AxisData _itf123AxData;
        private C123SECTOPT _Opt;
        /// <summary>
        /// Value names under which the window position and size are read and written in
        /// _Opt.Defaults; RestoreLocation and StoreLocation must use the same four names.
        /// </summary>
        private const string FORM_POS_X = "AccPosPosX";
        private const string FORM_POS_Y = "AccPosPosY";
        private const string FORM_SIZE_X = "AccPosSizeX";
        private const string FORM_SIZE_Y = "AccPosSizeY";

        /// <summary>
        /// Save-dialog settings passed to AskFile. Each filter is a series of display-text and
        /// pattern pairs separated by bars, and the extension is given without a dot, as
        /// SaveFileDialog.DefaultExt expects.
        /// </summary>
        public const string C123_REB_21003_EXT = "REB";
        public const string C123_REB_21003_FILTER = "REB Dateien|*.REB|Alle Dateien|*.*";
        public const string C123_REB_21003_TITLE = "REB-VB 21.003/21.013/21.033 exportieren";
        public const string C123_REB_21003_FILENAME = "Projektname.REB";
        public const string C123_REB_23003_EXT = "D11";
        public const string C123_REB_23003_FILTER = "DA11 Dateien|*.D11|Alle Dateien|*.*";
        public const string C123_REB_23003_TITLE = "DA11 exportieren";
        public const string C123_REB_23003_FILENAME = "Projektname.D11";
        // required designer variable
        private IContainer components;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("btnExportDA11")]
        private Button _btnExportDA11;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("btnOk")]
        private Button _btnOk;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("btnDelete")]
        private Button _btnDelete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("btnEdit")]
        private Button _btnEdit;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("btnNew")]
        private Button _btnNew;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("lstAccountPos")]
        private ListView _lstAccountPos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("ColumnHeader1")]
        private ColumnHeader _ColumnHeader1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("ColumnHeader2")]
        private ColumnHeader _ColumnHeader2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("ColumnHeader3")]
        private ColumnHeader _ColumnHeader3;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("ColumnHeader4")]
        private ColumnHeader _ColumnHeader4;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("SaveFileDialog1")]
        private System.Windows.Forms.SaveFileDialog _SaveFileDialog1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("btnREB21003")]
        private Button _btnREB21003;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("btnGAEB")]
        private Button _btnGAEB;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("ttip")]
        private System.Windows.Forms.ToolTip _ttip;

        [DebuggerNonUserCode]
        public dlgAccountPositions()
            : base()
        {
            Load += new EventHandler(dlgAccountPositions_Load);
            InitializeComponent();
        }

        // Form overrides dispose to clean up the component list.
        [DebuggerNonUserCode]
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

        internal virtual Button btnExportDA11
        {
            get
            {
                return _btnExportDA11;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The setter moves the click handler when the control is replaced: it detaches the
                // handler from the old button and attaches it to the new one.
                // InitializeComponent's assignment through this property is therefore what
                // connects btnExportDA11_Click, and setting the backing field directly would leave
                // the button without a handler.
                EventHandler obj = btnExportDA11_Click;
                Button temp = _btnExportDA11;
                if (temp != null)
                {
                    temp.Click -= obj;
                }

                _btnExportDA11 = value;
                temp = _btnExportDA11;
                if (temp != null)
                {
                    temp.Click += obj;
                }
            }
        }

        internal virtual Button btnOk
        {
            get
            {
                return _btnOk;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same detach-then-attach pattern; here it connects btnOk_Click.
                EventHandler obj = btnOk_Click;
                Button temp = _btnOk;
                if (temp != null)
                {
                    temp.Click -= obj;
                }

                _btnOk = value;
                temp = _btnOk;
                if (temp != null)
                {
                    temp.Click += obj;
                }
            }
        }

        internal virtual Button btnDelete
        {
            get
            {
                return _btnDelete;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same pattern, connecting btnDelete_Click.
                EventHandler obj = btnDelete_Click;
                Button temp = _btnDelete;
                if (temp != null)
                {
                    temp.Click -= obj;
                }

                _btnDelete = value;
                temp = _btnDelete;
                if (temp != null)
                {
                    temp.Click += obj;
                }
            }
        }

        internal virtual Button btnEdit
        {
            get
            {
                return _btnEdit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same pattern, connecting btnEdit_Click.
                EventHandler obj = btnEdit_Click;
                Button temp = _btnEdit;
                if (temp != null)
                {
                    temp.Click -= obj;
                }

                _btnEdit = value;
                temp = _btnEdit;
                if (temp != null)
                {
                    temp.Click += obj;
                }
            }
        }

        internal virtual Button btnNew
        {
            get
            {
                return _btnNew;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same pattern, connecting btnNew_Click.
                EventHandler obj = btnNew_Click;
                Button temp = _btnNew;
                if (temp != null)
                {
                    temp.Click -= obj;
                }

                _btnNew = value;
                temp = _btnNew;
                if (temp != null)
                {
                    temp.Click += obj;
                }
            }
        }

        internal virtual ListView lstAccountPos
        {
            get
            {
                return _lstAccountPos;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Connects SelectedIndexChanged. UpdateDisplay may assign this property again
                // after a late-bound call, and because the setter detaches before it attaches,
                // even reassigning the same ListView leaves exactly one subscription.
                EventHandler obj = lstAccountPos_SelectedIndexChanged;
                ListView temp = _lstAccountPos;
                if (temp != null)
                {
                    temp.SelectedIndexChanged -= obj;
                }

                _lstAccountPos = value;
                temp = _lstAccountPos;
                if (temp != null)
                {
                    temp.SelectedIndexChanged += obj;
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

        internal virtual ColumnHeader ColumnHeader2
        {
            get
            {
                return _ColumnHeader2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ColumnHeader2 = value;
            }
        }

        internal virtual ColumnHeader ColumnHeader3
        {
            get
            {
                return _ColumnHeader3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ColumnHeader3 = value;
            }
        }

        internal virtual ColumnHeader ColumnHeader4
        {
            get
            {
                return _ColumnHeader4;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ColumnHeader4 = value;
            }
        }

        internal virtual System.Windows.Forms.SaveFileDialog SaveFileDialog1
        {
            get
            {
                return _SaveFileDialog1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _SaveFileDialog1 = value;
            }
        }

        internal virtual Button btnREB21003
        {
            get
            {
                return _btnREB21003;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same pattern, connecting btnREB21003_Click.
                EventHandler obj = btnREB21003_Click;
                Button temp = _btnREB21003;
                if (temp != null)
                {
                    temp.Click -= obj;
                }

                _btnREB21003 = value;
                temp = _btnREB21003;
                if (temp != null)
                {
                    temp.Click += obj;
                }
            }
        }

        internal virtual Button btnGAEB
        {
            get
            {
                return _btnGAEB;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = btnGAEB_Click;
                Button temp = _btnGAEB;
                if (temp != null)
                {
                    temp.Click -= obj;
                }

                _btnGAEB = value;
                temp = _btnGAEB;
                if (temp != null)
                {
                    temp.Click += obj;
                }
            }
        }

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

        /// <summary>
        /// Must run before the form loads: Load uses _Elling and _Opt, and the button handlers use
        /// _itf123AxData. The ref parameters are only read here.
        /// </summary>
        public void Initialize(ref C123Elling elling, ref I123AxisData itfAxData, ref C123SECTOPT opt)
        {
            _Elling = elling;
            _itf123AxData = itfAxData;
            _Opt = opt;
        }

        private void dlgAccountPositions_Load(object sender, EventArgs e)
        {
            // Nothing is selected yet, so the buttons that need a selected position start
            // disabled; SelectedIndexChanged enables them later.
            btnEdit.Enabled = false;
            btnDelete.Enabled = false;
            UpdateDisplay();
            // RestoreLocation reads through _Opt, so this step depends on Initialize having
            // supplied it.
            RestoreLocation();
        }

        public void UpdateDisplay()
        {
            lstAccountPos.Items.Clear();

            // Hole alle Positionen
            ArrayList positions = _Elling._aAccountPos;
            // For an empty list Count - 1 is -1, so the loop body never runs; the checked
            // subtraction cannot overflow because Count is never negative.
            var loopTo = checked(positions.Count - 1);
            for (int i = 0; i <= loopTo; i++)
            {
                object o = positions[i];
                object[] Args = { lstAccountPos };
                bool[] CopyBack = { true };
                // Calls MakeListViewEntries on each position by name at run time, passing the
                // ListView by reference so the position adds its own rows. SelectedPosition later
                // finds a position only when its row carries that object in Tag.
                NewLateBinding.LateCall(o, null, "MakeListViewEntries", Args, null, null, CopyBack, true);
                // If the callee handed back a different object, it replaces lstAccountPos through
                // the property setter, which moves the SelectedIndexChanged handler to it.
                if (CopyBack[0])
                    lstAccountPos = (ListView)Conversions.ChangeType(RuntimeHelpers.GetObjectValue(Args[0]), typeof(ListView));
            }
        }

        private void RestoreLocation()
        {
            {
                var withBlock = _Opt.Defaults;
                string argname = FORM_POS_X;
                // Int takes its name by ref, so each constant is first copied into the local
                // argname; a const cannot be passed by ref.
                int iPosX = withBlock.Int(ref argname);
                var withBlock1 = _Opt.Defaults;
                argname = FORM_POS_Y;
                int iPosY = withBlock1.Int(ref argname);
                var withBlock2 = _Opt.Defaults;
                argname = FORM_SIZE_X;
                int iSizeX = withBlock2.Int(ref argname);
                var withBlock3 = _Opt.Defaults;
                argname = FORM_SIZE_Y;
                int iSizeY = withBlock3.Int(ref argname);
                // Applies position and size in one call, in desktop coordinates, matching what
                // StoreLocation saves.
                SetDesktopBounds(iPosX, iPosY, iSizeX, iSizeY);
            }
        }

        private void StoreLocation()
        {
            {
                var withBlock = _Opt.Defaults;
                string argname = FORM_POS_X;
                // DesktopLocation is saved together with Width and Height, the outer window size,
                // which is what SetDesktopBounds takes back in RestoreLocation.
                withBlock.SetRegInteger(ref argname, DesktopLocation.X);
                var withBlock1 = _Opt.Defaults;
                argname = FORM_POS_Y;
                withBlock1.SetRegInteger(ref argname, DesktopLocation.Y);
                var withBlock2 = _Opt.Defaults;
                argname = FORM_SIZE_X;
                withBlock2.SetRegInteger(ref argname, Width);
                var withBlock3 = _Opt.Defaults;
                argname = FORM_SIZE_Y;
                withBlock3.SetRegInteger(ref argname, Height);
            }
        }

        /// <summary>
        /// Sets the same two references as Initialize but leaves _Opt as it was.
        /// </summary>
        public void Init__(ref C123Elling elling, ref I123AxisData itfAxData)
        {
            _Elling = elling;
            _itf123AxData = itfAxData;
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // Opens the edit dialog with empty strings; nothing is added when the user cancels.
            string strPosNr = "";
            string strDescr = "";
            var dlg = new dlgAccountEdit();
            if (dlg.Execute(ref strPosNr, ref strDescr))
            {
                _itf123AxData.AddAccountPosition(strPosNr, strDescr);
                // RebuildAll runs before UpdateDisplay, so the list is refilled from
                // _Elling._aAccountPos only after the rebuild.
                _Elling.RebuildAll();
                UpdateDisplay();
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The window bounds are stored only here. Because btnOk is the AcceptButton, pressing
            // Enter saves them too, but closing the form any other way does not.
            StoreLocation();
        }

        private void btnGAEB_Click(object sender, EventArgs e)
        {
        }
    
        /// <summary>
        /// Creates the four-column list and the right-hand column of buttons. Each control is
        /// assigned through its property so that the setter wires its handler, and the tooltip
        /// belongs to components, so Dispose releases it.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ttip = new System.Windows.Forms.ToolTip(components);
            SaveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            ColumnHeader1 = new ColumnHeader { Text = "Position", Width = 90 };
            ColumnHeader2 = new ColumnHeader { Text = "Beschreibung / Flächenart", Width = 200 };
            ColumnHeader3 = new ColumnHeader { Text = "", Width = 30 };
            ColumnHeader4 = new ColumnHeader { Text = "Menge", Width = 100 };
            lstAccountPos = new ListView { Name = "lstAccountPos", FullRowSelect = true, MultiSelect = false, View = View.Details, Location = new System.Drawing.Point(8, 8), Size = new System.Drawing.Size(440, 300) };
            lstAccountPos.Columns.AddRange(new ColumnHeader[] { ColumnHeader1, ColumnHeader2, ColumnHeader3, ColumnHeader4 });
            btnNew = new Button { Name = "btnNew", Text = "Neu", Location = new System.Drawing.Point(456, 8), Size = new System.Drawing.Size(100, 23) };
            btnEdit = new Button { Name = "btnEdit", Text = "Bearbeiten", Location = new System.Drawing.Point(456, 36), Size = new System.Drawing.Size(100, 23) };
            btnDelete = new Button { Name = "btnDelete", Text = "Löschen", Location = new System.Drawing.Point(456, 64), Size = new System.Drawing.Size(100, 23) };
            btnREB21003 = new Button { Name = "btnREB21003", Text = "REB 21.003", Location = new System.Drawing.Point(456, 120), Size = new System.Drawing.Size(100, 23) };
            btnExportDA11 = new Button { Name = "btnExportDA11", Text = "DA11", Location = new System.Drawing.Point(456, 148), Size = new System.Drawing.Size(100, 23) };
            btnGAEB = new Button { Name = "btnGAEB", Text = "GAEB", Location = new System.Drawing.Point(456, 176), Size = new System.Drawing.Size(100, 23) };
            btnOk = new Button { Name = "btnOk", Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(456, 285), Size = new System.Drawing.Size(100, 23) };
            Controls.AddRange(new Control[] { lstAccountPos, btnNew, btnEdit, btnDelete, btnREB21003, btnExportDA11, btnGAEB, btnOk });
            AcceptButton = btnOk;
            ClientSize = new System.Drawing.Size(564, 316);
            Name = "dlgAccountPositions";
            Text = "Abrechnungspositionen";
        }

        private C123AccountPosition SelectedPosition()
        {
            // MultiSelect is off, so the count is 0 or 1. Null results when nothing is selected or
            // when the row's Tag holds no C123AccountPosition.
            return lstAccountPos.SelectedItems.Count == 1 ? lstAccountPos.SelectedItems[0].Tag as C123AccountPosition : null;
        }

        private void lstAccountPos_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both buttons follow the same rule, so neither is enabled for a row without a
            // position in Tag.
            bool bPos = SelectedPosition() != null;
            btnEdit.Enabled = bPos;
            btnDelete.Enabled = bPos;
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            C123AccountPosition pPos = SelectedPosition();
            if (pPos is null)
                return;
            var dlg = new dlgAccountEdit();
            // The position's own fields are passed by ref, so on OK Execute overwrites them in
            // place and StorePosNrDescr is then called. On cancel the fields keep their values and
            // nothing is stored.
            if (dlg.Execute(ref pPos._strPosNr, ref pPos._strDescr))
            {
                pPos.StorePosNrDescr();
                UpdateDisplay();
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            C123AccountPosition pPos = SelectedPosition();
            if (pPos is null)
                return;
            // The position is passed by ref, so the callee may change the local pPos. It is not
            // used afterwards; the list is simply refreshed from _Elling.
            _Elling.DeleteAccountPosition(ref pPos);
            UpdateDisplay();
        }

        /// <summary>
        /// Asks for the file (folder kept under File_Dialog REB21xxx) and has the application
        /// write it.
        /// </summary>
        private string AskFile(string strExt, string strFilter, string strTitle, string strFileName, string strKey)
        {
            // A fresh defaults object keyed to the file-dialog section. Within it, strKey picks
            // the stored folder, so each export keeps its own last folder.
            var defaults = new C123VBDefaults { Key = C123SECTOPT.C123_FILE_DIALOG_REG_KEY };
            SaveFileDialog1.DefaultExt = strExt;
            SaveFileDialog1.Filter = strFilter;
            SaveFileDialog1.Title = strTitle;
            SaveFileDialog1.FileName = strFileName;
            SaveFileDialog1.InitialDirectory = defaults.RegString(ref strKey);
            // Cancelling returns null and leaves the stored folder unchanged.
            if (SaveFileDialog1.ShowDialog(this) != DialogResult.OK)
                return null;
            // Only the folder is stored: choosing D:\out\Bau.D11 saves D:\out as the next
            // InitialDirectory for this key.
            defaults.SetRegString(ref strKey, System.IO.Path.GetDirectoryName(SaveFileDialog1.FileName));
            return SaveFileDialog1.FileName;
        }

        private void btnREB21003_Click(object sender, EventArgs e)
        {
            string strFile = AskFile(C123_REB_21003_EXT, C123_REB_21003_FILTER, C123_REB_21003_TITLE, C123_REB_21003_FILENAME, C123SECTOPT.C123_FILE_DIALOG_REB21xxx);
            // Null means the user cancelled, so no file is written.
            if (strFile != null)
                _itf123AxData.CreateREB21003(strFile);
        }

        private void btnExportDA11_Click(object sender, EventArgs e)
        {
            // Uses the DA11 key, so its remembered folder is separate from the REB 21.003 one, and
            // writes through CreateREB23003.
            string strFile = AskFile(C123_REB_23003_EXT, C123_REB_23003_FILTER, C123_REB_23003_TITLE, C123_REB_23003_FILENAME, C123SECTOPT.C123_FILE_DIALOG_DA11);
            if (strFile != null)
                _itf123AxData.CreateREB23003(strFile);
        }
}
}
