namespace SewageCommands.NameManager
{
    partial class NameManagerView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelStreetId = new System.Windows.Forms.Label();
            this.labelPipeType = new System.Windows.Forms.Label();
            this.labelShaftType = new System.Windows.Forms.Label();
            this.labelPipeId = new System.Windows.Forms.Label();
            this.textBoxStreetId = new System.Windows.Forms.TextBox();
            this.comboBoxPipeType = new System.Windows.Forms.ComboBox();
            this.comboBoxShaftType = new System.Windows.Forms.ComboBox();
            this.textBoxPipeId = new System.Windows.Forms.TextBox();
            this.labelStep = new System.Windows.Forms.Label();
            this.textBoxStep = new System.Windows.Forms.TextBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.ColumnStreetId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnPipeType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColumnShaftType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColumnPipeId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.checkBoxUseStreetId = new System.Windows.Forms.CheckBox();
            this.checkBoxUsePipeType = new System.Windows.Forms.CheckBox();
            this.checkBoxUseShaftType = new System.Windows.Forms.CheckBox();
            this.labelDigitsCount = new System.Windows.Forms.Label();
            this.comboBoxDigitsCount = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.labelPreview1 = new System.Windows.Forms.Label();
            this.labelPreview2 = new System.Windows.Forms.Label();
            this.labelPreview3 = new System.Windows.Forms.Label();
            this.checkBoxAdd0Before = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelCharacterCount = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelStreetId
            // 
            this.labelStreetId.AutoSize = true;
            this.labelStreetId.Location = new System.Drawing.Point(20, 66);
            this.labelStreetId.Name = "labelStreetId";
            this.labelStreetId.Size = new System.Drawing.Size(46, 13);
            this.labelStreetId.TabIndex = 0;
            this.labelStreetId.Text = "Street id";
            // 
            // labelPipeType
            // 
            this.labelPipeType.AutoSize = true;
            this.labelPipeType.Location = new System.Drawing.Point(110, 66);
            this.labelPipeType.Name = "labelPipeType";
            this.labelPipeType.Size = new System.Drawing.Size(51, 13);
            this.labelPipeType.TabIndex = 1;
            this.labelPipeType.Text = "Pipe type";
            // 
            // labelShaftType
            // 
            this.labelShaftType.AutoSize = true;
            this.labelShaftType.Location = new System.Drawing.Point(195, 66);
            this.labelShaftType.Name = "labelShaftType";
            this.labelShaftType.Size = new System.Drawing.Size(55, 13);
            this.labelShaftType.TabIndex = 2;
            this.labelShaftType.Text = "Shaft type";
            // 
            // labelPipeId
            // 
            this.labelPipeId.AutoSize = true;
            this.labelPipeId.Location = new System.Drawing.Point(277, 66);
            this.labelPipeId.Name = "labelPipeId";
            this.labelPipeId.Size = new System.Drawing.Size(39, 13);
            this.labelPipeId.TabIndex = 3;
            this.labelPipeId.Text = "Pipe id";
            // 
            // textBoxStreetId
            // 
            this.textBoxStreetId.Location = new System.Drawing.Point(23, 87);
            this.textBoxStreetId.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.textBoxStreetId.Name = "textBoxStreetId";
            this.textBoxStreetId.Size = new System.Drawing.Size(70, 20);
            this.textBoxStreetId.TabIndex = 4;
            // 
            // comboBoxPipeType
            // 
            this.comboBoxPipeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPipeType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.comboBoxPipeType.FormattingEnabled = true;
            this.comboBoxPipeType.Location = new System.Drawing.Point(113, 87);
            this.comboBoxPipeType.Margin = new System.Windows.Forms.Padding(0, 3, 20, 3);
            this.comboBoxPipeType.Name = "comboBoxPipeType";
            this.comboBoxPipeType.Size = new System.Drawing.Size(62, 21);
            this.comboBoxPipeType.TabIndex = 5;
            // 
            // comboBoxShaftType
            // 
            this.comboBoxShaftType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxShaftType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.comboBoxShaftType.FormattingEnabled = true;
            this.comboBoxShaftType.Location = new System.Drawing.Point(198, 87);
            this.comboBoxShaftType.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.comboBoxShaftType.Name = "comboBoxShaftType";
            this.comboBoxShaftType.Size = new System.Drawing.Size(62, 21);
            this.comboBoxShaftType.TabIndex = 6;
            // 
            // textBoxPipeId
            // 
            this.textBoxPipeId.Location = new System.Drawing.Point(280, 87);
            this.textBoxPipeId.Name = "textBoxPipeId";
            this.textBoxPipeId.Size = new System.Drawing.Size(65, 20);
            this.textBoxPipeId.TabIndex = 7;
            // 
            // labelStep
            // 
            this.labelStep.AutoSize = true;
            this.labelStep.Location = new System.Drawing.Point(25, 188);
            this.labelStep.Name = "labelStep";
            this.labelStep.Size = new System.Drawing.Size(29, 13);
            this.labelStep.TabIndex = 8;
            this.labelStep.Text = "Step";
            // 
            // textBoxStep
            // 
            this.textBoxStep.Location = new System.Drawing.Point(93, 185);
            this.textBoxStep.Name = "textBoxStep";
            this.textBoxStep.Size = new System.Drawing.Size(36, 20);
            this.textBoxStep.TabIndex = 9;
            this.textBoxStep.Text = "10";
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOk.Location = new System.Drawing.Point(195, 321);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 10;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.Location = new System.Drawing.Point(280, 321);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 11;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnStreetId,
            this.ColumnPipeType,
            this.ColumnShaftType,
            this.ColumnPipeId});
            this.dataGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridView1.Location = new System.Drawing.Point(23, 31);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size(332, 23);
            this.dataGridView1.TabIndex = 17;
            // 
            // ColumnStreetId
            // 
            this.ColumnStreetId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnStreetId.HeaderText = "Street Id";
            this.ColumnStreetId.Name = "ColumnStreetId";
            // 
            // ColumnPipeType
            // 
            this.ColumnPipeType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnPipeType.HeaderText = "Pipe type";
            this.ColumnPipeType.Name = "ColumnPipeType";
            // 
            // ColumnShaftType
            // 
            this.ColumnShaftType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnShaftType.HeaderText = "Shaft type";
            this.ColumnShaftType.Name = "ColumnShaftType";
            this.ColumnShaftType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnShaftType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // ColumnPipeId
            // 
            this.ColumnPipeId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnPipeId.HeaderText = "Pipe Id";
            this.ColumnPipeId.Name = "ColumnPipeId";
            // 
            // checkBoxUseStreetId
            // 
            this.checkBoxUseStreetId.AutoSize = true;
            this.checkBoxUseStreetId.Checked = true;
            this.checkBoxUseStreetId.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUseStreetId.Location = new System.Drawing.Point(23, 116);
            this.checkBoxUseStreetId.Name = "checkBoxUseStreetId";
            this.checkBoxUseStreetId.Size = new System.Drawing.Size(45, 17);
            this.checkBoxUseStreetId.TabIndex = 18;
            this.checkBoxUseStreetId.Text = "Use";
            this.checkBoxUseStreetId.UseVisualStyleBackColor = true;
            this.checkBoxUseStreetId.CheckedChanged += new System.EventHandler(this.checkBoxUseStreetId_CheckedChanged);
            // 
            // checkBoxUsePipeType
            // 
            this.checkBoxUsePipeType.AutoSize = true;
            this.checkBoxUsePipeType.Checked = true;
            this.checkBoxUsePipeType.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUsePipeType.Location = new System.Drawing.Point(113, 116);
            this.checkBoxUsePipeType.Name = "checkBoxUsePipeType";
            this.checkBoxUsePipeType.Size = new System.Drawing.Size(45, 17);
            this.checkBoxUsePipeType.TabIndex = 19;
            this.checkBoxUsePipeType.Text = "Use";
            this.checkBoxUsePipeType.UseVisualStyleBackColor = true;
            this.checkBoxUsePipeType.CheckedChanged += new System.EventHandler(this.checkBoxUsePipeType_CheckedChanged);
            // 
            // checkBoxUseShaftType
            // 
            this.checkBoxUseShaftType.AutoSize = true;
            this.checkBoxUseShaftType.Checked = true;
            this.checkBoxUseShaftType.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUseShaftType.Location = new System.Drawing.Point(198, 116);
            this.checkBoxUseShaftType.Name = "checkBoxUseShaftType";
            this.checkBoxUseShaftType.Size = new System.Drawing.Size(45, 17);
            this.checkBoxUseShaftType.TabIndex = 20;
            this.checkBoxUseShaftType.Text = "Use";
            this.checkBoxUseShaftType.UseVisualStyleBackColor = true;
            this.checkBoxUseShaftType.CheckedChanged += new System.EventHandler(this.checkBoxUseShaftType_CheckedChanged);
            // 
            // labelDigitsCount
            // 
            this.labelDigitsCount.AutoSize = true;
            this.labelDigitsCount.Location = new System.Drawing.Point(25, 217);
            this.labelDigitsCount.Name = "labelDigitsCount";
            this.labelDigitsCount.Size = new System.Drawing.Size(50, 13);
            this.labelDigitsCount.TabIndex = 21;
            this.labelDigitsCount.Text = "Digits Nr.";
            // 
            // comboBoxDigitsCount
            // 
            this.comboBoxDigitsCount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDigitsCount.FormattingEnabled = true;
            this.comboBoxDigitsCount.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8"});
            this.comboBoxDigitsCount.Location = new System.Drawing.Point(93, 214);
            this.comboBoxDigitsCount.Name = "comboBoxDigitsCount";
            this.comboBoxDigitsCount.Size = new System.Drawing.Size(36, 21);
            this.comboBoxDigitsCount.TabIndex = 22;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(315, 317);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0, 13);
            this.label2.TabIndex = 25;
            // 
            // labelPreview1
            // 
            this.labelPreview1.AutoSize = true;
            this.labelPreview1.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPreview1.Location = new System.Drawing.Point(6, 16);
            this.labelPreview1.Name = "labelPreview1";
            this.labelPreview1.Size = new System.Drawing.Size(109, 22);
            this.labelPreview1.TabIndex = 13;
            this.labelPreview1.Text = "106RME000";
            // 
            // labelPreview2
            // 
            this.labelPreview2.AutoSize = true;
            this.labelPreview2.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPreview2.Location = new System.Drawing.Point(6, 48);
            this.labelPreview2.Name = "labelPreview2";
            this.labelPreview2.Size = new System.Drawing.Size(109, 22);
            this.labelPreview2.TabIndex = 15;
            this.labelPreview2.Text = "106RME000";
            // 
            // labelPreview3
            // 
            this.labelPreview3.AutoSize = true;
            this.labelPreview3.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPreview3.Location = new System.Drawing.Point(6, 80);
            this.labelPreview3.Name = "labelPreview3";
            this.labelPreview3.Size = new System.Drawing.Size(109, 22);
            this.labelPreview3.TabIndex = 16;
            this.labelPreview3.Text = "106RME000";
            // 
            // checkBoxAdd0Before
            // 
            this.checkBoxAdd0Before.AutoSize = true;
            this.checkBoxAdd0Before.Checked = true;
            this.checkBoxAdd0Before.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAdd0Before.Location = new System.Drawing.Point(28, 261);
            this.checkBoxAdd0Before.Name = "checkBoxAdd0Before";
            this.checkBoxAdd0Before.Size = new System.Drawing.Size(82, 17);
            this.checkBoxAdd0Before.TabIndex = 26;
            this.checkBoxAdd0Before.Text = "Add prefix 0";
            this.checkBoxAdd0Before.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.AutoSize = true;
            this.groupBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox1.Controls.Add(this.labelPreview1);
            this.groupBox1.Controls.Add(this.labelPreview2);
            this.groupBox1.Controls.Add(this.labelPreview3);
            this.groupBox1.Location = new System.Drawing.Point(195, 166);
            this.groupBox1.MinimumSize = new System.Drawing.Size(65, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.groupBox1.Size = new System.Drawing.Size(128, 118);
            this.groupBox1.TabIndex = 27;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Preview";
            // 
            // labelCharacterCount
            // 
            this.labelCharacterCount.AutoSize = true;
            this.labelCharacterCount.Location = new System.Drawing.Point(25, 326);
            this.labelCharacterCount.Name = "labelCharacterCount";
            this.labelCharacterCount.Size = new System.Drawing.Size(35, 13);
            this.labelCharacterCount.TabIndex = 28;
            this.labelCharacterCount.Text = "label1";
            // 
            // NameManagerView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(378, 356);
            this.Controls.Add(this.labelCharacterCount);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.checkBoxAdd0Before);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBoxDigitsCount);
            this.Controls.Add(this.labelDigitsCount);
            this.Controls.Add(this.checkBoxUseShaftType);
            this.Controls.Add(this.checkBoxUsePipeType);
            this.Controls.Add(this.checkBoxUseStreetId);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.textBoxStep);
            this.Controls.Add(this.labelStep);
            this.Controls.Add(this.textBoxPipeId);
            this.Controls.Add(this.comboBoxShaftType);
            this.Controls.Add(this.comboBoxPipeType);
            this.Controls.Add(this.textBoxStreetId);
            this.Controls.Add(this.labelPipeId);
            this.Controls.Add(this.labelShaftType);
            this.Controls.Add(this.labelPipeType);
            this.Controls.Add(this.labelStreetId);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NameManagerView";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 23, 0);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Name manager";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelStreetId;
        private System.Windows.Forms.Label labelPipeType;
        private System.Windows.Forms.Label labelShaftType;
        private System.Windows.Forms.Label labelPipeId;
        private System.Windows.Forms.TextBox textBoxStreetId;
        private System.Windows.Forms.ComboBox comboBoxPipeType;
        private System.Windows.Forms.ComboBox comboBoxShaftType;
        private System.Windows.Forms.TextBox textBoxPipeId;
        private System.Windows.Forms.Label labelStep;
        private System.Windows.Forms.TextBox textBoxStep;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnStreetId;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColumnPipeType;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColumnShaftType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnPipeId;
        private System.Windows.Forms.CheckBox checkBoxUseStreetId;
        private System.Windows.Forms.CheckBox checkBoxUsePipeType;
        private System.Windows.Forms.CheckBox checkBoxUseShaftType;
        private System.Windows.Forms.Label labelDigitsCount;
        private System.Windows.Forms.ComboBox comboBoxDigitsCount;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelPreview1;
        private System.Windows.Forms.Label labelPreview2;
        private System.Windows.Forms.Label labelPreview3;
        private System.Windows.Forms.CheckBox checkBoxAdd0Before;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelCharacterCount;
    }
}
