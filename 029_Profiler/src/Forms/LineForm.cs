/*
 * Modal dialog that asks for a line's name, side and two end points and returns the LineData the
 * controller builds, or null. AddLine puts the controller in a static field before constructing
 * the form, because the constructor already fills the point lists from it. An optional copy
 * preselects side and end points, and the Add button lets the controller validate before creating
 * the result.
 */
using Profiler.Construction;
using Profiler.Controllers;
using Profiler.Enums;
using Profiler.Language;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Windows.Forms;

namespace Profiler.Forms
{
    /// <summary>
    /// Dialog for a line between two points of one side. A copy starts from an existing line.
    /// </summary>
    public class LineForm : Form
    {
        private static ControllerLineWindow controller;
        private static LineData returnData;
        private readonly TextBox textBoxName = new TextBox() { Location = new Point(110, 10), Width = 150 };
        private readonly RadioButton radioButtonLeft = new RadioButton() { Text = LineFormText.Left, Location = new Point(110, 40), Checked = true, AutoSize = true };
        private readonly RadioButton radioButtonRight = new RadioButton() { Text = LineFormText.Right, Location = new Point(200, 40), AutoSize = true };
        private readonly ComboBox comboBoxStart = new ComboBox() { Location = new Point(110, 70), Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox comboBoxEnd = new ComboBox() { Location = new Point(110, 100), Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };

        internal static LineData AddLine(ControllerLineWindow control, ILineData copy = null)
        {
            controller = control;
            // Cleared so a cancelled dialog does not return the previous line.
            returnData = null;
            using (var form = new LineForm(copy)) form.ShowDialog(MainForm.Instance);
            return returnData;
        }

        private LineForm(ILineData copy)
        {
            Text = LineFormText.AddLine;
            ClientSize = new Size(300, 170);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            string[] labels = { LineFormText.Name, LineFormText.Side, LineFormText.StartPoint, LineFormText.EndPoint };
            for (int i = 0; i < labels.Length; i++)
                Controls.Add(new Label() { Text = labels[i], Location = new Point(10, 13 + 30 * i), AutoSize = true });
            Controls.AddRange(new Control[] { textBoxName, radioButtonLeft, radioButtonRight, comboBoxStart, comboBoxEnd });
            // Only the left button is watched: the two radio buttons share a container, so
            // checking either one flips the left button and raises this event.
            radioButtonLeft.CheckedChanged += (s, e) => SideChanged();
            // Fills the lists for the default left side.
            SideChanged();
            if (copy != null)
            {
                // The side is set before the points because a side change refills and clears both
                // lists; selecting the points first would lose them.
                radioButtonRight.Checked = copy.Side == DisplaySide.RIGHT;
                comboBoxStart.SelectedItem = copy.StartPoint;
                comboBoxEnd.SelectedItem = copy.EndPoint;
            }
            Button add = new Button() { Text = LineFormText.Add, Location = new Point(110, 135) };
            // Its DialogResult closes the modal dialog without a handler, leaving returnData null.
            Button cancel = new Button() { Text = LineFormText.Cancel, Location = new Point(190, 135), DialogResult = DialogResult.Cancel };
            add.Click += (s, e) =>
            {
                DisplaySide side = radioButtonLeft.Checked ? DisplaySide.LEFT : DisplaySide.RIGHT;
                // With DropDownList style, Text is the selected item's text, or empty when nothing
                // is selected.
                string start = comboBoxStart.Text, end = comboBoxEnd.Text;
                if (!controller.Validate(textBoxName.Text, side, start, end)) return;
                returnData = controller.CreateData(textBoxName.Text, side, start, end);
                Close();
            };
            Controls.Add(add);
            Controls.Add(cancel);
            AcceptButton = add;
            CancelButton = cancel;
        }

        /// <summary>
        /// Reloads both lists with the current side's points; any earlier selection is dropped.
        /// </summary>
        private void SideChanged()
        {
            var points = radioButtonLeft.Checked ? controller.GetLeftPoints() : controller.GetRightPoints();
            foreach (ComboBox box in new[] { comboBoxStart, comboBoxEnd })
            {
                box.Items.Clear();
                box.Items.AddRange(points.ToArray());
            }
        }
    }
}
