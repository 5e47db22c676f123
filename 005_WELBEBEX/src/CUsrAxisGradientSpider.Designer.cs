namespace WELBEBEX
{
    partial class CUsrAxisGradientSpider
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.picGradientSpider = new System.Windows.Forms.PictureBox();
            this.btnMove = new System.Windows.Forms.Button();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.chkDraw = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            this.picGradientSpider.Name = "picGradientSpider";
            this.picGradientSpider.Location = new System.Drawing.Point(10, 10);
            this.picGradientSpider.Size = new System.Drawing.Size(180, 22);
            this.Controls.Add(this.picGradientSpider);
            this.btnMove.Name = "btnMove";
            this.btnMove.Location = new System.Drawing.Point(200, 10);
            this.btnMove.Size = new System.Drawing.Size(180, 22);
            this.btnMove.Text = "Move";
            this.Controls.Add(this.btnMove);
            this.chkDraw.Name = "chkDraw";
            this.chkDraw.Location = new System.Drawing.Point(390, 10);
            this.chkDraw.Size = new System.Drawing.Size(180, 22);
            this.chkDraw.Text = "Draw";
            this.Controls.Add(this.chkDraw);
            this.btnMove.Click += new System.EventHandler(this.btnMove_Click);
            this.ClientSize = new System.Drawing.Size(590, 58);
            this.Name = "CUsrAxisGradientSpider";
            this.ResumeLayout(false);
        }
    }
}
