namespace Inventory.View.GlobalFilter
{
    partial class GlobalFilterView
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxTownParts = new System.Windows.Forms.ComboBox();
            this.comboBoxStreets = new System.Windows.Forms.ComboBox();
            this.comboBoxSubtypes = new System.Windows.Forms.ComboBox();
            this.radioButtonPipes = new System.Windows.Forms.RadioButton();
            this.radioButtonShafts = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // comboBoxTownParts
            // 
            this.comboBoxTownParts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTownParts.FormattingEnabled = true;
            this.comboBoxTownParts.Items.AddRange(new object[] {
            "All town parts"});
            this.comboBoxTownParts.Location = new System.Drawing.Point(318, 12);
            this.comboBoxTownParts.Name = "comboBoxTownParts";
            this.comboBoxTownParts.Size = new System.Drawing.Size(149, 21);
            this.comboBoxTownParts.TabIndex = 2;
            this.comboBoxTownParts.SelectedIndexChanged += new System.EventHandler(this.comboBoxTownParts_SelectedIndexChanged);
            // 
            // comboBoxStreets
            // 
            this.comboBoxStreets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStreets.FormattingEnabled = true;
            this.comboBoxStreets.Location = new System.Drawing.Point(490, 12);
            this.comboBoxStreets.Name = "comboBoxStreets";
            this.comboBoxStreets.Size = new System.Drawing.Size(170, 21);
            this.comboBoxStreets.TabIndex = 3;
            this.comboBoxStreets.SelectedIndexChanged += new System.EventHandler(this.comboBoxStreets_SelectedIndexChanged);
            // 
            // comboBoxSubtypes
            // 
            this.comboBoxSubtypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSubtypes.FormattingEnabled = true;
            this.comboBoxSubtypes.Items.AddRange(new object[] {
            "All town parts"});
            this.comboBoxSubtypes.Location = new System.Drawing.Point(180, 12);
            this.comboBoxSubtypes.Name = "comboBoxSubtypes";
            this.comboBoxSubtypes.Size = new System.Drawing.Size(121, 21);
            this.comboBoxSubtypes.TabIndex = 4;
            this.comboBoxSubtypes.SelectedIndexChanged += new System.EventHandler(this.comboBoxSubtypes_SelectedIndexChanged);
            // 
            // radioButtonPipes
            // 
            this.radioButtonPipes.AutoSize = true;
            this.radioButtonPipes.Location = new System.Drawing.Point(3, 12);
            this.radioButtonPipes.Name = "radioButtonPipes";
            this.radioButtonPipes.Size = new System.Drawing.Size(59, 17);
            this.radioButtonPipes.TabIndex = 5;
            this.radioButtonPipes.TabStop = true;
            this.radioButtonPipes.Text = "Kanten";
            this.radioButtonPipes.UseVisualStyleBackColor = true;
            this.radioButtonPipes.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonShafts
            // 
            this.radioButtonShafts.AutoSize = true;
            this.radioButtonShafts.Location = new System.Drawing.Point(87, 12);
            this.radioButtonShafts.Name = "radioButtonShafts";
            this.radioButtonShafts.Size = new System.Drawing.Size(59, 17);
            this.radioButtonShafts.TabIndex = 6;
            this.radioButtonShafts.TabStop = true;
            this.radioButtonShafts.Text = "Knoten";
            this.radioButtonShafts.UseVisualStyleBackColor = true;
            this.radioButtonShafts.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // GlobalFilterView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.radioButtonShafts);
            this.Controls.Add(this.radioButtonPipes);
            this.Controls.Add(this.comboBoxSubtypes);
            this.Controls.Add(this.comboBoxStreets);
            this.Controls.Add(this.comboBoxTownParts);
            this.Name = "GlobalFilterView";
            this.Size = new System.Drawing.Size(673, 49);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ComboBox comboBoxTownParts;
        private System.Windows.Forms.ComboBox comboBoxStreets;
        private System.Windows.Forms.ComboBox comboBoxSubtypes;
        private System.Windows.Forms.RadioButton radioButtonPipes;
        private System.Windows.Forms.RadioButton radioButtonShafts;
    }
}
