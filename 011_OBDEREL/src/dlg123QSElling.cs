/*
 * Shows, for a chosen axis group and area type, one row per cross-section with its area, station
 * and volumes, and lets the user edit the type's sign, width and account position. Load fills the
 * group combo. Picking a group activates it on the axis-data interface, rebuilds _Elling and
 * refills the area-type list. Picking a type first runs StoreAreaType for the old type and then
 * UpdateDisplay for the new one. _Elling._pActiveArea is the shared state between the two, so
 * every switch or sub-dialog stores before it redraws, and _bIsUpdating stops list and checkbox
 * events from reacting to the form's own changes.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using static System.Math;

namespace OBDEREL
{
    public partial class dlg123QSElling : System.Windows.Forms.Form
    {
        // Form registry ini
        private const string FORM_POS_X = "QSEllingPosX";
        /// <summary>
        /// Together with FORM_POS_X, these are the key names under which the dialog's desktop
        /// position is kept in the option defaults.
        /// </summary>
        private const string FORM_POS_Y = "QSEllingPosY";

        /// <summary>
        /// UpdateDisplay puts one of these three texts into lblAreaTypeDescription. The borderline
        /// flag wins over the closed flag, and a type that is neither gets the length text.
        /// </summary>
        private const string AREATYPE_DESCR_BORDERLINE = "Fläche nach REB-VB 21.013";
        private const string AREATYPE_DESCR_AREA = "Fläche nach REB-VB 21.003";
        private const string AREATYPE_DESCR_LENGTH = "Länge nach REB-VB 21.033";

        // code aware of object context
        public C123Elling _Elling;
        /// <summary>
        /// This is the same object as _Elling._itfAxData, set in Load. SetActive on it decides
        /// which axis group every later read refers to.
        /// </summary>
        private Interop.C123YardXRXLib.I123AxisData _itf123AxData;
        // to prevent loop calling of events
        private bool _bIsUpdating;
        /// <summary>
        /// This is set only by Initialize and gives the registry defaults and the help call. Load
        /// already reads it, so Initialize has to run before the form is shown.
        /// </summary>
        private C123SECTOPT _Opt;
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button _btnHelp;
        private System.Windows.Forms.Button _btnOk;
        private System.Windows.Forms.Label _Label1;
        private System.Windows.Forms.ComboBox _cmbAxisGroups;
        private System.Windows.Forms.Label _Label3;
        private System.Windows.Forms.ListView _lstQSectAreas;
        private System.Windows.Forms.ColumnHeader _hdrQSect;
        private System.Windows.Forms.ColumnHeader _hdrAreaSize;
        private System.Windows.Forms.ColumnHeader _hdrStation;
        private System.Windows.Forms.ColumnHeader _hdrRadius;
        private System.Windows.Forms.ColumnHeader _hdrSingleVol;
        private System.Windows.Forms.ColumnHeader _hdrTotalVol;
        private System.Windows.Forms.ColumnHeader _hdrDistance;
        private System.Windows.Forms.ColumnHeader _hdrInclude;
        private System.Windows.Forms.ColumnHeader _hdrCorrection;
        private System.Windows.Forms.Button _btnNullQSectsEdit;
        private System.Windows.Forms.Button _btnSummery;
        private System.Windows.Forms.ToolTip _ttip;
        private System.Windows.Forms.Button _btnNewREB21013;
        private System.Windows.Forms.ListBox _lstAreaTypes;
        private System.Windows.Forms.TextBox _txtLengthWidth;
        private System.Windows.Forms.Label _Label4;
        private System.Windows.Forms.CheckBox _chkNegative;
        private System.Windows.Forms.ComboBox _cmbAreaPosition;
        private System.Windows.Forms.Label _Label2;
        private System.Windows.Forms.Button _btnEditREB21013;
        private System.Windows.Forms.Label _lblAreaTypeDescription;
        private System.Windows.Forms.Button _btnDeleteREB21013;

        /// <summary>
        /// Each event-bearing control property removes the handler from the old control before
        /// storing the new one and then adds it again, so reassigning a control keeps exactly one
        /// subscription.
        /// </summary>
        internal virtual System.Windows.Forms.Button btnHelp
        {
            get => _btnHelp;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_btnHelp != null)
                {
                    _btnHelp.Click -= btnHelp_Click;
                }

                _btnHelp = value;
                if (_btnHelp != null)
                {
                    _btnHelp.Click += btnHelp_Click;
                }
            }
        }
        internal virtual System.Windows.Forms.Button btnOk
        {
            get => _btnOk;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_btnOk != null)
                {
                    _btnOk.Click -= btnOk_Click;
                }

                _btnOk = value;
                if (_btnOk != null)
                {
                    _btnOk.Click += btnOk_Click;
                }
            }
        }
        internal virtual System.Windows.Forms.Label Label1
        {
            get => _Label1;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _Label1 = value;
        }
        /// <summary>
        /// A selection change here reloads everything shown for the new axis group.
        /// </summary>
        internal virtual System.Windows.Forms.ComboBox cmbAxisGroups
        {
            get => _cmbAxisGroups;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_cmbAxisGroups != null)
                {
                    _cmbAxisGroups.SelectedValueChanged -= cmbAxisGroups_SelectedValueChanged;
                }

                _cmbAxisGroups = value;
                if (_cmbAxisGroups != null)
                {
                    _cmbAxisGroups.SelectedValueChanged += cmbAxisGroups_SelectedValueChanged;
                }
            }
        }
        internal virtual System.Windows.Forms.Label Label3
        {
            get => _Label3;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _Label3 = value;
        }
        /// <summary>
        /// ItemCheck on this list recomputes the volumes whenever a row is included or excluded.
        /// </summary>
        internal virtual System.Windows.Forms.ListView lstQSectAreas
        {
            get => _lstQSectAreas;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_lstQSectAreas != null)
                {
                    _lstQSectAreas.ItemCheck -= lstQSectAreas_ItemCheck;
                }

                _lstQSectAreas = value;
                if (_lstQSectAreas != null)
                {
                    _lstQSectAreas.ItemCheck += lstQSectAreas_ItemCheck;
                }
            }
        }
        internal virtual System.Windows.Forms.ColumnHeader hdrQSect
        {
            get => _hdrQSect;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _hdrQSect = value;
        }
        internal virtual System.Windows.Forms.ColumnHeader hdrAreaSize
        {
            get => _hdrAreaSize;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _hdrAreaSize = value;
        }
        internal virtual System.Windows.Forms.ColumnHeader hdrStation
        {
            get => _hdrStation;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _hdrStation = value;
        }
        internal virtual System.Windows.Forms.ColumnHeader hdrRadius
        {
            get => _hdrRadius;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _hdrRadius = value;
        }
        internal virtual System.Windows.Forms.ColumnHeader hdrSingleVol
        {
            get => _hdrSingleVol;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _hdrSingleVol = value;
        }
        internal virtual System.Windows.Forms.ColumnHeader hdrTotalVol
        {
            get => _hdrTotalVol;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _hdrTotalVol = value;
        }
        internal virtual System.Windows.Forms.ColumnHeader hdrDistance
        {
            get => _hdrDistance;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _hdrDistance = value;
        }
        internal virtual System.Windows.Forms.ColumnHeader hdrInclude
        {
            get => _hdrInclude;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _hdrInclude = value;
        }
        internal virtual System.Windows.Forms.ColumnHeader hdrCorrection
        {
            get => _hdrCorrection;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _hdrCorrection = value;
        }
        internal virtual System.Windows.Forms.Button btnNullQSectsEdit
        {
            get => _btnNullQSectsEdit;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_btnNullQSectsEdit != null)
                {
                    _btnNullQSectsEdit.Click -= btnNullQSectsEdit_Click;
                }

                _btnNullQSectsEdit = value;
                if (_btnNullQSectsEdit != null)
                {
                    _btnNullQSectsEdit.Click += btnNullQSectsEdit_Click;
                }
            }
        }
        internal virtual System.Windows.Forms.Button btnSummery
        {
            get => _btnSummery;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_btnSummery != null)
                {
                    _btnSummery.Click -= btnSummery_Click;
                }

                _btnSummery = value;
                if (_btnSummery != null)
                {
                    _btnSummery.Click += btnSummery_Click;
                }
            }
        }
        internal virtual System.Windows.Forms.ToolTip ttip
        {
            get => _ttip;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _ttip = value;
        }
        internal virtual System.Windows.Forms.Button btnNewREB21013
        {
            get => _btnNewREB21013;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_btnNewREB21013 != null)
                {
                    _btnNewREB21013.Click -= btnNewREB21013_Click;
                }

                _btnNewREB21013 = value;
                if (_btnNewREB21013 != null)
                {
                    _btnNewREB21013.Click += btnNewREB21013_Click;
                }
            }
        }
        internal virtual System.Windows.Forms.ListBox lstAreaTypes
        {
            get => _lstAreaTypes;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_lstAreaTypes != null)
                {
                    _lstAreaTypes.SelectedIndexChanged -= lstAreaTypes_SelectedIndexChanged;
                }

                _lstAreaTypes = value;
                if (_lstAreaTypes != null)
                {
                    _lstAreaTypes.SelectedIndexChanged += lstAreaTypes_SelectedIndexChanged;
                }
            }
        }
        internal virtual System.Windows.Forms.TextBox txtLengthWidth
        {
            get => _txtLengthWidth;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _txtLengthWidth = value;
        }
        internal virtual System.Windows.Forms.Label Label4
        {
            get => _Label4;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _Label4 = value;
        }
        internal virtual System.Windows.Forms.CheckBox chkNegative
        {
            get => _chkNegative;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _chkNegative = value;
        }
        internal virtual System.Windows.Forms.ComboBox cmbAreaPosition
        {
            get => _cmbAreaPosition;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _cmbAreaPosition = value;
        }
        internal virtual System.Windows.Forms.Label Label2
        {
            get => _Label2;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _Label2 = value;
        }
        internal virtual System.Windows.Forms.Button btnEditREB21013
        {
            get => _btnEditREB21013;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_btnEditREB21013 != null)
                {
                    _btnEditREB21013.Click -= btnEditREB21013_Click;
                }

                _btnEditREB21013 = value;
                if (_btnEditREB21013 != null)
                {
                    _btnEditREB21013.Click += btnEditREB21013_Click;
                }
            }
        }
        internal virtual System.Windows.Forms.Label lblAreaTypeDescription
        {
            get => _lblAreaTypeDescription;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _lblAreaTypeDescription = value;
        }
        internal virtual System.Windows.Forms.Button btnDeleteREB21013
        {
            get => _btnDeleteREB21013;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_btnDeleteREB21013 != null)
                {
                    _btnDeleteREB21013.Click -= btnDeleteREB21013_Click;
                }

                _btnDeleteREB21013 = value;
                if (_btnDeleteREB21013 != null)
                {
                    _btnDeleteREB21013.Click += btnDeleteREB21013_Click;
                }
            }
        }

        // Form überschreibt den Löschvorgang der Basisklasse Dispose, um die Komponentenliste zu bereinigen.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // Only a managed dispose releases the container holding the tooltip. The base call
            // runs in both cases.
            if (disposing)
            {
                if (components is object)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        public dlg123QSElling()
            : base()
        {
            // The handler is attached before InitializeComponent, but it only runs once the form
            // is first shown.
            Load += dlg123QSElling_Load;

            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();
        }

        /// <summary>
        /// The reference is stored, so later edits the dialog makes through _Opt.Defaults go to the
        /// caller's options object.
        /// </summary>
        public void Initialize(ref C123SECTOPT opt)
        {
            _Opt = opt;
        }

        private void RestoreLocation()
        {
            int iX, iY;

            // Constants can't be passed by ref, so each key is copied into a local string before
            // the call.
            string strKey = FORM_POS_X;
            iX = _Opt.Defaults.Int(ref strKey);
            strKey = FORM_POS_Y;
            iY = _Opt.Defaults.Int(ref strKey);
            SetDesktopLocation(iX, iY);
        }

        private void StoreLocation()
        {
            string strKey = FORM_POS_X;
            _Opt.Defaults.SetRegInteger(ref strKey, DesktopLocation.X);
            strKey = FORM_POS_Y;
            _Opt.Defaults.SetRegInteger(ref strKey, DesktopLocation.Y);
        }

        /// <summary>
        /// Switches the form to the selected axis group and rebuilds the area-type list. The New,
        /// Edit and Delete handlers also call it to reload after the axis data has changed; sender
        /// is never read.
        /// </summary>
        private void cmbAxisGroups_SelectedValueChanged(object sender, System.EventArgs e)
        {
            C123AxDataCmbItem cmbItem;

            // The flag stays set until the end, so the SelectedIndex assignment below does not
            // trigger a second store and redraw.
            _bIsUpdating = true;
            // aktuellen Eintrag sichern
            StoreAreaType();
            // The edits are stored before this Clear because StoreAreaType writes into
            // _pActiveArea, which still belongs to the old group at this point.
            lstAreaTypes.Items.Clear();
            // The combo item carries the index that Load got from GetValidObjects. The checked
            // cast throws if that index does not fit in a short.
            cmbItem = (C123AxDataCmbItem)cmbAxisGroups.Items[cmbAxisGroups.SelectedIndex];
            _itf123AxData.SetActive(checked((short)cmbItem.m_iIndex));
            // RebuildAll runs after SetActive, so _Elling is rebuilt for the group that has just
            // been activated.
            _Elling.RebuildAll();
            FillAccountPosComboBox();
            // Anzeigen
            int iCount = _Elling._aAreaTypes.Count;
            // With no area types, nothing is selected, and UpdateDisplay then clears the active
            // area and disables the edit controls.
            if (iCount > 0)
            {
                int iIndex;
                var loopTo = checked(iCount - 1);
                // Each list entry is the area type's _strName read through late binding.
                // UpdateDisplay later looks the type up again by this text.
                for (iIndex = 0; iIndex <= loopTo; iIndex++)
                    lstAreaTypes.Items.Add(RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(_Elling._aAreaTypes[iIndex], null, "_strName", new object[0], null, null, null)));
                // The first type is preselected. Its change event returns at once because
                // _bIsUpdating is set, and UpdateDisplay does the drawing instead.
                lstAreaTypes.SelectedIndex = 0;
            }

            UpdateDisplay();
            _bIsUpdating = false;
        }

        /// <summary>
        /// Refills the position combo. Item 0 is the "&lt;kein&gt;" placeholder, so the position at
        /// index k of _aAccountPos sits at combo index k+1. UpdateDisplay and StoreAreaType both
        /// rely on this offset.
        /// </summary>
        private void FillAccountPosComboBox()
        {
            // fill account position list
            cmbAreaPosition.Items.Clear();
            cmbAreaPosition.Items.Add("<kein>");
            int iIndex;
            // With no account positions the bound is -1 and only the placeholder is added.
            var loopTo = checked(_Elling._aAccountPos.Count - 1);
            for (iIndex = 0; iIndex <= loopTo; iIndex++)
                cmbAreaPosition.Items.Add(_Elling._aAccountPos[iIndex]);
        }

        /// <summary>
        /// When the user picks another area type, the edits are saved into the previously active
        /// type, then the form switches to the new one.
        /// </summary>
        private void lstAreaTypes_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_bIsUpdating)
            {
                // ignorieren
                return;
            }

            // StoreAreaType must come before UpdateDisplay because UpdateDisplay replaces
            // _pActiveArea with the newly selected type.
            _bIsUpdating = true;

            // aktuellen Eintrag sichern
            StoreAreaType();
            UpdateDisplay();

            _bIsUpdating = false;
        }

        /// <summary>
        /// UpdateDisplay passes the type's _bClosed flag here. Closed types get area and mass
        /// headings, open (length) types get length and area headings.
        /// </summary>
        public void UpdateColHeaders(bool bArea)
        {
            if (bArea)
            {
                hdrAreaSize.Text = "Fläche";
                hdrSingleVol.Text = "Einzelmasse";
                hdrTotalVol.Text = "Gesamtmasse";
            }
            else
            {
                hdrAreaSize.Text = "Länge";
                hdrSingleVol.Text = "Einzelfläche";
                hdrTotalVol.Text = "Gesamtfläche";
            }
        }

        /// <summary>
        /// Axis-group entry for cmbAxisGroups. ToString supplies the displayed text, and m_iIndex
        /// is the value handed to SetActive.
        /// </summary>
        public class C123AxDataCmbItem
        {
            public string m_sDescription;
            public int m_iIndex;

            public C123AxDataCmbItem():base(){}

            public override string ToString()
            {
                return m_sDescription;
            }
        }

        /// <summary>
        /// calculate the result values
        /// </summary>
        public void CalculateResults()
        {
            // The rows are walked in list order. Each row that has the active type computes its
            // values against itemPrev, the last checked row before it. For example, with rows A
            // checked, B unchecked and C checked, C is computed with A as its predecessor.
            ListViewItem item;
            ListViewItem itemPrev = null;

            // auch Nulldatensätze enthalten
            C123AreaType pAreaType = _Elling._pActiveArea;
            // This keeps the value returned by the last checked row, which is what the assertion
            // compares with the COM sum. It stays 0 when no row is checked.
            double dCalculatedVol = 0d;
            int i = 0;
            var loopTo = checked(lstQSectAreas.Items.Count - 1);
            for (i = 0; i <= loopTo; i++)
            {
                item = lstQSectAreas.Items[i];

                C123EllingQSectBase pQSect = (C123EllingQSectBase)item.Tag;
                // Rows whose section lacks the type are the greyed rows from UpdateDisplay, and
                // they are skipped entirely.
                if (pQSect.HasArea(pAreaType._strName))
                {
                    double dVol = pQSect.CalculateResults(item, itemPrev);
                    // An unchecked row still gets its own values computed but never becomes a
                    // predecessor.
                    if (item.Checked)
                    {
                        itemPrev = item;
                        dCalculatedVol = dVol;
                    }
                }
            }
            // Debug.Assert is compiled only into DEBUG builds. There it reports when this sum
            // differs from GetAreaTypeSum of the axis data by 0.1 or more.
            Debug.Assert(Abs(dCalculatedVol - _Elling._itfAxData.GetAreaTypeSum(pAreaType._strName)) < 0.1d, "VB result " + dCalculatedVol.ToString() + " <> " + _Elling._itfAxData.GetAreaTypeSum(pAreaType._strName).ToString() + " COM result");
        }

        /// <summary>
        /// Decides whether a row may change its check state. Accepted changes are written to the
        /// section and trigger a recalculation.
        /// </summary>
        private void lstQSectAreas_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // This skips programmatic check changes, both during UpdateDisplay and from the
            // item.Checked assignment below, which raises ItemCheck again.
            if (_bIsUpdating)
                return;

            ListViewItem item = lstQSectAreas.Items[e.Index];
            // The grey foreground set in UpdateDisplay marks sections without the active type.
            // Comparing the colour names finds these rows, and any check on them is reverted.
            if (Operators.CompareString(item.ForeColor.ToString(), SystemColors.GrayText.ToString(), false) == 0)
            {
                // Eintrag ist inaktiv
                e.NewValue = CheckState.Unchecked;
            }
            else
            {
                C123EllingQSectBase pItem = (C123EllingQSectBase)item.Tag;
                C123AreaType pAreaType = _Elling._pActiveArea;
                // Checking is refused for a section without the type. Unchecking goes through to
                // the else branch.
                if (e.NewValue == CheckState.Checked & !pItem.HasArea(pAreaType._strName))
                {
                    e.NewValue = CheckState.Unchecked;
                }
                else
                {
                    Debug.Assert(pItem.HasArea(pAreaType._strName));
                    _bIsUpdating = true;
                    // ItemCheck fires before the list applies the new state, so the state is set
                    // here directly. Otherwise CalculateResults would still see the old value. An
                    // unchecked state converts to false.
                    item.Checked = Conversions.ToBoolean(e.NewValue);
                    // The inclusion is stored per area-type name on the section itself, so each
                    // type keeps its own selection of rows.
                    pItem.StoreChecked(pAreaType._strName, Conversions.ToBoolean(e.NewValue));

                    CalculateResults();
                    _bIsUpdating = false;
                }
            }
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            // The help topic number is passed unchanged to the application's help call.
            _Opt.IApp.CallHelp(110);
        }

        /// <summary>
        /// Call nullquerschnitt dialog
        /// </summary>
        private void btnNullQSectsEdit_Click(object sender, System.EventArgs e)
        {
            // The edits are stored first and the view is redrawn afterwards, whatever result the
            // dialog returns. UpdateDisplay reloads the controls from the model, so unsaved edits
            // would otherwise be lost.
            dlgNullQSects dlg;

            // aktuelle Querschnittsangaben sichern,
            // falls Neuberechnung angestoßen wurde
            StoreAreaType();
            dlg = new dlgNullQSects();
            dlg.ShowInTaskbar = false;
            dlg.Initialize(ref _Elling, ref _Opt);
            // The result is not read; the redraw below always follows.
            DialogResult dlgResult = dlg.ShowDialog();

            // Area Types neu anzeigen
            UpdateDisplay();
        }

        /// <summary>
        /// account positions dialog call
        /// </summary>
        private void btnSummery_Click(object sender, System.EventArgs e)
        {
            // This follows the same store-show-redraw order as the zero-profile dialog. The
            // position combo is also refilled from _aAccountPos before UpdateDisplay selects the
            // type's position in it.
            dlgAccountPositions dlg;

            // aktuelle Querschnittsangaben sichern,
            // falls Neuberechnung angestoßen wurde
            StoreAreaType();
            dlg = new dlgAccountPositions();
            dlg.Initialize(ref _Elling, ref _itf123AxData, ref _Opt);
            // Unlike the zero-profile dialog, ShowInTaskbar is left at its default here.
            dlg.ShowDialog();
            // fill account position list
            FillAccountPosComboBox();
            // Area Types neu anzeigen
            UpdateDisplay();
        }

        /// <summary>
        /// btnOk has DialogResult.OK, so clicking it closes the dialog. This handler saves the
        /// current type's edits and the window position first.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // aktuell gewählten Querschnitt sichern
            StoreAreaType();
            StoreLocation();
        }

        /// <summary>
        /// neuer REB21013 anlegen
        /// </summary>
        private void btnNewREB21013_Click(object sender, System.EventArgs e)
        {
            // An empty name is passed by ref to Execute for a new type. On any result other than
            // OK nothing is reloaded.
            dlgREB21013AreaType dlg;
            dlg = new dlgREB21013AreaType();
            string str = "";
            if (dlg.Execute(ref _itf123AxData, ref str, ref _Opt) != DialogResult.OK)
            {
                return;
            }

            // The whole group is reloaded so the new type appears in the list. Selecting it
            // afterwards fires SelectedIndexChanged with the flag cleared, which stores the first
            // type's values and displays the new one.
            cmbAxisGroups_SelectedValueChanged(RuntimeHelpers.GetObjectValue(sender), e);
            lstAreaTypes.SelectedItem = dlg.AreaType;
        }

        /// <summary>
        /// This button is enabled only for borderline types. The selected type's name is passed by
        /// ref to Execute, and the same reload and reselect sequence follows on OK.
        /// </summary>
        private void btnEditREB21013_Click(object sender, System.EventArgs e)
        {
            // Edits are stored before the dialog opens, so the reload after OK does not discard
            // them.
            StoreAreaType();
            var dlg = new dlgREB21013AreaType();
            string str = Conversions.ToString(lstAreaTypes.SelectedItem);
            if (dlg.Execute(ref _itf123AxData, ref str, ref _Opt) != DialogResult.OK)
            {
                return;
            }

            cmbAxisGroups_SelectedValueChanged(RuntimeHelpers.GetObjectValue(sender), e);
            lstAreaTypes.SelectedItem = dlg.AreaType;
        }

    
        /// <summary>
        /// Builds the layout in code. Controls are assigned through the properties above, so their
        /// event handlers are attached here. hdrInclude is the first column and holds the checkbox,
        /// which puts the section name at sub-item 1 and the station at sub-item 2, as
        /// UpdateDisplay expects. btnOk is both the accept button and the OK result.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ttip = new System.Windows.Forms.ToolTip(components);
            Label1 = new System.Windows.Forms.Label { Text = "Achsgruppe", Location = new Point(8, 8), Size = new Size(100, 20) };
            cmbAxisGroups = new System.Windows.Forms.ComboBox { Name = "cmbAxisGroups", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(110, 6), Size = new Size(260, 21) };
            Label3 = new System.Windows.Forms.Label { Text = "Flächenarten", Location = new Point(8, 36), Size = new Size(100, 20) };
            lstAreaTypes = new System.Windows.Forms.ListBox { Name = "lstAreaTypes", Location = new Point(8, 58), Size = new Size(200, 120) };
            lblAreaTypeDescription = new System.Windows.Forms.Label { Name = "lblAreaTypeDescription", Location = new Point(220, 58), Size = new Size(250, 20) };
            chkNegative = new System.Windows.Forms.CheckBox { Name = "chkNegative", Text = "Negativ", Location = new Point(220, 82), Size = new Size(120, 20) };
            Label4 = new System.Windows.Forms.Label { Text = "Breite", Location = new Point(220, 108), Size = new Size(80, 20) };
            txtLengthWidth = new System.Windows.Forms.TextBox { Name = "txtLengthWidth", Location = new Point(300, 106), Size = new Size(80, 20) };
            Label2 = new System.Windows.Forms.Label { Text = "Position", Location = new Point(220, 134), Size = new Size(80, 20) };
            cmbAreaPosition = new System.Windows.Forms.ComboBox { Name = "cmbAreaPosition", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(300, 132), Size = new Size(200, 21) };
            btnNewREB21013 = new System.Windows.Forms.Button { Name = "btnNewREB21013", Text = "Neu 21.013", Location = new Point(8, 184), Size = new Size(90, 23) };
            btnEditREB21013 = new System.Windows.Forms.Button { Name = "btnEditREB21013", Text = "Bearbeiten", Location = new Point(104, 184), Size = new Size(90, 23) };
            btnDeleteREB21013 = new System.Windows.Forms.Button { Name = "btnDeleteREB21013", Text = "Löschen", Location = new Point(200, 184), Size = new Size(90, 23) };
            hdrInclude = new System.Windows.Forms.ColumnHeader { Text = "", Width = 24 };
            hdrQSect = new System.Windows.Forms.ColumnHeader { Text = "Querschnitt", Width = 100 };
            hdrStation = new System.Windows.Forms.ColumnHeader { Text = "Station", Width = 80 };
            hdrAreaSize = new System.Windows.Forms.ColumnHeader { Text = "Fläche", Width = 70 };
            hdrDistance = new System.Windows.Forms.ColumnHeader { Text = "Schwerpunktabstand", Width = 80 };
            hdrRadius = new System.Windows.Forms.ColumnHeader { Text = "Radius", Width = 70 };
            hdrCorrection = new System.Windows.Forms.ColumnHeader { Text = "Korrektur", Width = 80 };
            hdrSingleVol = new System.Windows.Forms.ColumnHeader { Text = "Einzelmasse", Width = 80 };
            hdrTotalVol = new System.Windows.Forms.ColumnHeader { Text = "Gesamtmasse", Width = 80 };
            lstQSectAreas = new System.Windows.Forms.ListView { Name = "lstQSectAreas", CheckBoxes = true, FullRowSelect = true, View = View.Details, Location = new Point(8, 214), Size = new Size(680, 250) };
            lstQSectAreas.Columns.AddRange(new ColumnHeader[] { hdrInclude, hdrQSect, hdrStation, hdrAreaSize, hdrDistance, hdrRadius, hdrCorrection, hdrSingleVol, hdrTotalVol });
            btnNullQSectsEdit = new System.Windows.Forms.Button { Name = "btnNullQSectsEdit", Text = "Nullprofile", Location = new Point(8, 472), Size = new Size(100, 23) };
            btnSummery = new System.Windows.Forms.Button { Name = "btnSummery", Text = "Positionen", Location = new Point(114, 472), Size = new Size(100, 23) };
            btnOk = new System.Windows.Forms.Button { Name = "btnOk", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(508, 472), Size = new Size(86, 23) };
            btnHelp = new System.Windows.Forms.Button { Name = "btnHelp", Text = "Hilfe", Location = new Point(602, 472), Size = new Size(86, 23) };
            Controls.AddRange(new Control[] { Label1, cmbAxisGroups, Label3, lstAreaTypes, lblAreaTypeDescription, chkNegative, Label4, txtLengthWidth, Label2, cmbAreaPosition, btnNewREB21013, btnEditREB21013, btnDeleteREB21013, lstQSectAreas, btnNullQSectsEdit, btnSummery, btnOk, btnHelp });
            AcceptButton = btnOk;
            ClientSize = new Size(700, 505);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "dlg123QSElling";
            Text = "Massenermittlung Querprofile";
        }

        /// <summary>
        /// Each Load creates a fresh C123Elling and fills the group combo from the axis data's
        /// valid objects.
        /// </summary>
        private void dlg123QSElling_Load(object sender, System.EventArgs e)
        {
            _Elling = new C123Elling();
            _itf123AxData = _Elling._itfAxData;
            // This needs _Opt, so Initialize must have been called before the form is shown.
            RestoreLocation();
            _bIsUpdating = true;
            cmbAxisGroups.Items.Clear();
            // Each valid index is activated in turn, only to read its GroupDescription. The last
            // group therefore stays active until a selection is made.
            foreach (object oIndex in (Array)_itf123AxData.GetValidObjects())
            {
                int iIndex = Convert.ToInt32(oIndex);
                _itf123AxData.SetActive(checked((short)iIndex));
                cmbAxisGroups.Items.Add(new C123AxDataCmbItem { m_iIndex = iIndex, m_sDescription = _itf123AxData.GroupDescription });
            }
            _bIsUpdating = false;
            // Selecting the first group fires cmbAxisGroups_SelectedValueChanged, which activates
            // that group and does the first full display. With no valid groups the dialog stays
            // empty.
            if (cmbAxisGroups.Items.Count > 0)
                cmbAxisGroups.SelectedIndex = 0;
        }

        /// <summary>
        /// Shows the selected area type: kind, sign, width, account position and the rows of the
        /// sections (sections without the type greyed), then the volumes.
        /// </summary>
        private void UpdateDisplay()
        {
            // The previous flag value is kept and restored at the end, so a caller that already
            // set _bIsUpdating keeps it set after this nested call.
            bool bUpdating = _bIsUpdating;
            _bIsUpdating = true;
            lstQSectAreas.Items.Clear();
            // The active area is looked up by the selected list text. With no selection it becomes
            // null, and StoreAreaType then does nothing.
            _Elling._pActiveArea = lstAreaTypes.SelectedIndex < 0 ? null : _Elling.GetAreaType(Conversions.ToString(lstAreaTypes.SelectedItem));
            C123AreaType pAreaType = _Elling._pActiveArea;
            bool bActive = pAreaType != null;
            chkNegative.Enabled = bActive;
            txtLengthWidth.Enabled = bActive;
            cmbAreaPosition.Enabled = bActive;
            // Edit and delete are offered only for borderline types.
            btnEditREB21013.Enabled = bActive && pAreaType._bBorderline;
            btnDeleteREB21013.Enabled = bActive && pAreaType._bBorderline;
            if (bActive)
            {
                lblAreaTypeDescription.Text = pAreaType._bBorderline ? AREATYPE_DESCR_BORDERLINE : pAreaType._bClosed ? AREATYPE_DESCR_AREA : AREATYPE_DESCR_LENGTH;
                // A negative _iSign shows as the Negative box checked. StoreAreaType maps the box
                // back to -1 or 1.
                chkNegative.Checked = pAreaType._iSign < 0;
                // The width uses three decimals with the current culture's separator, so 2.5 shows
                // as 2.500 (or 2,500).
                txtLengthWidth.Text = pAreaType._dWidth.ToString("#0.000");
                C123AccountPosition pPos = _Elling.GetAccountPosFromArea(pAreaType._strName);
                // A position found at index 2 of _aAccountPos is shown at combo index 3, because
                // of the placeholder at 0. Having no position selects the placeholder.
                cmbAreaPosition.SelectedIndex = pPos is null ? 0 : _Elling._aAccountPos.IndexOf(pPos) + 1;
                UpdateColHeaders(pAreaType._bClosed);
                foreach (C123EllingQSectBase pQSect in _Elling._aQSects)
                {
                    ListViewItem item = new ListViewItem();
                    // Build fills the row for sections that carry the type. Every other section
                    // gets a grey row with the same number of columns.
                    if (pQSect.HasArea(pAreaType._strName))
                        pQSect.Build(item);
                    else
                    {
                        // The Tag is set on grey rows too, because CalculateResults and ItemCheck
                        // cast every row's Tag to a section.
                        item.Tag = pQSect;
                        item.ForeColor = SystemColors.GrayText;
                        item.SubItems.Add(pQSect.GetName());
                        item.SubItems.Add(pQSect.GetStation().ToString("#0.000"));
                        // Sub-items 1 and 2 hold name and station, so blanks from 3 up to
                        // COL_TOTAL_VOL fill the remaining columns.
                        for (int i = 3; i <= C123EllingQSectBase.COL_TOTAL_VOL; i++)
                            item.SubItems.Add("");
                    }
                    lstQSectAreas.Items.Add(item);
                }
                // The volumes are computed only after all rows exist, since each row depends on
                // the checked row before it.
                CalculateResults();
            }
            else
                lblAreaTypeDescription.Text = "";
            _bIsUpdating = bUpdating;
        }

        /// <summary>
        /// Writes sign, width and account position of the shown area type back.
        /// </summary>
        private void StoreAreaType()
        {
            // This does nothing before Load has created _Elling or while no area type is active.
            C123AreaType pAreaType = _Elling?._pActiveArea;
            if (pAreaType is null)
                return;
            pAreaType._iSign = (short)(chkNegative.Checked ? -1 : 1);
            // An empty width box keeps the previous width. Text that is not a number makes the
            // conversion throw.
            if (txtLengthWidth.Text.Length > 0)
                pAreaType._dWidth = Conversions.ToDouble(txtLengthWidth.Text);
            C123AccountPosition pOld = _Elling.GetAccountPosFromArea(pAreaType._strName);
            // Index 0 is the "<kein>" placeholder and maps to no position. Any higher index is the
            // C123AccountPosition object itself.
            C123AccountPosition pNew = cmbAreaPosition.SelectedIndex > 0 ? (C123AccountPosition)cmbAreaPosition.SelectedItem : null;
            // The positions are compared by reference. Only a real change moves the type's name
            // from the old position's list to the new one and updates its back reference.
            if (pOld != pNew)
            {
                pOld?.RemoveAreaType(pAreaType._strName);
                if (pNew != null)
                {
                    pNew.AddAreaType(pAreaType._strName);
                    pAreaType._pAccountPos = pNew;
                }
                else
                    pAreaType._pAccountPos = null;
            }
            // StoreData is called on the selected position even when it has not changed.
            pNew?.StoreData(pAreaType._strName);
        }

        /// <summary>
        /// Removes the selected borderline type from the axis data and reloads the group, which
        /// then selects its first remaining type.
        /// </summary>
        private void btnDeleteREB21013_Click(object sender, System.EventArgs e)
        {
            string strType = Conversions.ToString(lstAreaTypes.SelectedItem);
            // Nothing happens when no type is selected.
            if (string.IsNullOrEmpty(strType))
                return;
            _itf123AxData.RemoveBorderlineAreaType(strType);
            cmbAxisGroups_SelectedValueChanged(sender, e);
        }
}
}
