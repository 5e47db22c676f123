namespace DTM.DTM
{
    partial class AsciiExportDialog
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AsciiExportDialog));
            this.radioButtonExportXYZ = new System.Windows.Forms.RadioButton();
            this.radioButtonExportXYZName = new System.Windows.Forms.RadioButton();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // radioButtonExportXYZ
            // 
            this.radioButtonExportXYZ.AutoSize = true;
            this.radioButtonExportXYZ.Checked = true;
            this.radioButtonExportXYZ.Location = new System.Drawing.Point(24, 29);
            this.radioButtonExportXYZ.Name = "radioButtonExportXYZ";
            this.radioButtonExportXYZ.Size = new System.Drawing.Size(95, 17);
            this.radioButtonExportXYZ.TabIndex = 0;
            this.radioButtonExportXYZ.TabStop = true;
            this.radioButtonExportXYZ.Text = "Export XYZ file";
            this.radioButtonExportXYZ.UseVisualStyleBackColor = true;
            // 
            // radioButtonExportXYZName
            // 
            this.radioButtonExportXYZName.AutoSize = true;
            this.radioButtonExportXYZName.Location = new System.Drawing.Point(24, 62);
            this.radioButtonExportXYZName.Name = "radioButtonExportXYZName";
            this.radioButtonExportXYZName.Size = new System.Drawing.Size(147, 17);
            this.radioButtonExportXYZName.TabIndex = 1;
            this.radioButtonExportXYZName.Text = "Export XYZ and Name file";
            this.radioButtonExportXYZName.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(159, 118);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.Location = new System.Drawing.Point(78, 118);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // AsciiExportDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(246, 153);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.radioButtonExportXYZName);
            this.Controls.Add(this.radioButtonExportXYZ);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AsciiExportDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ASCII Export";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.RadioButton radioButtonExportXYZ;
        private System.Windows.Forms.RadioButton radioButtonExportXYZName;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
    }
}
