/*
 * Acts as a passive view for building names. Changes to the inputs, the grid column order, the
 * digit count, the "Use" checkboxes or the zero-prefix checkbox raise DataChanged. A subscriber is
 * expected to read the string and flag properties and write results back through the write-only
 * preview, color and counter setters. The OK and Cancel buttons only raise CloseOk and
 * CloseCancel. Column display indexes report the order the user has dragged the grid columns into.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace SewageCommands.NameManager
{
    public partial class NameManagerView : Form, INameManagerView
    {
        /// <summary>
        /// The grid editing TextBox that currently has tb_TextChanged attached. It is kept so the
        /// handler can be detached before attaching to the next editing control, which keeps one
        /// control from collecting several subscriptions.
        /// </summary>
        private TextBox lastUsed;

        public NameManagerView()
        {
            InitializeComponent();

            // All five inputs share one handler that only raises DataChanged, so subscribers
            // recompute from the properties rather than from event arguments.
            textBoxStreetId.TextChanged += control_TextChanged;
            comboBoxPipeType.SelectedIndexChanged += control_TextChanged;
            comboBoxShaftType.SelectedIndexChanged += control_TextChanged;
            textBoxPipeId.TextChanged += control_TextChanged;
            textBoxStep.TextChanged += control_TextChanged;

            // Dragging a column changes the DisplayIndex values returned by the *ColumnIndex
            // properties, so this counts as a data change.
            dataGridView1.ColumnDisplayIndexChanged += (e1, e2) => { OnDataChanged(); };
            // Index 2 selects "3" from the 1 to 8 list. It is set before the subscription below,
            // so this initial value raises no DataChanged.
            comboBoxDigitsCount.SelectedIndex = 2;
            comboBoxDigitsCount.SelectedIndexChanged += (e1, e2) => { OnDataChanged(); };

            checkBoxAdd0Before.CheckedChanged += (e1, e2) => { OnDataChanged(); };
        }

        private void dataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (lastUsed != null) lastUsed.TextChanged -= tb_TextChanged;
            TextBox tb = e.Control as TextBox;
            if (tb != null) { tb.TextChanged += tb_TextChanged; lastUsed = tb; }
            // Raises DataChanged on every entry into edit mode, including combo cells where tb is
            // null and nothing is attached.
            tb_TextChanged(null, null);
        }

        private void tb_TextChanged(object sender, EventArgs e)
        {
            OnDataChanged();
        }

        private void control_TextChanged(object sender, EventArgs e)
        {
            OnDataChanged();
        }

        public string StreetId
        {
            get { return textBoxStreetId.Text; }
            set { textBoxStreetId.Text = value; }
        }

        public string PipeType
        {
            // Returns null when nothing is selected.
            get { return (string)comboBoxPipeType.SelectedItem; }
            set { comboBoxPipeType.SelectedItem = value; }
        }

        public List<string> PipeTypes
        {
            set
            {
                // Forcing index 0 selects the first entry and raises DataChanged through
                // SelectedIndexChanged. An empty list makes this assignment throw
                // ArgumentOutOfRangeException.
                comboBoxPipeType.DataSource = value;
                comboBoxPipeType.SelectedIndex = 0;
            }

            get
            {
                // Returns the list instance given to the setter, or null if none was set.
                return (List<string>)comboBoxPipeType.DataSource; 
            }
        }

        public string ShaftType
        {
            get { return (string)comboBoxShaftType.SelectedItem; }
            set { comboBoxShaftType.SelectedItem = value; }
        }

        public List<string> ShaftTypes
        {
            set
            {
                comboBoxShaftType.DataSource = value;
                comboBoxShaftType.SelectedIndex = 0;
            }

            get
            {
                return (List<string>)comboBoxShaftType.DataSource;
            }
        }

        /// <summary>
        /// Values are raw text; parsing and validation are left to the subscriber.
        /// </summary>
        public string StartId
        {
            get { return textBoxPipeId.Text; }
            set { textBoxPipeId.Text = value; }
        }

        public string StepId
        {
            get { return textBoxStep.Text; }
            set { textBoxStep.Text = value; }
        }

        public event Action CloseOk;
        private void OnCloseOk()
        {
            // The null check lets the view run with no subscribers attached.
            if (CloseOk != null) CloseOk();
        }

        public event Action CloseCancel;
        private void OnCloseCancel()
        {
            if (CloseCancel != null) CloseCancel();
        }

        public event Action DataChanged;
        private void OnDataChanged()
        {
            if (DataChanged != null) DataChanged();
        }

        public string PreviewLabel1
        {
            set { labelPreview1.Text = value; }
        }

        public string PreviewLabel2
        {
            set { labelPreview2.Text = value; }
        }

        public string PreviewLabel3
        {
            set { labelPreview3.Text = value; }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            OnCloseCancel();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Does not close the form or set DialogResult; closing is up to the CloseOk
            // subscriber.
            OnCloseOk();
        }

        /// <summary>
        /// DisplayIndex is the on-screen position, not the Columns order. For example, dragging
        /// Pipe Id to the front gives PipeIdColumnIndex 0 and shifts the other three up by one.
        /// </summary>
        public int StreetIdColumnIndex => ColumnStreetId.DisplayIndex;

        public int PipeTypeColumnIndex => ColumnPipeType.DisplayIndex;

        public int ShaftTypeColumnIndex => ColumnShaftType.DisplayIndex;

        public int PipeIdColumnIndex => ColumnPipeId.DisplayIndex;

        private void checkBoxUseStreetId_CheckedChanged(object sender, EventArgs e)
        {
            // Enables or disables the input and label together and hides or shows the matching
            // grid column, then raises DataChanged.
            bool isChecked = checkBoxUseStreetId.Checked;
            textBoxStreetId.Enabled = isChecked;
            labelStreetId.Enabled = isChecked;
            ColumnStreetId.Visible = isChecked;
            OnDataChanged();
        }

        private void checkBoxUsePipeType_CheckedChanged(object sender, EventArgs e)
        {
            bool isChecked = checkBoxUsePipeType.Checked;
            comboBoxPipeType.Enabled = isChecked;
            labelPipeType.Enabled = isChecked;
            ColumnPipeType.Visible = isChecked;
            OnDataChanged();
        }

        private void checkBoxUseShaftType_CheckedChanged(object sender, EventArgs e)
        {
            bool isChecked = checkBoxUseShaftType.Checked;
            comboBoxShaftType.Enabled = isChecked;
            labelShaftType.Enabled = isChecked;
            ColumnShaftType.Visible = isChecked;
            OnDataChanged();
        }

        public bool IsStreetIdUsed => checkBoxUseStreetId.Checked;

        public bool IsPipeTypeUsed => checkBoxUsePipeType.Checked;

        public bool IsShaftTypeUsed => checkBoxUseShaftType.Checked;

        /// <summary>
        /// Returns the selected text, such as "3", rather than a number.
        /// </summary>
        public string DigitsCount => (string)comboBoxDigitsCount.SelectedItem;

        public bool Is0Displayed => checkBoxAdd0Before.Checked;

        /// <summary>
        /// Only the first preview line's color can be set.
        /// </summary>
        public Color Preview1Color
        {
            set { labelPreview1.ForeColor = value; }
        }

        public Color CharacterCounterColor
        {
            set { labelCharacterCount.ForeColor = value; }
        }

        public string CharacterCounterText
        {
            set { labelCharacterCount.Text = value; }
        }
    }
}
