namespace DTM
{
    partial class DtmNewDialog
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DtmNewDialog));
            this.selectionGB = new System.Windows.Forms.GroupBox();
            this.facesSelectedLB = new System.Windows.Forms.Label();
            this.breaklinesSelectedLB = new System.Windows.Forms.Label();
            this.pointsSelectedLB = new System.Windows.Forms.Label();
            this.selectFacesBtn = new System.Windows.Forms.Button();
            this.selectBreaklinesBtn = new System.Windows.Forms.Button();
            this.selectPointsBtn = new System.Windows.Forms.Button();
            this.boundaryGB = new System.Windows.Forms.GroupBox();
            this.innerBoundaryLB = new System.Windows.Forms.Label();
            this.outerBoundaryLB = new System.Windows.Forms.Label();
            this.innerBoundaryBtn = new System.Windows.Forms.Button();
            this.outerBoundaryBtn = new System.Windows.Forms.Button();
            this.importGB = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.importXmlBtn = new System.Windows.Forms.Button();
            this.importRebBtn = new System.Windows.Forms.Button();
            this.drawGB = new System.Windows.Forms.GroupBox();
            this.drawOptionsBtn = new System.Windows.Forms.Button();
            this.selectDrawCB = new System.Windows.Forms.ComboBox();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.exportRebBtn = new System.Windows.Forms.Button();
            this.exportXmlBtn = new System.Windows.Forms.Button();
            this.deleteBtn = new System.Windows.Forms.Button();
            this.renameBtn = new System.Windows.Forms.Button();
            this.createDtmBtn = new System.Windows.Forms.Button();
            this.drapeBtn = new System.Windows.Forms.Button();
            this.flipBtn = new System.Windows.Forms.Button();
            this.drawBtn = new System.Windows.Forms.Button();
            this.triangulateBtn = new System.Windows.Forms.Button();
            this.buttonExportAscii = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dtmNumOfPointsLB = new System.Windows.Forms.Label();
            this.dtmNameTB = new System.Windows.Forms.TextBox();
            this.selectDtmCB = new System.Windows.Forms.ComboBox();
            this.exportGB = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.markBtn = new System.Windows.Forms.Button();
            this.slopeBtn = new System.Windows.Forms.Button();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.massCalculationBtn = new System.Windows.Forms.Button();
            this.intersectTerrainBtn = new System.Windows.Forms.Button();
            this.selectionGB.SuspendLayout();
            this.boundaryGB.SuspendLayout();
            this.importGB.SuspendLayout();
            this.drawGB.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.exportGB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            this.SuspendLayout();
            // 
            // selectionGB
            // 
            this.selectionGB.Controls.Add(this.facesSelectedLB);
            this.selectionGB.Controls.Add(this.breaklinesSelectedLB);
            this.selectionGB.Controls.Add(this.pointsSelectedLB);
            this.selectionGB.Controls.Add(this.selectFacesBtn);
            this.selectionGB.Controls.Add(this.selectBreaklinesBtn);
            this.selectionGB.Controls.Add(this.selectPointsBtn);
            this.selectionGB.Location = new System.Drawing.Point(12, 141);
            this.selectionGB.Name = "selectionGB";
            this.selectionGB.Size = new System.Drawing.Size(201, 100);
            this.selectionGB.TabIndex = 1;
            this.selectionGB.TabStop = false;
            this.selectionGB.Text = "Definition";
            // 
            // facesSelectedLB
            // 
            this.facesSelectedLB.Location = new System.Drawing.Point(137, 77);
            this.facesSelectedLB.Name = "facesSelectedLB";
            this.facesSelectedLB.Size = new System.Drawing.Size(45, 13);
            this.facesSelectedLB.TabIndex = 5;
            this.facesSelectedLB.Text = "0";
            this.facesSelectedLB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // breaklinesSelectedLB
            // 
            this.breaklinesSelectedLB.Location = new System.Drawing.Point(74, 77);
            this.breaklinesSelectedLB.Name = "breaklinesSelectedLB";
            this.breaklinesSelectedLB.Size = new System.Drawing.Size(45, 13);
            this.breaklinesSelectedLB.TabIndex = 4;
            this.breaklinesSelectedLB.Text = "0";
            this.breaklinesSelectedLB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pointsSelectedLB
            // 
            this.pointsSelectedLB.Location = new System.Drawing.Point(13, 77);
            this.pointsSelectedLB.Name = "pointsSelectedLB";
            this.pointsSelectedLB.Size = new System.Drawing.Size(43, 13);
            this.pointsSelectedLB.TabIndex = 3;
            this.pointsSelectedLB.Text = "0";
            this.pointsSelectedLB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // selectFacesBtn
            // 
            this.selectFacesBtn.BackgroundImage = global::DTM.Properties.Resources._3d_faces;
            this.selectFacesBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.selectFacesBtn.Location = new System.Drawing.Point(137, 21);
            this.selectFacesBtn.Name = "selectFacesBtn";
            this.selectFacesBtn.Size = new System.Drawing.Size(45, 45);
            this.selectFacesBtn.TabIndex = 2;
            this.toolTip1.SetToolTip(this.selectFacesBtn, "Auswahl von Dreiecken/3D-Flächen/Anzahl");
            this.selectFacesBtn.UseVisualStyleBackColor = true;
            this.selectFacesBtn.Click += new System.EventHandler(this.selectFacesBtn_Click);
            // 
            // selectBreaklinesBtn
            // 
            this.selectBreaklinesBtn.BackgroundImage = global::DTM.Properties.Resources.breaklines;
            this.selectBreaklinesBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.selectBreaklinesBtn.Location = new System.Drawing.Point(74, 21);
            this.selectBreaklinesBtn.Name = "selectBreaklinesBtn";
            this.selectBreaklinesBtn.Size = new System.Drawing.Size(45, 45);
            this.selectBreaklinesBtn.TabIndex = 1;
            this.toolTip1.SetToolTip(this.selectBreaklinesBtn, "Auswahl von Bruchkanten/Anzahl");
            this.selectBreaklinesBtn.UseVisualStyleBackColor = true;
            this.selectBreaklinesBtn.Click += new System.EventHandler(this.selectBreaklinesBtn_Click);
            // 
            // selectPointsBtn
            // 
            this.selectPointsBtn.BackgroundImage = global::DTM.Properties.Resources.points;
            this.selectPointsBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.selectPointsBtn.Location = new System.Drawing.Point(11, 21);
            this.selectPointsBtn.Name = "selectPointsBtn";
            this.selectPointsBtn.Size = new System.Drawing.Size(45, 45);
            this.selectPointsBtn.TabIndex = 0;
            this.toolTip1.SetToolTip(this.selectPointsBtn, "Auswahl von Punkten/Punktblöcken/Anzahl");
            this.selectPointsBtn.UseVisualStyleBackColor = true;
            this.selectPointsBtn.Click += new System.EventHandler(this.selectPointsBtn_Click);
            // 
            // boundaryGB
            // 
            this.boundaryGB.Controls.Add(this.innerBoundaryLB);
            this.boundaryGB.Controls.Add(this.outerBoundaryLB);
            this.boundaryGB.Controls.Add(this.innerBoundaryBtn);
            this.boundaryGB.Controls.Add(this.outerBoundaryBtn);
            this.boundaryGB.Location = new System.Drawing.Point(241, 141);
            this.boundaryGB.Name = "boundaryGB";
            this.boundaryGB.Size = new System.Drawing.Size(140, 100);
            this.boundaryGB.TabIndex = 6;
            this.boundaryGB.TabStop = false;
            this.boundaryGB.Text = "Grenze";
            // 
            // innerBoundaryLB
            // 
            this.innerBoundaryLB.Location = new System.Drawing.Point(74, 77);
            this.innerBoundaryLB.Name = "innerBoundaryLB";
            this.innerBoundaryLB.Size = new System.Drawing.Size(45, 13);
            this.innerBoundaryLB.TabIndex = 4;
            this.innerBoundaryLB.Text = "0";
            this.innerBoundaryLB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // outerBoundaryLB
            // 
            this.outerBoundaryLB.Location = new System.Drawing.Point(11, 77);
            this.outerBoundaryLB.Name = "outerBoundaryLB";
            this.outerBoundaryLB.Size = new System.Drawing.Size(45, 13);
            this.outerBoundaryLB.TabIndex = 3;
            this.outerBoundaryLB.Text = "0";
            this.outerBoundaryLB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // innerBoundaryBtn
            // 
            this.innerBoundaryBtn.BackgroundImage = global::DTM.Properties.Resources.inner;
            this.innerBoundaryBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.innerBoundaryBtn.Location = new System.Drawing.Point(74, 21);
            this.innerBoundaryBtn.Name = "innerBoundaryBtn";
            this.innerBoundaryBtn.Size = new System.Drawing.Size(45, 45);
            this.innerBoundaryBtn.TabIndex = 1;
            this.toolTip1.SetToolTip(this.innerBoundaryBtn, "Definition Innen-Umring(e)/Anzahl");
            this.innerBoundaryBtn.UseVisualStyleBackColor = true;
            this.innerBoundaryBtn.Click += new System.EventHandler(this.innerBoundaryBtn_Click);
            // 
            // outerBoundaryBtn
            // 
            this.outerBoundaryBtn.BackgroundImage = global::DTM.Properties.Resources.outer;
            this.outerBoundaryBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.outerBoundaryBtn.Location = new System.Drawing.Point(11, 21);
            this.outerBoundaryBtn.Name = "outerBoundaryBtn";
            this.outerBoundaryBtn.Size = new System.Drawing.Size(45, 45);
            this.outerBoundaryBtn.TabIndex = 0;
            this.toolTip1.SetToolTip(this.outerBoundaryBtn, "Definition Aussen-Umring(e)/Anzahl");
            this.outerBoundaryBtn.UseVisualStyleBackColor = true;
            this.outerBoundaryBtn.Click += new System.EventHandler(this.outerBoundaryBtn_Click);
            // 
            // importGB
            // 
            this.importGB.Controls.Add(this.label3);
            this.importGB.Controls.Add(this.label1);
            this.importGB.Controls.Add(this.importXmlBtn);
            this.importGB.Controls.Add(this.importRebBtn);
            this.importGB.Location = new System.Drawing.Point(255, 296);
            this.importGB.Name = "importGB";
            this.importGB.Size = new System.Drawing.Size(128, 138);
            this.importGB.TabIndex = 7;
            this.importGB.TabStop = false;
            this.importGB.Text = "Import";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(62, 94);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 13);
            this.label3.TabIndex = 24;
            this.label3.Text = "REB";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(65, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Land XML";
            // 
            // importXmlBtn
            // 
            this.importXmlBtn.BackgroundImage = global::DTM.Properties.Resources.xml_import;
            this.importXmlBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.importXmlBtn.Location = new System.Drawing.Point(11, 21);
            this.importXmlBtn.Name = "importXmlBtn";
            this.importXmlBtn.Size = new System.Drawing.Size(45, 45);
            this.importXmlBtn.TabIndex = 0;
            this.toolTip1.SetToolTip(this.importXmlBtn, "Import von Dateien im LandXML Format");
            this.importXmlBtn.UseVisualStyleBackColor = true;
            this.importXmlBtn.Click += new System.EventHandler(this.importXmlBtn_Click);
            // 
            // importRebBtn
            // 
            this.importRebBtn.BackgroundImage = global::DTM.Properties.Resources.xml_import;
            this.importRebBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.importRebBtn.Location = new System.Drawing.Point(11, 78);
            this.importRebBtn.Name = "importRebBtn";
            this.importRebBtn.Size = new System.Drawing.Size(45, 45);
            this.importRebBtn.TabIndex = 23;
            this.toolTip1.SetToolTip(this.importRebBtn, "Import von Dateien im REB Format 22.013 ");
            this.importRebBtn.UseVisualStyleBackColor = true;
            this.importRebBtn.Click += new System.EventHandler(this.importRebBtn_Click);
            // 
            // drawGB
            // 
            this.drawGB.Controls.Add(this.drawOptionsBtn);
            this.drawGB.Controls.Add(this.selectDrawCB);
            this.drawGB.Location = new System.Drawing.Point(13, 279);
            this.drawGB.Name = "drawGB";
            this.drawGB.Size = new System.Drawing.Size(200, 84);
            this.drawGB.TabIndex = 8;
            this.drawGB.TabStop = false;
            this.drawGB.Text = "Darstellung";
            // 
            // drawOptionsBtn
            // 
            this.drawOptionsBtn.Enabled = false;
            this.drawOptionsBtn.Location = new System.Drawing.Point(151, 37);
            this.drawOptionsBtn.Name = "drawOptionsBtn";
            this.drawOptionsBtn.Size = new System.Drawing.Size(36, 23);
            this.drawOptionsBtn.TabIndex = 9;
            this.drawOptionsBtn.Text = "Opt";
            this.drawOptionsBtn.UseVisualStyleBackColor = true;
            this.drawOptionsBtn.Click += new System.EventHandler(this.drawOptionsBtn_Click);
            // 
            // selectDrawCB
            // 
            this.selectDrawCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectDrawCB.FormattingEnabled = true;
            this.selectDrawCB.Items.AddRange(new object[] {
            "Keine",
            "Linien",
            "3D-Flächen",
            "Vielflächennetz",
            "SubD Mesh",
            "Umring",
            "Vierecksnetz/Grid",
            "Höhenschichten"});
            this.selectDrawCB.Location = new System.Drawing.Point(10, 37);
            this.selectDrawCB.Name = "selectDrawCB";
            this.selectDrawCB.Size = new System.Drawing.Size(130, 21);
            this.selectDrawCB.TabIndex = 9;
            this.selectDrawCB.SelectedIndexChanged += new System.EventHandler(this.selectDrawCB_SelectedIndexChanged);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelBtn.Location = new System.Drawing.Point(568, 454);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 13;
            this.cancelBtn.Text = "Beenden";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // exportRebBtn
            // 
            this.exportRebBtn.BackgroundImage = global::DTM.Properties.Resources.xml_export;
            this.exportRebBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.exportRebBtn.Location = new System.Drawing.Point(11, 78);
            this.exportRebBtn.Name = "exportRebBtn";
            this.exportRebBtn.Size = new System.Drawing.Size(45, 45);
            this.exportRebBtn.TabIndex = 24;
            this.toolTip1.SetToolTip(this.exportRebBtn, "Export von Dateien im REB Format 22.013 ");
            this.exportRebBtn.UseVisualStyleBackColor = true;
            this.exportRebBtn.Click += new System.EventHandler(this.exportRebBtn_Click);
            // 
            // exportXmlBtn
            // 
            this.exportXmlBtn.BackgroundImage = global::DTM.Properties.Resources.xml_export;
            this.exportXmlBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.exportXmlBtn.Location = new System.Drawing.Point(11, 19);
            this.exportXmlBtn.Name = "exportXmlBtn";
            this.exportXmlBtn.Size = new System.Drawing.Size(45, 45);
            this.exportXmlBtn.TabIndex = 1;
            this.toolTip1.SetToolTip(this.exportXmlBtn, "Export von Dateien im LandXML Format");
            this.exportXmlBtn.UseVisualStyleBackColor = true;
            this.exportXmlBtn.Click += new System.EventHandler(this.exportXmlBtn_Click);
            // 
            // deleteBtn
            // 
            this.deleteBtn.BackgroundImage = global::DTM.Properties.Resources.cancel;
            this.deleteBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.deleteBtn.Location = new System.Drawing.Point(227, 21);
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.Size = new System.Drawing.Size(33, 33);
            this.deleteBtn.TabIndex = 13;
            this.toolTip1.SetToolTip(this.deleteBtn, "Löschen");
            this.deleteBtn.UseVisualStyleBackColor = true;
            this.deleteBtn.Click += new System.EventHandler(this.deleteBtn_Click);
            // 
            // renameBtn
            // 
            this.renameBtn.BackgroundImage = global::DTM.Properties.Resources.edit;
            this.renameBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.renameBtn.Location = new System.Drawing.Point(176, 21);
            this.renameBtn.Name = "renameBtn";
            this.renameBtn.Size = new System.Drawing.Size(33, 33);
            this.renameBtn.TabIndex = 12;
            this.toolTip1.SetToolTip(this.renameBtn, "Umbenennen");
            this.renameBtn.UseVisualStyleBackColor = true;
            this.renameBtn.Click += new System.EventHandler(this.renameBtn_Click);
            // 
            // createDtmBtn
            // 
            this.createDtmBtn.BackgroundImage = global::DTM.Properties.Resources.plus;
            this.createDtmBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.createDtmBtn.Location = new System.Drawing.Point(126, 21);
            this.createDtmBtn.Name = "createDtmBtn";
            this.createDtmBtn.Size = new System.Drawing.Size(33, 33);
            this.createDtmBtn.TabIndex = 9;
            this.toolTip1.SetToolTip(this.createDtmBtn, "Erstellen");
            this.createDtmBtn.UseVisualStyleBackColor = true;
            this.createDtmBtn.Click += new System.EventHandler(this.createDtmBtn_Click);
            // 
            // drapeBtn
            // 
            this.drapeBtn.Image = global::DTM.Properties.Resources.drape;
            this.drapeBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.drapeBtn.Location = new System.Drawing.Point(544, 229);
            this.drapeBtn.Name = "drapeBtn";
            this.drapeBtn.Size = new System.Drawing.Size(99, 52);
            this.drapeBtn.TabIndex = 12;
            this.drapeBtn.Text = "DRAPE";
            this.drapeBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.drapeBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.drapeBtn, "Projektion von Linien/Polylinien auf die aktuelle Geländemodell-Oberfläche");
            this.drapeBtn.UseVisualStyleBackColor = true;
            this.drapeBtn.Click += new System.EventHandler(this.drapeBtn_Click);
            // 
            // flipBtn
            // 
            this.flipBtn.Image = global::DTM.Properties.Resources.flip;
            this.flipBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.flipBtn.Location = new System.Drawing.Point(544, 162);
            this.flipBtn.Name = "flipBtn";
            this.flipBtn.Size = new System.Drawing.Size(99, 52);
            this.flipBtn.TabIndex = 11;
            this.flipBtn.Text = "FLIP";
            this.flipBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.flipBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.flipBtn, "Kantenausrichtung bei 3D-Flächen vertauschen");
            this.flipBtn.UseVisualStyleBackColor = true;
            this.flipBtn.Click += new System.EventHandler(this.flipBtn_Click);
            // 
            // drawBtn
            // 
            this.drawBtn.Image = global::DTM.Properties.Resources.draw;
            this.drawBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.drawBtn.Location = new System.Drawing.Point(426, 229);
            this.drawBtn.Name = "drawBtn";
            this.drawBtn.Size = new System.Drawing.Size(99, 52);
            this.drawBtn.TabIndex = 10;
            this.drawBtn.Text = "DRAW";
            this.drawBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.drawBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.drawBtn, "Zeichnet gewählte Darstellung aus internem Modell");
            this.drawBtn.UseVisualStyleBackColor = true;
            this.drawBtn.Click += new System.EventHandler(this.drawBtn_Click);
            // 
            // triangulateBtn
            // 
            this.triangulateBtn.Image = global::DTM.Properties.Resources.breaklines;
            this.triangulateBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.triangulateBtn.Location = new System.Drawing.Point(426, 162);
            this.triangulateBtn.Name = "triangulateBtn";
            this.triangulateBtn.Size = new System.Drawing.Size(99, 52);
            this.triangulateBtn.TabIndex = 9;
            this.triangulateBtn.Text = "TIN";
            this.triangulateBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.triangulateBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.triangulateBtn, "Berechnet das Modell aus zuvor gewählter Definition ");
            this.triangulateBtn.UseVisualStyleBackColor = true;
            this.triangulateBtn.Click += new System.EventHandler(this.triangulateBtn_Click);
            // 
            // buttonExportAscii
            // 
            this.buttonExportAscii.BackgroundImage = global::DTM.Properties.Resources.xml_export;
            this.buttonExportAscii.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonExportAscii.Location = new System.Drawing.Point(13, 137);
            this.buttonExportAscii.Name = "buttonExportAscii";
            this.buttonExportAscii.Size = new System.Drawing.Size(45, 45);
            this.buttonExportAscii.TabIndex = 26;
            this.toolTip1.SetToolTip(this.buttonExportAscii, "Export von ASCII format");
            this.buttonExportAscii.UseVisualStyleBackColor = true;
            this.buttonExportAscii.Click += new System.EventHandler(this.buttonExportAscii_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.deleteBtn);
            this.groupBox1.Controls.Add(this.renameBtn);
            this.groupBox1.Controls.Add(this.dtmNumOfPointsLB);
            this.groupBox1.Controls.Add(this.dtmNameTB);
            this.groupBox1.Controls.Add(this.createDtmBtn);
            this.groupBox1.Controls.Add(this.selectDtmCB);
            this.groupBox1.Location = new System.Drawing.Point(13, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(273, 109);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Horizont Manager";
            // 
            // dtmNumOfPointsLB
            // 
            this.dtmNumOfPointsLB.AutoSize = true;
            this.dtmNumOfPointsLB.Location = new System.Drawing.Point(123, 68);
            this.dtmNumOfPointsLB.Name = "dtmNumOfPointsLB";
            this.dtmNumOfPointsLB.Size = new System.Drawing.Size(36, 13);
            this.dtmNumOfPointsLB.TabIndex = 11;
            this.dtmNumOfPointsLB.Text = "Empty";
            // 
            // dtmNameTB
            // 
            this.dtmNameTB.Location = new System.Drawing.Point(10, 28);
            this.dtmNameTB.Name = "dtmNameTB";
            this.dtmNameTB.Size = new System.Drawing.Size(100, 20);
            this.dtmNameTB.TabIndex = 10;
            // 
            // selectDtmCB
            // 
            this.selectDtmCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectDtmCB.FormattingEnabled = true;
            this.selectDtmCB.Location = new System.Drawing.Point(10, 65);
            this.selectDtmCB.Name = "selectDtmCB";
            this.selectDtmCB.Size = new System.Drawing.Size(100, 21);
            this.selectDtmCB.TabIndex = 9;
            this.selectDtmCB.SelectedIndexChanged += new System.EventHandler(this.selectDtmCB_SelectedIndexChanged);
            // 
            // exportGB
            // 
            this.exportGB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.exportGB.Controls.Add(this.label5);
            this.exportGB.Controls.Add(this.buttonExportAscii);
            this.exportGB.Controls.Add(this.label4);
            this.exportGB.Controls.Add(this.label2);
            this.exportGB.Controls.Add(this.exportRebBtn);
            this.exportGB.Controls.Add(this.exportXmlBtn);
            this.exportGB.Location = new System.Drawing.Point(413, 296);
            this.exportGB.Name = "exportGB";
            this.exportGB.Size = new System.Drawing.Size(128, 193);
            this.exportGB.TabIndex = 25;
            this.exportGB.TabStop = false;
            this.exportGB.Text = "Export";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(68, 152);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(34, 13);
            this.label5.TabIndex = 27;
            this.label5.Text = "ASCII";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(68, 94);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 13);
            this.label4.TabIndex = 25;
            this.label4.Text = "REB";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(68, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Land XML";
            // 
            // markBtn
            // 
            this.markBtn.Image = global::DTM.Properties.Resources.labeling;
            this.markBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.markBtn.Location = new System.Drawing.Point(544, 33);
            this.markBtn.Name = "markBtn";
            this.markBtn.Size = new System.Drawing.Size(99, 35);
            this.markBtn.TabIndex = 26;
            this.markBtn.Text = "Beschriftung";
            this.markBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.markBtn.UseVisualStyleBackColor = true;
            this.markBtn.Click += new System.EventHandler(this.markBtn_Click);
            // 
            // slopeBtn
            // 
            this.slopeBtn.Image = global::DTM.Properties.Resources.slope;
            this.slopeBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.slopeBtn.Location = new System.Drawing.Point(544, 84);
            this.slopeBtn.Name = "slopeBtn";
            this.slopeBtn.Size = new System.Drawing.Size(99, 35);
            this.slopeBtn.TabIndex = 14;
            this.slopeBtn.Text = "Böschung";
            this.slopeBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.slopeBtn.UseVisualStyleBackColor = true;
            this.slopeBtn.Click += new System.EventHandler(this.slopeBtn_Click);
            // 
            // pictureBox6
            // 
            this.pictureBox6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox6.BackgroundImage = global::DTM.Properties.Resources._talnorio_logo;
            this.pictureBox6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox6.Location = new System.Drawing.Point(578, 390);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(65, 41);
            this.pictureBox6.TabIndex = 16;
            this.pictureBox6.TabStop = false;
            // 
            // massCalculationBtn
            // 
            this.massCalculationBtn.Image = global::DTM.Properties.Resources.masses;
            this.massCalculationBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.massCalculationBtn.Location = new System.Drawing.Point(426, 84);
            this.massCalculationBtn.Name = "massCalculationBtn";
            this.massCalculationBtn.Size = new System.Drawing.Size(99, 35);
            this.massCalculationBtn.TabIndex = 27;
            this.massCalculationBtn.Text = "Massen";
            this.massCalculationBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.massCalculationBtn.UseVisualStyleBackColor = true;
            this.massCalculationBtn.Click += new System.EventHandler(this.massCalculationBtn_Click);
            // 
            // intersectTerrainBtn
            // 
            this.intersectTerrainBtn.Image = global::DTM.Properties.Resources.cutting_lines;
            this.intersectTerrainBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.intersectTerrainBtn.Location = new System.Drawing.Point(426, 33);
            this.intersectTerrainBtn.Name = "intersectTerrainBtn";
            this.intersectTerrainBtn.Size = new System.Drawing.Size(99, 35);
            this.intersectTerrainBtn.TabIndex = 28;
            this.intersectTerrainBtn.Text = "Schnittlinien";
            this.intersectTerrainBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.intersectTerrainBtn.UseVisualStyleBackColor = true;
            this.intersectTerrainBtn.Click += new System.EventHandler(this.intersectTerrainBtn_Click);
            // 
            // DtmNewDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(656, 503);
            this.Controls.Add(this.intersectTerrainBtn);
            this.Controls.Add(this.massCalculationBtn);
            this.Controls.Add(this.markBtn);
            this.Controls.Add(this.exportGB);
            this.Controls.Add(this.slopeBtn);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pictureBox6);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.drapeBtn);
            this.Controls.Add(this.flipBtn);
            this.Controls.Add(this.drawBtn);
            this.Controls.Add(this.triangulateBtn);
            this.Controls.Add(this.drawGB);
            this.Controls.Add(this.importGB);
            this.Controls.Add(this.boundaryGB);
            this.Controls.Add(this.selectionGB);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "DtmNewDialog";
            this.Text = "Digitales Geländemodell 2";
            this.selectionGB.ResumeLayout(false);
            this.boundaryGB.ResumeLayout(false);
            this.importGB.ResumeLayout(false);
            this.importGB.PerformLayout();
            this.drawGB.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.exportGB.ResumeLayout(false);
            this.exportGB.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button selectPointsBtn;
        private System.Windows.Forms.GroupBox selectionGB;
        private System.Windows.Forms.Label facesSelectedLB;
        private System.Windows.Forms.Label breaklinesSelectedLB;
        private System.Windows.Forms.Label pointsSelectedLB;
        private System.Windows.Forms.Button selectFacesBtn;
        private System.Windows.Forms.Button selectBreaklinesBtn;
        private System.Windows.Forms.GroupBox boundaryGB;
        private System.Windows.Forms.Label innerBoundaryLB;
        private System.Windows.Forms.Label outerBoundaryLB;
        private System.Windows.Forms.Button innerBoundaryBtn;
        private System.Windows.Forms.Button outerBoundaryBtn;
        private System.Windows.Forms.GroupBox importGB;
        private System.Windows.Forms.Button exportXmlBtn;
        private System.Windows.Forms.Button importXmlBtn;
        private System.Windows.Forms.GroupBox drawGB;
        private System.Windows.Forms.Button drawOptionsBtn;
        private System.Windows.Forms.ComboBox selectDrawCB;
        private System.Windows.Forms.Button triangulateBtn;
        private System.Windows.Forms.Button drawBtn;
        private System.Windows.Forms.Button flipBtn;
        private System.Windows.Forms.Button drapeBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label dtmNumOfPointsLB;
        private System.Windows.Forms.TextBox dtmNameTB;
        private System.Windows.Forms.Button createDtmBtn;
        private System.Windows.Forms.ComboBox selectDtmCB;
        private System.Windows.Forms.Button deleteBtn;
        private System.Windows.Forms.Button renameBtn;
        private System.Windows.Forms.Button slopeBtn;
        private System.Windows.Forms.Button importRebBtn;
        private System.Windows.Forms.Button exportRebBtn;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox exportGB;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button markBtn;
        private System.Windows.Forms.Button massCalculationBtn;
        private System.Windows.Forms.Button intersectTerrainBtn;
        private System.Windows.Forms.Button buttonExportAscii;
        private System.Windows.Forms.Label label5;
    }
}
