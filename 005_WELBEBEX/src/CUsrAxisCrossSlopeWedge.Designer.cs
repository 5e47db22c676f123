namespace WELBEBEX
{
    partial class CUsrAxisCrossSlopeWedge
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnAddWedges = new System.Windows.Forms.Button();
            this.btnRemoveWedges = new System.Windows.Forms.Button();
            this.picCrossSlopeWedge = new System.Windows.Forms.PictureBox();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            this.btnAddWedges.Name = "btnAddWedges";
            this.btnAddWedges.Location = new System.Drawing.Point(10, 10);
            this.btnAddWedges.Size = new System.Drawing.Size(180, 22);
            this.btnAddWedges.Text = "Add Wedges";
            this.Controls.Add(this.btnAddWedges);
            this.btnRemoveWedges.Name = "btnRemoveWedges";
            this.btnRemoveWedges.Location = new System.Drawing.Point(200, 10);
            this.btnRemoveWedges.Size = new System.Drawing.Size(180, 22);
            this.btnRemoveWedges.Text = "Remove Wedges";
            this.Controls.Add(this.btnRemoveWedges);
            this.picCrossSlopeWedge.Name = "picCrossSlopeWedge";
            this.picCrossSlopeWedge.Location = new System.Drawing.Point(390, 10);
            this.picCrossSlopeWedge.Size = new System.Drawing.Size(180, 22);
            this.Controls.Add(this.picCrossSlopeWedge);
            this.btnAddWedges.Click += new System.EventHandler(this.btnAddWedges_Click);
            this.btnRemoveWedges.Click += new System.EventHandler(this.btnRemoveWedges_Click);
            this.ClientSize = new System.Drawing.Size(590, 58);
            this.Name = "CUsrAxisCrossSlopeWedge";
            this.ResumeLayout(false);
        }
    }
}
