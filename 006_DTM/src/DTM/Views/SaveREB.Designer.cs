namespace DTM.DTM.Views
{
    partial class SaveREB
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveREB));
            this.checkBox00 = new System.Windows.Forms.CheckBox();
            this.checkBox45 = new System.Windows.Forms.CheckBox();
            this.checkBox57 = new System.Windows.Forms.CheckBox();
            this.checkBox58 = new System.Windows.Forms.CheckBox();
            this.textBoxComment = new System.Windows.Forms.TextBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.checkBox59 = new System.Windows.Forms.CheckBox();
            this.checkBox99 = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxKWXY = new System.Windows.Forms.TextBox();
            this.textBoxKWZ = new System.Windows.Forms.TextBox();
            this.dataGridViewExportSurfaces = new System.Windows.Forms.DataGridView();
            this.dataGridViewPositions = new System.Windows.Forms.DataGridView();
            this.ColumnTextOutput = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnHorizont1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColumnHorizont2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.buttonPositionUp = new System.Windows.Forms.Button();
            this.buttonPositionDown = new System.Windows.Forms.Button();
            this.buttonAddPosition = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.checkBox49 = new System.Windows.Forms.CheckBox();
            this.ColumnExport = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnExportName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewExportSurfaces)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPositions)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBox00
            // 
            this.checkBox00.AutoSize = true;
            this.checkBox00.Location = new System.Drawing.Point(41, 28);
            this.checkBox00.Name = "checkBox00";
            this.checkBox00.Size = new System.Drawing.Size(253, 17);
            this.checkBox00.TabIndex = 0;
            this.checkBox00.Text = "DA00 (Überschrift des Berechnungsabschnittes)";
            this.checkBox00.UseVisualStyleBackColor = true;
            // 
            // checkBox45
            // 
            this.checkBox45.AutoSize = true;
            this.checkBox45.Location = new System.Drawing.Point(41, 87);
            this.checkBox45.Name = "checkBox45";
            this.checkBox45.Size = new System.Drawing.Size(182, 17);
            this.checkBox45.TabIndex = 1;
            this.checkBox45.Text = "DA45 (Koordinaten - Verzeichnis)";
            this.checkBox45.UseVisualStyleBackColor = true;
            // 
            // checkBox57
            // 
            this.checkBox57.AutoSize = true;
            this.checkBox57.Location = new System.Drawing.Point(41, 161);
            this.checkBox57.Name = "checkBox57";
            this.checkBox57.Size = new System.Drawing.Size(183, 17);
            this.checkBox57.TabIndex = 2;
            this.checkBox57.Text = "DA57 (Kontrollwerte, Konstanten)";
            this.checkBox57.UseVisualStyleBackColor = true;
            // 
            // checkBox58
            // 
            this.checkBox58.AutoSize = true;
            this.checkBox58.Location = new System.Drawing.Point(41, 241);
            this.checkBox58.Name = "checkBox58";
            this.checkBox58.Size = new System.Drawing.Size(242, 17);
            this.checkBox58.TabIndex = 3;
            this.checkBox58.Text = "DA58 (Dreiecksmaschen der Bodenhorizonte)";
            this.checkBox58.UseVisualStyleBackColor = true;
            // 
            // textBoxComment
            // 
            this.textBoxComment.Location = new System.Drawing.Point(60, 51);
            this.textBoxComment.Name = "textBoxComment";
            this.textBoxComment.Size = new System.Drawing.Size(340, 20);
            this.textBoxComment.TabIndex = 4;
            this.textBoxComment.Text = "22.013";
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.Location = new System.Drawing.Point(556, 22);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 5;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // checkBox59
            // 
            this.checkBox59.AutoSize = true;
            this.checkBox59.Location = new System.Drawing.Point(41, 273);
            this.checkBox59.Name = "checkBox59";
            this.checkBox59.Size = new System.Drawing.Size(146, 17);
            this.checkBox59.TabIndex = 6;
            this.checkBox59.Text = "DA59 (Positionsangaben)";
            this.checkBox59.UseVisualStyleBackColor = true;
            this.checkBox59.CheckedChanged += new System.EventHandler(this.checkBox59_CheckedChanged);
            // 
            // checkBox99
            // 
            this.checkBox99.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBox99.AutoSize = true;
            this.checkBox99.Location = new System.Drawing.Point(41, 482);
            this.checkBox99.Name = "checkBox99";
            this.checkBox99.Size = new System.Drawing.Size(227, 17);
            this.checkBox99.TabIndex = 7;
            this.checkBox99.Text = "DA99 (Ende des Berechnungsabschnittes)";
            this.checkBox99.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(556, 51);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Abbrechen";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(77, 184);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = " Kontrollwert KWXY";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(77, 211);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(93, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = " Kontrollwert KWZ";
            // 
            // textBoxKWXY
            // 
            this.textBoxKWXY.Location = new System.Drawing.Point(199, 181);
            this.textBoxKWXY.Name = "textBoxKWXY";
            this.textBoxKWXY.ReadOnly = true;
            this.textBoxKWXY.Size = new System.Drawing.Size(77, 20);
            this.textBoxKWXY.TabIndex = 11;
            // 
            // textBoxKWZ
            // 
            this.textBoxKWZ.Location = new System.Drawing.Point(199, 208);
            this.textBoxKWZ.Name = "textBoxKWZ";
            this.textBoxKWZ.ReadOnly = true;
            this.textBoxKWZ.Size = new System.Drawing.Size(77, 20);
            this.textBoxKWZ.TabIndex = 12;
            // 
            // dataGridViewExportSurfaces
            // 
            this.dataGridViewExportSurfaces.AllowUserToAddRows = false;
            this.dataGridViewExportSurfaces.AllowUserToDeleteRows = false;
            this.dataGridViewExportSurfaces.AllowUserToResizeRows = false;
            this.dataGridViewExportSurfaces.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.dataGridViewExportSurfaces.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewExportSurfaces.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnExport,
            this.ColumnName,
            this.ColumnExportName});
            this.dataGridViewExportSurfaces.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridViewExportSurfaces.Location = new System.Drawing.Point(407, 123);
            this.dataGridViewExportSurfaces.Name = "dataGridViewExportSurfaces";
            this.dataGridViewExportSurfaces.RowHeadersVisible = false;
            this.dataGridViewExportSurfaces.Size = new System.Drawing.Size(234, 167);
            this.dataGridViewExportSurfaces.TabIndex = 13;
            // 
            // dataGridViewPositions
            // 
            this.dataGridViewPositions.AllowUserToAddRows = false;
            this.dataGridViewPositions.AllowUserToDeleteRows = false;
            this.dataGridViewPositions.AllowUserToResizeRows = false;
            this.dataGridViewPositions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.dataGridViewPositions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewPositions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnTextOutput,
            this.ColumnHorizont1,
            this.ColumnHorizont2});
            this.dataGridViewPositions.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridViewPositions.Location = new System.Drawing.Point(88, 303);
            this.dataGridViewPositions.MultiSelect = false;
            this.dataGridViewPositions.Name = "dataGridViewPositions";
            this.dataGridViewPositions.RowHeadersVisible = false;
            this.dataGridViewPositions.Size = new System.Drawing.Size(206, 127);
            this.dataGridViewPositions.TabIndex = 14;
            // 
            // ColumnTextOutput
            // 
            this.ColumnTextOutput.HeaderText = "Pos-Nr.";
            this.ColumnTextOutput.Name = "ColumnTextOutput";
            this.ColumnTextOutput.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnTextOutput.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColumnTextOutput.Width = 70;
            // 
            // ColumnHorizont1
            // 
            this.ColumnHorizont1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColumnHorizont1.DefaultCellStyle = dataGridViewCellStyle1;
            this.ColumnHorizont1.FillWeight = 1F;
            this.ColumnHorizont1.HeaderText = "Oben";
            this.ColumnHorizont1.Name = "ColumnHorizont1";
            this.ColumnHorizont1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnHorizont1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // ColumnHorizont2
            // 
            this.ColumnHorizont2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColumnHorizont2.DefaultCellStyle = dataGridViewCellStyle2;
            this.ColumnHorizont2.FillWeight = 1F;
            this.ColumnHorizont2.HeaderText = "Unten";
            this.ColumnHorizont2.Name = "ColumnHorizont2";
            this.ColumnHorizont2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnHorizont2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // buttonPositionUp
            // 
            this.buttonPositionUp.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonPositionUp.BackgroundImage = global::DTM.Properties.Resources.up;
            this.buttonPositionUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonPositionUp.Location = new System.Drawing.Point(221, 436);
            this.buttonPositionUp.Name = "buttonPositionUp";
            this.buttonPositionUp.Size = new System.Drawing.Size(30, 30);
            this.buttonPositionUp.TabIndex = 18;
            this.buttonPositionUp.UseVisualStyleBackColor = true;
            this.buttonPositionUp.Click += new System.EventHandler(this.buttonPositionUp_Click);
            // 
            // buttonPositionDown
            // 
            this.buttonPositionDown.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonPositionDown.BackgroundImage = global::DTM.Properties.Resources.down;
            this.buttonPositionDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonPositionDown.Location = new System.Drawing.Point(264, 436);
            this.buttonPositionDown.Name = "buttonPositionDown";
            this.buttonPositionDown.Size = new System.Drawing.Size(30, 30);
            this.buttonPositionDown.TabIndex = 17;
            this.buttonPositionDown.UseVisualStyleBackColor = true;
            this.buttonPositionDown.Click += new System.EventHandler(this.buttonPositionDown_Click);
            // 
            // buttonAddPosition
            // 
            this.buttonAddPosition.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonAddPosition.BackgroundImage = global::DTM.Properties.Resources.add;
            this.buttonAddPosition.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonAddPosition.Location = new System.Drawing.Point(88, 436);
            this.buttonAddPosition.Name = "buttonAddPosition";
            this.buttonAddPosition.Size = new System.Drawing.Size(30, 30);
            this.buttonAddPosition.TabIndex = 16;
            this.buttonAddPosition.UseVisualStyleBackColor = true;
            this.buttonAddPosition.Click += new System.EventHandler(this.buttonAddPosition_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonDelete.BackgroundImage = global::DTM.Properties.Resources.remove;
            this.buttonDelete.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonDelete.Location = new System.Drawing.Point(131, 436);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(30, 30);
            this.buttonDelete.TabIndex = 15;
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // checkBox49
            // 
            this.checkBox49.AutoSize = true;
            this.checkBox49.Location = new System.Drawing.Point(41, 123);
            this.checkBox49.Name = "checkBox49";
            this.checkBox49.Size = new System.Drawing.Size(162, 17);
            this.checkBox49.TabIndex = 19;
            this.checkBox49.Text = "DA49 (Bruchkanten, Umring)";
            this.checkBox49.UseVisualStyleBackColor = true;
            // 
            // ColumnExport
            // 
            this.ColumnExport.HeaderText = "Export";
            this.ColumnExport.Name = "ColumnExport";
            this.ColumnExport.Visible = false;
            this.ColumnExport.Width = 50;
            // 
            // ColumnName
            // 
            this.ColumnName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.ColumnName.DefaultCellStyle = dataGridViewCellStyle3;
            this.ColumnName.FillWeight = 91.15646F;
            this.ColumnName.HeaderText = "Horizont-Name";
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            // 
            // ColumnExportName
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColumnExportName.DefaultCellStyle = dataGridViewCellStyle4;
            this.ColumnExportName.FillWeight = 108.8435F;
            this.ColumnExportName.HeaderText = "Kennzahl";
            this.ColumnExportName.Name = "ColumnExportName";
            this.ColumnExportName.Width = 90;
            // 
            // SaveREB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(653, 524);
            this.Controls.Add(this.checkBox49);
            this.Controls.Add(this.buttonPositionUp);
            this.Controls.Add(this.buttonPositionDown);
            this.Controls.Add(this.buttonAddPosition);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.dataGridViewPositions);
            this.Controls.Add(this.dataGridViewExportSurfaces);
            this.Controls.Add(this.textBoxKWZ);
            this.Controls.Add(this.textBoxKWXY);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.checkBox99);
            this.Controls.Add(this.checkBox59);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.textBoxComment);
            this.Controls.Add(this.checkBox58);
            this.Controls.Add(this.checkBox57);
            this.Controls.Add(this.checkBox45);
            this.Controls.Add(this.checkBox00);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(669, 1000);
            this.MinimumSize = new System.Drawing.Size(669, 524);
            this.Name = "SaveREB";
            this.Text = "REB Export (22.013)";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewExportSurfaces)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPositions)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox checkBox00;
        private System.Windows.Forms.CheckBox checkBox45;
        private System.Windows.Forms.CheckBox checkBox57;
        private System.Windows.Forms.CheckBox checkBox58;
        private System.Windows.Forms.TextBox textBoxComment;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.CheckBox checkBox59;
        private System.Windows.Forms.CheckBox checkBox99;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxKWXY;
        private System.Windows.Forms.TextBox textBoxKWZ;
        private System.Windows.Forms.DataGridView dataGridViewExportSurfaces;
        private System.Windows.Forms.DataGridView dataGridViewPositions;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonAddPosition;
        private System.Windows.Forms.Button buttonPositionUp;
        private System.Windows.Forms.Button buttonPositionDown;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnTextOutput;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColumnHorizont1;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColumnHorizont2;
        private System.Windows.Forms.CheckBox checkBox49;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnExport;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnExportName;
    }
}
