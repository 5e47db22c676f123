/*
 * Lets the user choose a radius for an arc between two lines while a preview of the arc stays
 * drawn. ArcCalculation is built from the two lines and redraws the arc for each new radius,
 * whether typed in or derived from a picked point. The closing handler erases the preview, and the
 * result is left in SelectedOption and Radius.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Teigha.Geometry;

namespace Klotoida.Axis
{
    public class ArcDialog : Form
    {
        #region privateFields
        private ArcCalculation arcCalculation;
        private PictureBox pictureBox5;
        private Button cancelBtn;
        private Button okBtn;
        private TextBox rTB;
        private Label label3;
        private Button pointBtn;
        private Button changeBtn;
        private System.ComponentModel.IContainer components = null;

        #endregion

        /// <summary>
        /// 1 after OK, 0 after Cancel or any other way of closing.
        /// </summary>
        public int SelectedOption = 0;
        public double Radius = 0;
        
        #region Construction

        public ArcDialog(LineEntity line1, LineEntity line2)
        {
            InitializeComponent();
            arcCalculation = new ArcCalculation(line1, line2);

            // Starts at radius 50 so that a preview arc exists as soon as the dialog opens.
            Radius = 50;
            rTB.Text = Radius.ToString();
            arcCalculation.CalcAndDrawArc(Radius);
        }
        #endregion

        private void okBtn_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing before returning, so the preview arc is erased before
            // SelectedOption is set, on OK as well as on Cancel.
            this.Close();
            SelectedOption = 1;
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
            SelectedOption = 0;
        }

        private void ArcDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            Utility.Helper.EraseObject(arcCalculation.arcId);
        }

        private void changeBtn_Click(object sender, EventArgs e)
        {
            if (rTB.Text == "")
                MessageBox.Show("Bitte die Textfelder ausfüllen!");
            else
            {
                // Commas become dots, so "12,5" parses as 12.5 under the invariant culture; with
                // NumberStyles.Any, "1,250" becomes "1.250", which gives 1.25.
                if (!double.TryParse(rTB.Text.Replace(',','.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double radius))
                    MessageBox.Show("Bitte eine “Zahl” eingeben!");
                else
                {
                     this.Radius = radius;
                     arcCalculation.CalcAndDrawArc(this.Radius);
                }
            }
        }

        private void pointBtn_Click(object sender, EventArgs e)
        {
  
            var inputPoint = ObjectSelector.SelectPoint();

            // The picked point fixes the radius, and it is written back so that a later Change
            // starts from it.
            Radius = arcCalculation.CalcAndDrawArc(inputPoint);
            rTB.Text = Radius.ToString();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArcDialog));
            this.cancelBtn = new Button();
            this.okBtn = new Button();
            this.rTB = new TextBox();
            this.label3 = new Label();
            this.pointBtn = new Button();
            this.changeBtn = new Button();
            this.pictureBox5 = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new Point(152, 245);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new Size(75, 23);
            this.cancelBtn.TabIndex = 28;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
            // 
            // okBtn
            // 
            this.okBtn.Location = new Point(53, 245);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new Size(75, 23);
            this.okBtn.TabIndex = 27;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            // 
            // rTB
            // 
            this.rTB.Location = new Point(49, 24);
            this.rTB.Name = "rTB";
            this.rTB.Size = new Size(85, 20);
            this.rTB.TabIndex = 26;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(23, 27);
            this.label3.Name = "label3";
            this.label3.Size = new Size(24, 13);
            this.label3.TabIndex = 25;
            this.label3.Text = "R =";
            // 
            // pointBtn
            // 
            this.pointBtn.Location = new Point(26, 54);
            this.pointBtn.Name = "pointBtn";
            this.pointBtn.Size = new Size(49, 22);
            this.pointBtn.TabIndex = 34;
            this.pointBtn.Text = "Point";
            this.pointBtn.UseVisualStyleBackColor = true;
            this.pointBtn.Click += new EventHandler(this.pointBtn_Click);
            // 
            // changeBtn
            // 
            this.changeBtn.Location = new Point(149, 22);
            this.changeBtn.Name = "changeBtn";
            this.changeBtn.Size = new Size(52, 22);
            this.changeBtn.TabIndex = 35;
            this.changeBtn.Text = "Change";
            this.changeBtn.UseVisualStyleBackColor = true;
            this.changeBtn.Click += new EventHandler(this.changeBtn_Click);
            // 
            // pictureBox5
            // 
            this.pictureBox5.BackColor = SystemColors.Control;
            this.pictureBox5.BackgroundImage = Klotoida.Properties.Resources.d_arc_2;
            this.pictureBox5.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox5.Location = new Point(26, 101);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new Size(175, 109);
            this.pictureBox5.TabIndex = 33;
            this.pictureBox5.TabStop = false;
            // 
            // ArcDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(244, 278);
            this.Controls.Add(this.changeBtn);
            this.Controls.Add(this.pointBtn);
            this.Controls.Add(this.pictureBox5);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.rTB);
            this.Controls.Add(this.label3);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ArcDialog";
            this.Text = "ArcDialog";
            this.FormClosing += new FormClosingEventHandler(this.ArcDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
