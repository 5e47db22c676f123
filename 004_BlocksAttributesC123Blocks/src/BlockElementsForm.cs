/*
 * A modal dialog for the helper options of a block. The constructor copies an initial
 * SelectedBlockElements into the controls, and only a click on OK builds a new one from them, so
 * after Cancel Selected is still the object passed in. A two-column TableLayoutPanel places labels
 * and checkboxes left and number fields right.
 */
using System.Windows.Forms;

namespace BlocksAttributes
{
    /// <summary>
    /// Chooses the helpers drawn around the attributes of a block: frame, background hatch and
    /// leader, the padding (in text heights) and whether the attributes are moved to a start
    /// position at an offset.
    /// </summary>
    public class BlockElementsForm : Form
    {
        /// <summary>
        /// The options the dialog edits: padding defaults to 0.5, the switches to false and the
        /// offsets to 0.
        /// </summary>
        public class SelectedBlockElements
        {
            public double Padding { get; set; } = 0.5;
            public bool Hatch { get; set; }
            public bool Box { get; set; }
            public bool Leader { get; set; }
            public bool SetPosition { get; set; }
            public double OffsetX { get; set; }
            public double OffsetY { get; set; }
        }

        private readonly CheckBox checkBoxBox = new CheckBox { Name = "Box", Text = "Frame" };
        private readonly CheckBox checkBoxHatch = new CheckBox { Name = "Hatch", Text = "Background hatch" };
        private readonly CheckBox checkBoxLeader = new CheckBox { Name = "Leader", Text = "Leader line" };
        private readonly CheckBox checkBoxSetPosition = new CheckBox { Name = "SetPosition", Text = "Move attributes to start position" };
        /// <summary>
        /// Padding runs from 0 to 100 in steps of 0.1, with two decimals.
        /// </summary>
        private readonly NumericUpDown numericPadding = new NumericUpDown { Name = "Padding", DecimalPlaces = 2, Increment = 0.1m, Maximum = 100 };
        /// <summary>
        /// Offsets run from -100000 to 100000, with three decimals.
        /// </summary>
        private readonly NumericUpDown numericOffsetX = new NumericUpDown { Name = "OffsetX", DecimalPlaces = 3, Minimum = -100000, Maximum = 100000 };
        private readonly NumericUpDown numericOffsetY = new NumericUpDown { Name = "OffsetY", DecimalPlaces = 3, Minimum = -100000, Maximum = 100000 };

        public SelectedBlockElements Selected { get; private set; }

        public BlockElementsForm(SelectedBlockElements initial)
        {
            Text = "Block elements";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            // Starts as the object passed in, so a cancelled dialog returns it unchanged.
            Selected = initial;
            checkBoxBox.Checked = initial.Box;
            checkBoxHatch.Checked = initial.Hatch;
            checkBoxLeader.Checked = initial.Leader;
            checkBoxSetPosition.Checked = initial.SetPosition;
            // Values must lie within the ranges of the number fields; a NumericUpDown rejects
            // values outside them, for example a padding above 100.
            numericPadding.Value = (decimal)initial.Padding;
            numericOffsetX.Value = (decimal)initial.OffsetX;
            numericOffsetY.Value = (decimal)initial.OffsetY;

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            layout.Controls.Add(checkBoxBox, 0, 0);
            layout.Controls.Add(checkBoxHatch, 0, 1);
            layout.Controls.Add(checkBoxLeader, 0, 2);
            layout.Controls.Add(new Label { Text = "Padding", AutoSize = true }, 0, 3);
            layout.Controls.Add(numericPadding, 1, 3);
            layout.Controls.Add(checkBoxSetPosition, 0, 4);
            layout.Controls.Add(new Label { Text = "Offset X", AutoSize = true }, 0, 5);
            layout.Controls.Add(numericOffsetX, 1, 5);
            layout.Controls.Add(new Label { Text = "Offset Y", AutoSize = true }, 0, 6);
            layout.Controls.Add(numericOffsetY, 1, 6);
            var ok = new Button { Name = "OK", Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Name = "Cancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            // Replaces Selected with a new object and leaves the initial one unchanged; it runs
            // before ShowDialog returns.
            ok.Click += (s, e) => Selected = new SelectedBlockElements
            {
                Box = checkBoxBox.Checked,
                Hatch = checkBoxHatch.Checked,
                Leader = checkBoxLeader.Checked,
                SetPosition = checkBoxSetPosition.Checked,
                Padding = (double)numericPadding.Value,
                OffsetX = (double)numericOffsetX.Value,
                OffsetY = (double)numericOffsetY.Value,
            };
            layout.Controls.Add(ok, 0, 7);
            layout.Controls.Add(cancel, 1, 7);
            // Enter and Escape act as OK and Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(layout);
            // The form grows to fit the table.
            AutoSize = true;
        }
    }
}
