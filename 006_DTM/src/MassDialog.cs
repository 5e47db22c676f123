/*
 * Shows a Windows Forms dialog that collects the options for a mass calculation. The calculation
 * runs either between the main DTM and one other DTM or on the main DTM alone. The caller reads
 * the choices from the public fields after the dialog closes. The constructor fills the combo box
 * with the other DTMs from DtmManager and sets a default report path next to the active drawing.
 * Toggling the single-DTM box either locks the combo to the main DTM or rebuilds the list through
 * InitSelectedDtm and then RefreshDtmList. OK validates the input, fills CreateParams and sets
 * Operation to 1; Cancel sets Operation to 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Application = Bricscad.ApplicationServices.Application;
using Bricscad.ApplicationServices;
using DTM.DTM.CreateDTM;

namespace DTM
{
    public class MassDialog : Form
    {
        private List<DtmObjectInfo> dtmInfoList;
        private int selectedDtmNumOfVertices;
        private string _mainDtmName;
        private Button okBtn;
        private Button cancelBtn;
        private System.ComponentModel.IContainer components = null;
        public string SelectedDtm;
        /// <summary>
        /// Is 1 after a successful OK and 0 after Cancel. It also stays at its default of 0 if the
        /// window is closed any other way.
        /// </summary>
        public int Operation;
        public string FilePath;
        public bool ReportFile;
        public bool SingleDtm;
        public CreateDTMData CreateParams;

        private Label dtmNumOfPointsLB;
        private ComboBox selectDtmCB;       
        private CheckBox reportCB;
        private Button selectFileBtn;
        private CheckBox singleDtmCB;
        private PictureBox pictureBox6;
        private CheckBox checkBoxCreateTop;
        private CheckBox checkBoxCreateBottom;
        private GroupBox groupBoxCreateHorizont;
        private Label label1;
        private TextBox textBoxAlignmentLevel;
        private RadioButton radioButtonTopMinZ;
        private RadioButton radioButtonTopMaxZ;
        private RadioButton radioButtonBottomMinZ;
        private RadioButton radioButtonBottomMaxZ;        

        public MassDialog(string mainDtm)
        {
            this.InitializeComponent();
            _mainDtmName = mainDtm;
            DrawHorizontChanged();
            // InitSelectedDtm reads the second entry, so it needs at least two DTMs. It runs
            // before RefreshDtmList because that method uses SelectedDtm to pick the shown item
            // and the vertex count.
            if(DtmManager.Instance.GetDtmListInfo().Count > 1)
            {
                InitSelectedDtm(mainDtm);
                RefreshDtmList(mainDtm);
            }
            else
            {
                // Setting Checked raises singleDtmCB_CheckedChanged, which puts the main DTM name
                // in the combo and disables it; disabling the checkbox keeps single mode in force.
                this.singleDtmCB.Checked = true;
                this.singleDtmCB.Enabled = false;               
            }

            // For an active drawing "C:\Proj\Site.dwg", this gives "C:\Proj\Site Mass Report.txt".
            FilePath = Path.GetDirectoryName(Application.DocumentManager.MdiActiveDocument.Name) + "\\" +
                       Path.GetFileNameWithoutExtension(Application.DocumentManager.MdiActiveDocument.Name) + " Mass Report.txt";
            this.checkBoxCreateTop.Text = "Höchster Z-Wert";
            this.checkBoxCreateBottom.Text = "Niedrigster Z-Wert";
            this.radioButtonTopMaxZ.Text = "Oben: MAX Z";
            this.radioButtonTopMinZ.Text = "Oben: MIN Z";
            this.radioButtonBottomMaxZ.Text = "Unten: MAX Z";
            this.radioButtonBottomMinZ.Text = "Unten: MIN Z";
            this.groupBoxCreateHorizont.Text = "Erstelle Delta/Differenz-Horizont"; 
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MassDialog));
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            this.dtmNumOfPointsLB = new Label();
            this.selectDtmCB = new ComboBox();
            this.reportCB = new CheckBox();
            this.selectFileBtn = new Button();
            this.singleDtmCB = new CheckBox();
            this.pictureBox6 = new PictureBox();
            this.checkBoxCreateTop = new CheckBox();
            this.checkBoxCreateBottom = new CheckBox();
            this.groupBoxCreateHorizont = new GroupBox();
            this.radioButtonBottomMinZ = new RadioButton();
            this.radioButtonBottomMaxZ = new RadioButton();
            this.label1 = new Label();
            this.textBoxAlignmentLevel = new TextBox();
            this.radioButtonTopMinZ = new RadioButton();
            this.radioButtonTopMaxZ = new RadioButton();
            this.groupBoxCreateHorizont.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox6)).BeginInit();
            this.SuspendLayout();
            // 
            // okBtn
            // 
            this.okBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.okBtn.Location = new System.Drawing.Point(357, 215);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 19;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cancelBtn.Location = new System.Drawing.Point(453, 215);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 18;
            this.cancelBtn.Text = "Abbruch";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
            // 
            // dtmNumOfPointsLB
            // 
            this.dtmNumOfPointsLB.AutoSize = true;
            this.dtmNumOfPointsLB.Location = new System.Drawing.Point(125, 27);
            this.dtmNumOfPointsLB.Name = "dtmNumOfPointsLB";
            this.dtmNumOfPointsLB.Size = new System.Drawing.Size(36, 13);
            this.dtmNumOfPointsLB.TabIndex = 17;
            this.dtmNumOfPointsLB.Text = "Empty";
            // 
            // selectDtmCB
            // 
            this.selectDtmCB.DropDownStyle = ComboBoxStyle.DropDownList;
            this.selectDtmCB.FormattingEnabled = true;
            this.selectDtmCB.Location = new System.Drawing.Point(12, 24);
            this.selectDtmCB.Name = "selectDtmCB";
            this.selectDtmCB.Size = new System.Drawing.Size(100, 21);
            this.selectDtmCB.TabIndex = 16;
            this.selectDtmCB.SelectedIndexChanged += new EventHandler(this.selectDtmCB_SelectedIndexChanged);
            // 
            // reportCB
            // 
            this.reportCB.AutoSize = true;
            this.reportCB.Location = new System.Drawing.Point(12, 75);
            this.reportCB.Name = "reportCB";
            this.reportCB.Size = new System.Drawing.Size(96, 17);
            this.reportCB.TabIndex = 20;
            this.reportCB.Text = "Ausgabe-Datei";
            this.reportCB.UseVisualStyleBackColor = true;
            // 
            // selectFileBtn
            // 
            this.selectFileBtn.Location = new System.Drawing.Point(115, 71);
            this.selectFileBtn.Name = "selectFileBtn";
            this.selectFileBtn.Size = new System.Drawing.Size(75, 23);
            this.selectFileBtn.TabIndex = 21;
            this.selectFileBtn.Text = "...";
            this.selectFileBtn.UseVisualStyleBackColor = true;
            this.selectFileBtn.Click += new EventHandler(this.selectFileBtn_Click);
            // 
            // singleDtmCB
            // 
            this.singleDtmCB.AutoSize = true;
            this.singleDtmCB.Location = new System.Drawing.Point(12, 104);
            this.singleDtmCB.Name = "singleDtmCB";
            this.singleDtmCB.Size = new System.Drawing.Size(83, 17);
            this.singleDtmCB.TabIndex = 22;
            this.singleDtmCB.Text = "Single DGM";
            this.singleDtmCB.UseVisualStyleBackColor = true;
            this.singleDtmCB.CheckedChanged += new EventHandler(this.singleDtmCB_CheckedChanged);
            // 
            // pictureBox6
            // 
            this.pictureBox6.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.pictureBox6.BackgroundImage = global::DTM.Properties.Resources.masses_big;
            this.pictureBox6.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox6.Location = new System.Drawing.Point(301, 193);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(45, 45);
            this.pictureBox6.TabIndex = 23;
            this.pictureBox6.TabStop = false;
            // 
            // checkBoxCreateTop
            // 
            this.checkBoxCreateTop.AutoSize = true;
            this.checkBoxCreateTop.Location = new System.Drawing.Point(15, 28);
            this.checkBoxCreateTop.Name = "checkBoxCreateTop";
            this.checkBoxCreateTop.Size = new System.Drawing.Size(87, 17);
            this.checkBoxCreateTop.TabIndex = 24;
            this.checkBoxCreateTop.Text = "CreateTop H";
            this.checkBoxCreateTop.UseVisualStyleBackColor = true;
            this.checkBoxCreateTop.CheckedChanged += new EventHandler(this.checkBoxCreateTop_CheckedChanged);
            // 
            // checkBoxCreateBottom
            // 
            this.checkBoxCreateBottom.AutoSize = true;
            this.checkBoxCreateBottom.Location = new System.Drawing.Point(15, 76);
            this.checkBoxCreateBottom.Name = "checkBoxCreateBottom";
            this.checkBoxCreateBottom.Size = new System.Drawing.Size(103, 17);
            this.checkBoxCreateBottom.TabIndex = 25;
            this.checkBoxCreateBottom.Text = "Create bottom H";
            this.checkBoxCreateBottom.UseVisualStyleBackColor = true;
            this.checkBoxCreateBottom.CheckedChanged += new EventHandler(this.checkBoxCreateBottom_CheckedChanged);
            // 
            // groupBoxCreateHorizont
            // 
            this.groupBoxCreateHorizont.Anchor = ((AnchorStyles)(
                (AnchorStyles.Top | AnchorStyles.Bottom)
                | AnchorStyles.Right)
                );
            this.groupBoxCreateHorizont.Controls.Add(this.radioButtonBottomMinZ);
            this.groupBoxCreateHorizont.Controls.Add(this.radioButtonBottomMaxZ);
            this.groupBoxCreateHorizont.Controls.Add(this.label1);
            this.groupBoxCreateHorizont.Controls.Add(this.textBoxAlignmentLevel);
            this.groupBoxCreateHorizont.Controls.Add(this.radioButtonTopMinZ);
            this.groupBoxCreateHorizont.Controls.Add(this.radioButtonTopMaxZ);
            this.groupBoxCreateHorizont.Controls.Add(this.checkBoxCreateTop);
            this.groupBoxCreateHorizont.Controls.Add(this.checkBoxCreateBottom);
            this.groupBoxCreateHorizont.Location = new System.Drawing.Point(220, 21);
            this.groupBoxCreateHorizont.Name = "groupBoxCreateHorizont";
            this.groupBoxCreateHorizont.Size = new System.Drawing.Size(312, 144);
            this.groupBoxCreateHorizont.TabIndex = 26;
            this.groupBoxCreateHorizont.TabStop = false;
            this.groupBoxCreateHorizont.Text = "Create Horizonts";
            // 
            // radioButtonBottomMinZ
            // 
            this.radioButtonBottomMinZ.AutoSize = true;
            this.radioButtonBottomMinZ.Location = new System.Drawing.Point(182, 87);
            this.radioButtonBottomMinZ.Name = "radioButtonBottomMinZ";
            this.radioButtonBottomMinZ.Size = new System.Drawing.Size(91, 17);
            this.radioButtonBottomMinZ.TabIndex = 31;
            this.radioButtonBottomMinZ.Text = "Bottom MIN Z";
            this.radioButtonBottomMinZ.UseVisualStyleBackColor = true;
            // 
            // radioButtonBottomMaxZ
            // 
            this.radioButtonBottomMaxZ.AutoSize = true;
            this.radioButtonBottomMaxZ.Location = new System.Drawing.Point(182, 64);
            this.radioButtonBottomMaxZ.Name = "radioButtonBottomMaxZ";
            this.radioButtonBottomMaxZ.Size = new System.Drawing.Size(94, 17);
            this.radioButtonBottomMaxZ.TabIndex = 30;
            this.radioButtonBottomMaxZ.Text = "Bottom MAX Z";
            this.radioButtonBottomMaxZ.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(179, 118);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 29;
            this.label1.Text = "Level (m)";
            // 
            // textBoxAlignmentLevel
            // 
            this.textBoxAlignmentLevel.Anchor =
                ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.textBoxAlignmentLevel.Location = new System.Drawing.Point(238, 115);
            this.textBoxAlignmentLevel.Name = "textBoxAlignmentLevel";
            this.textBoxAlignmentLevel.Size = new System.Drawing.Size(46, 20);
            this.textBoxAlignmentLevel.TabIndex = 28;
            this.textBoxAlignmentLevel.Text = "0.0";
            // 
            // radioButtonTopMinZ
            // 
            this.radioButtonTopMinZ.AutoSize = true;
            this.radioButtonTopMinZ.Location = new System.Drawing.Point(182, 41);
            this.radioButtonTopMinZ.Name = "radioButtonTopMinZ";
            this.radioButtonTopMinZ.Size = new System.Drawing.Size(77, 17);
            this.radioButtonTopMinZ.TabIndex = 27;
            this.radioButtonTopMinZ.Text = "Top MIN Z";
            this.radioButtonTopMinZ.UseVisualStyleBackColor = true;
            // 
            // radioButtonTopMaxZ
            // 
            this.radioButtonTopMaxZ.AutoSize = true;
            this.radioButtonTopMaxZ.Checked = true;
            this.radioButtonTopMaxZ.Location = new System.Drawing.Point(182, 18);
            this.radioButtonTopMaxZ.Name = "radioButtonTopMaxZ";
            this.radioButtonTopMaxZ.Size = new System.Drawing.Size(80, 17);
            this.radioButtonTopMaxZ.TabIndex = 26;
            this.radioButtonTopMaxZ.TabStop = true;
            this.radioButtonTopMaxZ.Text = "Top MAX Z";
            this.radioButtonTopMaxZ.UseVisualStyleBackColor = true;
            // 
            // MassDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(545, 250);
            this.Controls.Add(this.groupBoxCreateHorizont);
            this.Controls.Add(this.pictureBox6);
            this.Controls.Add(this.singleDtmCB);
            this.Controls.Add(this.selectFileBtn);
            this.Controls.Add(this.reportCB);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.dtmNumOfPointsLB);
            this.Controls.Add(this.selectDtmCB);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MassDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Massenberechnung";
            this.groupBoxCreateHorizont.ResumeLayout(false);
            this.groupBoxCreateHorizont.PerformLayout();
            ((ISupportInitialize)(this.pictureBox6)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// FilePath changes only when the user confirms the save dialog; otherwise the default path
        /// stays.
        /// </summary>
        private void selectFileBtn_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            saveFileDialog1.Filter = "Text format files (*.txt)|*.txt";
            saveFileDialog1.RestoreDirectory = true;

            if(saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                FilePath = saveFileDialog1.FileName;
            }
        }

        private void selectDtmCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // In single mode the combo holds only the main DTM name, and its index does not match
            // dtmInfoList.
            if (singleDtmCB.Checked) return;
            
            ComboBox cb = sender as ComboBox;
            // The combo items are added in dtmInfoList order after the main DTM is removed, so the
            // combo index addresses the same entry.
            SelectedDtm = dtmInfoList[cb.SelectedIndex].Name;
            this.dtmNumOfPointsLB.Text = "Elemente: " +
                                         dtmInfoList[cb.SelectedIndex].NumberOfVertices;
            selectedDtmNumOfVertices = dtmInfoList[cb.SelectedIndex].NumberOfVertices;
        }

        private void RefreshDtmList(string mainDtm)
        {
            dtmInfoList = DtmManager.Instance.GetDtmListInfo();

            int index = 0;
            for (int i = 0; i < dtmInfoList.Count; i++)
            {
                if (dtmInfoList[i].Name == mainDtm)
                {
                    index = i;
                    break;
                }
            }
            
            // If no name matches, index stays 0 and the first entry is removed instead.
            dtmInfoList.RemoveAt(index);

            selectDtmCB.Items.Clear();
            if (dtmInfoList.Count > 0)
            {
                foreach (DtmObjectInfo objInfo in dtmInfoList)
                {
                    selectDtmCB.Items.Add(objInfo.Name);
                    if(objInfo.Name == SelectedDtm)
                    {
                        this.dtmNumOfPointsLB.Text = "Elemente: " +
                                                     objInfo.NumberOfVertices;
                        selectedDtmNumOfVertices = objInfo.NumberOfVertices;
                    }
                }
                
                // With the DropDownList style, setting Text selects the item of that name, which
                // raises selectDtmCB_SelectedIndexChanged.
                this.selectDtmCB.Text = SelectedDtm;
            }

        }

        private void InitSelectedDtm(string mainDtm)
        {
            dtmInfoList = DtmManager.Instance.GetDtmListInfo();
            // Picks the first DTM that is not the main one. For example, with [A, B] and main A,
            // it picks B.
            if (dtmInfoList[0].Name != mainDtm)
            {
                SelectedDtm = dtmInfoList[0].Name;
            }
            else SelectedDtm = dtmInfoList[1].Name;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (!singleDtmCB.Checked)
            {
                // The vertex count stays 0 until a selection sets it, so an empty or
                // never-selected second DTM blocks OK.
                if (selectedDtmNumOfVertices == 0)
                {
                    MessageBox.Show("Keine Elemente im Modell!");
                    return;
                }
            }

            // TopMax is the default; the four radio buttons share one group box, so at most one of
            // the following checks overrides it.
            CreateParams = new()
            {
                DrawTop = checkBoxCreateTop.Checked,
                DrawBottom = checkBoxCreateBottom.Checked,
                AlignmentPosition = AlignmentPosition.TopMax
            };
            if (radioButtonTopMinZ.Checked) CreateParams.AlignmentPosition = AlignmentPosition.TopMin;
            if (radioButtonBottomMaxZ.Checked) CreateParams.AlignmentPosition = AlignmentPosition.BottomMax;
            if (radioButtonBottomMinZ.Checked) CreateParams.AlignmentPosition = AlignmentPosition.BottomMin;
            if (CreateParams.IsDrawn)
            {
                // Invariant culture makes "1.5" parse as 1.5 whatever the system locale is. "1,5"
                // fails and keeps the dialog open.
                if (double.TryParse(textBoxAlignmentLevel.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double doubleValue))
                {
                    CreateParams.AlignmentHeight = doubleValue;
                }
                else
                {
                    MessageBox.Show("Height must be a number!");
                    return;
                }
            }

            // These fields are set only on this success path, so a failed validation leaves them
            // unchanged.
            ReportFile = reportCB.Checked;
            SingleDtm = singleDtmCB.Checked;            
            Operation = 1;
            this.Close();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Operation = 0;
            this.Close();
        }

        private void singleDtmCB_CheckedChanged(object sender, EventArgs e)
        {
            if (singleDtmCB.Checked)
            {
                // The vertex label is cleared because the main DTM's count is not looked up here.
                this.selectDtmCB.Items.Clear();
                selectDtmCB.Items.Add(_mainDtmName);
                selectDtmCB.Text = _mainDtmName;
                selectDtmCB.Enabled = false;
                this.dtmNumOfPointsLB.Text = "";              
            }
            else
            {
                selectDtmCB.Enabled = true;
                // The list is rebuilt from DtmManager, and the selection returns to the first DTM
                // other than the main one.
                InitSelectedDtm(_mainDtmName);
                RefreshDtmList(_mainDtmName);
            }
        }

        private void checkBoxCreateTop_CheckedChanged(object sender, EventArgs e)
        {
            DrawHorizontChanged();
        }

        private void checkBoxCreateBottom_CheckedChanged(object sender, EventArgs e)
        {
            DrawHorizontChanged();
        }

        private void DrawHorizontChanged()
        {
            // The alignment radio buttons and the level box are enabled only while at least one of
            // the two checkboxes is on. Because the constructor calls this method, they start out
            // disabled.
            bool drawn = checkBoxCreateTop.Checked || checkBoxCreateBottom.Checked;
            this.radioButtonTopMinZ.Enabled = drawn;
            this.radioButtonTopMaxZ.Enabled = drawn;
            this.radioButtonBottomMaxZ.Enabled = drawn;
            this.radioButtonBottomMinZ.Enabled = drawn;
            this.textBoxAlignmentLevel.Enabled = drawn;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components stays null unless designer code assigns it, so the check avoids a
                // null call.
                if (components != null)
                {
                    components.Dispose();
                }
                
            }
            base.Dispose(disposing);
        }

    }

    
}
