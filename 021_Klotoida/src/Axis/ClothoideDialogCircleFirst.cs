/*
 * Shows a Windows Forms dialog around a ClothDialogCalculationCircleFirst built from a line and a
 * circle entity, with an angle as its editable input. On construction, the line's direction angle
 * is put through RadToGon into the text box, and the calculation runs once. Change parses the
 * typed value and reruns the calculation with it, while Point reruns it with a point picked in the
 * drawing. Each run is followed by copying A and L into the labels. OK or Cancel sets
 * SelectedOption, and any close erases the object at arcId.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using BrxApp = Bricscad.ApplicationServices.Application;
using BrxMgd = Bricscad.ApplicationServices;
using BrxDb = Bricscad.DatabaseServices;
using BrxEd = Bricscad.EditorInput;



namespace Klotoida.Axis
{
    public class ClothoideDialogCircleFirst : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each handler reruns this object and then reads _cloth.clothoide for the labels.
        /// </summary>
        public ClothDialogCalculationCircleFirst _clothoideCalculation;
        /// <summary>
        /// 1 after OK, 0 after Cancel; any other way of closing keeps the initial 0.
        /// </summary>
        public int SelectedOption = 0;
        private Button changeBtn;
        private Button pointBtn;
        private PictureBox pictureBox5;
        private Button cancelBtn;
        private Button okBtn;
        private TextBox gonTB;
        private Label label3;
        private Label aParLB;
        private Label lParLB;
        private System.ComponentModel.IContainer components = null;

        public ClothoideDialogCircleFirst(LineEntity line, CircleEntity circle)
        {
            // Has to come before any control is touched, since the controls are created inside.
            this.InitializeComponent();
            this._clothoideCalculation = new ClothDialogCalculationCircleFirst(line, circle);
            // Seeds the "Gon =" box from the line's 2D direction angle after RadToGon, printed in
            // the current culture.
            this.gonTB.Text = Utility.Helper.RadToGon(line.line.GetVector2d().Angle).ToString();
            // The parameterless overload gives the labels a value before the user types anything.
            this._clothoideCalculation.CalcAndDrawArc();
            this.aParLB.Text = "A= " + this._clothoideCalculation._cloth.clothoide.A.ToString("0.00000");
            this.lParLB.Text = "L= " + this._clothoideCalculation._cloth.clothoide.L.ToString("0.00000");
        }

        private void changeBtn_Click(object sender, EventArgs e)
        {
            // Blank input only triggers a prompt; the previous arc and labels stay.
            if (this.gonTB.Text == "")
            {
                int num = (int)System.Windows.Forms.MessageBox.Show("Bitte die Textfelder ausfüllen!");
            }
            else
            {
                double result;
                // A comma is swapped for a dot and the text is parsed invariantly, so "50,25"
                // yields 50.25; a failed parse only prompts.
                if (!double.TryParse(this.gonTB.Text.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                {
                    int num = (int)System.Windows.Forms.MessageBox.Show("Bitte eine “Zahl” eingeben!");
                }
                else
                {
                    // The parsed value goes to the double overload; the labels then show A and L
                    // to five decimals, for example "A= 120.00000".
                    this._clothoideCalculation.CalcAndDrawArc(result);
                    this.aParLB.Text = "A= " + this._clothoideCalculation._cloth.clothoide.A.ToString("0.00000");
                    this.lParLB.Text = "L= " + this._clothoideCalculation._cloth.clothoide.L.ToString("0.00000");
                }
            }
        }

        private void pointBtn_Click(object sender, EventArgs e)
        {
            // Waits for a point pick in the drawing, then recalculates from that point rather than
            // from the typed angle.
            Point2d p = ObjectSelector.SelectPoint();
            this._clothoideCalculation.CalcAndDrawArc(p);
            this.aParLB.Text = "A= " + this._clothoideCalculation._cloth.clothoide.A.ToString("0.00000");
            this.lParLB.Text = "L= " + this._clothoideCalculation._cloth.clothoide.L.ToString("0.00000");
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            this.Close();
            // Assigned only after Close has returned and FormClosing has already erased the arc.
            this.SelectedOption = 1;
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
            this.SelectedOption = 0;
        }

        private void ClothoideDialogCircleFirst_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Fires for OK, Cancel and any other close alike, so arcId is always passed to
            // EraseObject.
            Utility.Helper.EraseObject(this._clothoideCalculation.arcId);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ClothoideDialogCircleFirst));
            this.changeBtn = new Button();
            this.pointBtn = new Button();
            this.cancelBtn = new Button();
            this.okBtn = new Button();
            this.gonTB = new TextBox();
            this.label3 = new Label();
            this.pictureBox5 = new PictureBox();
            this.aParLB = new Label();
            this.lParLB = new Label();
            ((ISupportInitialize)this.pictureBox5).BeginInit();
            this.SuspendLayout();
            this.changeBtn.Location = new Point(147, 17);
            this.changeBtn.Name = "changeBtn";
            this.changeBtn.Size = new Size(52, 22);
            this.changeBtn.TabIndex = 49;
            this.changeBtn.Text = "Change";
            this.changeBtn.UseVisualStyleBackColor = true;
            this.changeBtn.Click += new EventHandler(this.changeBtn_Click);
            this.pointBtn.Location = new Point(21, 49);
            this.pointBtn.Name = "pointBtn";
            this.pointBtn.Size = new Size(49, 22);
            this.pointBtn.TabIndex = 48;
            this.pointBtn.Text = "Point";
            this.pointBtn.UseVisualStyleBackColor = true;
            this.pointBtn.Click += new EventHandler(this.pointBtn_Click);
            this.cancelBtn.Location = new Point(147, 291);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new Size(75, 23);
            this.cancelBtn.TabIndex = 46;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
            this.okBtn.Location = new Point(48, 291);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new Size(75, 23);
            this.okBtn.TabIndex = 45;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            this.gonTB.Location = new Point(54, 19);
            this.gonTB.Name = "gonTB";
            this.gonTB.Size = new Size(85, 20);
            this.gonTB.TabIndex = 44;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(18, 22);
            this.label3.Name = "label3";
            this.label3.Size = new Size(36, 13);
            this.label3.TabIndex = 43;
            this.label3.Text = "Gon =";
            this.pictureBox5.BackColor = SystemColors.Control;
            this.pictureBox5.BackgroundImage = global::Klotoida.Properties.Resources.d_cloth;
            this.pictureBox5.BackgroundImageLayout = ImageLayout.Zoom;
            this.pictureBox5.Location = new Point(21, 147);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new Size(175, 109);
            this.pictureBox5.TabIndex = 47;
            this.pictureBox5.TabStop = false;
            this.aParLB.AutoSize = true;
            this.aParLB.Location = new Point(19, 95);
            this.aParLB.Name = "aParLB";
            this.aParLB.Size = new Size(35, 13);
            this.aParLB.TabIndex = 50;
            this.aParLB.Text = "label1";
            this.lParLB.AutoSize = true;
            this.lParLB.Location = new Point(19, 120);
            this.lParLB.Name = "lParLB";
            this.lParLB.Size = new Size(35, 13);
            this.lParLB.TabIndex = 51;
            this.lParLB.Text = "label2";
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(235, 332);
            this.Controls.Add((Control)this.lParLB);
            this.Controls.Add((Control)this.aParLB);
            this.Controls.Add((Control)this.changeBtn);
            this.Controls.Add((Control)this.pointBtn);
            this.Controls.Add((Control)this.pictureBox5);
            this.Controls.Add((Control)this.cancelBtn);
            this.Controls.Add((Control)this.okBtn);
            this.Controls.Add((Control)this.gonTB);
            this.Controls.Add((Control)this.label3);
            this.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            this.Name = nameof(ClothoideDialogCircleFirst);
            this.Text = "ClothoideDialogCircleFirst";
            this.FormClosing += new FormClosingEventHandler(this.ClothoideDialogCircleFirst_FormClosing);
            ((ISupportInitialize)this.pictureBox5).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
