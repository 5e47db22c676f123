/*
 * Lists the vertices of the polyline of the area selected in the parent dialog and edits it: the
 * closed flag, the coordinate decimals and the start number, plus picking the polyline and adding,
 * repositioning or removing vertices in the drawing. DisplayVertexList builds the rows rotated by
 * StartIndexOffset and numbered from StartIndex. Each row's Tag keeps the true vertex index that
 * the edit handlers pass on. The parent's IsUpdating flag keeps the start-index and decimals
 * handlers from reacting to programmatic changes. Initialize must run first.
 */
using System;
using System.Windows.Forms;

namespace WELBEBEX {
    public partial class CUsrAreaTabVertices : UserControl {
        private ComManager m_pComMgr;
        private CDlg123FLAECHEOPT m_pParentForm;
        private ToolTip ToolTip;
        private CUsrStationValueList lstVertices;
        private System.Windows.Forms.GroupBox grpPolyline;
        internal System.Windows.Forms.Button btnPickPolyline;
        private System.Windows.Forms.CheckBox chkPolylineClosed;
        internal System.Windows.Forms.Button btnPickStartIndex;
        internal System.Windows.Forms.TextBox txtStartIndex;
        internal System.Windows.Forms.Label lblStartIndex;
        internal System.Windows.Forms.Label lblCoordinatesDecimals;
        private CUsrComboBox cmbCoordinatesDecimals;
        private System.ComponentModel.IContainer components = null;

        public CUsrAreaTabVertices() {
            InitializeComponent();

            // The list's polyline button is never used on this tab. The add-vertex button stays
            // disabled until exactly one row is selected (see lstVertices_SelectedIndexChanged and
            // lstVertices_Enter).
            lstVertices.AddPolylineButton.Visible = false;
            lstVertices.AddVertexButton.Enabled = false;
        }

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
        /// Only the closed flag is written back; the other edits on this tab go to AreaProof as
        /// they happen. Nothing is written during a multi-selection.
        /// </summary>
        public void StoreData() {
            if (m_pParentForm.MultiSelect)
                return;

            m_pParentForm.AreaProof.Closed = chkPolylineClosed.Checked;
        }
        /// <summary>
        /// With other than exactly one selected area, the list is cleared. Enabled = false then
        /// disables the whole control, children included.
        /// </summary>
        public void DisplayData() {
            bool bRet = m_pParentForm.lstAreas.SelectedIndices.Count == 1;

            if (bRet) {
                bool isClosed = m_pParentForm.AreaProof.Closed;

                chkPolylineClosed.Checked = isClosed;
                DisplayVertexList();
                // Setting SelectedIndex can raise the decimals handler, and setting
                // txtStartIndex.Text can raise TextChanged. Unless the parent's IsUpdating is set,
                // either handler writes the value back to AreaProof and rebuilds the list again.
                cmbCoordinatesDecimals.SelectedIndex = m_pParentForm.AreaProof.VertexDecimals;
                int iStartIndex = m_pParentForm.AreaProof.IAreaProof.StartIndex;
                txtStartIndex.Text = iStartIndex.ToString();
            } else {
                chkPolylineClosed.Checked = false;
                lstVertices.Items.Clear();
                txtStartIndex.Text = "";
            }

            Enabled = bRet;
            txtStartIndex.BackColor = System.Drawing.SystemColors.Window;
        }

        /// <summary>
        /// Rows start at vertex StartIndexOffset and wrap around to vertex 0, with labels counting
        /// up from StartIndex. Example: vc = 5, offset = 2, staIdx = 1. The first loop covers i =
        /// 2..4 and labels them 1, 2, 3. The second covers i = 0, 1 and labels them 0+1+5-2 = 4 and
        /// 5. A vertex for which GetVertex returns false gets no row, but the other labels do not
        /// shift.
        /// </summary>
        private void DisplayVertexList() {
            if (!(m_pParentForm.lstAreas.SelectedIndices.Count == 1))
                return;

            int staIdx = m_pParentForm.AreaProof.IAreaProof.StartIndex;
            int offset = m_pParentForm.AreaProof.IAreaProof.StartIndexOffset;
            int decimals = m_pParentForm.AreaProof.VertexDecimals;
            lstVertices.Items.Clear();

            int vc = m_pParentForm.AreaProof.IAreaProof.VertexCount;

            for (int i = offset; i < vc; i++) {
                double x, y;
                if (m_pParentForm.AreaProof.GetVertex(i, out x, out y)) {
                    System.Windows.Forms.ListViewItem pItem = new System.Windows.Forms.ListViewItem();
                    pItem.Text = ((i - offset) + staIdx).ToString();
                    // Both coordinates use the format mask built from the current VertexDecimals.
                    pItem.SubItems.Add(x.ToString(ComManager.GetFloatingMaskFromDecimals(
                                            (short)decimals)));
                    pItem.SubItems.Add(y.ToString(ComManager.GetFloatingMaskFromDecimals((
                                                        short)decimals)));
                    // Tag keeps the real vertex index, not the shown number. The add, pick and
                    // remove handlers pass it to AreaProof.
                    pItem.Tag = i;

                    lstVertices.Items.Add(pItem);
                }
            }

            for (int i = 0; i < offset; i++) {
                double x, y;
                if (m_pParentForm.AreaProof.GetVertex(i, out x, out y)) {
                    System.Windows.Forms.ListViewItem pItem = new System.Windows.Forms.ListViewItem();
                    pItem.Text = ((i + staIdx + vc) - offset).ToString();
                    pItem.SubItems.Add(x.ToString(ComManager.GetFloatingMaskFromDecimals((
                                                    short)decimals)));
                    pItem.SubItems.Add(y.ToString(ComManager.GetFloatingMaskFromDecimals((
                                                    short)decimals)));
                    pItem.Tag = i;

                    lstVertices.Items.Add(pItem);
                }
            }
        }


        /// <summary>
        /// The start vertex can only be picked while the polyline is closed. When unchecking, the
        /// offset is tested before Closed is written; when checking, after. A non-zero offset on
        /// the relevant side of the change therefore triggers a rebuild, and otherwise the list is
        /// left as it is.
        /// </summary>
        private void chkPolylineClosed_CheckedChanged(object sender, System.EventArgs e) {
            btnPickStartIndex.Enabled = chkPolylineClosed.Checked;

            if (m_pParentForm.lstAreas.SelectedIndices.Count != 1)
                return;

            bool bUpdate = false;

            if (!chkPolylineClosed.Checked &&
                (m_pParentForm.AreaProof.IAreaProof.StartIndexOffset != 0)) {
                bUpdate = true;
            }

            // Closed is written at once, not only in StoreData.
            m_pParentForm.AreaProof.Closed = chkPolylineClosed.Checked;

            if (chkPolylineClosed.Checked &&
               (m_pParentForm.AreaProof.IAreaProof.StartIndexOffset != 0)) {
                bUpdate = true;
            }

            if (bUpdate)
                DisplayVertexList();
        }

        private void cmbCoordinatesDecimals_SelectedIndexChanged(object sender, System.EventArgs e) {
            // Ignored while the parent is updating, so setting SelectedIndex from DisplayData does
            // not write back or rebuild.
            if (m_pParentForm.IsUpdating)
                return;

            m_pParentForm.AreaProof.VertexDecimals = cmbCoordinatesDecimals.SelectedIndex;
            DisplayVertexList();
        }

        /// <summary>
        /// IsUpdating is raised around the write and the rebuild so that the decimals handler stays
        /// quiet meanwhile. Text that does not parse as a base-10 integer ("abc" or "") makes
        /// Convert throw. The catch then stores 1, but the box keeps showing the typed text.
        /// </summary>
        private void txtStartIndex_TextChanged(object sender, System.EventArgs e) {
            if (m_pParentForm.IsUpdating)
                return;

            m_pParentForm.IsUpdating = true;

            try {
                m_pParentForm.AreaProof.IAreaProof.StartIndex = Convert.ToInt32(txtStartIndex.Text, 10);
            } catch {
                m_pParentForm.AreaProof.IAreaProof.StartIndex = 1;
            }

            DisplayVertexList();
            m_pParentForm.IsUpdating = false;
        }

        /// <summary>
        /// The dialog is hidden while the user picks in the drawing. The list is rebuilt from the
        /// new polyline before the dialog is shown again.
        /// </summary>
        private void btnPickPolyline_Click(object sender, System.EventArgs e) {
            m_pParentForm.Hide();
            m_pParentForm.AreaProof.PickPolyline();
            DisplayVertexList();
            m_pParentForm.Show();
        }

        private void lstVertices_AddButtonClick(object sender, System.EventArgs e) {
            System.Windows.Forms.ListViewItem pItem = lstVertices.SelectedItem;

            if (pItem == null)
                return;

            m_pParentForm.Hide();
            // The index passed on is the Tag, the real vertex index, not the shown label.
            m_pParentForm.AreaProof.AddVertex((int)pItem.Tag);
            DisplayVertexList();
            m_pParentForm.Show();
        }

        private void lstVertices_PickFromDwgButtonClick(object sender, System.EventArgs e) {
            System.Windows.Forms.ListViewItem pItem = lstVertices.SelectedItem;

            if (pItem == null)
                return;

            m_pParentForm.Hide();
            m_pParentForm.AreaProof.PickVertexPosition((int)pItem.Tag);
            DisplayVertexList();
            m_pParentForm.Show();
        }

        private void lstVertices_RemoveButtonClick(object sender, System.EventArgs e) {
            System.Windows.Forms.ListViewItem pItem = lstVertices.SelectedItem;
            if (pItem == null)
                return;

            // Removal is refused unless more rows remain than the minimum: a closed polyline keeps
            // at least 3 vertices and an open one at least 2. The count is of shown rows, which
            // leaves out vertices GetVertex skipped.
            if (!(lstVertices.Items.Count > (m_pParentForm.AreaProof.Closed ? 3 : 2)))
                return;

            m_pParentForm.AreaProof.RemoveVertex((int)pItem.Tag);
            DisplayVertexList();
        }

        private void lstVertices_SelectedIndexChanged(object sender, System.EventArgs e) {
            lstVertices.AddVertexButton.Enabled = lstVertices.SelectedItems.Count == 1;
        }

        private void btnPickStartIndex_Click(object sender, System.EventArgs e) {
            m_pParentForm.Hide();
            m_pParentForm.AreaProof.PickStartIndexVertex();
            DisplayVertexList();
            m_pParentForm.Show();
        }

        /// <summary>
        /// On focus with a single selected row, the buttons are enabled. Remove uses the same 3/2
        /// minimum as the remove handler.
        /// </summary>
        private void lstVertices_Enter(object sender, System.EventArgs e) {
            if (lstVertices.SelectedItems.Count == 1) {
                lstVertices.AddVertexButton.Enabled = true;
                lstVertices.RemoveVertexButton.Enabled = lstVertices.Items.Count > (m_pParentForm.AreaProof.Closed ? 3 : 2);
                lstVertices.PickVertexFromDwgButton.Enabled = true;
            }
        }

        /// <summary>
        /// All vertex buttons are disabled when the list loses focus.
        /// </summary>
        private void lstVertices_Leave(object sender, System.EventArgs e) {
            lstVertices.AddVertexButton.Enabled = false;
            lstVertices.RemoveVertexButton.Enabled = false;
            lstVertices.PickVertexFromDwgButton.Enabled = false;
        }
    }
}
