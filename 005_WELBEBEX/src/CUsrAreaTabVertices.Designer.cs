namespace WELBEBEX
{
    partial class CUsrAreaTabVertices
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lstVertices = new WELBEBEX.CUsrStationValueList();
            this.grpPolyline = new System.Windows.Forms.GroupBox();
            this.btnPickPolyline = new System.Windows.Forms.Button();
            this.chkPolylineClosed = new System.Windows.Forms.CheckBox();
            this.btnPickStartIndex = new System.Windows.Forms.Button();
            this.txtStartIndex = new System.Windows.Forms.TextBox();
            this.lblStartIndex = new System.Windows.Forms.Label();
            this.lblCoordinatesDecimals = new System.Windows.Forms.Label();
            this.cmbCoordinatesDecimals = new WELBEBEX.CUsrComboBox();
            this.SuspendLayout();
            this.lstVertices.Name = "lstVertices";
            this.lstVertices.Location = new System.Drawing.Point(10, 10);
            this.lstVertices.Size = new System.Drawing.Size(180, 22);
            this.Controls.Add(this.lstVertices);
            this.grpPolyline.Name = "grpPolyline";
            this.grpPolyline.Location = new System.Drawing.Point(200, 10);
            this.grpPolyline.Size = new System.Drawing.Size(180, 22);
            this.grpPolyline.Text = "Polyline";
            this.Controls.Add(this.grpPolyline);
            this.btnPickPolyline.Name = "btnPickPolyline";
            this.btnPickPolyline.Location = new System.Drawing.Point(390, 10);
            this.btnPickPolyline.Size = new System.Drawing.Size(180, 22);
            this.btnPickPolyline.Text = "Pick Polyline";
            this.Controls.Add(this.btnPickPolyline);
            this.chkPolylineClosed.Name = "chkPolylineClosed";
            this.chkPolylineClosed.Location = new System.Drawing.Point(10, 38);
            this.chkPolylineClosed.Size = new System.Drawing.Size(180, 22);
            this.chkPolylineClosed.Text = "Polyline Closed";
            this.Controls.Add(this.chkPolylineClosed);
            this.btnPickStartIndex.Name = "btnPickStartIndex";
            this.btnPickStartIndex.Location = new System.Drawing.Point(200, 38);
            this.btnPickStartIndex.Size = new System.Drawing.Size(180, 22);
            this.btnPickStartIndex.Text = "Pick Start Index";
            this.Controls.Add(this.btnPickStartIndex);
            this.txtStartIndex.Name = "txtStartIndex";
            this.txtStartIndex.Location = new System.Drawing.Point(390, 38);
            this.txtStartIndex.Size = new System.Drawing.Size(180, 22);
            this.Controls.Add(this.txtStartIndex);
            this.lblStartIndex.Name = "lblStartIndex";
            this.lblStartIndex.Location = new System.Drawing.Point(10, 66);
            this.lblStartIndex.Size = new System.Drawing.Size(180, 22);
            this.lblStartIndex.Text = "Start Index";
            this.Controls.Add(this.lblStartIndex);
            this.lblCoordinatesDecimals.Name = "lblCoordinatesDecimals";
            this.lblCoordinatesDecimals.Location = new System.Drawing.Point(200, 66);
            this.lblCoordinatesDecimals.Size = new System.Drawing.Size(180, 22);
            this.lblCoordinatesDecimals.Text = "Coordinates Decimals";
            this.Controls.Add(this.lblCoordinatesDecimals);
            this.cmbCoordinatesDecimals.Name = "cmbCoordinatesDecimals";
            this.cmbCoordinatesDecimals.Location = new System.Drawing.Point(390, 66);
            this.cmbCoordinatesDecimals.Size = new System.Drawing.Size(180, 22);
            this.Controls.Add(this.cmbCoordinatesDecimals);
            this.chkPolylineClosed.CheckedChanged += new System.EventHandler(this.chkPolylineClosed_CheckedChanged);
            this.cmbCoordinatesDecimals.SelectedIndexChanged += new System.EventHandler(this.cmbCoordinatesDecimals_SelectedIndexChanged);
            this.txtStartIndex.TextChanged += new System.EventHandler(this.txtStartIndex_TextChanged);
            this.btnPickPolyline.Click += new System.EventHandler(this.btnPickPolyline_Click);
            this.lstVertices.AddButtonClick += new System.EventHandler(this.lstVertices_AddButtonClick);
            this.lstVertices.PickFromDwgButtonClick += new System.EventHandler(this.lstVertices_PickFromDwgButtonClick);
            this.lstVertices.RemoveButtonClick += new System.EventHandler(this.lstVertices_RemoveButtonClick);
            this.lstVertices.SelectedIndexChanged += new System.EventHandler(this.lstVertices_SelectedIndexChanged);
            this.btnPickStartIndex.Click += new System.EventHandler(this.btnPickStartIndex_Click);
            this.lstVertices.Enter += new System.EventHandler(this.lstVertices_Enter);
            this.lstVertices.Leave += new System.EventHandler(this.lstVertices_Leave);
            this.cmbCoordinatesDecimals.Items.AddRange(new object[] { "0", "1", "2", "3", "4", "5", "6" });
            this.ClientSize = new System.Drawing.Size(590, 114);
            this.Name = "CUsrAreaTabVertices";
            this.ResumeLayout(false);
        }
    }
}
