/*
 * Edits the gradient-spider setting of the axis ComManager reports as active. DisplayData copies
 * the axis's DrawGradientSpiders into the checkbox, and StoreData writes it back. Each call
 * fetches the active axis anew, so the value read and the value written can belong to different
 * axes if the active axis changes in between. The move button hands the hosting form to the axis's
 * MoveGradientSpiders.
 */
using System;
using System.Windows.Forms;

namespace WELBEBEX {
    public partial class CUsrAxisGradientSpider : UserControl {
        private System.Windows.Forms.PictureBox picGradientSpider;
        private System.Windows.Forms.Button btnMove;
        private ToolTip ToolTip;
        private System.Windows.Forms.CheckBox chkDraw;
        private System.ComponentModel.IContainer components = null;
        private ComManager m_pComMgr;

        public CUsrAxisGradientSpider() {
            InitializeComponent();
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
        /// Must run before DisplayData, StoreData or the move button, all of which dereference
        /// m_pComMgr.
        /// </summary>
        public void Initialize(ComManager pComMgr) {
            m_pComMgr = pComMgr;
        }

        public void DisplayData() {
            CRoadAxis pAxis = m_pComMgr.GetActiveAxis();
            chkDraw.Checked = pAxis.DrawGradientSpiders;
        }
        public void StoreData() {
            CRoadAxis pAxis = m_pComMgr.GetActiveAxis();
            pAxis.DrawGradientSpiders = chkDraw.Checked;
        }

        private void btnMove_Click(object sender, System.EventArgs e) {
            // ParentForm is the form hosting this control, and it is passed to
            // MoveGradientSpiders.
            CRoadAxis pAxis = m_pComMgr.GetActiveAxis();
            pAxis.MoveGradientSpiders(ParentForm);
        }
    }
}
