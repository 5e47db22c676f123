using System.Windows.Forms;

namespace CadPlugin.PositionMaker.Views.UnitAssociationControl
{
    partial class UnitAssociationView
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
            label1 = new Label();
            textBoxCount = new TextBox();
            groupBox = new GroupBox();
            label4 = new Label();
            textBoxVolume = new TextBox();
            label3 = new Label();
            textBoxArea = new TextBox();
            label2 = new Label();
            textBoxLength = new TextBox();
            groupBox.SuspendLayout();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(6, 26);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(39, 13);
            label1.TabIndex = 0;
            label1.Text = "Anzahl";
            // 
            // textBoxCount
            // 
            textBoxCount.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxCount.Location = new System.Drawing.Point(84, 23);
            textBoxCount.Name = "textBoxCount";
            textBoxCount.Size = new System.Drawing.Size(206, 20);
            textBoxCount.TabIndex = 1;
            textBoxCount.Text = "St Stk Stck Stuck Stück";
            // 
            // groupBox
            // 
            groupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupBox.Controls.Add(label4);
            groupBox.Controls.Add(textBoxVolume);
            groupBox.Controls.Add(label3);
            groupBox.Controls.Add(textBoxArea);
            groupBox.Controls.Add(label2);
            groupBox.Controls.Add(textBoxLength);
            groupBox.Controls.Add(label1);
            groupBox.Controls.Add(textBoxCount);
            groupBox.Location = new System.Drawing.Point(3, 3);
            groupBox.Name = "groupBox";
            groupBox.Size = new System.Drawing.Size(296, 132);
            groupBox.TabIndex = 2;
            groupBox.TabStop = false;
            groupBox.Text = "Definition Einheit";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(6, 104);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(68, 13);
            label4.TabIndex = 6;
            label4.Text = "Volumen (m³)";
            // 
            // textBoxVolume
            // 
            textBoxVolume.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxVolume.Location = new System.Drawing.Point(84, 101);
            textBoxVolume.Name = "textBoxVolume";
            textBoxVolume.Size = new System.Drawing.Size(206, 20);
            textBoxVolume.TabIndex = 7;
            textBoxVolume.Text = "m3  m³  m^3";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(6, 78);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(59, 13);
            label3.TabIndex = 4;
            label3.Text = "Fläche (m²)";
            // 
            // textBoxArea
            // 
            textBoxArea.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxArea.Location = new System.Drawing.Point(84, 75);
            textBoxArea.Name = "textBoxArea";
            textBoxArea.Size = new System.Drawing.Size(206, 20);
            textBoxArea.TabIndex = 5;
            textBoxArea.Text = "m2  m²  m^2";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(6, 52);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(54, 13);
            label2.TabIndex = 2;
            label2.Text = "Länge (m)";
            // 
            // textBoxLength
            // 
            textBoxLength.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxLength.Location = new System.Drawing.Point(84, 49);
            textBoxLength.Name = "textBoxLength";
            textBoxLength.Size = new System.Drawing.Size(206, 20);
            textBoxLength.TabIndex = 3;
            textBoxLength.Text = "m";
            // 
            // UnitAssociationView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(groupBox);
            Name = "UnitAssociationView";
            Size = new System.Drawing.Size(299, 135);
            groupBox.ResumeLayout(false);
            groupBox.PerformLayout();
            ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxCount;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxArea;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxLength;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxVolume;
    }
}
