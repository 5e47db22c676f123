namespace DynamicCurves.DcApplication.Dialogs
{
    partial class VehicleDialog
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
            this.vehicleCB = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.vehiclePicture = new System.Windows.Forms.PictureBox();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.createAsCustomBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.vehiclePicture)).BeginInit();
            this.SuspendLayout();
            // 
            // vehicleCB
            // 
            this.vehicleCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vehicleCB.FormattingEnabled = true;
            this.vehicleCB.Items.AddRange(new object[] {
            "Fiat Stilo",
            "Bus",
            "Truck 2 Steerable Axis",
            "Truck with Trailer"});
            this.vehicleCB.Location = new System.Drawing.Point(77, 16);
            this.vehicleCB.Name = "vehicleCB";
            this.vehicleCB.Size = new System.Drawing.Size(244, 21);
            this.vehicleCB.TabIndex = 2;
            this.vehicleCB.SelectedIndexChanged += new System.EventHandler(this.vehicleCB_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Vehicles:";
            // 
            // vehiclePicture
            // 
            this.vehiclePicture.Location = new System.Drawing.Point(24, 72);
            this.vehiclePicture.Name = "vehiclePicture";
            this.vehiclePicture.Size = new System.Drawing.Size(650, 514);
            this.vehiclePicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.vehiclePicture.TabIndex = 4;
            this.vehiclePicture.TabStop = false;
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(499, 620);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 5;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(599, 620);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 6;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // createAsCustomBtn
            // 
            this.createAsCustomBtn.Location = new System.Drawing.Point(339, 620);
            this.createAsCustomBtn.Name = "createAsCustomBtn";
            this.createAsCustomBtn.Size = new System.Drawing.Size(101, 23);
            this.createAsCustomBtn.TabIndex = 7;
            this.createAsCustomBtn.Text = "Modify";
            this.createAsCustomBtn.UseVisualStyleBackColor = true;
            this.createAsCustomBtn.Click += new System.EventHandler(this.createAsCustomBtn_Click);
            // 
            // VehicleDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(698, 659);
            this.Controls.Add(this.createAsCustomBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.vehiclePicture);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.vehicleCB);
            this.Name = "VehicleDialog";
            this.Text = "VehicleDialog";
            ((System.ComponentModel.ISupportInitialize)(this.vehiclePicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox vehicleCB;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox vehiclePicture;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button createAsCustomBtn;
    }
}
