/*
 * A modal notice shown before the online activation; Start reports whether Ok was pressed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CadPlugin.dtm_protection
{
    public class StartDialog: System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared across instances and reset by each Start call, so only one StartDialog is
        /// expected at a time.
        /// </summary>
        static bool returnValue;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonOk;
        /// <summary>
        /// Blocks until the dialog closes; the form has no control box, so Ok is the only path that
        /// returns true.
        /// </summary>
        public static bool Start()
        {
            returnValue = false;
            new StartDialog().ShowDialog();
            return returnValue;
        }
        private System.ComponentModel.IContainer components = null;

        public StartDialog()
        {
            InitializeComponent();
        }

        

        private void buttonOk_Click(object sender, EventArgs e)
        {
            returnValue = true;
            Close();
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
            this.label1 = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(64, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(168, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Online activation will be performed";
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(102, 63);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // StartDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 122);
            this.ControlBox = false;
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.label1);
            this.Name = "StartDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Connect";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
