/*
 * Shows a modal list of levelline codes and returns the ones the user picks. ChoseLevelline passes
 * the input through the static _levellines field, which the constructor reads. The OK and Cancel
 * handlers leave the result in the static _levelline field, which ChoseLevelline returns after
 * ShowDialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CadPlugin
{
    /// <summary>
    /// Form for handling multiple levellines with the same code.
    /// </summary>
    public class LevellineChoser : Form
    {
        private static List<int> _levellines;
        private static List<int> _levelline;

        private System.Windows.Forms.ListBox listBoxLevellines;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button buttonCancel;

        public static List<int> ChoseLevelline(List<int> levellines)
        {
            _levellines = levellines;
            // Reset before showing, so closing the window any way other than OK returns null
            // rather than an earlier result.
            _levelline = null;
            LevellineChoser lc = new LevellineChoser();
            lc.ShowDialog();
            return _levelline;
        }

        public LevellineChoser()
        {
            InitializeComponent();

            foreach (int line in _levellines)
                this.listBoxLevellines.Items.Add(line);

            // A single code is preselected so the user can confirm directly with OK.
            if (this.listBoxLevellines.Items.Count == 1)
                this.listBoxLevellines.SelectedIndex = 0;

            // Set after InitializeComponent, which would otherwise overwrite the caption.
            this.Text = "Horizont-Kennzahl wählen";
            this.listBoxLevellines.SelectionMode = SelectionMode.MultiExtended;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // OK needs at least one selected entry; all selected entries are collected, since the
            // list allows extended multi-selection.
            if (this.listBoxLevellines.SelectedIndex >= 0)
            {
                _levelline = new List<int>();
                foreach (var item in this.listBoxLevellines.SelectedItems)
                {
                    _levelline.Add((int)item);
                }

                Close();
            }
            else
                MessageBox.Show("Horizont-Kennzahl wählen!", "", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            _levelline = null;
            Close();
        }

        private System.ComponentModel.IContainer components = null;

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
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LevellineChoser));
            this.SuspendLayout();

            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Name = "LevellineChoser";
            this.ResumeLayout(false);
            this.listBoxLevellines = new System.Windows.Forms.ListBox();
            this.button1 = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "LevellineChoser";
            this.ResumeLayout(false);
            // 
            // listBoxLevellines
            // 
            this.listBoxLevellines.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right));
            this.listBoxLevellines.FormattingEnabled = true;
            this.listBoxLevellines.Location = new System.Drawing.Point(12, 12);
            this.listBoxLevellines.Name = "listBoxLevellines";
            this.listBoxLevellines.Size = new System.Drawing.Size(318, 186);
            this.listBoxLevellines.TabIndex = 0;
            this.listBoxLevellines.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.WhiteSmoke);
            // 
            // button1
            // 
            this.button1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(174, 211);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "Ok";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(255, 211);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // LevellineChoser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(342, 246);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.listBoxLevellines);
            this.Name = "LevellineChoser";
            this.Text = "LevellineChoser";
            this.ResumeLayout(false);

        }
    }
}
