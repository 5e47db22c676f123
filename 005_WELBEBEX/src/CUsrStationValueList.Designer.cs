namespace WELBEBEX
{
    partial class CUsrStationValueList
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listView = new System.Windows.Forms.ListView();
            this.lblText = new System.Windows.Forms.Label();
            this.clhStation = new System.Windows.Forms.ColumnHeader();
            this.clhValue = new System.Windows.Forms.ColumnHeader();
            this.btnAddVertex = new System.Windows.Forms.Button();
            this.btnRemoveVertex = new System.Windows.Forms.Button();
            this.ttip = new System.Windows.Forms.ToolTip(this.components);
            this.btnAddPolyline = new System.Windows.Forms.Button();
            this.btnPickFromDrawing = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.listView.Name = "listView";
            this.listView.Location = new System.Drawing.Point(10, 10);
            this.listView.Size = new System.Drawing.Size(180, 22);
            this.listView.View = System.Windows.Forms.View.Details;
            this.Controls.Add(this.listView);
            this.lblText.Name = "lblText";
            this.lblText.Location = new System.Drawing.Point(200, 10);
            this.lblText.Size = new System.Drawing.Size(180, 22);
            this.lblText.Text = "Text";
            this.Controls.Add(this.lblText);
            this.listView.Columns.Add(this.clhStation);
            this.clhStation.Text = "Station";
            this.listView.Columns.Add(this.clhValue);
            this.clhValue.Text = "Value";
            this.btnAddVertex.Name = "btnAddVertex";
            this.btnAddVertex.Location = new System.Drawing.Point(390, 10);
            this.btnAddVertex.Size = new System.Drawing.Size(180, 22);
            this.btnAddVertex.Text = "Add Vertex";
            this.Controls.Add(this.btnAddVertex);
            this.btnRemoveVertex.Name = "btnRemoveVertex";
            this.btnRemoveVertex.Location = new System.Drawing.Point(10, 38);
            this.btnRemoveVertex.Size = new System.Drawing.Size(180, 22);
            this.btnRemoveVertex.Text = "Remove Vertex";
            this.Controls.Add(this.btnRemoveVertex);
            this.btnAddPolyline.Name = "btnAddPolyline";
            this.btnAddPolyline.Location = new System.Drawing.Point(200, 38);
            this.btnAddPolyline.Size = new System.Drawing.Size(180, 22);
            this.btnAddPolyline.Text = "Add Polyline";
            this.Controls.Add(this.btnAddPolyline);
            this.btnPickFromDrawing.Name = "btnPickFromDrawing";
            this.btnPickFromDrawing.Location = new System.Drawing.Point(390, 38);
            this.btnPickFromDrawing.Size = new System.Drawing.Size(180, 22);
            this.btnPickFromDrawing.Text = "Pick From Drawing";
            this.Controls.Add(this.btnPickFromDrawing);
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            this.btnAddVertex.Click += new System.EventHandler(this.btnAddVertex_Click);
            this.btnRemoveVertex.Click += new System.EventHandler(this.btnRemoveVertex_Click);
            this.btnAddPolyline.Click += new System.EventHandler(this.btnAddPolyline_Click);
            this.btnPickFromDrawing.Click += new System.EventHandler(this.btnPickFromDrawing_Click);
            this.ClientSize = new System.Drawing.Size(590, 86);
            this.Name = "CUsrStationValueList";
            this.ResumeLayout(false);
        }
    }
}
