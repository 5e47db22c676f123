/*
 * Offers two buttons that add or erase the cross-slope wedges of the axis ComManager reports as
 * active. The hosting form (ParentForm) is passed to the axis call. Initialize must supply the
 * ComManager before either button is used, or the click throws on the null m_pComMgr.
 */
using System;
using System.Windows.Forms;

namespace WELBEBEX {
    public partial class CUsrAxisCrossSlopeWedge : UserControl {
        internal System.Windows.Forms.Button btnAddWedges;
        internal System.Windows.Forms.Button btnRemoveWedges;
        private System.Windows.Forms.PictureBox picCrossSlopeWedge;
        private ToolTip ToolTip;
        private System.ComponentModel.IContainer components = null;
        private ComManager m_pComMgr;

        public CUsrAxisCrossSlopeWedge() {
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

        public void Initialize(ComManager pComMgr) {
            m_pComMgr = pComMgr;
        }

        private void btnAddWedges_Click(object sender, System.EventArgs e) {
            // The active axis is fetched on every click rather than cached, so a click always acts
            // on whichever axis is active at that moment.
            CRoadAxis pAxis = m_pComMgr.GetActiveAxis();
            pAxis.AddCrossSlopeWedges(ParentForm);
        }

        private void btnRemoveWedges_Click(object sender, System.EventArgs e) {
            CRoadAxis pAxis = m_pComMgr.GetActiveAxis();
            pAxis.EraseCrossSlopeWedges(ParentForm);
        }
    }
}
