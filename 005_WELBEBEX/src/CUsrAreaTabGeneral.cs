/*
 * Shows and edits how the single area selected in the parent dialog is labelled and drawn: its
 * description, the prefix, suffix and decimals of its area and perimeter values, and which extras
 * are drawn, such as the origin, centre of gravity, frame, table and vertices. DisplayData copies
 * values from the parent's AreaProof into the controls, and StoreData copies them back. Both reach
 * the data only through m_pParentForm, so Initialize must run before either one or any handler.
 * The two decimals combos write to AreaProof at once and refresh the formatted value. The buttons
 * hand work to the parent dialog.
 */
using System;
using System.Windows.Forms;

namespace WELBEBEX {
    public partial class CUsrAreaTabGeneral : UserControl {
        private ComManager m_pComMgr;
        /// <summary>
        /// Parent dialog through which every data access goes (AreaProof, lstAreas, MultiSelect);
        /// null until Initialize runs.
        /// </summary>
        private CDlg123FLAECHEOPT m_pParentForm;
        private System.Windows.Forms.GroupBox grpOrigin;
        internal System.Windows.Forms.Button btnPickOrigin;
        private System.Windows.Forms.CheckBox chkDrawOrigin;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.CheckBox chkDrawPerimeterValue;
        internal System.Windows.Forms.TextBox txtPerimeterValue;
        internal System.Windows.Forms.Label lblPerimeterValue;
        internal System.Windows.Forms.Label lblPerimeterValueDecimals;
        internal System.Windows.Forms.TextBox txtPerimeterValueSuffix;
        internal System.Windows.Forms.Label lblPerimeterValueSuffix;
        internal System.Windows.Forms.TextBox txtPerimeterValuePrefix;
        internal System.Windows.Forms.Label lblPerimeterValuePrefix;
        private CUsrComboBox cmbPerimeterValueDecimals;
        private System.Windows.Forms.CheckBox chkDrawAreaValue;
        internal System.Windows.Forms.TextBox txtAreaValue;
        internal System.Windows.Forms.Label lblAreaValue;
        internal System.Windows.Forms.Label lblAreaValueDecimals;
        internal System.Windows.Forms.TextBox txtAreaValueSuffix;
        internal System.Windows.Forms.Label lblAreaValueSuffix;
        internal System.Windows.Forms.TextBox txtAreaValuePrefix;
        internal System.Windows.Forms.Label lblAreaValuePrefix;
        private System.Windows.Forms.CheckBox chkDrawDescription;
        private System.Windows.Forms.CheckBox chkDrawCenterOfGravity;
        internal System.Windows.Forms.TextBox txtDescription;
        private CUsrComboBox cmbAreaValueDecimals;
        internal System.Windows.Forms.TextBox txtFrameWidth;
        internal System.Windows.Forms.Label lblFrameWidth;
        private System.Windows.Forms.CheckBox chkDrawFrame;
        private System.Windows.Forms.Label lblFrame;
        private System.Windows.Forms.CheckBox chkDrawVertices;
        private System.Windows.Forms.CheckBox chkDrawTable;
        private ToolTip ToolTip;
        internal System.Windows.Forms.Button btnMoveFrame;
        internal System.Windows.Forms.Label lblDescription;
        private System.ComponentModel.IContainer components = null;

        public CUsrAreaTabGeneral() {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called before DisplayData, StoreData or any user event; otherwise their first
        /// use of m_pParentForm throws a NullReferenceException.
        /// </summary>
        public void Initialize(CDlg123FLAECHEOPT pParent, ComManager pComMgr) {
            m_pParentForm = pParent;
            m_pComMgr = pComMgr;
        }

        //UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Writes nothing when the parent reports MultiSelect. With several areas selected,
        /// DisplayData has blanked the controls, so writing them back would overwrite the areas'
        /// settings with empty values.
        /// </summary>
        public void StoreData() {
            if (m_pParentForm.MultiSelect)
                return;

            m_pParentForm.SetDescription(txtDescription.Text);
            m_pParentForm.AreaProof.DrawDescription = chkDrawDescription.Checked;

            // Area-value formatting is written only for a closed polyline. For an open one the
            // stored area prefix, suffix, decimals and draw flag keep their earlier values.
            if (m_pParentForm.AreaProof.Closed) {
                // store area value format
                m_pParentForm.AreaProof.IAreaProof.AreaValuePrefix = txtAreaValuePrefix.Text;
                m_pParentForm.AreaProof.IAreaProof.AreaValueSuffix = txtAreaValueSuffix.Text;
                // The combo's SelectedIndex is stored as the decimal count as it is: index 2 gives
                // 2, and with no item selected it would store -1.
                m_pParentForm.AreaProof.AreaValueDecimals = cmbAreaValueDecimals.SelectedIndex;
                m_pParentForm.AreaProof.DrawAreaValue = chkDrawAreaValue.Checked;
            }

            // store perimeter value format
            m_pParentForm.AreaProof.IAreaProof.PerimeterValuePrefix = txtPerimeterValuePrefix.Text;
            m_pParentForm.AreaProof.IAreaProof.PerimeterValueSuffix = txtPerimeterValueSuffix.Text;
            m_pParentForm.AreaProof.PerimeterValueDecimals = cmbPerimeterValueDecimals.SelectedIndex;
            m_pParentForm.AreaProof.DrawPerimeterValue = chkDrawPerimeterValue.Checked;

            m_pParentForm.AreaProof.DrawCenterOfGravity = chkDrawCenterOfGravity.Checked;
            m_pParentForm.AreaProof.DrawOrigin = chkDrawOrigin.Checked;
            m_pParentForm.AreaProof.DrawFrame = chkDrawFrame.Checked;
            // The frame width is stored as raw text; nothing here parses or checks it.
            m_pParentForm.AreaProof.FrameWidth = txtFrameWidth.Text;
            m_pParentForm.AreaProof.DrawTable = chkDrawTable.Checked;
            m_pParentForm.AreaProof.DrawVertices = chkDrawVertices.Checked;

        }
        /// <summary>
        /// bRet is true only when exactly one entry is selected in lstAreas. With zero or several,
        /// the controls are cleared and disabled instead of filled.
        /// </summary>
        public void DisplayData() {
            bool bRet = m_pParentForm.lstAreas.SelectedIndices.Count == 1;
            // This is set again inside DisplayAreaValueControls from the closed flag. For a single
            // open polyline the area decimals combo therefore ends up disabled, and it is not
            // touched again below.
            cmbAreaValueDecimals.Enabled = bRet;

            if (bRet) {
                txtDescription.Text = m_pParentForm.AreaProof.IAreaProof.Description;
                chkDrawDescription.Checked = m_pParentForm.AreaProof.DrawDescription;

                bool isClosed = m_pParentForm.AreaProof.Closed;

                // Fills the area-value controls even for an open polyline; the closed flag only
                // decides whether they are enabled.
                DisplayAreaValueControls(isClosed);

                txtPerimeterValue.Text = m_pParentForm.AreaProof.PerimeterValueString();
                txtPerimeterValuePrefix.Text = m_pParentForm.AreaProof.IAreaProof.PerimeterValuePrefix;
                txtPerimeterValueSuffix.Text = m_pParentForm.AreaProof.IAreaProof.PerimeterValueSuffix;
                // Setting SelectedIndex to a new value raises SelectedIndexChanged. If
                // cmbPerimeterValueDecimals_SelectedIndexChanged is attached, it writes the same
                // value back into AreaProof and rebuilds txtPerimeterValue.
                cmbPerimeterValueDecimals.SelectedIndex = m_pParentForm.AreaProof.PerimeterValueDecimals;
                chkDrawPerimeterValue.Checked = m_pParentForm.AreaProof.DrawPerimeterValue;

                chkDrawCenterOfGravity.Checked = m_pParentForm.AreaProof.DrawCenterOfGravity;
                chkDrawOrigin.Checked = m_pParentForm.AreaProof.DrawOrigin;
                chkDrawFrame.Checked = m_pParentForm.AreaProof.DrawFrame;
                txtFrameWidth.Text = m_pParentForm.AreaProof.FrameWidth;
                chkDrawTable.Checked = m_pParentForm.AreaProof.DrawTable;
                chkDrawVertices.Checked = m_pParentForm.AreaProof.DrawVertices;
            } else {
                // Shown when no area or several areas are selected. Every text box is emptied and
                // every draw checkbox unchecked.
                txtDescription.Text = "";
                txtAreaValue.Text = "";
                txtAreaValuePrefix.Text = "";
                txtAreaValueSuffix.Text = "";
                txtPerimeterValue.Text = "";
                txtPerimeterValuePrefix.Text = "";
                txtPerimeterValueSuffix.Text = "";
                txtFrameWidth.Text = "";

                chkDrawOrigin.Checked = false;
                chkDrawPerimeterValue.Checked = false;
                chkDrawAreaValue.Checked = false;
                chkDrawDescription.Checked = false;
                chkDrawCenterOfGravity.Checked = false;
                chkDrawFrame.Checked = false;
                chkDrawVertices.Checked = false;
                chkDrawTable.Checked = false;
            }

            lblDescription.Enabled = bRet;
            txtDescription.Enabled = bRet;
            // Each text box is given the window background colour explicitly after its Enabled
            // state is set, whichever way that went.
            txtDescription.BackColor = System.Drawing.SystemColors.Window;

            lblAreaValue.Enabled = bRet;
            txtAreaValue.Enabled = bRet;
            txtAreaValue.BackColor = System.Drawing.SystemColors.Window;

            // These lines run after DisplayAreaValueControls, so they decide the final Enabled
            // state of the area prefix and suffix boxes and of chkDrawAreaValue (below): it
            // follows bRet, not the closed flag.
            lblAreaValuePrefix.Enabled = bRet;
            txtAreaValuePrefix.Enabled = bRet;
            txtAreaValuePrefix.BackColor = System.Drawing.SystemColors.Window;

            lblAreaValueSuffix.Enabled = bRet;
            txtAreaValueSuffix.Enabled = bRet;
            txtAreaValueSuffix.BackColor = System.Drawing.SystemColors.Window;

            lblPerimeterValue.Enabled = bRet;
            txtPerimeterValue.Enabled = bRet;
            txtPerimeterValue.BackColor = System.Drawing.SystemColors.Window;

            lblPerimeterValuePrefix.Enabled = bRet;
            txtPerimeterValuePrefix.Enabled = bRet;
            txtPerimeterValuePrefix.BackColor = System.Drawing.SystemColors.Window;

            lblPerimeterValueSuffix.Enabled = bRet;
            txtPerimeterValueSuffix.Enabled = bRet;
            txtPerimeterValueSuffix.BackColor = System.Drawing.SystemColors.Window;

            lblFrameWidth.Enabled = bRet;
            txtFrameWidth.Enabled = bRet;
            txtFrameWidth.BackColor = System.Drawing.SystemColors.Window;

            lblAreaValueDecimals.Enabled = bRet;
            lblPerimeterValueDecimals.Enabled = bRet;

            cmbPerimeterValueDecimals.Enabled = bRet;

            lblFrame.Enabled = bRet;
            btnMoveFrame.Enabled = bRet;

            chkDrawOrigin.Enabled = bRet;
            chkDrawPerimeterValue.Enabled = bRet;
            chkDrawAreaValue.Enabled = bRet;
            chkDrawDescription.Enabled = bRet;
            chkDrawCenterOfGravity.Enabled = bRet;
            chkDrawFrame.Enabled = bRet;
            chkDrawVertices.Enabled = bRet;
            chkDrawTable.Enabled = bRet;
        }
        /// <summary>
        /// bEnable is the closed flag: the area-format inputs are enabled only for a closed
        /// polyline. The decimals are read from IAreaProof.AreaValueDecimals, while StoreData and
        /// the combo handler write AreaProof.AreaValueDecimals.
        /// </summary>
        private void DisplayAreaValueControls(bool bEnable) {
            txtAreaValuePrefix.Enabled = bEnable;
            txtAreaValueSuffix.Enabled = bEnable;
            cmbAreaValueDecimals.Enabled = bEnable;
            chkDrawAreaValue.Enabled = bEnable;

            // The text is filled whatever bEnable is, so an open polyline still shows its area
            // string.
            txtAreaValue.Text = m_pParentForm.AreaProof.AreaValueString();
            txtAreaValuePrefix.Text = m_pParentForm.AreaProof.IAreaProof.AreaValuePrefix;
            txtAreaValueSuffix.Text = m_pParentForm.AreaProof.IAreaProof.AreaValueSuffix;
            cmbAreaValueDecimals.SelectedIndex = m_pParentForm.AreaProof.IAreaProof.AreaValueDecimals;
            chkDrawAreaValue.Checked = m_pParentForm.AreaProof.DrawAreaValue;
        }

        /// <summary>
        /// Applies the new decimals to AreaProof at once, without waiting for StoreData, and then
        /// reformats the shown area value. Unlike StoreData, it does not check MultiSelect.
        /// </summary>
        private void cmbAreaValueDecimals_SelectedIndexChanged(object sender, System.EventArgs e) {
            m_pParentForm.AreaProof.AreaValueDecimals = cmbAreaValueDecimals.SelectedIndex;
            txtAreaValue.Text = m_pParentForm.AreaProof.AreaValueString();
        }

        /// <summary>
        /// Same immediate write and refresh as the area handler, for the perimeter value.
        /// </summary>
        private void cmbPerimeterValueDecimals_SelectedIndexChanged(object sender, System.EventArgs e) {
            m_pParentForm.AreaProof.PerimeterValueDecimals = cmbPerimeterValueDecimals.SelectedIndex;
            txtPerimeterValue.Text = m_pParentForm.AreaProof.PerimeterValueString();
        }

        private void btnPickOrigin_Click(object sender, System.EventArgs e) {
            m_pParentForm.PickOrigin();
        }

        private void btnExport_Click(object sender, System.EventArgs e) {
            m_pParentForm.WriteToFile();
        }

        /// <summary>
        /// The parent's StoreData runs first, so edits made in the dialog reach AreaProof before
        /// MoveFrame runs. The dialog is hidden during the move and shown again after it; if
        /// MoveFrame throws, Show is not reached and the dialog stays hidden.
        /// </summary>
        private void btnMoveFrame_Click(object sender, System.EventArgs e) {
            m_pParentForm.StoreData();
            m_pParentForm.Hide();
            m_pParentForm.AreaProof.MoveFrame();
            m_pParentForm.Show();
        }
    }
}
