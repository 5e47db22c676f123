/*
 * Collects the inputs for one of three junction islands, one per tab, and builds the island
 * through Islands.IslandFactory. On each tab the user first picks geometry in the drawing while
 * the form is hidden: a main and a secondary line, or a secondary line and a circle. Only after
 * both picks succeed does the matching enableControls method unlock the width fields, options and
 * OK button. On the two line-based tabs every pick recomputes the crossing angle and shows it in
 * the unit chosen in the combo box. OK validates the text boxes, writes the widths into static
 * fields, stores the factory's result in island and closes the form; every Cancel just closes it.
 */
using System;
using System.Globalization;

namespace Alvolor
{
    partial class RoadWidthDialog
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // With disposing false the call comes from finalization, so the components container
            // is left alone and only the base form cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RoadWidthDialog));
            this.textbSmallRoad = new System.Windows.Forms.TextBox();
            this.okBTN_SI = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.angleCB_SI = new System.Windows.Forms.ComboBox();
            this.angleTB_SI = new System.Windows.Forms.TextBox();
            this.secundaryRoadBTN_SI = new System.Windows.Forms.Button();
            this.mainRoadBTN_SI = new System.Windows.Forms.Button();
            this.cancelBTN_SI = new System.Windows.Forms.Button();
            this.roadWidthGB_SI = new System.Windows.Forms.GroupBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.angleCB_BI = new System.Windows.Forms.ComboBox();
            this.angleTB_BI = new System.Windows.Forms.TextBox();
            this.cancelBTN_BI = new System.Windows.Forms.Button();
            this.secondaryRoadBTN_BI = new System.Windows.Forms.Button();
            this.mainRoadBTN_BI = new System.Windows.Forms.Button();
            this.triangleIslandGB_BI = new System.Windows.Forms.GroupBox();
            this.fixedTriangleTB_BI = new System.Windows.Forms.TextBox();
            this.fixedTriangleRB_BI = new System.Windows.Forms.RadioButton();
            this.calculateTriangleRB_BI = new System.Windows.Forms.RadioButton();
            this.displayTriangleCB_BI = new System.Windows.Forms.CheckBox();
            this.hatchesGB_BI = new System.Windows.Forms.GroupBox();
            this.editHatchesBTN_BI = new System.Windows.Forms.Button();
            this.displayHatchesCB_BI = new System.Windows.Forms.CheckBox();
            this.roadWidthGB_BI = new System.Windows.Forms.GroupBox();
            this.textbBigOffTop = new System.Windows.Forms.TextBox();
            this.textbBigRoadTop = new System.Windows.Forms.TextBox();
            this.textbBigRoadMid = new System.Windows.Forms.TextBox();
            this.textbBigOffBot = new System.Windows.Forms.TextBox();
            this.textbBigRoadBot = new System.Windows.Forms.TextBox();
            this.okBTN_BI = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.secondaryRoadBTN_CI = new System.Windows.Forms.Button();
            this.circleBTN_CI = new System.Windows.Forms.Button();
            this.cancelBTN_CI = new System.Windows.Forms.Button();
            this.okBTN_CI = new System.Windows.Forms.Button();
            this.hatchesGB_CI = new System.Windows.Forms.GroupBox();
            this.editHatchesBTN_CI = new System.Windows.Forms.Button();
            this.displayHatchesCB_CI = new System.Windows.Forms.CheckBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.roadWidthGB_SI.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.triangleIslandGB_BI.SuspendLayout();
            this.hatchesGB_BI.SuspendLayout();
            this.roadWidthGB_BI.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.hatchesGB_CI.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.SuspendLayout();
            // 
            // textbSmallRoad
            // 
            this.textbSmallRoad.Location = new System.Drawing.Point(15, 32);
            this.textbSmallRoad.Name = "textbSmallRoad";
            this.textbSmallRoad.Size = new System.Drawing.Size(70, 20);
            this.textbSmallRoad.TabIndex = 1;
            this.textbSmallRoad.Text = "3.5";
            // 
            // okBTN_SI
            // 
            this.okBTN_SI.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBTN_SI.Location = new System.Drawing.Point(591, 479);
            this.okBTN_SI.Name = "okBTN_SI";
            this.okBTN_SI.Size = new System.Drawing.Size(75, 23);
            this.okBTN_SI.TabIndex = 2;
            this.okBTN_SI.Text = "OK";
            this.okBTN_SI.UseVisualStyleBackColor = true;
            this.okBTN_SI.Click += new System.EventHandler(this.okBTN_SI_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(770, 544);
            this.tabControl1.TabIndex = 3;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.pictureBox4);
            this.tabPage1.Controls.Add(this.angleCB_SI);
            this.tabPage1.Controls.Add(this.angleTB_SI);
            this.tabPage1.Controls.Add(this.secundaryRoadBTN_SI);
            this.tabPage1.Controls.Add(this.mainRoadBTN_SI);
            this.tabPage1.Controls.Add(this.cancelBTN_SI);
            this.tabPage1.Controls.Add(this.roadWidthGB_SI);
            this.tabPage1.Controls.Add(this.pictureBox2);
            this.tabPage1.Controls.Add(this.okBTN_SI);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(762, 518);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Kleiner Tropfen";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // angleCB_SI
            // 
            this.angleCB_SI.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.angleCB_SI.FormattingEnabled = true;
            this.angleCB_SI.Items.AddRange(new object[] {
            "Gon",
            "Degree",
            "Radian"});
            this.angleCB_SI.Location = new System.Drawing.Point(654, 387);
            this.angleCB_SI.Name = "angleCB_SI";
            this.angleCB_SI.Size = new System.Drawing.Size(81, 21);
            this.angleCB_SI.TabIndex = 10;
            this.angleCB_SI.SelectedIndexChanged += new System.EventHandler(this.angleCB_SI_SelectedIndexChanged);
            // 
            // angleTB_SI
            // 
            this.angleTB_SI.Location = new System.Drawing.Point(587, 387);
            this.angleTB_SI.Name = "angleTB_SI";
            this.angleTB_SI.ReadOnly = true;
            this.angleTB_SI.Size = new System.Drawing.Size(61, 20);
            this.angleTB_SI.TabIndex = 9;
            this.angleTB_SI.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // secundaryRoadBTN_SI
            // 
            this.secundaryRoadBTN_SI.BackColor = System.Drawing.Color.Blue;
            this.secundaryRoadBTN_SI.ForeColor = System.Drawing.Color.White;
            this.secundaryRoadBTN_SI.Location = new System.Drawing.Point(523, 193);
            this.secundaryRoadBTN_SI.Name = "secundaryRoadBTN_SI";
            this.secundaryRoadBTN_SI.Size = new System.Drawing.Size(42, 23);
            this.secundaryRoadBTN_SI.TabIndex = 8;
            this.secundaryRoadBTN_SI.Text = "NA";
            this.secundaryRoadBTN_SI.UseVisualStyleBackColor = false;
            this.secundaryRoadBTN_SI.Click += new System.EventHandler(this.secundaryRoadBTN_SI_Click);
            // 
            // mainRoadBTN_SI
            // 
            this.mainRoadBTN_SI.BackColor = System.Drawing.Color.Blue;
            this.mainRoadBTN_SI.ForeColor = System.Drawing.SystemColors.Window;
            this.mainRoadBTN_SI.Location = new System.Drawing.Point(600, 55);
            this.mainRoadBTN_SI.Name = "mainRoadBTN_SI";
            this.mainRoadBTN_SI.Size = new System.Drawing.Size(42, 23);
            this.mainRoadBTN_SI.TabIndex = 7;
            this.mainRoadBTN_SI.Text = "HA";
            this.mainRoadBTN_SI.UseVisualStyleBackColor = false;
            this.mainRoadBTN_SI.Click += new System.EventHandler(this.mainRoadBTN_SI_Click);
            // 
            // cancelBTN_SI
            // 
            this.cancelBTN_SI.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelBTN_SI.Location = new System.Drawing.Point(672, 479);
            this.cancelBTN_SI.Name = "cancelBTN_SI";
            this.cancelBTN_SI.Size = new System.Drawing.Size(75, 23);
            this.cancelBTN_SI.TabIndex = 6;
            this.cancelBTN_SI.Text = "Abbruch";
            this.cancelBTN_SI.UseVisualStyleBackColor = true;
            this.cancelBTN_SI.Click += new System.EventHandler(this.cancelBTN_SI_Click);
            // 
            // roadWidthGB_SI
            // 
            this.roadWidthGB_SI.Controls.Add(this.textbSmallRoad);
            this.roadWidthGB_SI.Location = new System.Drawing.Point(16, 15);
            this.roadWidthGB_SI.Name = "roadWidthGB_SI";
            this.roadWidthGB_SI.Size = new System.Drawing.Size(155, 78);
            this.roadWidthGB_SI.TabIndex = 4;
            this.roadWidthGB_SI.TabStop = false;
            this.roadWidthGB_SI.Text = "Fahrbahn Breite";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.angleCB_BI);
            this.tabPage2.Controls.Add(this.angleTB_BI);
            this.tabPage2.Controls.Add(this.cancelBTN_BI);
            this.tabPage2.Controls.Add(this.secondaryRoadBTN_BI);
            this.tabPage2.Controls.Add(this.mainRoadBTN_BI);
            this.tabPage2.Controls.Add(this.triangleIslandGB_BI);
            this.tabPage2.Controls.Add(this.hatchesGB_BI);
            this.tabPage2.Controls.Add(this.roadWidthGB_BI);
            this.tabPage2.Controls.Add(this.okBTN_BI);
            this.tabPage2.Controls.Add(this.pictureBox1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(762, 518);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Großer Tropfen";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // angleCB_BI
            // 
            this.angleCB_BI.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.angleCB_BI.FormattingEnabled = true;
            this.angleCB_BI.Items.AddRange(new object[] {
            "Gon",
            "Degree",
            "Radian"});
            this.angleCB_BI.Location = new System.Drawing.Point(654, 387);
            this.angleCB_BI.Name = "angleCB_BI";
            this.angleCB_BI.Size = new System.Drawing.Size(81, 21);
            this.angleCB_BI.TabIndex = 20;
            this.angleCB_BI.SelectedIndexChanged += new System.EventHandler(this.angleCB_BI_SelectedIndexChanged);
            // 
            // angleTB_BI
            // 
            this.angleTB_BI.Location = new System.Drawing.Point(587, 387);
            this.angleTB_BI.Name = "angleTB_BI";
            this.angleTB_BI.ReadOnly = true;
            this.angleTB_BI.Size = new System.Drawing.Size(61, 20);
            this.angleTB_BI.TabIndex = 19;
            this.angleTB_BI.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // cancelBTN_BI
            // 
            this.cancelBTN_BI.Location = new System.Drawing.Point(672, 479);
            this.cancelBTN_BI.Name = "cancelBTN_BI";
            this.cancelBTN_BI.Size = new System.Drawing.Size(75, 23);
            this.cancelBTN_BI.TabIndex = 18;
            this.cancelBTN_BI.Text = "Abbruch";
            this.cancelBTN_BI.UseVisualStyleBackColor = true;
            this.cancelBTN_BI.Click += new System.EventHandler(this.cancelBTN_BI_Click);
            // 
            // secondaryRoadBTN_BI
            // 
            this.secondaryRoadBTN_BI.BackColor = System.Drawing.Color.Blue;
            this.secondaryRoadBTN_BI.ForeColor = System.Drawing.Color.White;
            this.secondaryRoadBTN_BI.Location = new System.Drawing.Point(549, 234);
            this.secondaryRoadBTN_BI.Name = "secondaryRoadBTN_BI";
            this.secondaryRoadBTN_BI.Size = new System.Drawing.Size(42, 23);
            this.secondaryRoadBTN_BI.TabIndex = 17;
            this.secondaryRoadBTN_BI.Text = "NA";
            this.secondaryRoadBTN_BI.UseVisualStyleBackColor = false;
            this.secondaryRoadBTN_BI.Click += new System.EventHandler(this.secondaryRoadBTN_BI_Click);
            // 
            // mainRoadBTN_BI
            // 
            this.mainRoadBTN_BI.BackColor = System.Drawing.Color.Blue;
            this.mainRoadBTN_BI.ForeColor = System.Drawing.Color.White;
            this.mainRoadBTN_BI.Location = new System.Drawing.Point(521, 44);
            this.mainRoadBTN_BI.Name = "mainRoadBTN_BI";
            this.mainRoadBTN_BI.Size = new System.Drawing.Size(42, 23);
            this.mainRoadBTN_BI.TabIndex = 16;
            this.mainRoadBTN_BI.Text = "HA";
            this.mainRoadBTN_BI.UseVisualStyleBackColor = false;
            this.mainRoadBTN_BI.Click += new System.EventHandler(this.mainRoadBTN_BI_Click);
            // 
            // triangleIslandGB_BI
            // 
            this.triangleIslandGB_BI.Controls.Add(this.fixedTriangleTB_BI);
            this.triangleIslandGB_BI.Controls.Add(this.fixedTriangleRB_BI);
            this.triangleIslandGB_BI.Controls.Add(this.calculateTriangleRB_BI);
            this.triangleIslandGB_BI.Controls.Add(this.displayTriangleCB_BI);
            this.triangleIslandGB_BI.Location = new System.Drawing.Point(16, 295);
            this.triangleIslandGB_BI.Name = "triangleIslandGB_BI";
            this.triangleIslandGB_BI.Size = new System.Drawing.Size(155, 123);
            this.triangleIslandGB_BI.TabIndex = 15;
            this.triangleIslandGB_BI.TabStop = false;
            this.triangleIslandGB_BI.Text = "Dreiecks Insel";
            // 
            // fixedTriangleTB_BI
            // 
            this.fixedTriangleTB_BI.Location = new System.Drawing.Point(120, 89);
            this.fixedTriangleTB_BI.Name = "fixedTriangleTB_BI";
            this.fixedTriangleTB_BI.Size = new System.Drawing.Size(29, 20);
            this.fixedTriangleTB_BI.TabIndex = 6;
            this.fixedTriangleTB_BI.Text = "10";
            // 
            // fixedTriangleRB_BI
            // 
            this.fixedTriangleRB_BI.AutoSize = true;
            this.fixedTriangleRB_BI.Location = new System.Drawing.Point(16, 90);
            this.fixedTriangleRB_BI.Name = "fixedTriangleRB_BI";
            this.fixedTriangleRB_BI.Size = new System.Drawing.Size(107, 17);
            this.fixedTriangleRB_BI.TabIndex = 5;
            this.fixedTriangleRB_BI.TabStop = true;
            this.fixedTriangleRB_BI.Text = "Fixe Kantenlänge";
            this.fixedTriangleRB_BI.UseVisualStyleBackColor = true;
            // 
            // calculateTriangleRB_BI
            // 
            this.calculateTriangleRB_BI.AutoSize = true;
            this.calculateTriangleRB_BI.Location = new System.Drawing.Point(16, 67);
            this.calculateTriangleRB_BI.Name = "calculateTriangleRB_BI";
            this.calculateTriangleRB_BI.Size = new System.Drawing.Size(77, 17);
            this.calculateTriangleRB_BI.TabIndex = 4;
            this.calculateTriangleRB_BI.TabStop = true;
            this.calculateTriangleRB_BI.Text = "Berechnen";
            this.calculateTriangleRB_BI.UseVisualStyleBackColor = true;
            // 
            // displayTriangleCB_BI
            // 
            this.displayTriangleCB_BI.AutoSize = true;
            this.displayTriangleCB_BI.Location = new System.Drawing.Point(16, 29);
            this.displayTriangleCB_BI.Name = "displayTriangleCB_BI";
            this.displayTriangleCB_BI.Size = new System.Drawing.Size(70, 17);
            this.displayTriangleCB_BI.TabIndex = 3;
            this.displayTriangleCB_BI.Text = "Anzeigen";
            this.displayTriangleCB_BI.UseVisualStyleBackColor = true;
            // 
            // hatchesGB_BI
            // 
            this.hatchesGB_BI.Controls.Add(this.editHatchesBTN_BI);
            this.hatchesGB_BI.Controls.Add(this.displayHatchesCB_BI);
            this.hatchesGB_BI.Location = new System.Drawing.Point(16, 207);
            this.hatchesGB_BI.Name = "hatchesGB_BI";
            this.hatchesGB_BI.Size = new System.Drawing.Size(155, 72);
            this.hatchesGB_BI.TabIndex = 14;
            this.hatchesGB_BI.TabStop = false;
            this.hatchesGB_BI.Text = "Sperrflächen";
            // 
            // editHatchesBTN_BI
            // 
            this.editHatchesBTN_BI.Location = new System.Drawing.Point(98, 29);
            this.editHatchesBTN_BI.Name = "editHatchesBTN_BI";
            this.editHatchesBTN_BI.Size = new System.Drawing.Size(42, 23);
            this.editHatchesBTN_BI.TabIndex = 3;
            this.editHatchesBTN_BI.Text = "Edit";
            this.editHatchesBTN_BI.UseVisualStyleBackColor = true;
            this.editHatchesBTN_BI.Click += new System.EventHandler(this.editHatchesBTN_BI_Click);
            // 
            // displayHatchesCB_BI
            // 
            this.displayHatchesCB_BI.AutoSize = true;
            this.displayHatchesCB_BI.Location = new System.Drawing.Point(16, 33);
            this.displayHatchesCB_BI.Name = "displayHatchesCB_BI";
            this.displayHatchesCB_BI.Size = new System.Drawing.Size(70, 17);
            this.displayHatchesCB_BI.TabIndex = 2;
            this.displayHatchesCB_BI.Text = "Anzeigen";
            this.displayHatchesCB_BI.UseVisualStyleBackColor = true;
            // 
            // roadWidthGB_BI
            // 
            this.roadWidthGB_BI.Controls.Add(this.textbBigOffTop);
            this.roadWidthGB_BI.Controls.Add(this.textbBigRoadTop);
            this.roadWidthGB_BI.Controls.Add(this.textbBigRoadMid);
            this.roadWidthGB_BI.Controls.Add(this.textbBigOffBot);
            this.roadWidthGB_BI.Controls.Add(this.textbBigRoadBot);
            this.roadWidthGB_BI.Location = new System.Drawing.Point(16, 15);
            this.roadWidthGB_BI.Name = "roadWidthGB_BI";
            this.roadWidthGB_BI.Size = new System.Drawing.Size(155, 176);
            this.roadWidthGB_BI.TabIndex = 13;
            this.roadWidthGB_BI.TabStop = false;
            this.roadWidthGB_BI.Text = "Fahrbahn Breite";
            // 
            // textbBigOffTop
            // 
            this.textbBigOffTop.Location = new System.Drawing.Point(16, 31);
            this.textbBigOffTop.Name = "textbBigOffTop";
            this.textbBigOffTop.Size = new System.Drawing.Size(70, 20);
            this.textbBigOffTop.TabIndex = 1;
            this.textbBigOffTop.Text = "0.5";
            // 
            // textbBigRoadTop
            // 
            this.textbBigRoadTop.Location = new System.Drawing.Point(70, 57);
            this.textbBigRoadTop.Name = "textbBigRoadTop";
            this.textbBigRoadTop.Size = new System.Drawing.Size(70, 20);
            this.textbBigRoadTop.TabIndex = 3;
            this.textbBigRoadTop.Text = "3.5";
            // 
            // textbBigRoadMid
            // 
            this.textbBigRoadMid.Location = new System.Drawing.Point(70, 83);
            this.textbBigRoadMid.Name = "textbBigRoadMid";
            this.textbBigRoadMid.Size = new System.Drawing.Size(70, 20);
            this.textbBigRoadMid.TabIndex = 5;
            this.textbBigRoadMid.Text = "3.25";
            // 
            // textbBigOffBot
            // 
            this.textbBigOffBot.Location = new System.Drawing.Point(16, 135);
            this.textbBigOffBot.Name = "textbBigOffBot";
            this.textbBigOffBot.Size = new System.Drawing.Size(70, 20);
            this.textbBigOffBot.TabIndex = 9;
            this.textbBigOffBot.Text = "0.5";
            // 
            // textbBigRoadBot
            // 
            this.textbBigRoadBot.Location = new System.Drawing.Point(70, 109);
            this.textbBigRoadBot.Name = "textbBigRoadBot";
            this.textbBigRoadBot.Size = new System.Drawing.Size(70, 20);
            this.textbBigRoadBot.TabIndex = 7;
            this.textbBigRoadBot.Text = "3.5";
            // 
            // okBTN_BI
            // 
            this.okBTN_BI.Location = new System.Drawing.Point(591, 479);
            this.okBTN_BI.Name = "okBTN_BI";
            this.okBTN_BI.Size = new System.Drawing.Size(75, 23);
            this.okBTN_BI.TabIndex = 10;
            this.okBTN_BI.Text = "OK";
            this.okBTN_BI.UseVisualStyleBackColor = true;
            this.okBTN_BI.Click += new System.EventHandler(this.okBTN_BI_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.secondaryRoadBTN_CI);
            this.tabPage3.Controls.Add(this.circleBTN_CI);
            this.tabPage3.Controls.Add(this.cancelBTN_CI);
            this.tabPage3.Controls.Add(this.okBTN_CI);
            this.tabPage3.Controls.Add(this.hatchesGB_CI);
            this.tabPage3.Controls.Add(this.pictureBox3);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(762, 518);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Kreisverkehr";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // secondaryRoadBTN_CI
            // 
            this.secondaryRoadBTN_CI.BackColor = System.Drawing.Color.Blue;
            this.secondaryRoadBTN_CI.ForeColor = System.Drawing.Color.White;
            this.secondaryRoadBTN_CI.Location = new System.Drawing.Point(514, 168);
            this.secondaryRoadBTN_CI.Name = "secondaryRoadBTN_CI";
            this.secondaryRoadBTN_CI.Size = new System.Drawing.Size(42, 23);
            this.secondaryRoadBTN_CI.TabIndex = 22;
            this.secondaryRoadBTN_CI.Text = "NA";
            this.secondaryRoadBTN_CI.UseVisualStyleBackColor = false;
            this.secondaryRoadBTN_CI.Click += new System.EventHandler(this.secondaryRoadBTN_CI_Click);
            // 
            // circleBTN_CI
            // 
            this.circleBTN_CI.BackColor = System.Drawing.Color.Blue;
            this.circleBTN_CI.ForeColor = System.Drawing.Color.White;
            this.circleBTN_CI.Location = new System.Drawing.Point(514, 369);
            this.circleBTN_CI.Name = "circleBTN_CI";
            this.circleBTN_CI.Size = new System.Drawing.Size(71, 23);
            this.circleBTN_CI.TabIndex = 21;
            this.circleBTN_CI.Text = "Kreis Rand";
            this.circleBTN_CI.UseVisualStyleBackColor = false;
            this.circleBTN_CI.Click += new System.EventHandler(this.circleBTN_CI_Click);
            // 
            // cancelBTN_CI
            // 
            this.cancelBTN_CI.Location = new System.Drawing.Point(672, 479);
            this.cancelBTN_CI.Name = "cancelBTN_CI";
            this.cancelBTN_CI.Size = new System.Drawing.Size(75, 23);
            this.cancelBTN_CI.TabIndex = 20;
            this.cancelBTN_CI.Text = "Abbruch";
            this.cancelBTN_CI.UseVisualStyleBackColor = true;
            this.cancelBTN_CI.Click += new System.EventHandler(this.cancelBTN_CI_Click);
            // 
            // okBTN_CI
            // 
            this.okBTN_CI.Location = new System.Drawing.Point(591, 479);
            this.okBTN_CI.Name = "okBTN_CI";
            this.okBTN_CI.Size = new System.Drawing.Size(75, 23);
            this.okBTN_CI.TabIndex = 19;
            this.okBTN_CI.Text = "OK";
            this.okBTN_CI.UseVisualStyleBackColor = true;
            this.okBTN_CI.Click += new System.EventHandler(this.okBTN_CI_Click);
            // 
            // hatchesGB_CI
            // 
            this.hatchesGB_CI.Controls.Add(this.editHatchesBTN_CI);
            this.hatchesGB_CI.Controls.Add(this.displayHatchesCB_CI);
            this.hatchesGB_CI.Location = new System.Drawing.Point(16, 15);
            this.hatchesGB_CI.Name = "hatchesGB_CI";
            this.hatchesGB_CI.Size = new System.Drawing.Size(155, 80);
            this.hatchesGB_CI.TabIndex = 7;
            this.hatchesGB_CI.TabStop = false;
            this.hatchesGB_CI.Text = "Sperrflächen";
            // 
            // editHatchesBTN_CI
            // 
            this.editHatchesBTN_CI.Location = new System.Drawing.Point(96, 30);
            this.editHatchesBTN_CI.Name = "editHatchesBTN_CI";
            this.editHatchesBTN_CI.Size = new System.Drawing.Size(42, 23);
            this.editHatchesBTN_CI.TabIndex = 1;
            this.editHatchesBTN_CI.Text = "Edit";
            this.editHatchesBTN_CI.UseVisualStyleBackColor = true;
            this.editHatchesBTN_CI.Click += new System.EventHandler(this.editHatchesBTN_CI_Click);
            // 
            // displayHatchesCB_CI
            // 
            this.displayHatchesCB_CI.AutoSize = true;
            this.displayHatchesCB_CI.Location = new System.Drawing.Point(15, 34);
            this.displayHatchesCB_CI.Name = "displayHatchesCB_CI";
            this.displayHatchesCB_CI.Size = new System.Drawing.Size(70, 17);
            this.displayHatchesCB_CI.TabIndex = 0;
            this.displayHatchesCB_CI.Text = "Anzeigen";
            this.displayHatchesCB_CI.UseVisualStyleBackColor = true;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackgroundImage = global::Alvolor.Properties.Resources._talnorio_logo;
            this.pictureBox4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox4.Location = new System.Drawing.Point(16, 356);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(70, 77);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox4.TabIndex = 11;
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox2.BackgroundImage = global::Alvolor.Properties.Resources.form_small;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox2.Location = new System.Drawing.Point(185, 15);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(562, 418);
            this.pictureBox2.TabIndex = 3;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = global::Alvolor.Properties.Resources.form_big;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox1.Location = new System.Drawing.Point(185, 15);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(562, 418);
            this.pictureBox1.TabIndex = 11;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox3.BackgroundImage = global::Alvolor.Properties.Resources.form_circle;
            this.pictureBox3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox3.Location = new System.Drawing.Point(185, 15);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(562, 418);
            this.pictureBox3.TabIndex = 6;
            this.pictureBox3.TabStop = false;
            // 
            // RoadWidthDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(794, 568);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RoadWidthDialog";
            this.Text = "Plangleiche Knoten";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.roadWidthGB_SI.ResumeLayout(false);
            this.roadWidthGB_SI.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.triangleIslandGB_BI.ResumeLayout(false);
            this.triangleIslandGB_BI.PerformLayout();
            this.hatchesGB_BI.ResumeLayout(false);
            this.hatchesGB_BI.PerformLayout();
            this.roadWidthGB_BI.ResumeLayout(false);
            this.roadWidthGB_BI.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.hatchesGB_CI.ResumeLayout(false);
            this.hatchesGB_CI.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Controls suffixed _SI, plus textbSmallRoad, sit on tabPage1; those suffixed _BI, plus
        /// the textbBig boxes, sit on tabPage2; those suffixed _CI sit on tabPage3. Each tab's
        /// handlers read only their own tab's controls.
        /// </summary>
        private System.Windows.Forms.TextBox textbSmallRoad;
        private System.Windows.Forms.Button okBTN_SI;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button okBTN_BI;
        private System.Windows.Forms.TextBox textbBigOffBot;
        private System.Windows.Forms.TextBox textbBigRoadBot;
        private System.Windows.Forms.TextBox textbBigRoadMid;
        private System.Windows.Forms.TextBox textbBigRoadTop;
        private System.Windows.Forms.TextBox textbBigOffTop;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button secundaryRoadBTN_SI;
        private System.Windows.Forms.Button mainRoadBTN_SI;
        private System.Windows.Forms.Button cancelBTN_SI;
        private System.Windows.Forms.GroupBox roadWidthGB_SI;
        private System.Windows.Forms.ComboBox angleCB_SI;
        private System.Windows.Forms.TextBox angleTB_SI;
        private System.Windows.Forms.GroupBox roadWidthGB_BI;
        private System.Windows.Forms.ComboBox angleCB_BI;
        private System.Windows.Forms.TextBox angleTB_BI;
        private System.Windows.Forms.Button cancelBTN_BI;
        private System.Windows.Forms.Button secondaryRoadBTN_BI;
        private System.Windows.Forms.Button mainRoadBTN_BI;
        private System.Windows.Forms.GroupBox triangleIslandGB_BI;
        private System.Windows.Forms.TextBox fixedTriangleTB_BI;
        private System.Windows.Forms.RadioButton fixedTriangleRB_BI;
        private System.Windows.Forms.RadioButton calculateTriangleRB_BI;
        private System.Windows.Forms.CheckBox displayTriangleCB_BI;
        private System.Windows.Forms.GroupBox hatchesGB_BI;
        private System.Windows.Forms.Button editHatchesBTN_BI;
        private System.Windows.Forms.CheckBox displayHatchesCB_BI;
        private System.Windows.Forms.Button cancelBTN_CI;
        private System.Windows.Forms.Button okBTN_CI;
        private System.Windows.Forms.GroupBox hatchesGB_CI;
        private System.Windows.Forms.Button editHatchesBTN_CI;
        private System.Windows.Forms.CheckBox displayHatchesCB_CI;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Button secondaryRoadBTN_CI;
        private System.Windows.Forms.Button circleBTN_CI;
        private System.Windows.Forms.PictureBox pictureBox4;
    }

    public partial class RoadWidthDialog : System.Windows.Forms.Form
    {
        public RoadWidthDialog()
        {
            InitializeComponent();

            // Index 0 makes gon the starting unit. No lines are picked yet, so any angle update
            // this selection triggers returns at once.
            angleCB_BI.SelectedIndex = 0;
            
            angleCB_SI.SelectedIndex = 0;
            //At opening small island
            roadWidthGB_SI.Enabled = false;
            // OK stays disabled until enableControls_SI has seen both lines picked, so
            // SmallIslandGetValue cannot run before both pick buttons have succeeded once.
            okBTN_SI.Enabled = false;
            angleCB_SI.Enabled = false;

            //At opening big island
            roadWidthGB_BI.Enabled = false;
            // hatchesGB_BI and okBTN_BI are enabled together in enableControls_BI and never
            // disabled again, so whenever okBTN_BI can be clicked the hatch group is enabled too.
            hatchesGB_BI.Enabled = false;
            okBTN_BI.Enabled = false;
            angleCB_BI.Enabled = false;

            // enableControls_BI never unlocks this group; only UpdateAngle_BI does, and only for
            // an angle in its range.
            triangleIslandGB_BI.Enabled = false;

            //At opening circle island
            hatchesGB_CI.Enabled = false;
            // The circle tab has no angle display, so only the hatch group and OK wait for its two
            // picks.
            okBTN_CI.Enabled = false;

        }

        #region Radiuses

        /// <summary>
        ///A "small" drop island is defined primarily by the distance from the main axis to its outer curb. 
        ///The width of the small island nose is determined by the angle
        /// </summary>
        public static double SmallRoadWidth;

        /// <summary>
        ///A "Big" drop island is defined primarily by the distance from the main axis to its outer curb. 
        ///The width of the island nose is determined by its pointedness.
        /// </summary>

        public static double BigOffroadTop;
        /// <summary>
        /// These widths are static, so the last values entered in any instance of the dialog are
        /// shared and can be read without a reference to the form.
        /// </summary>
        public static double BigOffroadBot;
        public static double BigRoadTop;
        public static double BigRoadMid;
        public static double BigRoadBot;

        #endregion

        /// <summary>
        /// The created Island object
        /// </summary>

        public Alvolor.Islands.Island island;

        /// <summary>
        /// Ensures that the user confirmed the selected objects
        /// </summary>

        public bool IsConfirmed = false;

        /// <summary>
        /// Null until a pick returns a line. A later pick that returns null sets the field back to
        /// null, which the confirm methods check for.
        /// </summary>
        LineInfo mainLine_BI;
        LineInfo secondaryLine_BI;

        LineInfo mainLine_SI;
        LineInfo secondaryLine_SI;

        // Circle specific fields
        LineInfo secondaryLine_CI;
        /// <summary>
        /// Filled by SelectCircle; okBTN_CI refuses to build while it is null.
        /// </summary>
        CircleInfo circle_CI;
        
        /// <summary>
        /// Treated as radians: the display converts it with RadToGon or RadToDegree and shows it
        /// unchanged for Radian. angle_SI and angle_BI are also passed by ref to the factory, which
        /// may overwrite them.
        /// </summary>
        private double angle_SI;
        private double angle_BI;
        private double angle_CI;

        /// <summary>
        /// Settings from a confirmed hatch dialog; each stays null until its Edit button's dialog
        /// is confirmed.
        /// </summary>
        private Alvolor.Hatches.LargeCustomHatches hatches_SI;
        private Alvolor.Hatches.LargeCustomHatches hatches_BI;
        private Alvolor.Hatches.LargeCustomHatches hatches_CI;

        /// <summary>
        /// Represents End of Input for Small Islands
        /// </summary>

        void SmallIslandGetValue()
        {
            //Error Handling "Check Input"
            //Empty Textbox Message
            if (textbSmallRoad.Text == "")
            {
                // Only a truly empty box is caught here. Whitespace passes and is then rejected by
                // the parse below.
                System.Windows.Forms.MessageBox.Show("Bitte die Textfelder ausfüllen!");
                return;
            }

            #region Read User Inputs
            //Read Textbox as Double 
            double valLengthOffTop;
            // Commas become dots and the text is parsed with the invariant culture, so "3,5" and
            // "3.5" both give 3.5 whatever the Windows locale. NumberStyles.Any also accepts
            // surrounding spaces and a sign.
            if (!double.TryParse(textbSmallRoad.Text.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out valLengthOffTop))
            {
                System.Windows.Forms.MessageBox.Show("Bitte eine “Zahl” eingeben!");
                return;
            }

            // Stored before the line check, so the static value is updated even when the dialog
            // then stays open asking for lines.
            SmallRoadWidth = valLengthOffTop;

            //Select Objects Mesage
            if (mainLine_SI == null || secondaryLine_SI == null)
            {
                // Reachable only when a pick was redone after OK was unlocked and that pick
                // returned null.
                System.Windows.Forms.MessageBox.Show("Bitte Haupt und Nebenachse anwählen!");
                return;
            }

            // Create the island from its factory
            this.island = Islands.IslandFactory.CreateSmallIsland(mainLine_SI, secondaryLine_SI, ref angle_SI);

            #endregion

            // The form closes whatever the factory returned, so the caller has to check island
            // itself.
            this.Close();


        }

        /// <summary>
        /// Represents End of Input for Big Islands 
        /// </summary>

        void BigIslandGetValue()
        {
            //Error Handling "Check Input"
            //Empty Textbox Message
            if (textbBigOffTop.Text == "")
            {
                // The five boxes are checked in the order OffTop, RoadTop, RoadMid, RoadBot,
                // OffBot, and the first empty one aborts with the same message.
                System.Windows.Forms.MessageBox.Show("Bitte die Textfelder ausfüllen!");
                return;
            }
            else if (textbBigRoadTop.Text == "")
            {
                System.Windows.Forms.MessageBox.Show("Bitte die Textfelder ausfüllen!");
                return;
            }
             else if (textbBigRoadMid.Text == "")
            {
                System.Windows.Forms.MessageBox.Show("Bitte die Textfelder ausfüllen!");
                return;
            }
            
             else if (textbBigRoadBot.Text == "")
            {
                System.Windows.Forms.MessageBox.Show("Bitte die Textfelder ausfüllen!");
                return;
            }

            else if (textbBigOffBot.Text == "")
            {
                System.Windows.Forms.MessageBox.Show("Bitte die Textfelder ausfüllen!");
                return;
            }

            #region Read User Inputs

            //Read Textboxes as Double 
            double valLengthOffTop;
            // Same parse rule as the small island: "0,5" becomes "0.5" and then 0.5.
            if (!double.TryParse(textbBigOffTop.Text.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out valLengthOffTop))
            {
                System.Windows.Forms.MessageBox.Show("Bitte eine “Zahl” eingeben!");
                return;
            }

            // Each static is written as soon as its own box parses, so a bad value in a later box
            // leaves the earlier statics already updated.
            BigOffroadTop = valLengthOffTop;
            double valLengthRoadTop;
            if (!double.TryParse(textbBigRoadTop.Text.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out valLengthRoadTop))
            {
                System.Windows.Forms.MessageBox.Show("Bitte eine “Zahl” eingeben!");
                return;
            }

            BigRoadTop = valLengthRoadTop;
            double valLengthRoadMid;
            if (!double.TryParse(textbBigRoadMid.Text.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out valLengthRoadMid))
            {
                System.Windows.Forms.MessageBox.Show("Bitte eine “Zahl” eingeben!");
                return;
            }

            BigRoadMid = valLengthRoadMid;
            double valLengthRoadBot;
            if (!double.TryParse(textbBigRoadBot.Text.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out valLengthRoadBot))
            {
                System.Windows.Forms.MessageBox.Show("Bitte eine “Zahl” eingeben!");
                return;
            }

            BigRoadBot = valLengthRoadBot;
            double valLengthOffBot;
            if (!double.TryParse(textbBigOffBot.Text.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out valLengthOffBot))
            {
                System.Windows.Forms.MessageBox.Show("Bitte eine “Zahl” eingeben!");
                return;
            }

            // With the defaults the five statics end up as 0.5, 3.5, 3.25, 3.5 and 0.5.
            BigOffroadBot = valLengthOffBot;

            //Select Objects Message
            if (mainLine_BI == null || secondaryLine_BI == null)
            {
                System.Windows.Forms.MessageBox.Show("Bitte Haupt und Nebenachse anwählen!");
                return;
            }

            // Mode codes passed to CreateBigIsland: 0 means no triangle option is chosen, 1 means
            // a calculated triangle, 2 means a fixed edge length. fixedEdgeSize is set only for
            // mode 2.
            int triangleMode = 0;
            double fixedEdgeSize = 0;
            Boolean createHatches = false;

            // This is true whenever OK was reachable, as the constructor notes, so the triangle
            // options and hatch flag are read on every confirm.
            if (hatchesGB_BI.Enabled == true)
            {
                //Set the have Hatches to true/false 
                if (fixedTriangleRB_BI.Checked == true)
                {
                    if (fixedTriangleTB_BI.Text == "")
                    {
                        System.Windows.Forms.MessageBox.Show("Bitte die Textfelder ausfüllen!");
                        return;
                    }


                    // valLengthOffTop is reused as scratch space here. BigOffroadTop already holds
                    // its own copy, so overwriting the local does not change it. The default "10"
                    // gives mode 2 with an edge size of 10.
                    if (!double.TryParse(fixedTriangleTB_BI.Text.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out valLengthOffTop))
                    {
                        System.Windows.Forms.MessageBox.Show("Bitte eine “Zahl” eingeben!");
                        return;
                    }
                    triangleMode = 2;
                    fixedEdgeSize = valLengthOffTop;
                }

                // Both radio buttons sit in the same group box, so at most one is checked. With
                // neither checked, which is the state at opening, the mode stays 0.
                if (calculateTriangleRB_BI.Checked == true)
                {
                    triangleMode = 1;
                }

                createHatches = displayHatchesCB_BI.Checked;
            }

            // Create the island from its factory
            this.island = Alvolor.Islands.IslandFactory.CreateBigIsland(mainLine_BI, secondaryLine_BI, ref angle_BI, displayTriangleCB_BI.Checked && triangleIslandGB_BI.Enabled, triangleMode, fixedEdgeSize);

            #endregion

            // Parallel axes give no island; the dialog closes as it does for a small island.
            if (island == null)
            {
                this.Close();
                return;
            }

            // Hatch visibility follows the checkbox directly; the hatch group is always enabled at
            // this point.
            island.CreateHatches = displayHatchesCB_BI.Checked;

            // Without a confirmed Edit, a default LargeCustomHatches on Helper.database is
            // created, so island.Hatches is never null on this path. Once created or edited, the
            // settings stay in the field for later confirms.
            if (hatches_BI == null)
            {
                hatches_BI = new Alvolor.Hatches.LargeCustomHatches(Helper.database);
            }

            island.Hatches = hatches_BI;

            this.Close();

        }

        #region Cancel Button


        private void cancelBTN_SI_Click(object sender, EventArgs e)
        {
            // Nothing is built; island keeps whatever value it had, which is null on a fresh
            // dialog.
            this.Close();
        }

        private void cancelBTN_BI_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void cancelBTN_CI_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region Select Line

        /// <summary>
        /// Hiding the form lets the user click in the drawing. The form reappears after SelectLine
        /// returns, whether or not a line was picked.
        /// </summary>
        private void mainRoadBTN_SI_Click(object sender, EventArgs e)
        {
            //Hide the Form until selection process is ended
            this.Visible = false;

            string prompt = "Hauptachse";
            // The result replaces any earlier main line, even when it is null.
            mainLine_SI = Islands.IslandFactory.SelectLine(prompt);

            //Show the Form back
            this.Visible = true;

            // The angle is refreshed before unlocking. UpdateAngle_SI simply returns while the
            // secondary line is still missing.
            UpdateAngle_SI();

            // "MR" selects the main-line branch in enableControls_SI; any other string is taken as
            // the secondary line.
            enableControls_SI("MR");

        }

        private void secundaryRoadBTN_SI_Click(object sender, EventArgs e)
        {
            //Hide the Form until selection process is ended
            this.Visible = false;

            string prompt = "Nebenachse";
            // Replaces any earlier secondary line, null included.
            secondaryLine_SI = Islands.IslandFactory.SelectLine(prompt);

            //Show the Form back
            this.Visible = true;

            UpdateAngle_SI();

            // "SR" takes the non-"MR" branch, which checks secondaryLine_SI.
            enableControls_SI("SR");
        }

        private void mainRoadBTN_BI_Click(object sender, EventArgs e)
        {
            //Hide the Form until selection process is ended
            this.Visible = false;

            string prompt = "Hauptachse";
            // Same flow as the small-island tab, but on the _BI fields, so the two tabs keep
            // separate picks.
            mainLine_BI = Islands.IslandFactory.SelectLine(prompt);

            //Show the Form back
            this.Visible = true;

            // Besides the text, UpdateAngle_BI also decides whether the triangle group is enabled.
            UpdateAngle_BI();

            enableControls_BI("MR");

        }

        private void secondaryRoadBTN_BI_Click(object sender, EventArgs e)
        {
            //Hide the Form until selection process is ended
            this.Visible = false;

            string prompt = "Nebenachse";
            secondaryLine_BI = Islands.IslandFactory.SelectLine(prompt);

            //Show the Form back
            this.Visible = true;

            // A new secondary line can move the angle into or out of the triangle range.
            UpdateAngle_BI();

            enableControls_BI("SR");
        }

        private void secondaryRoadBTN_CI_Click(object sender, EventArgs e)
        {
            //Hide the Form until selection process is ended
            this.Visible = false;

            string prompt = "Nebenachse";
            secondaryLine_CI = Islands.IslandFactory.SelectLine(prompt);

            //Show the Form back
            this.Visible = true;

            // The circle tab shows no angle, so only the unlock step follows the pick.
            enableControls_CI("SR");
        }

        private void circleBTN_CI_Click(object sender, EventArgs e)
        {
            //Hide the Form until selection process is ended
            this.Visible = false;

            // The prompt starts with a newline so it appears on a fresh line.
            string prompt = "\nKreis wählen oder: ";
            circle_CI = Islands.IslandFactory.SelectCircle(prompt);

            //Show the Form back
            this.Visible = true;

            // "CIR" selects the circle branch of enableControls_CI.
            enableControls_CI("CIR");
        }

        #endregion

        #region ButtonPresses

        void UpdateAngle_SI()
        {
            // Parallel axes do not cross, so there is no angle to show; OK then reports them.
            if (this.mainLine_SI == null || this.secondaryLine_SI == null || !Islands.IslandFactory.HaveIntersection(mainLine_SI, secondaryLine_SI))
                return;

            // Reached only after HaveIntersection has confirmed that the two lines cross.
            this.angle_SI = Alvolor.Islands.IslandFactory.CalculatePointsAndAngle(mainLine_SI, secondaryLine_SI);


            // The case numbers follow the combo's item order: 0 Gon, 1 Degree, 2 Radian. "F2"
            // formats in the current culture, so 1.5708 rad shows as "1.57" or, under a German
            // locale, "1,57".
            switch (angleCB_SI.SelectedIndex)
            {
                case 0:
                    angleTB_SI.Text = Helper.RadToGon(angle_SI).ToString("F2");
                    break;
                case 1:
                    angleTB_SI.Text = Helper.RadToDegree(angle_SI).ToString("F2");
                    break;
                case 2:
                    angleTB_SI.Text = angle_SI.ToString("F2");
                    break;
            }
        }

        void UpdateAngle_BI()
        {
            // Parallel axes do not cross, so there is no angle to show; OK then reports them.
            if (this.mainLine_BI == null || this.secondaryLine_BI == null || !Islands.IslandFactory.HaveIntersection(mainLine_BI, secondaryLine_BI))
                return;

            // Recomputed on every call, including a unit change, so the stored angle always
            // matches the current pair of lines.
            this.angle_BI = Alvolor.Islands.IslandFactory.CalculatePointsAndAngle(mainLine_BI, secondaryLine_BI);

            switch (angleCB_BI.SelectedIndex)
            {
                case 0:
                    angleTB_BI.Text = Helper.RadToGon(angle_BI).ToString("F2");
                    break;
                case 1:
                    angleTB_BI.Text = Helper.RadToDegree(angle_BI).ToString("F2");
                    break;
                case 2:
                    angleTB_BI.Text = angle_BI.ToString("F2");
                    break;
            }

            // Show the triangle island only when the angle is between 80 and 120
            double angleGon = Helper.RadToGon(angle_BI);

            // The bounds are inclusive and in gon whatever unit is displayed. An angle of 100 gon
            // enables the group, while 79.9 or 120.1 disables it. When the lines do not cross, the
            // method returns earlier and the group keeps its previous state.
            if (!(angleGon >= 80 && angleGon <= 120))
            {
                triangleIslandGB_BI.Enabled = false;
                
            }
            else
            {
                triangleIslandGB_BI.Enabled = true;

            }
        }

        private void angleCB_SI_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting another unit reformats the angle by running the full recalculation again.
            UpdateAngle_SI();
        }

        private void angleCB_BI_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateAngle_BI();
        }

        private void editHatchesBTN_SI_Click(object sender, System.EventArgs e)
        {
            Alvolor.Hatches.LargeCustomHatches tempHatches = OpenHatchesDialog();

            if (tempHatches == null)
                return;

            hatches_SI = tempHatches;

        }

        private void editHatchesBTN_BI_Click(object sender, EventArgs e)
        {
            Alvolor.Hatches.LargeCustomHatches tempHatches = OpenHatchesDialog();

            // A cancelled hatch dialog returns null, so the settings from an earlier confirmed
            // Edit stay in effect.
            if (tempHatches == null)
                return;

            hatches_BI = tempHatches;

        }

        private void editHatchesBTN_CI_Click(object sender, EventArgs e)
        {
            Alvolor.Hatches.LargeCustomHatches tempHatches = OpenHatchesDialog();

            if (tempHatches == null)
                return;

            // The result is kept on the circle tab.
            hatches_CI = tempHatches;

        }

        //Method used to open the hatches dialog, wich will open another modal form

        private Alvolor.Hatches.LargeCustomHatches OpenHatchesDialog()
        {
            // ShowDialog blocks until the hatch dialog closes, so this form stays hidden for that
            // whole time and is shown again afterwards.
            this.Visible = false;
            Hatches.HatchesDialog hatchDialog = new Hatches.HatchesDialog(Helper.editor);

            hatchDialog.ShowDialog();

            this.Visible = true;

            // Closing the hatch dialog without confirming gives null, which callers treat as
            // keeping their current settings.
            if (hatchDialog.isConfirmed == false)
            {
                return null;
            }

            // A new object is built on every confirmed call, so editing never changes an instance
            // already handed to an island.
            Hatches.LargeCustomHatches tempHatches = new Hatches.LargeCustomHatches(Helper.database);

            tempHatches.BoundarySpace = hatchDialog.BoundarySpace;
            tempHatches.DistanceBetweenLines = hatchDialog.DistanceBetweenLines;
            tempHatches.LineThickness = hatchDialog.LineThickness;
            tempHatches.MinimumLineLenght = hatchDialog.MinimumLineLenght;
            // The dialog's ReferenceVector is stored as the hatch direction vector.
            tempHatches.VectorOfDirection = hatchDialog.ReferenceVector;

            // The dialog gives the angle in degrees; the hatches store it in radians.
            tempHatches.angleOfHatch = Helper.DegreeToRad(hatchDialog.Angle);

            return tempHatches;
        }


        #endregion

        #region Buttonpress Handler

        /// <summary>
        /// One-way flags, one pair per tab: each becomes true on the first pick that returns
        /// non-null and is never reset.
        /// </summary>
        private bool isMrButtonPressed_SI = false;
        private bool isSrButtonPressed_SI = false;
        private bool isMrButtonPressed_BI = false;
        private bool isSrButtonPressed_BI = false;
        private bool isSrButtonPressed_CI = false;
        private bool isCirButtonPressed_CI = false;

        /// <summary>
        /// Enables the other controls for Small Islands
        /// </summary>
        
        void enableControls_SI(string btnName)
        {
            // Once both flags are set, this returns immediately, so later picks, even ones that
            // return null, change neither the button colours nor the enabled state.
            if (isMrButtonPressed_SI && isSrButtonPressed_SI)
                return;

            if (btnName == "MR")
            {
                // A pick that returned null leaves the flag false and the button blue, so the user
                // can see it still needs doing.
                if (mainLine_SI == null)
                    return;

                isMrButtonPressed_SI = true;

                // The colour change marks this pick as done; blue means still pending.
                this.mainRoadBTN_SI.BackColor = System.Drawing.Color.Transparent;
                this.mainRoadBTN_SI.ForeColor = System.Drawing.SystemColors.ControlText;
            }
            else
            {
                if (secondaryLine_SI == null)
                    return;

                isSrButtonPressed_SI = true;

                this.secundaryRoadBTN_SI.BackColor = System.Drawing.Color.Transparent;
                this.secundaryRoadBTN_SI.ForeColor = System.Drawing.SystemColors.ControlText;
            }


            // Unlocks the width box, unit combo and OK together, exactly once per dialog.
            if (isMrButtonPressed_SI && isSrButtonPressed_SI)
            {
                this.roadWidthGB_SI.Enabled = true;
                this.angleCB_SI.Enabled = true;
                this.okBTN_SI.Enabled = true;
            }
        }

        /// <summary>
        /// Enables the other controls for Big Islands
        /// </summary>
        
        void enableControls_BI(string btnName)
        {
            if (isMrButtonPressed_BI && isSrButtonPressed_BI)
                return;

            if (btnName == "MR")
            {
                // Same rule as the small-island tab: a null result neither sets the flag nor
                // recolours the button.
                if (mainLine_BI == null)
                    return;

                isMrButtonPressed_BI = true;

                this.mainRoadBTN_BI.BackColor = System.Drawing.Color.Transparent;
                this.mainRoadBTN_BI.ForeColor = System.Drawing.SystemColors.ControlText;
            }
            else
            {
                if (secondaryLine_BI == null)
                    return;

                isSrButtonPressed_BI = true;

                this.secondaryRoadBTN_BI.BackColor = System.Drawing.Color.Transparent;
                this.secondaryRoadBTN_BI.ForeColor = System.Drawing.SystemColors.ControlText;
            }


            // The triangle group is left out here because UpdateAngle_BI governs it by angle.
            if (isMrButtonPressed_BI && isSrButtonPressed_BI)
            {
                this.roadWidthGB_BI.Enabled = true;
                this.hatchesGB_BI.Enabled = true;
                this.angleCB_BI.Enabled = true;
                this.okBTN_BI.Enabled = true;
            }
        }

        /// <summary>
        /// Enables the other controls for Circle Islands
        /// </summary>
        
        void enableControls_CI(string btnName)
        {
            // Same one-way pattern as the other tabs, keyed on "CIR" instead of "MR".
            if (isCirButtonPressed_CI && isSrButtonPressed_CI)
                return;

            if (btnName == "CIR")
            {
                if (circle_CI == null)
                    return;

                this.isCirButtonPressed_CI = true;

                this.circleBTN_CI.BackColor = System.Drawing.Color.Transparent;
                this.circleBTN_CI.ForeColor = System.Drawing.SystemColors.ControlText;
            }
            else
            {
                // Any string other than "CIR" is taken as the secondary line.
                if (secondaryLine_CI == null)
                    return;

                this.isSrButtonPressed_CI = true;

                this.secondaryRoadBTN_CI.BackColor = System.Drawing.Color.Transparent;
                this.secondaryRoadBTN_CI.ForeColor = System.Drawing.SystemColors.ControlText;

            }

            if (isCirButtonPressed_CI && isSrButtonPressed_CI)
            {

                // The hatch group and OK unlock only after both the circle and the secondary line
                // have been picked.
                this.hatchesGB_CI.Enabled = true;
                this.okBTN_CI.Enabled = true;
            }
        }

        #endregion

        /// <summary>
        /// Handels the confirm button for Small Island
        /// </summary>

        private void okBTN_SI_Click(object sender, EventArgs e)
        {

            // All validation and the closing happen inside SmallIslandGetValue; on invalid input
            // the form stays open for corrections.
            SmallIslandGetValue();
        }
        
        /// <summary>
        /// Handels the confirm button for Big Island
        /// </summary>

        private void okBTN_BI_Click(object sender, EventArgs e)
        {
            // On invalid input BigIslandGetValue returns early and the form stays open for
            // corrections.
            BigIslandGetValue();
        }

        /// <summary>
        /// Handels the confirm button for Circular Island
        /// </summary>
        
        private void okBTN_CI_Click(object sender, EventArgs e)
        {

            // okBTN_CI stays enabled when a later pick is cancelled, which leaves its field null.
            if (secondaryLine_CI == null || circle_CI == null)
            {
                System.Windows.Forms.MessageBox.Show("Bitte Nebenachse und Kreis anwählen!");
                return;
            }

            // The form closes right after this, whatever the factory returns.
            this.island = Alvolor.Islands.IslandFactory.CreateCircleIsland(secondaryLine_CI, circle_CI);

            this.Close();
        }
    }
}
