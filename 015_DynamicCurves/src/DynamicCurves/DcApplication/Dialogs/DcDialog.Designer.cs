namespace DynamicCurves.DcApplication.Dialogs
{
    partial class DcDialog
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
            this.runBtn = new System.Windows.Forms.Button();
            this.vehicleCB = new System.Windows.Forms.ComboBox();
            this.optionBtn = new System.Windows.Forms.Button();
            this.addCustomVehicleBtn = new System.Windows.Forms.Button();
            this.importCustomVehiclesBtn = new System.Windows.Forms.Button();
            this.exportCustomVehiclesBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // runBtn
            // 
            this.runBtn.Location = new System.Drawing.Point(178, 65);
            this.runBtn.Name = "runBtn";
            this.runBtn.Size = new System.Drawing.Size(93, 23);
            this.runBtn.TabIndex = 0;
            this.runBtn.Text = "Horizontal Path";
            this.runBtn.UseVisualStyleBackColor = true;
            this.runBtn.Click += new System.EventHandler(this.runBtn_Click);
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
            this.vehicleCB.Location = new System.Drawing.Point(12, 22);
            this.vehicleCB.Name = "vehicleCB";
            this.vehicleCB.Size = new System.Drawing.Size(197, 21);
            this.vehicleCB.TabIndex = 1;
            // 
            // optionBtn
            // 
            this.optionBtn.Location = new System.Drawing.Point(226, 20);
            this.optionBtn.Name = "optionBtn";
            this.optionBtn.Size = new System.Drawing.Size(45, 23);
            this.optionBtn.TabIndex = 2;
            this.optionBtn.Text = "Opt";
            this.optionBtn.UseVisualStyleBackColor = true;
            this.optionBtn.Click += new System.EventHandler(this.optionBtn_Click);
            // 
            // addCustomVehicleBtn
            // 
            this.addCustomVehicleBtn.Location = new System.Drawing.Point(12, 65);
            this.addCustomVehicleBtn.Name = "addCustomVehicleBtn";
            this.addCustomVehicleBtn.Size = new System.Drawing.Size(123, 23);
            this.addCustomVehicleBtn.TabIndex = 3;
            this.addCustomVehicleBtn.Text = "Add Custom Vehicle";
            this.addCustomVehicleBtn.UseVisualStyleBackColor = true;
            this.addCustomVehicleBtn.Click += new System.EventHandler(this.addCustomVehicleBtn_Click);
            // 
            // importCustomVehiclesBtn
            // 
            this.importCustomVehiclesBtn.Location = new System.Drawing.Point(12, 111);
            this.importCustomVehiclesBtn.Name = "importCustomVehiclesBtn";
            this.importCustomVehiclesBtn.Size = new System.Drawing.Size(123, 23);
            this.importCustomVehiclesBtn.TabIndex = 4;
            this.importCustomVehiclesBtn.Text = "Import Custom V";
            this.importCustomVehiclesBtn.UseVisualStyleBackColor = true;
            this.importCustomVehiclesBtn.Click += new System.EventHandler(this.importCustomVehiclesBtn_Click);
            // 
            // exportCustomVehiclesBtn
            // 
            this.exportCustomVehiclesBtn.Location = new System.Drawing.Point(12, 140);
            this.exportCustomVehiclesBtn.Name = "exportCustomVehiclesBtn";
            this.exportCustomVehiclesBtn.Size = new System.Drawing.Size(123, 23);
            this.exportCustomVehiclesBtn.TabIndex = 5;
            this.exportCustomVehiclesBtn.Text = "Export Custom V";
            this.exportCustomVehiclesBtn.UseVisualStyleBackColor = true;
            this.exportCustomVehiclesBtn.Click += new System.EventHandler(this.exportCustomVehiclesBtn_Click);
            // 
            // DcDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 200);
            this.Controls.Add(this.exportCustomVehiclesBtn);
            this.Controls.Add(this.importCustomVehiclesBtn);
            this.Controls.Add(this.addCustomVehicleBtn);
            this.Controls.Add(this.optionBtn);
            this.Controls.Add(this.vehicleCB);
            this.Controls.Add(this.runBtn);
            this.Name = "DcDialog";
            this.Text = "DcDialog";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button runBtn;
        private System.Windows.Forms.ComboBox vehicleCB;
        private System.Windows.Forms.Button optionBtn;
        private System.Windows.Forms.Button addCustomVehicleBtn;
        private System.Windows.Forms.Button importCustomVehiclesBtn;
        private System.Windows.Forms.Button exportCustomVehiclesBtn;
    }
}
