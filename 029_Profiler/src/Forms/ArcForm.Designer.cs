namespace Profiler.Forms
{
    partial class ArcForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArcForm));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageLenght = new System.Windows.Forms.TabPage();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.labelLenght = new System.Windows.Forms.Label();
            this.labelDepth = new System.Windows.Forms.Label();
            this.textBoxLenght = new System.Windows.Forms.TextBox();
            this.textBoxDepth = new System.Windows.Forms.TextBox();
            this.pictureBoxLenght = new System.Windows.Forms.PictureBox();
            this.tabPageAngle = new System.Windows.Forms.TabPage();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBoxIsAngleInverted = new System.Windows.Forms.CheckBox();
            this.textBoxArcAngle = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button14 = new System.Windows.Forms.Button();
            this.button24 = new System.Windows.Forms.Button();
            this.button44 = new System.Windows.Forms.Button();
            this.button34 = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.labelEndAngle = new System.Windows.Forms.Label();
            this.textBoxEndAngle = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelRadius = new System.Windows.Forms.Label();
            this.labelStartAngle = new System.Windows.Forms.Label();
            this.textBoxRadius = new System.Windows.Forms.TextBox();
            this.textBoxStartAngle = new System.Windows.Forms.TextBox();
            this.pictureBoxAngle = new System.Windows.Forms.PictureBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.labelNumberOfPoints = new System.Windows.Forms.Label();
            this.textBoxNumberOfPoints = new System.Windows.Forms.TextBox();
            this.labelFromPoint = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.labelPrefix = new System.Windows.Forms.Label();
            this.comboBoxFromPoint = new System.Windows.Forms.ComboBox();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.textBoxPrefix = new System.Windows.Forms.TextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.groupBoxSide = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioButtonLeft = new System.Windows.Forms.RadioButton();
            this.radioButtonRight = new System.Windows.Forms.RadioButton();
            this.tabControl1.SuspendLayout();
            this.tabPageLenght.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLenght)).BeginInit();
            this.tabPageAngle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAngle)).BeginInit();
            this.groupBoxSide.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageLenght);
            this.tabControl1.Controls.Add(this.tabPageAngle);
            this.tabControl1.ImageList = this.imageList1;
            this.tabControl1.Location = new System.Drawing.Point(220, 29);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(403, 226);
            this.tabControl1.TabIndex = 70;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPageLenght
            // 
            this.tabPageLenght.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageLenght.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tabPageLenght.Controls.Add(this.label8);
            this.tabPageLenght.Controls.Add(this.label6);
            this.tabPageLenght.Controls.Add(this.labelLenght);
            this.tabPageLenght.Controls.Add(this.labelDepth);
            this.tabPageLenght.Controls.Add(this.textBoxLenght);
            this.tabPageLenght.Controls.Add(this.textBoxDepth);
            this.tabPageLenght.Controls.Add(this.pictureBoxLenght);
            this.tabPageLenght.ImageIndex = 3;
            this.tabPageLenght.Location = new System.Drawing.Point(4, 23);
            this.tabPageLenght.Name = "tabPageLenght";
            this.tabPageLenght.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageLenght.Size = new System.Drawing.Size(395, 199);
            this.tabPageLenght.TabIndex = 0;
            this.tabPageLenght.Text = "Lenght";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(349, 54);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(15, 13);
            this.label8.TabIndex = 58;
            this.label8.Text = "m";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(349, 28);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(15, 13);
            this.label6.TabIndex = 59;
            this.label6.Text = "m";
            // 
            // labelLenght
            // 
            this.labelLenght.AutoSize = true;
            this.labelLenght.BackColor = System.Drawing.Color.Transparent;
            this.labelLenght.Location = new System.Drawing.Point(230, 28);
            this.labelLenght.Name = "labelLenght";
            this.labelLenght.Size = new System.Drawing.Size(40, 13);
            this.labelLenght.TabIndex = 57;
            this.labelLenght.Text = "Lenght";
            // 
            // labelDepth
            // 
            this.labelDepth.AutoSize = true;
            this.labelDepth.Location = new System.Drawing.Point(234, 54);
            this.labelDepth.Name = "labelDepth";
            this.labelDepth.Size = new System.Drawing.Size(36, 13);
            this.labelDepth.TabIndex = 56;
            this.labelDepth.Text = "Depth";
            // 
            // textBoxLenght
            // 
            this.textBoxLenght.Location = new System.Drawing.Point(310, 25);
            this.textBoxLenght.Name = "textBoxLenght";
            this.textBoxLenght.Size = new System.Drawing.Size(37, 20);
            this.textBoxLenght.TabIndex = 54;
            this.textBoxLenght.Text = "2";
            // 
            // textBoxDepth
            // 
            this.textBoxDepth.Location = new System.Drawing.Point(310, 51);
            this.textBoxDepth.Name = "textBoxDepth";
            this.textBoxDepth.Size = new System.Drawing.Size(37, 20);
            this.textBoxDepth.TabIndex = 55;
            this.textBoxDepth.Text = "0.2";
            // 
            // pictureBoxLenght
            // 
            this.pictureBoxLenght.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxLenght.BackgroundImage")));
            this.pictureBoxLenght.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxLenght.Location = new System.Drawing.Point(6, 6);
            this.pictureBoxLenght.Name = "pictureBoxLenght";
            this.pictureBoxLenght.Size = new System.Drawing.Size(174, 187);
            this.pictureBoxLenght.TabIndex = 0;
            this.pictureBoxLenght.TabStop = false;
            // 
            // tabPageAngle
            // 
            this.tabPageAngle.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageAngle.Controls.Add(this.label4);
            this.tabPageAngle.Controls.Add(this.checkBoxIsAngleInverted);
            this.tabPageAngle.Controls.Add(this.textBoxArcAngle);
            this.tabPageAngle.Controls.Add(this.label1);
            this.tabPageAngle.Controls.Add(this.button14);
            this.tabPageAngle.Controls.Add(this.button24);
            this.tabPageAngle.Controls.Add(this.button44);
            this.tabPageAngle.Controls.Add(this.button34);
            this.tabPageAngle.Controls.Add(this.label7);
            this.tabPageAngle.Controls.Add(this.labelEndAngle);
            this.tabPageAngle.Controls.Add(this.textBoxEndAngle);
            this.tabPageAngle.Controls.Add(this.label2);
            this.tabPageAngle.Controls.Add(this.label3);
            this.tabPageAngle.Controls.Add(this.labelRadius);
            this.tabPageAngle.Controls.Add(this.labelStartAngle);
            this.tabPageAngle.Controls.Add(this.textBoxRadius);
            this.tabPageAngle.Controls.Add(this.textBoxStartAngle);
            this.tabPageAngle.Controls.Add(this.pictureBoxAngle);
            this.tabPageAngle.ImageIndex = 2;
            this.tabPageAngle.Location = new System.Drawing.Point(4, 23);
            this.tabPageAngle.Name = "tabPageAngle";
            this.tabPageAngle.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAngle.Size = new System.Drawing.Size(395, 199);
            this.tabPageAngle.TabIndex = 1;
            this.tabPageAngle.Text = "Angle";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(375, 54);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(11, 13);
            this.label4.TabIndex = 71;
            this.label4.Text = "°";
            // 
            // checkBoxIsAngleInverted
            // 
            this.checkBoxIsAngleInverted.AutoSize = true;
            this.checkBoxIsAngleInverted.Location = new System.Drawing.Point(182, 100);
            this.checkBoxIsAngleInverted.Name = "checkBoxIsAngleInverted";
            this.checkBoxIsAngleInverted.Size = new System.Drawing.Size(65, 17);
            this.checkBoxIsAngleInverted.TabIndex = 70;
            this.checkBoxIsAngleInverted.Text = "Inverted";
            this.checkBoxIsAngleInverted.UseVisualStyleBackColor = true;
            this.checkBoxIsAngleInverted.CheckedChanged += new System.EventHandler(this.checkBoxIsAngleInverted_CheckedChanged);
            // 
            // textBoxArcAngle
            // 
            this.textBoxArcAngle.Enabled = false;
            this.textBoxArcAngle.Location = new System.Drawing.Point(328, 51);
            this.textBoxArcAngle.Name = "textBoxArcAngle";
            this.textBoxArcAngle.Size = new System.Drawing.Size(47, 20);
            this.textBoxArcAngle.TabIndex = 69;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(309, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(13, 13);
            this.label1.TabIndex = 68;
            this.label1.Text = "=";
            // 
            // button14
            // 
            this.button14.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button14.BackgroundImage")));
            this.button14.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button14.Location = new System.Drawing.Point(321, 149);
            this.button14.Name = "button14";
            this.button14.Size = new System.Drawing.Size(30, 30);
            this.button14.TabIndex = 64;
            this.button14.UseVisualStyleBackColor = true;
            this.button14.Click += new System.EventHandler(this.button14_Click);
            // 
            // button24
            // 
            this.button24.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button24.BackgroundImage")));
            this.button24.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button24.Location = new System.Drawing.Point(352, 149);
            this.button24.Name = "button24";
            this.button24.Size = new System.Drawing.Size(30, 30);
            this.button24.TabIndex = 65;
            this.button24.UseVisualStyleBackColor = true;
            this.button24.Click += new System.EventHandler(this.button24_Click);
            // 
            // button44
            // 
            this.button44.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button44.BackgroundImage")));
            this.button44.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button44.Location = new System.Drawing.Point(321, 118);
            this.button44.Name = "button44";
            this.button44.Size = new System.Drawing.Size(30, 30);
            this.button44.TabIndex = 62;
            this.button44.UseVisualStyleBackColor = true;
            this.button44.Click += new System.EventHandler(this.button44_Click);
            // 
            // button34
            // 
            this.button34.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button34.BackgroundImage")));
            this.button34.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button34.Location = new System.Drawing.Point(352, 118);
            this.button34.Name = "button34";
            this.button34.Size = new System.Drawing.Size(30, 30);
            this.button34.TabIndex = 63;
            this.button34.UseVisualStyleBackColor = true;
            this.button34.Click += new System.EventHandler(this.button34_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(298, 67);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(11, 13);
            this.label7.TabIndex = 62;
            this.label7.Text = "°";
            // 
            // labelEndAngle
            // 
            this.labelEndAngle.AutoSize = true;
            this.labelEndAngle.Location = new System.Drawing.Point(179, 68);
            this.labelEndAngle.Name = "labelEndAngle";
            this.labelEndAngle.Size = new System.Drawing.Size(55, 13);
            this.labelEndAngle.TabIndex = 61;
            this.labelEndAngle.Text = "End angle";
            // 
            // textBoxEndAngle
            // 
            this.textBoxEndAngle.Location = new System.Drawing.Point(266, 64);
            this.textBoxEndAngle.Name = "textBoxEndAngle";
            this.textBoxEndAngle.Size = new System.Drawing.Size(30, 20);
            this.textBoxEndAngle.TabIndex = 60;
            this.textBoxEndAngle.Text = "90";
            this.textBoxEndAngle.TextChanged += new System.EventHandler(this.textBoxEndAngle_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(298, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(11, 13);
            this.label2.TabIndex = 58;
            this.label2.Text = "°";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(298, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(15, 13);
            this.label3.TabIndex = 59;
            this.label3.Text = "m";
            // 
            // labelRadius
            // 
            this.labelRadius.AutoSize = true;
            this.labelRadius.BackColor = System.Drawing.Color.Transparent;
            this.labelRadius.Location = new System.Drawing.Point(179, 15);
            this.labelRadius.Name = "labelRadius";
            this.labelRadius.Size = new System.Drawing.Size(40, 13);
            this.labelRadius.TabIndex = 57;
            this.labelRadius.Text = "Radius";
            // 
            // labelStartAngle
            // 
            this.labelStartAngle.AutoSize = true;
            this.labelStartAngle.Location = new System.Drawing.Point(179, 42);
            this.labelStartAngle.Name = "labelStartAngle";
            this.labelStartAngle.Size = new System.Drawing.Size(58, 13);
            this.labelStartAngle.TabIndex = 56;
            this.labelStartAngle.Text = "Start angle";
            // 
            // textBoxRadius
            // 
            this.textBoxRadius.Location = new System.Drawing.Point(266, 12);
            this.textBoxRadius.Name = "textBoxRadius";
            this.textBoxRadius.Size = new System.Drawing.Size(30, 20);
            this.textBoxRadius.TabIndex = 54;
            this.textBoxRadius.Text = "2";
            // 
            // textBoxStartAngle
            // 
            this.textBoxStartAngle.Location = new System.Drawing.Point(266, 38);
            this.textBoxStartAngle.Name = "textBoxStartAngle";
            this.textBoxStartAngle.Size = new System.Drawing.Size(30, 20);
            this.textBoxStartAngle.TabIndex = 55;
            this.textBoxStartAngle.Text = "0";
            this.textBoxStartAngle.TextChanged += new System.EventHandler(this.textBoxStartAngle_TextChanged);
            // 
            // pictureBoxAngle
            // 
            this.pictureBoxAngle.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBoxAngle.Location = new System.Drawing.Point(13, 15);
            this.pictureBoxAngle.Name = "pictureBoxAngle";
            this.pictureBoxAngle.Size = new System.Drawing.Size(160, 160);
            this.pictureBoxAngle.TabIndex = 42;
            this.pictureBoxAngle.TabStop = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "112_UpArrowShort_Blue.ico");
            this.imageList1.Images.SetKeyName(1, "MOVE_right.png");
            this.imageList1.Images.SetKeyName(2, "angle test.png");
            this.imageList1.Images.SetKeyName(3, "lenght test.png");
            // 
            // labelNumberOfPoints
            // 
            this.labelNumberOfPoints.AutoSize = true;
            this.labelNumberOfPoints.Location = new System.Drawing.Point(14, 120);
            this.labelNumberOfPoints.Name = "labelNumberOfPoints";
            this.labelNumberOfPoints.Size = new System.Drawing.Size(87, 13);
            this.labelNumberOfPoints.TabIndex = 69;
            this.labelNumberOfPoints.Text = "Number of points";
            // 
            // textBoxNumberOfPoints
            // 
            this.textBoxNumberOfPoints.Location = new System.Drawing.Point(111, 117);
            this.textBoxNumberOfPoints.Name = "textBoxNumberOfPoints";
            this.textBoxNumberOfPoints.Size = new System.Drawing.Size(78, 20);
            this.textBoxNumberOfPoints.TabIndex = 68;
            this.textBoxNumberOfPoints.Text = "5";
            // 
            // labelFromPoint
            // 
            this.labelFromPoint.AutoSize = true;
            this.labelFromPoint.Location = new System.Drawing.Point(14, 93);
            this.labelFromPoint.Name = "labelFromPoint";
            this.labelFromPoint.Size = new System.Drawing.Size(56, 13);
            this.labelFromPoint.TabIndex = 67;
            this.labelFromPoint.Text = "From point";
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(14, 41);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(35, 13);
            this.labelName.TabIndex = 66;
            this.labelName.Text = "Name";
            // 
            // labelPrefix
            // 
            this.labelPrefix.AutoSize = true;
            this.labelPrefix.Location = new System.Drawing.Point(14, 67);
            this.labelPrefix.Name = "labelPrefix";
            this.labelPrefix.Size = new System.Drawing.Size(33, 13);
            this.labelPrefix.TabIndex = 65;
            this.labelPrefix.Text = "Prefix";
            // 
            // comboBoxFromPoint
            // 
            this.comboBoxFromPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFromPoint.FormattingEnabled = true;
            this.comboBoxFromPoint.Location = new System.Drawing.Point(111, 90);
            this.comboBoxFromPoint.Name = "comboBoxFromPoint";
            this.comboBoxFromPoint.Size = new System.Drawing.Size(80, 21);
            this.comboBoxFromPoint.TabIndex = 64;
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(111, 38);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(70, 20);
            this.textBoxName.TabIndex = 62;
            // 
            // textBoxPrefix
            // 
            this.textBoxPrefix.Location = new System.Drawing.Point(111, 64);
            this.textBoxPrefix.Name = "textBoxPrefix";
            this.textBoxPrefix.Size = new System.Drawing.Size(70, 20);
            this.textBoxPrefix.TabIndex = 63;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(553, 261);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 61;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(473, 261);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.TabIndex = 60;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // groupBoxSide
            // 
            this.groupBoxSide.Controls.Add(this.panel1);
            this.groupBoxSide.ForeColor = System.Drawing.Color.Black;
            this.groupBoxSide.Location = new System.Drawing.Point(17, 152);
            this.groupBoxSide.Name = "groupBoxSide";
            this.groupBoxSide.Size = new System.Drawing.Size(84, 63);
            this.groupBoxSide.TabIndex = 74;
            this.groupBoxSide.TabStop = false;
            this.groupBoxSide.Text = "Side";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.radioButtonLeft);
            this.panel1.Controls.Add(this.radioButtonRight);
            this.panel1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panel1.Location = new System.Drawing.Point(6, 13);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(72, 44);
            this.panel1.TabIndex = 15;
            // 
            // radioButtonLeft
            // 
            this.radioButtonLeft.AutoSize = true;
            this.radioButtonLeft.Location = new System.Drawing.Point(6, 5);
            this.radioButtonLeft.Name = "radioButtonLeft";
            this.radioButtonLeft.Size = new System.Drawing.Size(43, 17);
            this.radioButtonLeft.TabIndex = 11;
            this.radioButtonLeft.Text = "Left";
            this.radioButtonLeft.UseVisualStyleBackColor = true;
            this.radioButtonLeft.CheckedChanged += new System.EventHandler(this.radioButtonLeft_CheckedChanged);
            // 
            // radioButtonRight
            // 
            this.radioButtonRight.AutoSize = true;
            this.radioButtonRight.Checked = true;
            this.radioButtonRight.Location = new System.Drawing.Point(6, 22);
            this.radioButtonRight.Name = "radioButtonRight";
            this.radioButtonRight.Size = new System.Drawing.Size(50, 17);
            this.radioButtonRight.TabIndex = 12;
            this.radioButtonRight.TabStop = true;
            this.radioButtonRight.Text = "Right";
            this.radioButtonRight.UseVisualStyleBackColor = true;
            this.radioButtonRight.CheckedChanged += new System.EventHandler(this.radioButtonLeft_CheckedChanged);
            // 
            // ArcForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(640, 296);
            this.Controls.Add(this.groupBoxSide);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.labelNumberOfPoints);
            this.Controls.Add(this.textBoxNumberOfPoints);
            this.Controls.Add(this.labelFromPoint);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelPrefix);
            this.Controls.Add(this.comboBoxFromPoint);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.textBoxPrefix);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonAdd);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ArcForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ArcForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ArcForm_FormClosing);
            this.Load += new System.EventHandler(this.ArcForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPageLenght.ResumeLayout(false);
            this.tabPageLenght.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLenght)).EndInit();
            this.tabPageAngle.ResumeLayout(false);
            this.tabPageAngle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAngle)).EndInit();
            this.groupBoxSide.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageLenght;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labelLenght;
        private System.Windows.Forms.Label labelDepth;
        private System.Windows.Forms.TextBox textBoxLenght;
        private System.Windows.Forms.TextBox textBoxDepth;
        private System.Windows.Forms.PictureBox pictureBoxLenght;
        private System.Windows.Forms.TabPage tabPageAngle;
        private System.Windows.Forms.Button button14;
        private System.Windows.Forms.Button button24;
        private System.Windows.Forms.Button button44;
        private System.Windows.Forms.Button button34;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label labelEndAngle;
        private System.Windows.Forms.TextBox textBoxEndAngle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelRadius;
        private System.Windows.Forms.Label labelStartAngle;
        private System.Windows.Forms.TextBox textBoxRadius;
        private System.Windows.Forms.TextBox textBoxStartAngle;
        private System.Windows.Forms.PictureBox pictureBoxAngle;
        private System.Windows.Forms.Label labelNumberOfPoints;
        private System.Windows.Forms.TextBox textBoxNumberOfPoints;
        private System.Windows.Forms.Label labelFromPoint;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelPrefix;
        private System.Windows.Forms.ComboBox comboBoxFromPoint;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.TextBox textBoxPrefix;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.GroupBox groupBoxSide;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton radioButtonLeft;
        private System.Windows.Forms.RadioButton radioButtonRight;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.TextBox textBoxArcAngle;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkBoxIsAngleInverted;
        private System.Windows.Forms.Label label4;
    }
}
