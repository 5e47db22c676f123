/*
 * Modal dialog that gathers four construction file paths for the controller. GetCutAndFill stores
 * the controller and clears the result in static fields, creates the form, publishes it through
 * Instance, lets the controller fill the controls, then shows it over the main window. The button
 * handlers call into the controller, and the controls are exposed through the internal properties.
 * Apply writes the result only after the controller accepts the four paths, so cancelling or
 * closing the window returns null.
 */
using Profiler.Controllers;
using Profiler.Language;
using System.Drawing;
using System.Windows.Forms;

namespace Profiler.Forms
{
    /// <summary>
    /// Dialog that picks the four construction files (fill-fill, fill-cut, cut-fill, cut-cut) and
    /// the left and right conditions. The result holds the four paths, then the two condition
    /// names; null when cancelled.
    /// </summary>
    public class CutAndFillForm : Form
    {
        /// <summary>
        /// Set in the constructor and again before PopulateData; it is not cleared when the dialog
        /// closes, so afterwards it still refers to the disposed form.
        /// </summary>
        internal static CutAndFillForm Instance { get; private set; }
        private static ControllerCutAndFill controller;
        /// <summary>
        /// Static so the Apply handler can hand its result back to the static entry point after the
        /// form is disposed.
        /// </summary>
        private static string[] returnData;

        internal TextBox TextBoxFF { get; } = new TextBox();
        internal TextBox TextBoxFC { get; } = new TextBox();
        internal TextBox TextBoxCF { get; } = new TextBox();
        internal TextBox TextBoxCC { get; } = new TextBox();
        internal ListBox ListBoxLeftCondition { get; } = new ListBox() { Location = new Point(10, 150), Size = new Size(200, 80) };
        internal ListBox ListBoxRightCondition { get; } = new ListBox() { Location = new Point(220, 150), Size = new Size(200, 80) };
        internal DataGridView DataGridViewRecentConstructions { get; } = new DataGridView()
        {
            Location = new Point(10, 255), Size = new Size(410, 120), AllowUserToAddRows = false, ReadOnly = true,
            RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };

        internal static string[] GetCutAndFill(ControllerCutAndFill control)
        {
            controller = control;
            // Reset first so a cancelled dialog returns null instead of the previous call's paths.
            returnData = null;
            using (var form = new CutAndFillForm())
            {
                Instance = form;
                controller.PopulateData();
                form.ShowDialog(MainForm.Instance);
            }
            return returnData;
        }

        private CutAndFillForm()
        {
            Instance = this;
            Text = CutAndFillFormText.FormName;
            ClientSize = new Size(550, 420);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            TextBox[] boxes = { TextBoxFF, TextBoxFC, TextBoxCF, TextBoxCC };
            string[] labels = { CutAndFillFormText.LBFillFill, CutAndFillFormText.LBFillCut, CutAndFillFormText.LBCutFill, CutAndFillFormText.LBCutCut };
            string[] toLabels = { CutAndFillFormText.BTToFillFill, CutAndFillFormText.BTToFillCut, CutAndFillFormText.BTToCutFill, CutAndFillFormText.BTToCutCut };
            // Row i sits 30 pixels below the previous one: text boxes at y 10, 40, 70 and 100,
            // labels 3 pixels lower to line up with the text, and the matching recent-construction
            // buttons at y 255 to 345 beside the grid.
            for (int i = 0; i < boxes.Length; i++)
            {
                // Captured per iteration: the click handlers run after the loop, when i is already
                // 4, so they must use this local rather than boxes[i].
                TextBox box = boxes[i];
                Controls.Add(new Label() { Text = labels[i], Location = new Point(10, 13 + 30 * i), AutoSize = true });
                box.Location = new Point(100, 10 + 30 * i);
                box.Width = 320;
                Controls.Add(box);
                AddButton(CutAndFillFormText.BTBrowse, 430, 10 + 30 * i, () =>
                {
                    // Only .cns files are offered; cancelling the file dialog leaves the box
                    // unchanged.
                    using (var dialog = new OpenFileDialog() { Filter = "Construction (*.cns)|*.cns" })
                        if (dialog.ShowDialog() == DialogResult.OK) box.Text = dialog.FileName;
                });
                AddButton(toLabels[i], 430, 255 + 30 * i, () => controller.UseRecentConstruction(box));
            }
            Controls.Add(new Label() { Text = CutAndFillFormText.LBLeftCondition, Location = new Point(10, 132), AutoSize = true });
            Controls.Add(new Label() { Text = CutAndFillFormText.LBRightCondition, Location = new Point(220, 132), AutoSize = true });
            Controls.Add(new Label() { Text = CutAndFillFormText.LBRecentConstruction, Location = new Point(10, 237), AutoSize = true });
            Controls.Add(ListBoxLeftCondition);
            Controls.Add(ListBoxRightCondition);
            DataGridViewRecentConstructions.Columns.Add("folder", CutAndFillFormText.DGVFolder);
            DataGridViewRecentConstructions.Columns.Add("file", CutAndFillFormText.DGVFile);
            Controls.Add(DataGridViewRecentConstructions);
            AddButton(CutAndFillFormText.BTOpen, 10, 385, () => controller.OpenFolder());
            AcceptButton = AddButton(CutAndFillFormText.BTApply, 315, 385, () =>
            {
                // A rejected set of paths leaves the dialog open and returnData null.
                if (!controller.ValidateData(TextBoxFF.Text, TextBoxFC.Text, TextBoxCF.Text, TextBoxCC.Text)) return;
                // The four paths fill slots 0 to 3 in text box order; slots 4 and 5 are set to
                // null here.
                returnData = new[] { TextBoxFF.Text, TextBoxFC.Text, TextBoxCF.Text, TextBoxCC.Text, null, null };
                Close();
            });
            // Escape or Cancel closes without touching returnData, so the caller gets null.
            CancelButton = AddButton(CutAndFillFormText.BTCancel, 430, 385, Close);
        }

        /// <summary>
        /// Every button is 110 by 25 pixels; the button is returned so it can become AcceptButton
        /// or CancelButton.
        /// </summary>
        private Button AddButton(string text, int x, int y, System.Action click)
        {
            var button = new Button() { Text = text, Location = new Point(x, y), Size = new Size(110, 25) };
            button.Click += (s, e) => click();
            Controls.Add(button);
            return button;
        }
    }
}
