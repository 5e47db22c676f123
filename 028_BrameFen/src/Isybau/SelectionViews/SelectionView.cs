/*
 * Modal form for choosing one name: Initialize fills the list box and the autocomplete suggestions
 * of the text box, typing an exact name selects it in the list, and OK stores the list selection
 * in Result and closes only when something is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrameFen.Isybau.SelectionViews
{
    public class SelectionView : System.Windows.Forms.Form
    {
        /// <summary>
        /// Null until OK confirms a selection; Cancel resets it to null.
        /// </summary>
        public string Result { get; private set; }
        /// <summary>
        /// Used for exact lookups of typed text; duplicates in the input collapse here but still
        /// appear in the list box.
        /// </summary>
        private HashSet<string> names;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox listBoxNames;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TextBox textBoxAutocomplete;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public SelectionView()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            Result = null;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Must run before the dialog is shown, since the text-changed handler reads names. The
        /// input is enumerated three times, so it has to yield the same items each time.
        /// </summary>
        public void Initialize(IEnumerable<string> names)
        {
            this.names = new HashSet<string>(names);
            listBoxNames.DataSource = names.ToList();

            AutoCompleteStringCollection sc = new AutoCompleteStringCollection();
            sc.AddRange(names.ToArray());

            textBoxAutocomplete.AutoCompleteCustomSource = sc;
            textBoxAutocomplete.AutoCompleteSource = AutoCompleteSource.CustomSource;
            textBoxAutocomplete.AutoCompleteMode = AutoCompleteMode.SuggestAppend;

            textBoxAutocomplete.TextChanged += TextBoxAutocomplete_TextChanged;
            textBoxAutocomplete.MaximumSize = new System.Drawing.Size(200,100);
        }

        private void TextBoxAutocomplete_TextChanged(object sender, EventArgs e)
        {
            string text = textBoxAutocomplete.Text;
            // Only an exact, case-sensitive match selects an item; partial text leaves the
            // selection unchanged.
            if (names.Contains(text)) listBoxNames.SelectedItem = text;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            Result = listBoxNames.SelectedValue as string;
            // With nothing selected the message shows and DialogResult stays unset, so the dialog
            // remains open.
            if (string.IsNullOrEmpty(Result))
            {
                MessageBox.Show("Please select an item");
            }
            else DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Result = null;
            DialogResult = DialogResult.Cancel;
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.listBoxNames = new System.Windows.Forms.ListBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textBoxAutocomplete = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(24, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select Start shaft";
            // 
            // listBoxNames
            // 
            this.listBoxNames.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxNames.FormattingEnabled = true;
            this.listBoxNames.Location = new System.Drawing.Point(140, 54);
            this.listBoxNames.Name = "listBoxNames";
            this.listBoxNames.Size = new System.Drawing.Size(232, 264);
            this.listBoxNames.TabIndex = 1;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.Location = new System.Drawing.Point(292, 344);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(80, 23);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(292, 373);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // textBoxAutocomplete
            // 
            this.textBoxAutocomplete.Location = new System.Drawing.Point(27, 54);
            this.textBoxAutocomplete.Name = "textBoxAutocomplete";
            this.textBoxAutocomplete.Size = new System.Drawing.Size(107, 20);
            this.textBoxAutocomplete.TabIndex = 4;
            // 
            // SelectionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(396, 408);
            this.Controls.Add(this.textBoxAutocomplete);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.listBoxNames);
            this.Controls.Add(this.label1);
            this.Name = "SelectionView";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SelectionView";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
