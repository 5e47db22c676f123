/*
 * Shows a small Windows Forms dialog that drives a ClothoideDialogCalculation built from a line
 * and a circle entity. The calculation runs once when the form is built. It runs again when the
 * user types a radius and presses Change, or picks a point in the drawing. After each run, the
 * clothoid's A and L values are copied into two labels. OK and Cancel record the choice in
 * SelectedOption, and every close passes the calculation's arcId to EraseObject.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using BrxMgd = Bricscad.ApplicationServices;
using BrxDb = Bricscad.DatabaseServices;
using BrxEd = Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Teigha.Colors;
using Teigha.Geometry;
using BrxApp = Bricscad.ApplicationServices.Application;


namespace Klotoida.Axis
{
    public class ClothoideDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Lives as long as the form; each handler reruns it and then reads _cloth.clothoide to
        /// refresh the labels.
        /// </summary>
        public ClothoideDialogCalculation _clothoideCalculation;
        /// <summary>
        /// Becomes 1 after OK and 0 after Cancel; closing by any other route leaves the initial 0,
        /// so only 1 marks acceptance.
        /// </summary>
        public int SelectedOption = 0;
        private Button changeBtn;
        private Button pointBtn;
        private PictureBox pictureBox5;
        private Button cancelBtn;
        private Button okBtn;
        private TextBox rTB;
        private Label label3;
        private Label aParLB;
        private Label lParLB;
        private System.ComponentModel.IContainer components = null;

        public ClothoideDialog(LineEntity line, CircleEntity circle)
        {
            // Must run first, because the controls written below are created here.
            this.InitializeComponent();
            this._clothoideCalculation = new ClothoideDialogCalculation(line, circle);
            // The box starts with the circle's current radius, formatted in the current culture.
            this.rTB.Text = circle.circle.Radius.ToString();
            // The first run uses the parameterless overload, so A and L are filled before any
            // input.
            this._clothoideCalculation.CalcAndDrawArc();
            aParLB.Text = "A= " + this._clothoideCalculation._cloth.clothoide.A.ToString("0.00000");
            lParLB.Text = "L= " + this._clothoideCalculation._cloth.clothoide.L.ToString("0.00000");
        }

        private void changeBtn_Click(object sender, EventArgs e)
        {
            // An empty box only shows a prompt and leaves the last result in place.
            if (this.rTB.Text == "")
            {
                int num = (int)System.Windows.Forms.MessageBox.Show("Bitte die Textfelder ausfüllen!");
            }
            else
            {
                double result;
                // Commas become dots before an invariant-culture parse, so "12,5" and "12.5" both
                // give 12.5; text that still fails, such as "abc", only prompts.
                if (!double.TryParse(this.rTB.Text.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                {
                    int num = (int)System.Windows.Forms.MessageBox.Show("Bitte eine “Zahl” eingeben!");
                }
                else
                {
                    this._clothoideCalculation.CalcAndDrawArc(result);
                    this.aParLB.Text = "A= " + this._clothoideCalculation._cloth.clothoide.A.ToString("0.00000");
                    this.lParLB.Text = "L= " + this._clothoideCalculation._cloth.clothoide.L.ToString("0.00000");
                }
            }
        }

        private void pointBtn_Click(object sender, EventArgs e)
        {
            // Lets the user pick a point in the drawing, then reruns the calculation with that
            // point instead of a radius.
            Point2d p = ObjectSelector.SelectPoint();
            this._clothoideCalculation.CalcAndDrawArc(p);
            this.aParLB.Text = "A= " + this._clothoideCalculation._cloth.clothoide.A.ToString("0.00000");
            this.lParLB.Text = "L= " + this._clothoideCalculation._cloth.clothoide.L.ToString("0.00000");
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            this.Close();
            // Assigned after Close returns; Close has already raised FormClosing, so EraseObject
            // has run by then.
            this.SelectedOption = 1;
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
            this.SelectedOption = 0;
        }

        private void ClothoideDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, OK included, so arcId goes to EraseObject whether or not the
            // result is accepted.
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
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ClothoideDialog));
            this.changeBtn = new Button();
            this.pointBtn = new Button();
            this.cancelBtn = new Button();
            this.okBtn = new Button();
            this.rTB = new TextBox();
            this.label3 = new Label();
            this.pictureBox5 = new PictureBox();
            this.aParLB = new Label();
            this.lParLB = new Label();
            ((ISupportInitialize)this.pictureBox5).BeginInit();
            this.SuspendLayout();
            this.changeBtn.Location = new Point(145, 22);
            this.changeBtn.Name = "changeBtn";
            this.changeBtn.Size = new Size(52, 22);
            this.changeBtn.TabIndex = 42;
            this.changeBtn.Text = "Change";
            this.changeBtn.UseVisualStyleBackColor = true;
            this.changeBtn.Click += new EventHandler(this.changeBtn_Click);
            this.pointBtn.Location = new Point(22, 54);
            this.pointBtn.Name = "pointBtn";
            this.pointBtn.Size = new Size(49, 22);
            this.pointBtn.TabIndex = 41;
            this.pointBtn.Text = "Point";
            this.pointBtn.UseVisualStyleBackColor = true;
            this.pointBtn.Click += new EventHandler(this.pointBtn_Click);
            this.cancelBtn.Location = new Point(148, 305);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new Size(75, 23);
            this.cancelBtn.TabIndex = 39;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
            this.okBtn.Location = new Point(49, 305);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new Size(75, 23);
            this.okBtn.TabIndex = 38;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            this.rTB.Location = new Point(45, 24);
            this.rTB.Name = "rTB";
            this.rTB.Size = new Size(85, 20);
            this.rTB.TabIndex = 37;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(19, 27);
            this.label3.Name = "label3";
            this.label3.Size = new Size(24, 13);
            this.label3.TabIndex = 36;
            this.label3.Text = "R =";
            this.pictureBox5.BackColor = SystemColors.Control;
            this.pictureBox5.BackgroundImage = global::Klotoida.Properties.Resources.d_cloth;
            this.pictureBox5.BackgroundImageLayout = ImageLayout.Zoom;
            this.pictureBox5.Location = new Point(22, 161);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new Size(175, 109);
            this.pictureBox5.TabIndex = 40;
            this.pictureBox5.TabStop = false;
            this.aParLB.AutoSize = true;
            this.aParLB.Location = new Point(34, 95);
            this.aParLB.Name = "aParLB";
            this.aParLB.Size = new Size(35, 13);
            this.aParLB.TabIndex = 43;
            this.aParLB.Text = "label1";
            this.lParLB.AutoSize = true;
            this.lParLB.Location = new Point(34, 125);
            this.lParLB.Name = "lParLB";
            this.lParLB.Size = new Size(35, 13);
            this.lParLB.TabIndex = 44;
            this.lParLB.Text = "label2";
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(231, 344);
            this.Controls.Add((Control)this.lParLB);
            this.Controls.Add((Control)this.aParLB);
            this.Controls.Add((Control)this.changeBtn);
            this.Controls.Add((Control)this.pointBtn);
            this.Controls.Add((Control)this.pictureBox5);
            this.Controls.Add((Control)this.cancelBtn);
            this.Controls.Add((Control)this.okBtn);
            this.Controls.Add((Control)this.rTB);
            this.Controls.Add((Control)this.label3);
            this.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            this.Name = nameof(ClothoideDialog);
            this.Text = "ClothoideDialog";
            this.FormClosing += new FormClosingEventHandler(this.ClothoideDialog_FormClosing);
            ((ISupportInitialize)this.pictureBox5).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
