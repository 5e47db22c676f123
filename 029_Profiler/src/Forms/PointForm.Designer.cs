namespace Profiler.Forms
{
    partial class PointForm
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PointForm));
            groupBoxCondition = new System.Windows.Forms.GroupBox();
            panel3 = new System.Windows.Forms.Panel();
            label11 = new System.Windows.Forms.Label();
            comboBoxConditions = new System.Windows.Forms.ComboBox();
            labelApply = new System.Windows.Forms.Label();
            textBoxValueSecond = new System.Windows.Forms.TextBox();
            labelCondition = new System.Windows.Forms.Label();
            labelCondValue = new System.Windows.Forms.Label();
            textBoxLenghtSecond = new System.Windows.Forms.TextBox();
            checkBoxCondition = new System.Windows.Forms.CheckBox();
            labelCondLenght = new System.Windows.Forms.Label();
            groupBoxPoint = new System.Windows.Forms.GroupBox();
            panel2 = new System.Windows.Forms.Panel();
            groupBoxSide = new System.Windows.Forms.GroupBox();
            radioButtonLeft = new System.Windows.Forms.RadioButton();
            radioButtonRight = new System.Windows.Forms.RadioButton();
            comboBoxFromPoint = new System.Windows.Forms.ComboBox();
            labelFromPoint = new System.Windows.Forms.Label();
            textBoxPrefix = new System.Windows.Forms.TextBox();
            labelName = new System.Windows.Forms.Label();
            textBoxName = new System.Windows.Forms.TextBox();
            labelPrefix = new System.Windows.Forms.Label();
            buttonCancel = new System.Windows.Forms.Button();
            groupBoxParameters = new System.Windows.Forms.GroupBox();
            panel1 = new System.Windows.Forms.Panel();
            checkBoxUseDeltaHorizontaly = new System.Windows.Forms.CheckBox();
            label15 = new System.Windows.Forms.Label();
            labelParameterValue = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            comboBoxLines = new System.Windows.Forms.ComboBox();
            buttonDownBorder = new System.Windows.Forms.Button();
            textBoxLenght = new System.Windows.Forms.TextBox();
            buttonZeroBorder = new System.Windows.Forms.Button();
            textBoxValue = new System.Windows.Forms.TextBox();
            buttonUpperBorder = new System.Windows.Forms.Button();
            radioButton1N = new System.Windows.Forms.RadioButton();
            labelDelta = new System.Windows.Forms.Label();
            radioButtonNOne = new System.Windows.Forms.RadioButton();
            radioButtonDegrees = new System.Windows.Forms.RadioButton();
            labelParameterLenght = new System.Windows.Forms.Label();
            radioButtonPercent = new System.Windows.Forms.RadioButton();
            radioButtonSlopePoints = new System.Windows.Forms.RadioButton();
            textBoxDelta = new System.Windows.Forms.TextBox();
            comboBoxSlopeToPoint = new System.Windows.Forms.ComboBox();
            labelParameterTo = new System.Windows.Forms.Label();
            comboBoxSlopeFromPoint = new System.Windows.Forms.ComboBox();
            labelParameterFrom = new System.Windows.Forms.Label();
            radioButtonSlopeLine = new System.Windows.Forms.RadioButton();
            checkBoxSlopeLenght = new System.Windows.Forms.CheckBox();
            buttonAdd = new System.Windows.Forms.Button();
            groupBoxCondition.SuspendLayout();
            panel3.SuspendLayout();
            groupBoxPoint.SuspendLayout();
            panel2.SuspendLayout();
            groupBoxSide.SuspendLayout();
            groupBoxParameters.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBoxCondition
            // 
            groupBoxCondition.Controls.Add(panel3);
            groupBoxCondition.ForeColor = System.Drawing.Color.Black;
            groupBoxCondition.Location = new System.Drawing.Point(12, 152);
            groupBoxCondition.Name = "groupBoxCondition";
            groupBoxCondition.Size = new System.Drawing.Size(322, 114);
            groupBoxCondition.TabIndex = 49;
            groupBoxCondition.TabStop = false;
            groupBoxCondition.Text = "Condition Parameters";
            // 
            // panel3
            // 
            panel3.BackColor = System.Drawing.Color.WhiteSmoke;
            panel3.Controls.Add(label11);
            panel3.Controls.Add(comboBoxConditions);
            panel3.Controls.Add(labelApply);
            panel3.Controls.Add(textBoxValueSecond);
            panel3.Controls.Add(labelCondition);
            panel3.Controls.Add(labelCondValue);
            panel3.Controls.Add(textBoxLenghtSecond);
            panel3.Controls.Add(checkBoxCondition);
            panel3.Controls.Add(labelCondLenght);
            panel3.Location = new System.Drawing.Point(6, 14);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(310, 94);
            panel3.TabIndex = 49;
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.BackColor = System.Drawing.Color.Transparent;
            label11.ForeColor = System.Drawing.SystemColors.ControlText;
            label11.Location = new System.Drawing.Point(290, 49);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(15, 13);
            label11.TabIndex = 47;
            label11.Text = "m";
            // 
            // comboBoxConditions
            // 
            comboBoxConditions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxConditions.ForeColor = System.Drawing.SystemColors.ControlText;
            comboBoxConditions.FormattingEnabled = true;
            comboBoxConditions.Location = new System.Drawing.Point(8, 45);
            comboBoxConditions.Name = "comboBoxConditions";
            comboBoxConditions.Size = new System.Drawing.Size(80, 21);
            comboBoxConditions.TabIndex = 18;
            // 
            // labelApply
            // 
            labelApply.AutoSize = true;
            labelApply.BackColor = System.Drawing.Color.Transparent;
            labelApply.ForeColor = System.Drawing.SystemColors.ControlText;
            labelApply.Location = new System.Drawing.Point(108, 25);
            labelApply.Name = "labelApply";
            labelApply.Size = new System.Drawing.Size(33, 13);
            labelApply.TabIndex = 48;
            labelApply.Text = "Apply";
            // 
            // textBoxValueSecond
            // 
            textBoxValueSecond.ForeColor = System.Drawing.SystemColors.ControlText;
            textBoxValueSecond.Location = new System.Drawing.Point(167, 45);
            textBoxValueSecond.Name = "textBoxValueSecond";
            textBoxValueSecond.Size = new System.Drawing.Size(42, 20);
            textBoxValueSecond.TabIndex = 20;
            textBoxValueSecond.Text = "-1";
            // 
            // labelCondition
            // 
            labelCondition.AutoSize = true;
            labelCondition.BackColor = System.Drawing.Color.Transparent;
            labelCondition.ForeColor = System.Drawing.SystemColors.ControlText;
            labelCondition.Location = new System.Drawing.Point(7, 25);
            labelCondition.Name = "labelCondition";
            labelCondition.Size = new System.Drawing.Size(51, 13);
            labelCondition.TabIndex = 47;
            labelCondition.Text = "Condition";
            // 
            // labelCondValue
            // 
            labelCondValue.AutoSize = true;
            labelCondValue.BackColor = System.Drawing.Color.Transparent;
            labelCondValue.ForeColor = System.Drawing.SystemColors.ControlText;
            labelCondValue.Location = new System.Drawing.Point(164, 25);
            labelCondValue.Name = "labelCondValue";
            labelCondValue.Size = new System.Drawing.Size(34, 13);
            labelCondValue.TabIndex = 45;
            labelCondValue.Text = "Value";
            // 
            // textBoxLenghtSecond
            // 
            textBoxLenghtSecond.ForeColor = System.Drawing.SystemColors.ControlText;
            textBoxLenghtSecond.Location = new System.Drawing.Point(247, 45);
            textBoxLenghtSecond.Name = "textBoxLenghtSecond";
            textBoxLenghtSecond.Size = new System.Drawing.Size(37, 20);
            textBoxLenghtSecond.TabIndex = 21;
            textBoxLenghtSecond.Text = "1";
            // 
            // checkBoxCondition
            // 
            checkBoxCondition.AutoSize = true;
            checkBoxCondition.BackColor = System.Drawing.Color.Transparent;
            checkBoxCondition.ForeColor = System.Drawing.SystemColors.ControlText;
            checkBoxCondition.Location = new System.Drawing.Point(119, 49);
            checkBoxCondition.Name = "checkBoxCondition";
            checkBoxCondition.Size = new System.Drawing.Size(15, 14);
            checkBoxCondition.TabIndex = 19;
            checkBoxCondition.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            checkBoxCondition.UseVisualStyleBackColor = false;
            checkBoxCondition.CheckedChanged += checkBoxCondition_CheckedChanged;
            // 
            // labelCondLenght
            // 
            labelCondLenght.AutoSize = true;
            labelCondLenght.BackColor = System.Drawing.Color.Transparent;
            labelCondLenght.ForeColor = System.Drawing.SystemColors.ControlText;
            labelCondLenght.Location = new System.Drawing.Point(244, 25);
            labelCondLenght.Name = "labelCondLenght";
            labelCondLenght.Size = new System.Drawing.Size(40, 13);
            labelCondLenght.TabIndex = 40;
            labelCondLenght.Text = "Lenght";
            // 
            // groupBoxPoint
            // 
            groupBoxPoint.Controls.Add(panel2);
            groupBoxPoint.ForeColor = System.Drawing.Color.Black;
            groupBoxPoint.Location = new System.Drawing.Point(12, 12);
            groupBoxPoint.Name = "groupBoxPoint";
            groupBoxPoint.Size = new System.Drawing.Size(322, 115);
            groupBoxPoint.TabIndex = 48;
            groupBoxPoint.TabStop = false;
            groupBoxPoint.Text = "New Point";
            // 
            // panel2
            // 
            panel2.BackColor = System.Drawing.Color.WhiteSmoke;
            panel2.Controls.Add(groupBoxSide);
            panel2.Controls.Add(comboBoxFromPoint);
            panel2.Controls.Add(labelFromPoint);
            panel2.Controls.Add(textBoxPrefix);
            panel2.Controls.Add(labelName);
            panel2.Controls.Add(textBoxName);
            panel2.Controls.Add(labelPrefix);
            panel2.Location = new System.Drawing.Point(6, 15);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(310, 94);
            panel2.TabIndex = 38;
            // 
            // groupBoxSide
            // 
            groupBoxSide.BackColor = System.Drawing.Color.Transparent;
            groupBoxSide.Controls.Add(radioButtonLeft);
            groupBoxSide.Controls.Add(radioButtonRight);
            groupBoxSide.ForeColor = System.Drawing.Color.Black;
            groupBoxSide.Location = new System.Drawing.Point(82, 25);
            groupBoxSide.Name = "groupBoxSide";
            groupBoxSide.Size = new System.Drawing.Size(70, 56);
            groupBoxSide.TabIndex = 1;
            groupBoxSide.TabStop = false;
            groupBoxSide.Text = "Side";
            // 
            // radioButtonLeft
            // 
            radioButtonLeft.AutoSize = true;
            radioButtonLeft.ForeColor = System.Drawing.Color.Black;
            radioButtonLeft.Location = new System.Drawing.Point(8, 13);
            radioButtonLeft.Name = "radioButtonLeft";
            radioButtonLeft.Size = new System.Drawing.Size(43, 17);
            radioButtonLeft.TabIndex = 2;
            radioButtonLeft.Text = "Left";
            radioButtonLeft.UseVisualStyleBackColor = true;
            radioButtonLeft.CheckedChanged += radioButtonSide_CheckedChanged;
            // 
            // radioButtonRight
            // 
            radioButtonRight.AutoSize = true;
            radioButtonRight.Checked = true;
            radioButtonRight.ForeColor = System.Drawing.Color.Black;
            radioButtonRight.Location = new System.Drawing.Point(8, 33);
            radioButtonRight.Name = "radioButtonRight";
            radioButtonRight.Size = new System.Drawing.Size(50, 17);
            radioButtonRight.TabIndex = 3;
            radioButtonRight.TabStop = true;
            radioButtonRight.Text = "Right";
            radioButtonRight.UseVisualStyleBackColor = true;
            radioButtonRight.CheckedChanged += radioButtonSide_CheckedChanged;
            // 
            // comboBoxFromPoint
            // 
            comboBoxFromPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxFromPoint.ForeColor = System.Drawing.SystemColors.ControlText;
            comboBoxFromPoint.FormattingEnabled = true;
            comboBoxFromPoint.ImeMode = System.Windows.Forms.ImeMode.Off;
            comboBoxFromPoint.Location = new System.Drawing.Point(235, 45);
            comboBoxFromPoint.Name = "comboBoxFromPoint";
            comboBoxFromPoint.Size = new System.Drawing.Size(70, 21);
            comboBoxFromPoint.TabIndex = 4;
            comboBoxFromPoint.SelectedIndexChanged += comboBoxFromPoint_SelectedIndexChanged;
            // 
            // labelFromPoint
            // 
            labelFromPoint.AutoSize = true;
            labelFromPoint.BackColor = System.Drawing.Color.Transparent;
            labelFromPoint.ForeColor = System.Drawing.SystemColors.ControlText;
            labelFromPoint.Location = new System.Drawing.Point(232, 23);
            labelFromPoint.Name = "labelFromPoint";
            labelFromPoint.Size = new System.Drawing.Size(57, 13);
            labelFromPoint.TabIndex = 37;
            labelFromPoint.Text = "From Point";
            // 
            // textBoxPrefix
            // 
            textBoxPrefix.ForeColor = System.Drawing.SystemColors.ControlText;
            textBoxPrefix.Location = new System.Drawing.Point(156, 45);
            textBoxPrefix.Name = "textBoxPrefix";
            textBoxPrefix.Size = new System.Drawing.Size(69, 20);
            textBoxPrefix.TabIndex = 3;
            // 
            // labelName
            // 
            labelName.AutoSize = true;
            labelName.BackColor = System.Drawing.Color.Transparent;
            labelName.ForeColor = System.Drawing.SystemColors.ControlText;
            labelName.Location = new System.Drawing.Point(7, 25);
            labelName.Name = "labelName";
            labelName.Size = new System.Drawing.Size(35, 13);
            labelName.TabIndex = 36;
            labelName.Text = "Name";
            // 
            // textBoxName
            // 
            textBoxName.ForeColor = System.Drawing.SystemColors.ControlText;
            textBoxName.Location = new System.Drawing.Point(8, 46);
            textBoxName.Name = "textBoxName";
            textBoxName.Size = new System.Drawing.Size(70, 20);
            textBoxName.TabIndex = 0;
            // 
            // labelPrefix
            // 
            labelPrefix.AutoSize = true;
            labelPrefix.BackColor = System.Drawing.Color.Transparent;
            labelPrefix.ForeColor = System.Drawing.SystemColors.ControlText;
            labelPrefix.Location = new System.Drawing.Point(156, 25);
            labelPrefix.Name = "labelPrefix";
            labelPrefix.Size = new System.Drawing.Size(33, 13);
            labelPrefix.TabIndex = 35;
            labelPrefix.Text = "Prefix";
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonCancel.Location = new System.Drawing.Point(580, 277);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 47;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            // 
            // groupBoxParameters
            // 
            groupBoxParameters.Controls.Add(panel1);
            groupBoxParameters.ForeColor = System.Drawing.Color.Black;
            groupBoxParameters.Location = new System.Drawing.Point(340, 12);
            groupBoxParameters.Name = "groupBoxParameters";
            groupBoxParameters.Size = new System.Drawing.Size(315, 254);
            groupBoxParameters.TabIndex = 45;
            groupBoxParameters.TabStop = false;
            groupBoxParameters.Text = "Construction Parameters";
            // 
            // panel1
            // 
            panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            panel1.Controls.Add(checkBoxUseDeltaHorizontaly);
            panel1.Controls.Add(label15);
            panel1.Controls.Add(labelParameterValue);
            panel1.Controls.Add(label4);
            panel1.Controls.Add(comboBoxLines);
            panel1.Controls.Add(buttonDownBorder);
            panel1.Controls.Add(textBoxLenght);
            panel1.Controls.Add(buttonZeroBorder);
            panel1.Controls.Add(textBoxValue);
            panel1.Controls.Add(buttonUpperBorder);
            panel1.Controls.Add(radioButton1N);
            panel1.Controls.Add(labelDelta);
            panel1.Controls.Add(radioButtonNOne);
            panel1.Controls.Add(radioButtonDegrees);
            panel1.Controls.Add(labelParameterLenght);
            panel1.Controls.Add(radioButtonPercent);
            panel1.Controls.Add(radioButtonSlopePoints);
            panel1.Controls.Add(textBoxDelta);
            panel1.Controls.Add(comboBoxSlopeToPoint);
            panel1.Controls.Add(labelParameterTo);
            panel1.Controls.Add(comboBoxSlopeFromPoint);
            panel1.Controls.Add(labelParameterFrom);
            panel1.Controls.Add(radioButtonSlopeLine);
            panel1.Controls.Add(checkBoxSlopeLenght);
            panel1.ForeColor = System.Drawing.SystemColors.ControlText;
            panel1.Location = new System.Drawing.Point(6, 14);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(303, 234);
            panel1.TabIndex = 48;
            // 
            // checkBoxUseDeltaHorizontaly
            // 
            checkBoxUseDeltaHorizontaly.AutoSize = true;
            checkBoxUseDeltaHorizontaly.Location = new System.Drawing.Point(52, 212);
            checkBoxUseDeltaHorizontaly.Name = "checkBoxUseDeltaHorizontaly";
            checkBoxUseDeltaHorizontaly.Size = new System.Drawing.Size(122, 17);
            checkBoxUseDeltaHorizontaly.TabIndex = 48;
            checkBoxUseDeltaHorizontaly.Text = "use delta horizontaly";
            checkBoxUseDeltaHorizontaly.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.BackColor = System.Drawing.Color.Transparent;
            label15.Location = new System.Drawing.Point(200, 192);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(15, 13);
            label15.TabIndex = 47;
            label15.Text = "m";
            // 
            // labelParameterValue
            // 
            labelParameterValue.AutoSize = true;
            labelParameterValue.BackColor = System.Drawing.Color.Transparent;
            labelParameterValue.Location = new System.Drawing.Point(135, 22);
            labelParameterValue.Name = "labelParameterValue";
            labelParameterValue.Size = new System.Drawing.Size(34, 13);
            labelParameterValue.TabIndex = 30;
            labelParameterValue.Text = "Value";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.BackColor = System.Drawing.Color.Transparent;
            label4.Location = new System.Drawing.Point(273, 53);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(15, 13);
            label4.TabIndex = 46;
            label4.Text = "m";
            // 
            // comboBoxLines
            // 
            comboBoxLines.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxLines.FormattingEnabled = true;
            comboBoxLines.Location = new System.Drawing.Point(142, 138);
            comboBoxLines.Name = "comboBoxLines";
            comboBoxLines.Size = new System.Drawing.Size(80, 21);
            comboBoxLines.TabIndex = 15;
            // 
            // buttonDownBorder
            // 
            buttonDownBorder.BackgroundImage = (System.Drawing.Image)resources.GetObject("buttonDownBorder.BackgroundImage");
            buttonDownBorder.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            buttonDownBorder.Location = new System.Drawing.Point(81, 71);
            buttonDownBorder.Name = "buttonDownBorder";
            buttonDownBorder.Size = new System.Drawing.Size(27, 27);
            buttonDownBorder.TabIndex = 45;
            buttonDownBorder.TabStop = false;
            buttonDownBorder.UseVisualStyleBackColor = true;
            buttonDownBorder.Click += buttonDownBorder_Click;
            // 
            // textBoxLenght
            // 
            textBoxLenght.Location = new System.Drawing.Point(228, 50);
            textBoxLenght.Name = "textBoxLenght";
            textBoxLenght.Size = new System.Drawing.Size(45, 20);
            textBoxLenght.TabIndex = 10;
            textBoxLenght.Text = "1";
            // 
            // buttonZeroBorder
            // 
            buttonZeroBorder.BackgroundImage = (System.Drawing.Image)resources.GetObject("buttonZeroBorder.BackgroundImage");
            buttonZeroBorder.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            buttonZeroBorder.Location = new System.Drawing.Point(81, 43);
            buttonZeroBorder.Name = "buttonZeroBorder";
            buttonZeroBorder.Size = new System.Drawing.Size(27, 27);
            buttonZeroBorder.TabIndex = 44;
            buttonZeroBorder.TabStop = false;
            buttonZeroBorder.UseVisualStyleBackColor = true;
            buttonZeroBorder.Click += buttonZeroBorder_Click;
            // 
            // textBoxValue
            // 
            textBoxValue.Location = new System.Drawing.Point(138, 50);
            textBoxValue.Name = "textBoxValue";
            textBoxValue.Size = new System.Drawing.Size(52, 20);
            textBoxValue.TabIndex = 9;
            textBoxValue.Text = "1";
            // 
            // buttonUpperBorder
            // 
            buttonUpperBorder.BackColor = System.Drawing.Color.Transparent;
            buttonUpperBorder.BackgroundImage = (System.Drawing.Image)resources.GetObject("buttonUpperBorder.BackgroundImage");
            buttonUpperBorder.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            buttonUpperBorder.Location = new System.Drawing.Point(80, 15);
            buttonUpperBorder.Name = "buttonUpperBorder";
            buttonUpperBorder.Size = new System.Drawing.Size(27, 27);
            buttonUpperBorder.TabIndex = 43;
            buttonUpperBorder.TabStop = false;
            buttonUpperBorder.UseVisualStyleBackColor = false;
            buttonUpperBorder.Click += buttonUpperBorder_Click;
            // 
            // radioButton1N
            // 
            radioButton1N.AutoSize = true;
            radioButton1N.BackColor = System.Drawing.Color.Transparent;
            radioButton1N.Location = new System.Drawing.Point(10, 8);
            radioButton1N.Name = "radioButton1N";
            radioButton1N.Size = new System.Drawing.Size(42, 17);
            radioButton1N.TabIndex = 5;
            radioButton1N.Text = "1:N";
            radioButton1N.UseVisualStyleBackColor = false;
            radioButton1N.CheckedChanged += radioButtonParameter_CheckedChanged;
            // 
            // labelDelta
            // 
            labelDelta.AutoSize = true;
            labelDelta.BackColor = System.Drawing.Color.Transparent;
            labelDelta.Location = new System.Drawing.Point(158, 172);
            labelDelta.Name = "labelDelta";
            labelDelta.Size = new System.Drawing.Size(32, 13);
            labelDelta.TabIndex = 42;
            labelDelta.Text = "Delta";
            // 
            // radioButtonNOne
            // 
            radioButtonNOne.AutoSize = true;
            radioButtonNOne.BackColor = System.Drawing.Color.Transparent;
            radioButtonNOne.Checked = true;
            radioButtonNOne.Location = new System.Drawing.Point(10, 31);
            radioButtonNOne.Name = "radioButtonNOne";
            radioButtonNOne.Size = new System.Drawing.Size(42, 17);
            radioButtonNOne.TabIndex = 6;
            radioButtonNOne.TabStop = true;
            radioButtonNOne.Text = "N:1";
            radioButtonNOne.UseVisualStyleBackColor = false;
            radioButtonNOne.CheckedChanged += radioButtonParameter_CheckedChanged;
            // 
            // radioButtonDegrees
            // 
            radioButtonDegrees.AutoSize = true;
            radioButtonDegrees.BackColor = System.Drawing.Color.Transparent;
            radioButtonDegrees.Location = new System.Drawing.Point(10, 54);
            radioButtonDegrees.Name = "radioButtonDegrees";
            radioButtonDegrees.Size = new System.Drawing.Size(65, 17);
            radioButtonDegrees.TabIndex = 7;
            radioButtonDegrees.Text = "Degrees";
            radioButtonDegrees.UseVisualStyleBackColor = false;
            radioButtonDegrees.CheckedChanged += radioButtonParameter_CheckedChanged;
            // 
            // labelParameterLenght
            // 
            labelParameterLenght.AutoSize = true;
            labelParameterLenght.BackColor = System.Drawing.Color.Transparent;
            labelParameterLenght.Location = new System.Drawing.Point(225, 22);
            labelParameterLenght.Name = "labelParameterLenght";
            labelParameterLenght.Size = new System.Drawing.Size(40, 13);
            labelParameterLenght.TabIndex = 39;
            labelParameterLenght.Text = "Lenght";
            // 
            // radioButtonPercent
            // 
            radioButtonPercent.AutoSize = true;
            radioButtonPercent.BackColor = System.Drawing.Color.Transparent;
            radioButtonPercent.Location = new System.Drawing.Point(10, 77);
            radioButtonPercent.Name = "radioButtonPercent";
            radioButtonPercent.Size = new System.Drawing.Size(33, 17);
            radioButtonPercent.TabIndex = 8;
            radioButtonPercent.Text = "%";
            radioButtonPercent.UseVisualStyleBackColor = false;
            radioButtonPercent.CheckedChanged += radioButtonParameter_CheckedChanged;
            // 
            // radioButtonSlopePoints
            // 
            radioButtonSlopePoints.AutoSize = true;
            radioButtonSlopePoints.BackColor = System.Drawing.Color.Transparent;
            radioButtonSlopePoints.Location = new System.Drawing.Point(10, 109);
            radioButtonSlopePoints.Name = "radioButtonSlopePoints";
            radioButtonSlopePoints.Size = new System.Drawing.Size(131, 17);
            radioButtonSlopePoints.TabIndex = 11;
            radioButtonSlopePoints.Text = "Slope between Points:";
            radioButtonSlopePoints.UseVisualStyleBackColor = false;
            radioButtonSlopePoints.CheckedChanged += radioButtonParameter_CheckedChanged;
            // 
            // textBoxDelta
            // 
            textBoxDelta.Location = new System.Drawing.Point(161, 189);
            textBoxDelta.Name = "textBoxDelta";
            textBoxDelta.Size = new System.Drawing.Size(35, 20);
            textBoxDelta.TabIndex = 17;
            textBoxDelta.Text = "0";
            // 
            // comboBoxSlopeToPoint
            // 
            comboBoxSlopeToPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxSlopeToPoint.FormattingEnabled = true;
            comboBoxSlopeToPoint.Location = new System.Drawing.Point(220, 108);
            comboBoxSlopeToPoint.Name = "comboBoxSlopeToPoint";
            comboBoxSlopeToPoint.Size = new System.Drawing.Size(64, 21);
            comboBoxSlopeToPoint.TabIndex = 13;
            // 
            // labelParameterTo
            // 
            labelParameterTo.AutoSize = true;
            labelParameterTo.BackColor = System.Drawing.Color.Transparent;
            labelParameterTo.Location = new System.Drawing.Point(219, 92);
            labelParameterTo.Name = "labelParameterTo";
            labelParameterTo.Size = new System.Drawing.Size(20, 13);
            labelParameterTo.TabIndex = 39;
            labelParameterTo.Text = "To";
            // 
            // comboBoxSlopeFromPoint
            // 
            comboBoxSlopeFromPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxSlopeFromPoint.FormattingEnabled = true;
            comboBoxSlopeFromPoint.Location = new System.Drawing.Point(142, 108);
            comboBoxSlopeFromPoint.Name = "comboBoxSlopeFromPoint";
            comboBoxSlopeFromPoint.Size = new System.Drawing.Size(64, 21);
            comboBoxSlopeFromPoint.TabIndex = 12;
            // 
            // labelParameterFrom
            // 
            labelParameterFrom.AutoSize = true;
            labelParameterFrom.BackColor = System.Drawing.Color.Transparent;
            labelParameterFrom.Location = new System.Drawing.Point(139, 92);
            labelParameterFrom.Name = "labelParameterFrom";
            labelParameterFrom.Size = new System.Drawing.Size(30, 13);
            labelParameterFrom.TabIndex = 38;
            labelParameterFrom.Text = "From";
            // 
            // radioButtonSlopeLine
            // 
            radioButtonSlopeLine.AutoSize = true;
            radioButtonSlopeLine.BackColor = System.Drawing.Color.Transparent;
            radioButtonSlopeLine.Location = new System.Drawing.Point(10, 139);
            radioButtonSlopeLine.Name = "radioButtonSlopeLine";
            radioButtonSlopeLine.Size = new System.Drawing.Size(90, 17);
            radioButtonSlopeLine.TabIndex = 14;
            radioButtonSlopeLine.Text = "Slope of Line:";
            radioButtonSlopeLine.UseVisualStyleBackColor = false;
            radioButtonSlopeLine.CheckedChanged += radioButtonParameter_CheckedChanged;
            // 
            // checkBoxSlopeLenght
            // 
            checkBoxSlopeLenght.AutoSize = true;
            checkBoxSlopeLenght.BackColor = System.Drawing.Color.Transparent;
            checkBoxSlopeLenght.Location = new System.Drawing.Point(52, 189);
            checkBoxSlopeLenght.Name = "checkBoxSlopeLenght";
            checkBoxSlopeLenght.Size = new System.Drawing.Size(89, 17);
            checkBoxSlopeLenght.TabIndex = 16;
            checkBoxSlopeLenght.Text = "Slope Lenght";
            checkBoxSlopeLenght.UseVisualStyleBackColor = false;
            checkBoxSlopeLenght.CheckedChanged += checkBoxSlopeLenght_CheckedChanged;
            // 
            // buttonAdd
            // 
            buttonAdd.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonAdd.Location = new System.Drawing.Point(499, 277);
            buttonAdd.Name = "buttonAdd";
            buttonAdd.Size = new System.Drawing.Size(75, 23);
            buttonAdd.TabIndex = 48;
            buttonAdd.Text = "Add ";
            buttonAdd.UseVisualStyleBackColor = true;
            buttonAdd.Click += buttonAdd_Click;
            // 
            // PointForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.ControlLightLight;
            ClientSize = new System.Drawing.Size(667, 312);
            Controls.Add(groupBoxCondition);
            Controls.Add(groupBoxPoint);
            Controls.Add(buttonCancel);
            Controls.Add(groupBoxParameters);
            Controls.Add(buttonAdd);
            ForeColor = System.Drawing.SystemColors.ControlText;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(683, 331);
            Name = "PointForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Point form";
            FormClosing += PointForm_FormClosing;
            groupBoxCondition.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            groupBoxPoint.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            groupBoxSide.ResumeLayout(false);
            groupBoxSide.PerformLayout();
            groupBoxParameters.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxParameters;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelParameterValue;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboBoxLines;
        private System.Windows.Forms.Button buttonDownBorder;
        private System.Windows.Forms.TextBox textBoxLenght;
        private System.Windows.Forms.Button buttonZeroBorder;
        private System.Windows.Forms.TextBox textBoxValue;
        private System.Windows.Forms.Button buttonUpperBorder;
        private System.Windows.Forms.RadioButton radioButton1N;
        private System.Windows.Forms.Label labelDelta;
        private System.Windows.Forms.RadioButton radioButtonNOne;
        private System.Windows.Forms.RadioButton radioButtonDegrees;
        private System.Windows.Forms.Label labelParameterLenght;
        private System.Windows.Forms.Label labelCondition;
        private System.Windows.Forms.RadioButton radioButtonPercent;
        private System.Windows.Forms.RadioButton radioButtonSlopePoints;
        private System.Windows.Forms.TextBox textBoxDelta;
        private System.Windows.Forms.ComboBox comboBoxSlopeToPoint;
        private System.Windows.Forms.Label labelParameterTo;
        private System.Windows.Forms.ComboBox comboBoxSlopeFromPoint;
        private System.Windows.Forms.Label labelParameterFrom;
        private System.Windows.Forms.RadioButton radioButtonSlopeLine;
        private System.Windows.Forms.CheckBox checkBoxSlopeLenght;
        private System.Windows.Forms.GroupBox groupBoxCondition;
        private System.Windows.Forms.GroupBox groupBoxPoint;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox groupBoxSide;
        private System.Windows.Forms.RadioButton radioButtonLeft;
        private System.Windows.Forms.RadioButton radioButtonRight;
        private System.Windows.Forms.ComboBox comboBoxFromPoint;
        private System.Windows.Forms.Label labelFromPoint;
        private System.Windows.Forms.TextBox textBoxPrefix;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelPrefix;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox comboBoxConditions;
        private System.Windows.Forms.Label labelApply;
        private System.Windows.Forms.TextBox textBoxValueSecond;
        private System.Windows.Forms.Label labelCondValue;
        private System.Windows.Forms.TextBox textBoxLenghtSecond;
        private System.Windows.Forms.CheckBox checkBoxCondition;
        private System.Windows.Forms.Label labelCondLenght;
        private System.Windows.Forms.CheckBox checkBoxUseDeltaHorizontaly;
        private System.Windows.Forms.Label label15;
    }
}
