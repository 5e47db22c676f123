/*
 * A Windows Forms dialog that collects the settings for drawing lines over block inserts, restores
 * them from C123Defaults and hands them to m_pComMgr.IDwg. The constructor fills the block,
 * attribute, layer and linetype lists from ComManager and selects the stored names, falling back
 * to the first entry. Start passes the values to InsertLineOnBlocks and shows the returned
 * messages joined by newlines. Close writes the current choices back to the defaults, and the pick
 * buttons hide the dialog while a range attribute is picked in the drawing.
 */
using System;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using Microsoft.Win32;

namespace WELBEBEX
{
    public partial class CDlg123LINIE : Form
    {
        #region Defs
        /// <summary>
        /// Key path handed to C123Defaults; the names below are the value names under it, each read
        /// in the constructor and written back in btnClose_Click.
        /// </summary>
        const string C123_LINIE_REG_KEY = @"Software\talnorio\LinesOverBlocks";
        const string C123_RN_BLOCK_NAME = "Blockname";
        const string C123_RN_ATTR_NAME = "Attribute";
        const string C123_RN_LAYER = "Layer";
        const string C123_RN_LINETYPE = "Linetype";
        const string C123_RN_LINE_OBJECT = "LineObject";
        const string C123_RN_NEW_AT_BREAK = "NewAtBreak";
        const string C123_RN_NEW_AT_ANGLE_BEND = "NewAtAngleBend";
        const string C123_RN_ANGLE_BEND_DEG = "AngleBendDegree";
        const string C123_RN_RANGE_ALL = "RangeAll";
        #endregion Defs

        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox chkHandleBreaks;
        private System.Windows.Forms.CheckBox chkHandleAngleBend;
        private System.Windows.Forms.TextBox txtAngleBend;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button btnDetails;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbAttributes;
        private System.Windows.Forms.ComboBox cmbBlocks;
        private System.Windows.Forms.Button btnAccept;
        private System.Windows.Forms.CheckBox chkRangeAll;
        private System.Windows.Forms.TextBox txtBeginRange;
        private System.Windows.Forms.GroupBox grpRange;
        internal System.Windows.Forms.Button btnPickBeginRange;
        internal System.Windows.Forms.Button btnPickEndRange;
        private System.Windows.Forms.TextBox txtEndRange;
        private System.Windows.Forms.GroupBox grpLineProperties;
        private System.Windows.Forms.GroupBox grpConnectOptions;
        private System.Windows.Forms.ComboBox cmbLineObject;
        private System.Windows.Forms.ComboBox cmbLayer;
        private System.Windows.Forms.ComboBox cmbLinetype;
        private System.Windows.Forms.Label lblStartHint;
        private ComManager m_pComMgr;
        private Label lblEndRange;
        private Label lblBeginRange;
        private PictureBox pictureBox1;

        /// <summary>
        /// Created in the constructor, where its Key is set before any value is read.
        /// </summary>
        C123Defaults m_Defaults = null;

        private System.ComponentModel.Container components = null;

        public CDlg123LINIE(ComManager pComMgr)
        {
            InitializeComponent();

            m_pComMgr = pComMgr;
            m_Defaults = new C123Defaults();
            m_Defaults.Key = C123_LINIE_REG_KEY;

            ArrayList aTmp = m_pComMgr.GetBlockNames();
            // With no blocks the message is shown, the dependent groups and groupBox4 are
            // disabled, and none of the other lists are filled.
            if (aTmp.Count == 0)
            {
                MessageBox.Show("Es befinden sich keine Blöcke in der Zeichnung");
                set_block_accepted(false);
                groupBox4.Enabled = false;
            }
            else
            {
                int nIdx;

                //load block names
                //=========================================
                for (int i = 0; i < aTmp.Count; i++)
                    cmbBlocks.Items.Add(aTmp[i]);

                // FindString is a case-insensitive prefix match and returns -1 when nothing
                // matches, so the first block is used then; for example a stored "Pipe" with items
                // "Cable","Pipe" selects index 1.
                nIdx = cmbBlocks.FindString(m_Defaults.String(C123_RN_BLOCK_NAME));
                cmbBlocks.SelectedIndex = nIdx < 0 ? 0 : nIdx;
                // Called directly because cmbBlocks_SelectedIndexChanged is attached only at the
                // end of this constructor.
                UpdateAttributes();

                nIdx = cmbAttributes.FindString(m_Defaults.String(C123_RN_ATTR_NAME));
                // A block may have no attributes, and setting index 0 on an empty list would
                // throw, so the restore is skipped then.
                if (cmbAttributes.Items.Count > 0)
                    cmbAttributes.SelectedIndex = nIdx < 0 ? 0 : nIdx;

                //load layer names
                //=========================================
                aTmp = m_pComMgr.GetLayers();
                for (int i = 0; i < aTmp.Count; i++)
                    cmbLayer.Items.Add(aTmp[i]);
                nIdx = cmbLayer.FindString(m_Defaults.String(C123_RN_LAYER));
                cmbLayer.SelectedIndex = nIdx < 0 ? 0 : nIdx;

                //load linetype names
                //=========================================
                aTmp = m_pComMgr.GetLinetypes();
                for (int i = 0; i < aTmp.Count; i++)
                    cmbLinetype.Items.Add(aTmp[i]);
                nIdx = cmbLinetype.FindString(m_Defaults.String(C123_RN_LINETYPE));
                cmbLinetype.SelectedIndex = nIdx < 0 ? 0 : nIdx;


                //load line object type
                //=========================================
                cmbLineObject.SelectedIndex = m_Defaults.Int(C123_RN_LINE_OBJECT);

                //New Line at breaks
                //=========================================
                chkHandleBreaks.Checked = m_Defaults.Boolean(C123_RN_NEW_AT_BREAK);

                //New Line at angle
                //=========================================
                chkHandleAngleBend.Checked = m_Defaults.Boolean(C123_RN_NEW_AT_ANGLE_BEND);
                // Two decimals in the current culture, e.g. 45 becomes "45.00"; btnClose_Click
                // parses it back with the same culture.
                txtAngleBend.Text = m_Defaults.Double(C123_RN_ANGLE_BEND_DEG).ToString("#0.00");
                // Invoked by hand with null arguments, which the handler ignores, so
                // txtAngleBend's enabled state matches the restored check box.
                chkHandleAngleBend_CheckedChanged(null, null);

                set_block_accepted(true);

                chkRangeAll.Checked = m_Defaults.Boolean(C123_RN_RANGE_ALL);

                btnStart.Select();//focus

                // Attached last so the selections made while loading defaults do not go through
                // the handler; from here on each block change refills the attributes.
                cmbBlocks.SelectedIndexChanged += new EventHandler(cmbBlocks_SelectedIndexChanged);
            }
        }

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

        private void UpdateAttributes()
        {
            // Refilling drops the previous attribute choice; the first attribute of the new block
            // is selected, or none if it has no attributes.
            cmbAttributes.Items.Clear();
            ArrayList aTmp = m_pComMgr.GetAttributesOfBlock(cmbBlocks.Text);
            for (int i = 0; i < aTmp.Count; i++)
                cmbAttributes.Items.Add(aTmp[i]);
            // Index 0 is selected only when the block has attributes.
            if (cmbAttributes.Items.Count > 0)
                cmbAttributes.SelectedIndex = 0;
        }
        private void cmbBlocks_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateAttributes();
        }
        private void cmbAttributes_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void btnDetails_Click(object sender, EventArgs e)
        {
            // Opens the block check dialog on the current block and attribute and takes over its
            // choice only on OK.
            Dlg123BLOCKPRUEF d = new Dlg123BLOCKPRUEF(m_pComMgr, cmbBlocks.Text, cmbAttributes.Text);
            if (d.ShowDialog() == DialogResult.OK)
            {
                // Setting the block first fires cmbBlocks_SelectedIndexChanged, which refills
                // cmbAttributes, so the next line searches the new block's attributes; an exact
                // name not found gives -1 and clears the selection.
                this.cmbBlocks.SelectedIndex = this.cmbBlocks.FindStringExact(d.Blockname);
                this.cmbAttributes.SelectedIndex = this.cmbAttributes.FindStringExact(d.Attributename);
            }
        }

        /// <summary>
        /// Enables or disables everything needed to start a run together.
        /// </summary>
        void set_block_accepted(bool value)
        {
            grpLineProperties.Enabled = value;
            grpConnectOptions.Enabled = value;
            grpRange.Enabled = value;
            btnStart.Enabled = value;
        }
        private void btnAccept_Click(object sender, EventArgs e)
        {
            lblStartHint.Visible = false;
            pictureBox1.Visible = true;
            set_block_accepted(true);
        }

        private void chkHandleAngleBend_CheckedChanged(object sender, EventArgs e)
        {
            txtAngleBend.Enabled = chkHandleAngleBend.Checked;
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            // Strings are stored as the visible combo text, which the constructor matches again
            // with FindString.
            m_Defaults.SetString(C123_RN_BLOCK_NAME, cmbBlocks.Text);
            m_Defaults.SetString(C123_RN_ATTR_NAME, cmbAttributes.Text);
            m_Defaults.SetString(C123_RN_LAYER, cmbLayer.Text);
            m_Defaults.SetString(C123_RN_LINETYPE, cmbLinetype.Text);
            m_Defaults.SetInteger(C123_RN_LINE_OBJECT, cmbLineObject.SelectedIndex);
            m_Defaults.SetBoolean(C123_RN_NEW_AT_BREAK, chkHandleBreaks.Checked);
            m_Defaults.SetBoolean(C123_RN_NEW_AT_ANGLE_BEND, chkHandleAngleBend.Checked);
            double dAngle;
            // The angle is saved only when the text parses; otherwise the previously stored value
            // stays.
            if (double.TryParse(txtAngleBend.Text, out dAngle))
                m_Defaults.SetDouble(C123_RN_ANGLE_BEND_DEG, dAngle);
            m_Defaults.SetBoolean(C123_RN_RANGE_ALL, chkRangeAll.Checked);
        }

        private void chkRangeAll_CheckedChanged(object sender, EventArgs e)
        {
            // The begin and end range controls are usable only while the whole-range option is
            // unchecked.
            bool bValue = !chkRangeAll.Checked;
            lblBeginRange.Enabled = bValue;
            txtBeginRange.Enabled = bValue;
            btnPickBeginRange.Enabled = bValue;

            lblEndRange.Enabled = bValue;
            txtEndRange.Enabled = bValue;
            btnPickEndRange.Enabled = bValue;
        }
        void PickRangeBlock(TextBox txtBox)
        {
            // The dialog is hidden so the user can pick in the drawing; this.Handle is passed to
            // the pick call and Show restores the dialog afterwards.
            this.Hide();
            string value = "";
            try
            {
                value = m_pComMgr.IDwg.PickBlockAttribute(cmbBlocks.Text, cmbAttributes.Text, this.Handle);
            }
            catch
            {
            }
            txtBox.Text = value;
            this.Show();
        }
        private void btnStart_Click(object sender, EventArgs e)
        {
            try
            {
                string strBlockname = cmbBlocks.Text;
                string strAttributename = cmbAttributes.Text;
                // The combo index becomes the line object code; the two check boxes are passed as
                // 1 or 0.
                short lineObject = (short)cmbLineObject.SelectedIndex;
                string layerName = cmbLayer.Text;
                string lineType = cmbLinetype.Text;
                int newAtBreaks = chkHandleBreaks.Checked ? 1 : 0;
                int newAtAngle = chkHandleAngleBend.Checked ? 1 : 0;
                // Text that is not a number throws here and ends in the generic error message
                // below, as does any failure of the drawing calls.
                double angleInDeg = Convert.ToDouble(txtAngleBend.Text);

                // With the whole-range option checked, empty range texts are passed, which means all
                // blocks.
                string rangeBegin = chkRangeAll.Checked ? "" : txtBeginRange.Text;
                string rangeEnd = chkRangeAll.Checked ? "" : txtEndRange.Text;

                int lineCount = m_pComMgr.IDwg.InsertLineOnBlocks(strBlockname, strAttributename, lineObject, layerName, lineType, newAtBreaks, newAtAngle, angleInDeg, rangeBegin, rangeEnd);

                object oMsgs = m_pComMgr.IDwg.GetLinesOverBlocksMessages();

                // The messages come back as an untyped object and are read as an array of values.
                System.Array aMsgs = (System.Array)oMsgs;

                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < aMsgs.Length; i++)
                {
                    // The separator goes before every message but the first, so three messages a,
                    // b, c give "a\nb\nc".
                    if (i != 0)
                        sb.Append("\n");
                    sb.Append(aMsgs.GetValue(i));
                }
                MessageBox.Show(sb.ToString());
            }
            catch (Exception)
            {
                MessageBox.Show("Error occured!");
            }
        }

        private void btnPickBeginRange_Click(object sender, EventArgs e)
        {
            // Fills the begin range text box with the attribute value picked in the drawing.
            PickRangeBlock(this.txtBeginRange);
        }

        private void btnPickEndRange_Click(object sender, EventArgs e)
        {
            // Same as the begin pick, but for the end of the range.
            PickRangeBlock(this.txtEndRange);
        }
    }
}
