/*
 * Dialog that lets the user pick a second DTM besides the active one. The constructor lists every
 * DTM whose name differs from the active DTM's name and selects the first entry. That selection
 * fires the handler, which sets secondDtm and shows its triangle count. The caller reads
 * CurrentDtmName and SecondDtmName after the dialog returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DTM.Save;

namespace DTM.DTM.Views
{
    public class SelectSecondDtm : Form
    {
        private List<DtmObjectInfo> dtmInfoList = null!;
        private DtmObject currentDtm = null!;
        public string CurrentDtmName => currentDtm.Name;
        private DtmObjectInfo secondDtm = null!;
        public string SecondDtmName => secondDtm.Name;
        private ComboBox comboBoxDtmList = null!;
        private Button okBtn = null!;
        private Button cancelBtn = null!;
        private Label dtmNumOfPointsLB = null!;
        private Label labelTriangleCount = null!;
        private System.ComponentModel.IContainer? components = null;

        public SelectSecondDtm()
        {
            InitializeComponent();
            currentDtm = DtmManager.Instance.ActiveDtm!;
            dtmInfoList = DtmManager.Instance.GetDtmListInfo()
                               .Where(x => x.Name != currentDtm.Name)
                               .ToList();
            comboBoxDtmList.Items.AddRange(dtmInfoList.Select(x => x.Name).ToArray());
            // Setting the index raises SelectedIndexChanged, so secondDtm is set before the
            // constructor ends. With no other DTM the list is empty and this line throws.
            comboBoxDtmList.SelectedIndex = 0; 
        }

        private void comboBoxDtmList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Matches by name, so it finds the entry whose name filled the combo box item.
            secondDtm = dtmInfoList.First(x => x.Name == (string)comboBoxDtmList.SelectedItem);
            labelTriangleCount.Text = "Triangles: " + secondDtm.NumberOfTriangles.ToString();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the form when it is shown modally.
            DialogResult = DialogResult.OK;
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectSecondDtm));
            comboBoxDtmList = new ComboBox();
            okBtn = new Button();
            cancelBtn = new Button();
            dtmNumOfPointsLB = new Label();
            labelTriangleCount = new Label();
            SuspendLayout();
            // 
            // comboBoxDtmList
            // 
            comboBoxDtmList.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxDtmList.FormattingEnabled = true;
            comboBoxDtmList.Location = new System.Drawing.Point(12, 34);
            comboBoxDtmList.Name = "comboBoxDtmList";
            comboBoxDtmList.Size = new System.Drawing.Size(100, 21);
            comboBoxDtmList.TabIndex = 17;
            comboBoxDtmList.SelectedIndexChanged += comboBoxDtmList_SelectedIndexChanged;
            // 
            // okBtn
            // 
            okBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            okBtn.Location = new System.Drawing.Point(79, 94);
            okBtn.Name = "okBtn";
            okBtn.Size = new System.Drawing.Size(75, 23);
            okBtn.TabIndex = 21;
            okBtn.Text = "OK";
            okBtn.UseVisualStyleBackColor = true;
            okBtn.Click += okBtn_Click;
            // 
            // cancelBtn
            // 
            cancelBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cancelBtn.Location = new System.Drawing.Point(175, 94);
            cancelBtn.Name = "cancelBtn";
            cancelBtn.Size = new System.Drawing.Size(75, 23);
            cancelBtn.TabIndex = 20;
            cancelBtn.Text = "Abbruch";
            cancelBtn.UseVisualStyleBackColor = true;
            cancelBtn.Click += cancelBtn_Click;
            // 
            // dtmNumOfPointsLB
            // 
            dtmNumOfPointsLB.AutoSize = true;
            dtmNumOfPointsLB.Location = new System.Drawing.Point(12, 9);
            dtmNumOfPointsLB.Name = "dtmNumOfPointsLB";
            dtmNumOfPointsLB.Size = new System.Drawing.Size(26, 13);
            dtmNumOfPointsLB.TabIndex = 22;
            dtmNumOfPointsLB.Text = "Dtm";
            // 
            // labelTriangleCount
            // 
            labelTriangleCount.AutoSize = true;
            labelTriangleCount.Location = new System.Drawing.Point(138, 37);
            labelTriangleCount.Name = "labelTriangleCount";
            labelTriangleCount.Size = new System.Drawing.Size(13, 13);
            labelTriangleCount.TabIndex = 23;
            labelTriangleCount.Text = "0";
            // 
            // SelectSecondDtm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(272, 129);
            Controls.Add(labelTriangleCount);
            Controls.Add(dtmNumOfPointsLB);
            Controls.Add(okBtn);
            Controls.Add(cancelBtn);
            Controls.Add(comboBoxDtmList);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "SelectSecondDtm";
            Text = "Middle height";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
