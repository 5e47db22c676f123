namespace WELBEBEX
{
	partial class CUsrTabWidths
	{
		private System.ComponentModel.IContainer components;

		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUsrTabWidths));
			this.txtStation = new System.Windows.Forms.TextBox();
			this.txtStation.Leave += new System.EventHandler(this.txtStation_Leave);
			this.lblStation = new System.Windows.Forms.Label();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.txtValue.Leave += new System.EventHandler(this.txtValue_Leave);
			this.lblValue = new System.Windows.Forms.Label();
			this.lblConnection = new System.Windows.Forms.Label();
			this.cmbConnectionType = new CUsrComboBox();
			this.cmbConnectionType.SelectedIndexChanged += new System.EventHandler(this.cmbConnectionType_SelectedIndexChanged);
			this.btnPickCoords = new System.Windows.Forms.Button();
			this.btnPickCoords.Click += new System.EventHandler(this.btnPickCoords_Click);
			this.ttip = new System.Windows.Forms.ToolTip(this.components);
			this.lblError = new System.Windows.Forms.Label();
			this.lblSelection = new System.Windows.Forms.Label();
			this.buttonExport = new System.Windows.Forms.Button();
			this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
			this.buttonImport = new System.Windows.Forms.Button();
			this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
			this.buttonClearRight = new System.Windows.Forms.Button();
			this.buttonClearRight.Click += new System.EventHandler(this.buttonClearRight_Click);
			this.buttonClearLeft = new System.Windows.Forms.Button();
			this.buttonClearLeft.Click += new System.EventHandler(this.buttonClearLeft_Click);
			this.lstRightWidth = new CUsrStationValueList();
			this.lstRightWidth.SelectedIndexChanged += new System.EventHandler(this.lstRightWidth_SelectedIndexChanged);
			this.lstRightWidth.AddButtonClick += new System.EventHandler(this.lstRightWidth_AddButtonClick);
			this.lstRightWidth.RemoveButtonClick += new System.EventHandler(this.lstRightWidth_RemoveButtonClick);
			this.lstRightWidth.AddPolylineButtonClick += new System.EventHandler(this.lstRightWidth_AddPolylineButtonClick);
			this.lstLeftWidth = new CUsrStationValueList();
			this.lstLeftWidth.SelectedIndexChanged += new System.EventHandler(this.lstLeftWidth_SelectedIndexChanged);
			this.lstLeftWidth.AddButtonClick += new System.EventHandler(this.lstLeftWidth_AddButtonClick);
			this.lstLeftWidth.RemoveButtonClick += new System.EventHandler(this.lstLeftWidth_RemoveButtonClick);
			this.lstLeftWidth.AddPolylineButtonClick += new System.EventHandler(this.lstLeftWidth_AddPolylineButtonClick);
			this.SuspendLayout();
			// 
			// txtStation
			// 
			this.txtStation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtStation.Location = new System.Drawing.Point(101, 321);
			this.txtStation.Name = "txtStation";
			this.txtStation.Size = new System.Drawing.Size(100, 20);
			this.txtStation.TabIndex = 101;
			this.txtStation.Text = "txtStation";
			this.ttip.SetToolTip(this.txtStation, "Gibt die Stationierung des gewählten Punkts an");
			// 
			// lblStation
			// 
			this.lblStation.BackColor = System.Drawing.SystemColors.Window;
			this.lblStation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblStation.Location = new System.Drawing.Point(2, 321);
			this.lblStation.Name = "lblStation";
			this.lblStation.Size = new System.Drawing.Size(100, 20);
			this.lblStation.TabIndex = 100;
			this.lblStation.Text = "Station";
			this.lblStation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblStation, "Gibt die Stationierung des gewählten Punkts an");
			// 
			// txtValue
			// 
			this.txtValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtValue.Location = new System.Drawing.Point(101, 340);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(100, 20);
			this.txtValue.TabIndex = 103;
			this.txtValue.Text = "txtValue";
			this.ttip.SetToolTip(this.txtValue, "Gibt den Abstand zum Fahrbahnrand an der Stelle des gewählten Punkts an");
			// 
			// lblValue
			// 
			this.lblValue.BackColor = System.Drawing.SystemColors.Window;
			this.lblValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblValue.Location = new System.Drawing.Point(2, 340);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(100, 20);
			this.lblValue.TabIndex = 102;
			this.lblValue.Text = "Wert";
			this.lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ttip.SetToolTip(this.lblValue, "Gibt den Abstand zum Fahrbahnrand an der Stelle des gewählten Punkts an");
			// 
			// lblConnection
			// 
			this.lblConnection.Location = new System.Drawing.Point(2, 372);
			this.lblConnection.Name = "lblConnection";
			this.lblConnection.Size = new System.Drawing.Size(181, 20);
			this.lblConnection.TabIndex = 105;
			this.lblConnection.Text = "Übergangstyp zur nächsten Stelle";
			this.lblConnection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbConnectionType
			// 
			this.cmbConnectionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbConnectionType.Items.AddRange(new object[] {"Linearer Verlauf","Zwei quadr. Parabeln","Zwei quadr. Parabeln mit Zwischengerade","Kreisbogen tangential zu Beginn","Kreisbogen tangential zu Ende","Gerade"});
			this.cmbConnectionType.Location = new System.Drawing.Point(2, 392);
			this.cmbConnectionType.Name = "cmbConnectionType";
			this.cmbConnectionType.Size = new System.Drawing.Size(200, 21);
			this.cmbConnectionType.TabIndex = 106;
			this.ttip.SetToolTip(this.cmbConnectionType, "Gibt den Übergangstyp von der gewählten Stelle zur Stelle an");
			// 
			// btnPickCoords
			// 
			this.btnPickCoords.Image = (System.Drawing.Image)resources.GetObject("btnPickCoords.Image");
			this.btnPickCoords.Location = new System.Drawing.Point(208, 321);
			this.btnPickCoords.Name = "btnPickCoords";
			this.btnPickCoords.Size = new System.Drawing.Size(26, 25);
			this.btnPickCoords.TabIndex = 107;
			this.ttip.SetToolTip(this.btnPickCoords, "Graphisch editieren");
			// 
			// lblError
			// 
			this.lblError.BackColor = System.Drawing.SystemColors.Info;
			this.lblError.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblError.Location = new System.Drawing.Point(234, 377);
			this.lblError.Name = "lblError";
			this.lblError.Size = new System.Drawing.Size(164, 60);
			this.lblError.TabIndex = 108;
			this.lblError.Text = "label1";
			this.lblError.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblError.Visible = false;
			// 
			// lblSelection
			// 
			this.lblSelection.Location = new System.Drawing.Point(2, 301);
			this.lblSelection.Name = "lblSelection";
			this.lblSelection.Size = new System.Drawing.Size(100, 20);
			this.lblSelection.TabIndex = 104;
			this.lblSelection.Text = "Auswahl";
			this.lblSelection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonExport
			// 
			this.buttonExport.Location = new System.Drawing.Point(337, 318);
			this.buttonExport.Name = "buttonExport";
			this.buttonExport.Size = new System.Drawing.Size(75, 23);
			this.buttonExport.TabIndex = 109;
			this.buttonExport.Text = "Export";
			this.ttip.SetToolTip(this.buttonExport, "Speichert Fahrbahnbreiten in Datei, *.WDH");
			this.buttonExport.UseVisualStyleBackColor = true;
			// 
			// buttonImport
			// 
			this.buttonImport.Location = new System.Drawing.Point(337, 347);
			this.buttonImport.Name = "buttonImport";
			this.buttonImport.Size = new System.Drawing.Size(75, 23);
			this.buttonImport.TabIndex = 110;
			this.buttonImport.Text = "Import";
			this.ttip.SetToolTip(this.buttonImport, "Importiert Fahrbahnbreiten aus Datei, *.WDH");
			this.buttonImport.UseVisualStyleBackColor = true;
			// 
			// buttonClearRight
			// 
			this.buttonClearRight.Location = new System.Drawing.Point(234, 272);
			this.buttonClearRight.Name = "buttonClearRight";
			this.buttonClearRight.Size = new System.Drawing.Size(75, 23);
			this.buttonClearRight.TabIndex = 128;
			this.buttonClearRight.Text = "Reset";
			this.buttonClearRight.UseVisualStyleBackColor = true;
			// 
			// buttonClearLeft
			// 
			this.buttonClearLeft.Location = new System.Drawing.Point(4, 272);
			this.buttonClearLeft.Name = "buttonClearLeft";
			this.buttonClearLeft.Size = new System.Drawing.Size(75, 23);
			this.buttonClearLeft.TabIndex = 127;
			this.buttonClearLeft.Text = "Reset";
			this.buttonClearLeft.UseVisualStyleBackColor = true;
			// 
			// lstRightWidth
			// 
			this.lstRightWidth.ColumnCount = 2;
			this.lstRightWidth.ColumnWidth0 = 80;
			this.lstRightWidth.ColumnWidth1 = 80;
			this.lstRightWidth.ColumnWidth2 = 0;
			this.lstRightWidth.HeaderText2 = "";
			this.lstRightWidth.Location = new System.Drawing.Point(232, 2);
			this.lstRightWidth.Name = "lstRightWidth";
			this.lstRightWidth.SelectedIndex = -1;
			this.lstRightWidth.Size = new System.Drawing.Size(198, 264);
			this.lstRightWidth.TabIndex = 1;
			this.lstRightWidth.Title = "Rechter Fahrbahnrand";
			this.lstRightWidth.YOrderAddPolylineButton = 2;
			this.lstRightWidth.YOrderAddVertexButton = 1;
			this.lstRightWidth.YOrderPickFromDwgButton = 3;
			this.lstRightWidth.YOrderRemoveVertexButton = 0;
			// 
			// lstLeftWidth
			// 
			this.lstLeftWidth.ColumnCount = 2;
			this.lstLeftWidth.ColumnWidth0 = 80;
			this.lstLeftWidth.ColumnWidth1 = 80;
			this.lstLeftWidth.ColumnWidth2 = 0;
			this.lstLeftWidth.HeaderText2 = "";
			this.lstLeftWidth.Location = new System.Drawing.Point(2, 2);
			this.lstLeftWidth.Name = "lstLeftWidth";
			this.lstLeftWidth.SelectedIndex = -1;
			this.lstLeftWidth.Size = new System.Drawing.Size(198, 264);
			this.lstLeftWidth.TabIndex = 0;
			this.lstLeftWidth.Title = "Linker Fahrbahnrand";
			this.lstLeftWidth.YOrderAddPolylineButton = 2;
			this.lstLeftWidth.YOrderAddVertexButton = 1;
			this.lstLeftWidth.YOrderPickFromDwgButton = 3;
			this.lstLeftWidth.YOrderRemoveVertexButton = 0;
			// 
			// CUsrTabWidths
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonClearRight);
			this.Controls.Add(this.buttonClearLeft);
			this.Controls.Add(this.buttonImport);
			this.Controls.Add(this.buttonExport);
			this.Controls.Add(this.lblError);
			this.Controls.Add(this.btnPickCoords);
			this.Controls.Add(this.cmbConnectionType);
			this.Controls.Add(this.lblConnection);
			this.Controls.Add(this.lblSelection);
			this.Controls.Add(this.txtStation);
			this.Controls.Add(this.lblStation);
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.lblValue);
			this.Controls.Add(this.lstRightWidth);
			this.Controls.Add(this.lstLeftWidth);
			this.Name = "CUsrTabWidths";
			this.Size = new System.Drawing.Size(459, 449);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		internal System.Windows.Forms.TextBox txtStation;
		internal System.Windows.Forms.Label lblStation;
		internal System.Windows.Forms.TextBox txtValue;
		internal System.Windows.Forms.Label lblValue;
		internal System.Windows.Forms.Label lblConnection;
		internal System.Windows.Forms.Label lblSelection;
		internal System.Windows.Forms.Button btnPickCoords;
		private System.Windows.Forms.ToolTip ttip;
		private CUsrStationValueList lstLeftWidth;
		private CUsrStationValueList lstRightWidth;
		private CUsrComboBox cmbConnectionType;
		private System.Windows.Forms.Label lblError;
		private System.Windows.Forms.Button buttonExport;
		private System.Windows.Forms.Button buttonImport;
		private System.Windows.Forms.Button buttonClearLeft;
		private System.Windows.Forms.Button buttonClearRight;
	}
}
