using System.Drawing;
using System.Windows.Forms;

namespace DTM {
    partial class MarkDialog {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Von Windows Form-Designer generierter Code

        private Label dtmNameLbl;
        private TextBox isolineDecimalsNumberTB;
        private Label label3;
        private TextBox isolineTextSizeTB;
        private Label label4;
        private GroupBox groupBox1;
        private Button markPointBtn;
        private Button markLineBtn;
        private GroupBox groupBox2;
        private Label label1;
        private TextBox faceNumTextSizeTB;
        private TextBox pointNumTextSizeTB;
        private Label label2;
        private Button faceNumberingBtn;
        private Button pointNumberingBtn;
        private Button cancelBtn;
        private GroupBox groupBox3;
        private Label label7;
        private TextBox triangleDecimalsNumberTB;
        private TextBox triangleTextSizeTB;
        private Label label8;
        private Button triangleAreaBtn;
        private Button triangleSideLengthBtn;
        private Label label5;
        private TextBox triangleSufixTB;
        private TextBox trianglePrefixTB;
        private Label label6;
        private Label label9;
        private TextBox faceNumberingOffsetYTB;
        private TextBox faceNumberingOffsetXTB;
        private Label label10;
        private Label label11;
        private TextBox triangleOffsetYTB;
        private TextBox triangleOffsetXTB;
        private Label label12;
        private RadioButton triangle2dRB;
        private RadioButton triangle3dRB;
        private PictureBox pictureBox6;
        private Button triangleSlopeTextBtn;
        private Button triangleSlopeColorBtn;
        private Button buttonTriangleMiddleHeight;

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkDialog));
            this.dtmNameLbl = new System.Windows.Forms.Label();
            this.isolineDecimalsNumberTB = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.isolineTextSizeTB = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.markPointBtn = new System.Windows.Forms.Button();
            this.markLineBtn = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.faceNumberingOffsetYTB = new System.Windows.Forms.TextBox();
            this.faceNumberingOffsetXTB = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.faceNumberingBtn = new System.Windows.Forms.Button();
            this.pointNumberingBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.faceNumTextSizeTB = new System.Windows.Forms.TextBox();
            this.pointNumTextSizeTB = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.triangleSlopeColorBtn = new System.Windows.Forms.Button();
            this.triangleSlopeTextBtn = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.triangleOffsetYTB = new System.Windows.Forms.TextBox();
            this.triangleOffsetXTB = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.triangle2dRB = new System.Windows.Forms.RadioButton();
            this.triangle3dRB = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.triangleDecimalsNumberTB = new System.Windows.Forms.TextBox();
            this.triangleTextSizeTB = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.triangleAreaBtn = new System.Windows.Forms.Button();
            this.triangleSideLengthBtn = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.triangleSufixTB = new System.Windows.Forms.TextBox();
            this.trianglePrefixTB = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.buttonTriangleMiddleHeight = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            this.SuspendLayout();
            // 
            // dtmNameLbl
            // 
            this.dtmNameLbl.AutoSize = true;
            this.dtmNameLbl.Location = new System.Drawing.Point(12, 29);
            this.dtmNameLbl.Name = "dtmNameLbl";
            this.dtmNameLbl.Size = new System.Drawing.Size(49, 13);
            this.dtmNameLbl.TabIndex = 0;
            this.dtmNameLbl.Text = "Horizont:";
            // 
            // isolineDecimalsNumberTB
            // 
            this.isolineDecimalsNumberTB.Location = new System.Drawing.Point(93, 57);
            this.isolineDecimalsNumberTB.Name = "isolineDecimalsNumberTB";
            this.isolineDecimalsNumberTB.Size = new System.Drawing.Size(61, 20);
            this.isolineDecimalsNumberTB.TabIndex = 30;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 60);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(82, 13);
            this.label3.TabIndex = 29;
            this.label3.Text = "Dezimal-Stellen:";
            // 
            // isolineTextSizeTB
            // 
            this.isolineTextSizeTB.Location = new System.Drawing.Point(93, 25);
            this.isolineTextSizeTB.Name = "isolineTextSizeTB";
            this.isolineTextSizeTB.Size = new System.Drawing.Size(61, 20);
            this.isolineTextSizeTB.TabIndex = 28;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(27, 25);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(60, 13);
            this.label4.TabIndex = 27;
            this.label4.Text = "Text-Höhe:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.markPointBtn);
            this.groupBox1.Controls.Add(this.markLineBtn);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.isolineDecimalsNumberTB);
            this.groupBox1.Controls.Add(this.isolineTextSizeTB);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(15, 237);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(295, 118);
            this.groupBox1.TabIndex = 31;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Höhen-Linien";
            // 
            // markPointBtn
            // 
            this.markPointBtn.Image = global::DTM.Properties.Resources.label_single;
            this.markPointBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.markPointBtn.Location = new System.Drawing.Point(176, 20);
            this.markPointBtn.Name = "markPointBtn";
            this.markPointBtn.Size = new System.Drawing.Size(99, 35);
            this.markPointBtn.TabIndex = 32;
            this.markPointBtn.Text = "Single   ";
            this.markPointBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.markPointBtn.UseVisualStyleBackColor = true;
            this.markPointBtn.Click += new System.EventHandler(this.markPointBtn_Click);
            // 
            // markLineBtn
            // 
            this.markLineBtn.Image = global::DTM.Properties.Resources.label_multiple;
            this.markLineBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.markLineBtn.Location = new System.Drawing.Point(176, 70);
            this.markLineBtn.Name = "markLineBtn";
            this.markLineBtn.Size = new System.Drawing.Size(99, 35);
            this.markLineBtn.TabIndex = 31;
            this.markLineBtn.Text = "An Linie ";
            this.markLineBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.markLineBtn.UseVisualStyleBackColor = true;
            this.markLineBtn.Click += new System.EventHandler(this.markLineBtn_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.faceNumberingOffsetYTB);
            this.groupBox2.Controls.Add(this.faceNumberingOffsetXTB);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.faceNumberingBtn);
            this.groupBox2.Controls.Add(this.pointNumberingBtn);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.faceNumTextSizeTB);
            this.groupBox2.Controls.Add(this.pointNumTextSizeTB);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(15, 62);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(295, 158);
            this.groupBox2.TabIndex = 32;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Flächennetz";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(32, 92);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(55, 13);
            this.label9.TabIndex = 37;
            this.label9.Text = "X-Versatz:";
            // 
            // faceNumberingOffsetYTB
            // 
            this.faceNumberingOffsetYTB.Location = new System.Drawing.Point(93, 121);
            this.faceNumberingOffsetYTB.Name = "faceNumberingOffsetYTB";
            this.faceNumberingOffsetYTB.Size = new System.Drawing.Size(61, 20);
            this.faceNumberingOffsetYTB.TabIndex = 40;
            // 
            // faceNumberingOffsetXTB
            // 
            this.faceNumberingOffsetXTB.Location = new System.Drawing.Point(93, 89);
            this.faceNumberingOffsetXTB.Name = "faceNumberingOffsetXTB";
            this.faceNumberingOffsetXTB.Size = new System.Drawing.Size(61, 20);
            this.faceNumberingOffsetXTB.TabIndex = 38;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(32, 124);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(55, 13);
            this.label10.TabIndex = 39;
            this.label10.Text = "Y-Versatz:";
            // 
            // faceNumberingBtn
            // 
            this.faceNumberingBtn.Image = global::DTM.Properties.Resources.masses;
            this.faceNumberingBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.faceNumberingBtn.Location = new System.Drawing.Point(176, 74);
            this.faceNumberingBtn.Name = "faceNumberingBtn";
            this.faceNumberingBtn.Size = new System.Drawing.Size(99, 35);
            this.faceNumberingBtn.TabIndex = 36;
            this.faceNumberingBtn.Text = "3D-Flächen";
            this.faceNumberingBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.faceNumberingBtn.UseVisualStyleBackColor = true;
            this.faceNumberingBtn.Click += new System.EventHandler(this.faceNumberingBtn_Click);
            // 
            // pointNumberingBtn
            // 
            this.pointNumberingBtn.Image = global::DTM.Properties.Resources.points_marking;
            this.pointNumberingBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pointNumberingBtn.Location = new System.Drawing.Point(176, 21);
            this.pointNumberingBtn.Name = "pointNumberingBtn";
            this.pointNumberingBtn.Size = new System.Drawing.Size(99, 35);
            this.pointNumberingBtn.TabIndex = 35;
            this.pointNumberingBtn.Text = "Punkte   ";
            this.pointNumberingBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.pointNumberingBtn.UseVisualStyleBackColor = true;
            this.pointNumberingBtn.Click += new System.EventHandler(this.pointNumberingBtn_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(27, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 31;
            this.label1.Text = "Text-Höhe:";
            // 
            // faceNumTextSizeTB
            // 
            this.faceNumTextSizeTB.Location = new System.Drawing.Point(93, 56);
            this.faceNumTextSizeTB.Name = "faceNumTextSizeTB";
            this.faceNumTextSizeTB.Size = new System.Drawing.Size(61, 20);
            this.faceNumTextSizeTB.TabIndex = 34;
            // 
            // pointNumTextSizeTB
            // 
            this.pointNumTextSizeTB.Location = new System.Drawing.Point(93, 24);
            this.pointNumTextSizeTB.Name = "pointNumTextSizeTB";
            this.pointNumTextSizeTB.Size = new System.Drawing.Size(61, 20);
            this.pointNumTextSizeTB.TabIndex = 32;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(27, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 33;
            this.label2.Text = "Text-Höhe:";
            // 
            // cancelBtn
            // 
            this.cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelBtn.Location = new System.Drawing.Point(559, 421);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 33;
            this.cancelBtn.Text = "Schliessen";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.buttonTriangleMiddleHeight);
            this.groupBox3.Controls.Add(this.triangleSlopeColorBtn);
            this.groupBox3.Controls.Add(this.triangleSlopeTextBtn);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.triangleOffsetYTB);
            this.groupBox3.Controls.Add(this.triangleOffsetXTB);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.triangle2dRB);
            this.groupBox3.Controls.Add(this.triangle3dRB);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.triangleDecimalsNumberTB);
            this.groupBox3.Controls.Add(this.triangleTextSizeTB);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.triangleAreaBtn);
            this.groupBox3.Controls.Add(this.triangleSideLengthBtn);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.triangleSufixTB);
            this.groupBox3.Controls.Add(this.trianglePrefixTB);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Location = new System.Drawing.Point(337, 62);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(322, 284);
            this.groupBox3.TabIndex = 34;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Dreiecke";
            // 
            // triangleSlopeColorBtn
            // 
            this.triangleSlopeColorBtn.Image = global::DTM.Properties.Resources.slope_color;
            this.triangleSlopeColorBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.triangleSlopeColorBtn.Location = new System.Drawing.Point(176, 155);
            this.triangleSlopeColorBtn.Name = "triangleSlopeColorBtn";
            this.triangleSlopeColorBtn.Size = new System.Drawing.Size(121, 35);
            this.triangleSlopeColorBtn.TabIndex = 48;
            this.triangleSlopeColorBtn.Text = "Neigung Farbe";
            this.triangleSlopeColorBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.triangleSlopeColorBtn.UseVisualStyleBackColor = true;
            this.triangleSlopeColorBtn.Click += new System.EventHandler(this.triangleSlopeColorBtn_Click);
            // 
            // triangleSlopeTextBtn
            // 
            this.triangleSlopeTextBtn.Image = global::DTM.Properties.Resources.slope_text2;
            this.triangleSlopeTextBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.triangleSlopeTextBtn.Location = new System.Drawing.Point(176, 113);
            this.triangleSlopeTextBtn.Name = "triangleSlopeTextBtn";
            this.triangleSlopeTextBtn.Size = new System.Drawing.Size(121, 35);
            this.triangleSlopeTextBtn.TabIndex = 47;
            this.triangleSlopeTextBtn.Text = "Neigung Texte";
            this.triangleSlopeTextBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.triangleSlopeTextBtn.UseVisualStyleBackColor = true;
            this.triangleSlopeTextBtn.Click += new System.EventHandler(this.triangleSlopeBtn_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(27, 155);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(55, 13);
            this.label11.TabIndex = 43;
            this.label11.Text = "X-Versatz:";
            // 
            // triangleOffsetYTB
            // 
            this.triangleOffsetYTB.Location = new System.Drawing.Point(93, 184);
            this.triangleOffsetYTB.Name = "triangleOffsetYTB";
            this.triangleOffsetYTB.Size = new System.Drawing.Size(61, 20);
            this.triangleOffsetYTB.TabIndex = 46;
            // 
            // triangleOffsetXTB
            // 
            this.triangleOffsetXTB.Location = new System.Drawing.Point(93, 152);
            this.triangleOffsetXTB.Name = "triangleOffsetXTB";
            this.triangleOffsetXTB.Size = new System.Drawing.Size(61, 20);
            this.triangleOffsetXTB.TabIndex = 44;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(27, 187);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(55, 13);
            this.label12.TabIndex = 45;
            this.label12.Text = "Y-Versatz:";
            // 
            // triangle2dRB
            // 
            this.triangle2dRB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.triangle2dRB.AutoSize = true;
            this.triangle2dRB.Location = new System.Drawing.Point(121, 251);
            this.triangle2dRB.Name = "triangle2dRB";
            this.triangle2dRB.Size = new System.Drawing.Size(85, 17);
            this.triangle2dRB.TabIndex = 42;
            this.triangle2dRB.TabStop = true;
            this.triangle2dRB.Text = "2D Dreiecke";
            this.triangle2dRB.UseVisualStyleBackColor = true;
            this.triangle2dRB.CheckedChanged += new System.EventHandler(this.triangle2dRB_CheckedChanged);
            // 
            // triangle3dRB
            // 
            this.triangle3dRB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.triangle3dRB.AutoSize = true;
            this.triangle3dRB.Location = new System.Drawing.Point(30, 251);
            this.triangle3dRB.Name = "triangle3dRB";
            this.triangle3dRB.Size = new System.Drawing.Size(85, 17);
            this.triangle3dRB.TabIndex = 41;
            this.triangle3dRB.TabStop = true;
            this.triangle3dRB.Text = "3D Dreiecke";
            this.triangle3dRB.UseVisualStyleBackColor = true;
            this.triangle3dRB.CheckedChanged += new System.EventHandler(this.triangle3dRB_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(22, 91);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(60, 13);
            this.label7.TabIndex = 37;
            this.label7.Text = "Text-Höhe:";
            // 
            // triangleDecimalsNumberTB
            // 
            this.triangleDecimalsNumberTB.Location = new System.Drawing.Point(93, 120);
            this.triangleDecimalsNumberTB.Name = "triangleDecimalsNumberTB";
            this.triangleDecimalsNumberTB.Size = new System.Drawing.Size(61, 20);
            this.triangleDecimalsNumberTB.TabIndex = 40;
            // 
            // triangleTextSizeTB
            // 
            this.triangleTextSizeTB.Location = new System.Drawing.Point(93, 88);
            this.triangleTextSizeTB.Name = "triangleTextSizeTB";
            this.triangleTextSizeTB.Size = new System.Drawing.Size(61, 20);
            this.triangleTextSizeTB.TabIndex = 38;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(5, 123);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(82, 13);
            this.label8.TabIndex = 39;
            this.label8.Text = "Dezimal-Stellen:";
            // 
            // triangleAreaBtn
            // 
            this.triangleAreaBtn.Image = global::DTM.Properties.Resources.m2;
            this.triangleAreaBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.triangleAreaBtn.Location = new System.Drawing.Point(176, 68);
            this.triangleAreaBtn.Name = "triangleAreaBtn";
            this.triangleAreaBtn.Size = new System.Drawing.Size(121, 35);
            this.triangleAreaBtn.TabIndex = 36;
            this.triangleAreaBtn.Text = "Flächen M2";
            this.triangleAreaBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.triangleAreaBtn.UseVisualStyleBackColor = true;
            this.triangleAreaBtn.Click += new System.EventHandler(this.triangleAreaBtn_Click);
            // 
            // triangleSideLengthBtn
            // 
            this.triangleSideLengthBtn.Image = global::DTM.Properties.Resources.lenght;
            this.triangleSideLengthBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.triangleSideLengthBtn.Location = new System.Drawing.Point(176, 22);
            this.triangleSideLengthBtn.Name = "triangleSideLengthBtn";
            this.triangleSideLengthBtn.Size = new System.Drawing.Size(121, 35);
            this.triangleSideLengthBtn.TabIndex = 35;
            this.triangleSideLengthBtn.Text = "Längen M";
            this.triangleSideLengthBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.triangleSideLengthBtn.UseVisualStyleBackColor = true;
            this.triangleSideLengthBtn.Click += new System.EventHandler(this.triangleSideLengthBtn_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(46, 27);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(36, 13);
            this.label5.TabIndex = 31;
            this.label5.Text = "Präfix:";
            // 
            // triangleSufixTB
            // 
            this.triangleSufixTB.Location = new System.Drawing.Point(93, 56);
            this.triangleSufixTB.Name = "triangleSufixTB";
            this.triangleSufixTB.Size = new System.Drawing.Size(61, 20);
            this.triangleSufixTB.TabIndex = 34;
            // 
            // trianglePrefixTB
            // 
            this.trianglePrefixTB.Location = new System.Drawing.Point(93, 24);
            this.trianglePrefixTB.Name = "trianglePrefixTB";
            this.trianglePrefixTB.Size = new System.Drawing.Size(61, 20);
            this.trianglePrefixTB.TabIndex = 32;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(46, 59);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(36, 13);
            this.label6.TabIndex = 33;
            this.label6.Text = "Suffix:";
            // 
            // pictureBox6
            // 
            this.pictureBox6.BackgroundImage = global::DTM.Properties.Resources.labeling_big;
            this.pictureBox6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox6.Location = new System.Drawing.Point(15, 371);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(45, 45);
            this.pictureBox6.TabIndex = 35;
            this.pictureBox6.TabStop = false;
            // 
            // buttonTriangleMiddleHeight
            // 
            this.buttonTriangleMiddleHeight.Image = global::DTM.Properties.Resources.slope_color;
            this.buttonTriangleMiddleHeight.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonTriangleMiddleHeight.Location = new System.Drawing.Point(176, 200);
            this.buttonTriangleMiddleHeight.Name = "buttonTriangleMiddleHeight";
            this.buttonTriangleMiddleHeight.Size = new System.Drawing.Size(121, 35);
            this.buttonTriangleMiddleHeight.TabIndex = 49;
            this.buttonTriangleMiddleHeight.Text = "Middle height";
            this.buttonTriangleMiddleHeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonTriangleMiddleHeight.UseVisualStyleBackColor = true;
            this.buttonTriangleMiddleHeight.Click += new System.EventHandler(this.buttonTriangleMiddleHeight_Click);
            // 
            // MarkDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(671, 456);
            this.Controls.Add(this.pictureBox6);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.dtmNameLbl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MarkDialog";
            this.Text = "Beschriftung";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
