namespace WELBEBEX
{
    partial class CDlg123QS_Grid
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.chkFillRowsFirst = new System.Windows.Forms.CheckBox();
            this.chkFillColumnsFirst = new System.Windows.Forms.CheckBox();
            this.lblMaxRowsCols = new System.Windows.Forms.Label();
            this.txtRowDistance = new System.Windows.Forms.TextBox();
            this.lblRowDistance = new System.Windows.Forms.Label();
            this.txtColDistance = new System.Windows.Forms.TextBox();
            this.lblColDistance = new System.Windows.Forms.Label();
            this.txtMaxRowsCols = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Location = new System.Drawing.Point(10, 10);
            this.btnHelp.Size = new System.Drawing.Size(180, 22);
            this.btnHelp.Text = "Hilfe";
            this.Controls.Add(this.btnHelp);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Location = new System.Drawing.Point(200, 10);
            this.btnCancel.Size = new System.Drawing.Size(180, 22);
            this.btnCancel.Text = "Abbrechen";
            this.Controls.Add(this.btnCancel);
            this.btnOk.Name = "btnOk";
            this.btnOk.Location = new System.Drawing.Point(390, 10);
            this.btnOk.Size = new System.Drawing.Size(180, 22);
            this.btnOk.Text = "OK";
            this.Controls.Add(this.btnOk);
            this.chkFillRowsFirst.Name = "chkFillRowsFirst";
            this.chkFillRowsFirst.Location = new System.Drawing.Point(10, 38);
            this.chkFillRowsFirst.Size = new System.Drawing.Size(180, 22);
            this.chkFillRowsFirst.Text = "Fill Rows First";
            this.Controls.Add(this.chkFillRowsFirst);
            this.chkFillColumnsFirst.Name = "chkFillColumnsFirst";
            this.chkFillColumnsFirst.Location = new System.Drawing.Point(200, 38);
            this.chkFillColumnsFirst.Size = new System.Drawing.Size(180, 22);
            this.chkFillColumnsFirst.Text = "Fill Columns First";
            this.Controls.Add(this.chkFillColumnsFirst);
            this.lblMaxRowsCols.Name = "lblMaxRowsCols";
            this.lblMaxRowsCols.Location = new System.Drawing.Point(390, 38);
            this.lblMaxRowsCols.Size = new System.Drawing.Size(180, 22);
            this.lblMaxRowsCols.Text = "Max Rows Cols";
            this.Controls.Add(this.lblMaxRowsCols);
            this.txtRowDistance.Name = "txtRowDistance";
            this.txtRowDistance.Location = new System.Drawing.Point(10, 66);
            this.txtRowDistance.Size = new System.Drawing.Size(180, 22);
            this.Controls.Add(this.txtRowDistance);
            this.lblRowDistance.Name = "lblRowDistance";
            this.lblRowDistance.Location = new System.Drawing.Point(200, 66);
            this.lblRowDistance.Size = new System.Drawing.Size(180, 22);
            this.lblRowDistance.Text = "Row Distance";
            this.Controls.Add(this.lblRowDistance);
            this.txtColDistance.Name = "txtColDistance";
            this.txtColDistance.Location = new System.Drawing.Point(390, 66);
            this.txtColDistance.Size = new System.Drawing.Size(180, 22);
            this.Controls.Add(this.txtColDistance);
            this.lblColDistance.Name = "lblColDistance";
            this.lblColDistance.Location = new System.Drawing.Point(10, 94);
            this.lblColDistance.Size = new System.Drawing.Size(180, 22);
            this.lblColDistance.Text = "Col Distance";
            this.Controls.Add(this.lblColDistance);
            this.txtMaxRowsCols.Name = "txtMaxRowsCols";
            this.txtMaxRowsCols.Location = new System.Drawing.Point(200, 94);
            this.txtMaxRowsCols.Size = new System.Drawing.Size(180, 22);
            this.Controls.Add(this.txtMaxRowsCols);
            this.chkFillRowsFirst.Click += new System.EventHandler(this.chkFillRowsFirst_Click);
            this.chkFillColumnsFirst.Click += new System.EventHandler(this.chkFillColumnsFirst_Click);
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.Text = "CDlg123QS_Grid";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ClientSize = new System.Drawing.Size(590, 142);
            this.Name = "CDlg123QS_Grid";
            this.ResumeLayout(false);
        }
    }
}
