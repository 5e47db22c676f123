/*
 * A small "please wait" form with a marquee progress bar and no control box, for showing while
 * data is being processed.
 */
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace _123ASCII
{
    public class Waiting : Form
    {
        private ProgressBar progressBar1;
        private Label label1;
        private Stopwatch stopwatch = new Stopwatch();
        private System.ComponentModel.IContainer components = null;

        public Waiting()
        {
            InitializeComponent();
            // Set after InitializeComponent, so this position and the label text below replace the
            // values set there.
            StartPosition = FormStartPosition.CenterScreen;
            label1.Text = "Bitte warten, Daten werden verarbeitet...";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Waiting));
            progressBar1 = new ProgressBar();
            label1 = new Label();
            SuspendLayout();
            //
            // progressBar1
            //
            progressBar1.Location = new Point(156, 39);
            progressBar1.MarqueeAnimationSpeed = 10;
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(207, 23);
            progressBar1.Step = 50;
            progressBar1.Style = ProgressBarStyle.Marquee;
            progressBar1.TabIndex = 0;
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new Point(192, 76);
            label1.Name = "label1";
            label1.Size = new Size(144, 13);
            label1.TabIndex = 1;
            label1.Text = "Please wait, data is loading...";
            //
            // Waiting
            //
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.ControlLightLight;
            ClientSize = new Size(547, 114);
            ControlBox = false;
            Controls.Add(label1);
            Controls.Add(progressBar1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Waiting";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = " ";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
