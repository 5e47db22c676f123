namespace Profiler.Forms
{
    partial class ConditionForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConditionForm));
            this.groupBoxSide = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioButtonRightSide = new System.Windows.Forms.RadioButton();
            this.radioButtonLeftSide = new System.Windows.Forms.RadioButton();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.labelPoint2 = new System.Windows.Forms.Label();
            this.labelOperation = new System.Windows.Forms.Label();
            this.comboBoxOperation = new System.Windows.Forms.ComboBox();
            this.comboBoxParameter = new System.Windows.Forms.ComboBox();
            this.comboBoxPointSecond = new System.Windows.Forms.ComboBox();
            this.comboBoxPointFirst = new System.Windows.Forms.ComboBox();
            this.labelPoint1 = new System.Windows.Forms.Label();
            this.labelParameter = new System.Windows.Forms.Label();
            this.groupBoxSide.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxSide
            // 
            this.groupBoxSide.Controls.Add(this.panel1);
            this.groupBoxSide.ForeColor = System.Drawing.Color.Black;
            this.groupBoxSide.Location = new System.Drawing.Point(98, 33);
            this.groupBoxSide.Name = "groupBoxSide";
            this.groupBoxSide.Size = new System.Drawing.Size(71, 64);
            this.groupBoxSide.TabIndex = 26;
            this.groupBoxSide.TabStop = false;
            this.groupBoxSide.Text = "Side";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.radioButtonRightSide);
            this.panel1.Controls.Add(this.radioButtonLeftSide);
            this.panel1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panel1.Location = new System.Drawing.Point(6, 14);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(59, 44);
            this.panel1.TabIndex = 14;
            // 
            // radioButtonRightSide
            // 
            this.radioButtonRightSide.AutoSize = true;
            this.radioButtonRightSide.Location = new System.Drawing.Point(3, 24);
            this.radioButtonRightSide.Name = "radioButtonRightSide";
            this.radioButtonRightSide.Size = new System.Drawing.Size(50, 17);
            this.radioButtonRightSide.TabIndex = 5;
            this.radioButtonRightSide.Text = "Right";
            this.radioButtonRightSide.UseVisualStyleBackColor = true;
            this.radioButtonRightSide.CheckedChanged += new System.EventHandler(this.radioButtonLeftSide_CheckedChanged);
            // 
            // radioButtonLeftSide
            // 
            this.radioButtonLeftSide.AutoSize = true;
            this.radioButtonLeftSide.Checked = true;
            this.radioButtonLeftSide.Location = new System.Drawing.Point(2, 3);
            this.radioButtonLeftSide.Name = "radioButtonLeftSide";
            this.radioButtonLeftSide.Size = new System.Drawing.Size(43, 17);
            this.radioButtonLeftSide.TabIndex = 6;
            this.radioButtonLeftSide.TabStop = true;
            this.radioButtonLeftSide.Text = "Left";
            this.radioButtonLeftSide.UseVisualStyleBackColor = true;
            this.radioButtonLeftSide.CheckedChanged += new System.EventHandler(this.radioButtonLeftSide_CheckedChanged);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(377, 172);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 24;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdd.Location = new System.Drawing.Point(296, 172);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.TabIndex = 22;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(18, 64);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(70, 20);
            this.textBoxName.TabIndex = 14;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(15, 47);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(35, 13);
            this.labelName.TabIndex = 25;
            this.labelName.Text = "Name";
            // 
            // labelPoint2
            // 
            this.labelPoint2.AutoSize = true;
            this.labelPoint2.Location = new System.Drawing.Point(268, 100);
            this.labelPoint2.Name = "labelPoint2";
            this.labelPoint2.Size = new System.Drawing.Size(40, 13);
            this.labelPoint2.TabIndex = 23;
            this.labelPoint2.Text = "Point 2";
            // 
            // labelOperation
            // 
            this.labelOperation.AutoSize = true;
            this.labelOperation.Location = new System.Drawing.Point(268, 64);
            this.labelOperation.Name = "labelOperation";
            this.labelOperation.Size = new System.Drawing.Size(53, 13);
            this.labelOperation.TabIndex = 21;
            this.labelOperation.Text = "Operation";
            // 
            // comboBoxOperation
            // 
            this.comboBoxOperation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOperation.FormattingEnabled = true;
            this.comboBoxOperation.Location = new System.Drawing.Point(325, 61);
            this.comboBoxOperation.Name = "comboBoxOperation";
            this.comboBoxOperation.Size = new System.Drawing.Size(82, 21);
            this.comboBoxOperation.TabIndex = 19;
            // 
            // comboBoxParameter
            // 
            this.comboBoxParameter.DisplayMember = "0";
            this.comboBoxParameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParameter.FormattingEnabled = true;
            this.comboBoxParameter.Location = new System.Drawing.Point(175, 63);
            this.comboBoxParameter.Name = "comboBoxParameter";
            this.comboBoxParameter.Size = new System.Drawing.Size(82, 21);
            this.comboBoxParameter.TabIndex = 16;
            // 
            // comboBoxPointSecond
            // 
            this.comboBoxPointSecond.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPointSecond.FormattingEnabled = true;
            this.comboBoxPointSecond.Location = new System.Drawing.Point(325, 97);
            this.comboBoxPointSecond.Name = "comboBoxPointSecond";
            this.comboBoxPointSecond.Size = new System.Drawing.Size(112, 21);
            this.comboBoxPointSecond.TabIndex = 20;
            // 
            // comboBoxPointFirst
            // 
            this.comboBoxPointFirst.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPointFirst.FormattingEnabled = true;
            this.comboBoxPointFirst.Location = new System.Drawing.Point(325, 28);
            this.comboBoxPointFirst.Name = "comboBoxPointFirst";
            this.comboBoxPointFirst.Size = new System.Drawing.Size(112, 21);
            this.comboBoxPointFirst.TabIndex = 18;
            // 
            // labelPoint1
            // 
            this.labelPoint1.AutoSize = true;
            this.labelPoint1.Location = new System.Drawing.Point(268, 31);
            this.labelPoint1.MinimumSize = new System.Drawing.Size(40, 13);
            this.labelPoint1.Name = "labelPoint1";
            this.labelPoint1.Size = new System.Drawing.Size(40, 13);
            this.labelPoint1.TabIndex = 17;
            this.labelPoint1.Text = "Point 1";
            // 
            // labelParameter
            // 
            this.labelParameter.AutoSize = true;
            this.labelParameter.Location = new System.Drawing.Point(172, 47);
            this.labelParameter.Name = "labelParameter";
            this.labelParameter.Size = new System.Drawing.Size(55, 13);
            this.labelParameter.TabIndex = 15;
            this.labelParameter.Text = "Parameter";
            // 
            // ConditionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(464, 207);
            this.Controls.Add(this.groupBoxSide);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelPoint2);
            this.Controls.Add(this.labelOperation);
            this.Controls.Add(this.comboBoxOperation);
            this.Controls.Add(this.comboBoxParameter);
            this.Controls.Add(this.comboBoxPointSecond);
            this.Controls.Add(this.comboBoxPointFirst);
            this.Controls.Add(this.labelPoint1);
            this.Controls.Add(this.labelParameter);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(480, 245);
            this.MinimumSize = new System.Drawing.Size(480, 245);
            this.Name = "ConditionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ConditionForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConditionForm_FormClosing);
            this.groupBoxSide.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxSide;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton radioButtonRightSide;
        private System.Windows.Forms.RadioButton radioButtonLeftSide;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelPoint2;
        private System.Windows.Forms.Label labelOperation;
        private System.Windows.Forms.ComboBox comboBoxOperation;
        private System.Windows.Forms.ComboBox comboBoxParameter;
        private System.Windows.Forms.ComboBox comboBoxPointSecond;
        private System.Windows.Forms.ComboBox comboBoxPointFirst;
        private System.Windows.Forms.Label labelPoint1;
        private System.Windows.Forms.Label labelParameter;
    }
}
