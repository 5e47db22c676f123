/*
 * Modal dialog that builds a station selection for the controller. GetSelection stores the
 * controller in a static field, creates the form, publishes it through Instance, lets the
 * controller fill it, then shows it over the main window. Stations come from clicks in the tree or
 * from typed from-to ranges, while the history list, check boxes and radio buttons offer saved
 * selections and what to load from them. The Select button returns the SingleSelection the
 * controller builds only after it accepts the name; otherwise the caller gets null.
 */
using MyControl;
using Profiler.Controllers;
using Profiler.Language;
using Profiler.Select;
using System.Drawing;
using System.Windows.Forms;

namespace Profiler.Forms
{
    /// <summary>
    /// Dialog that makes a named selection of stations (clicked in the tree or typed as index
    /// ranges), with the conditions and intersection points it uses; or picks an existing one.
    /// </summary>
    public class SelectionForm : Form
    {
        /// <summary>
        /// Kept after the dialog closes, so it then refers to the disposed form.
        /// </summary>
        internal static SelectionForm Instance { get; private set; }
        private static ControllerSelection controller;
        private static SingleSelection returnData;

        internal TreeViewMultiselect TreeViewStations { get; } = new TreeViewMultiselect() { Location = new Point(10, 10), Size = new Size(220, 400) };
        internal ListBox ListBoxSelectionHistory { get; } = new ListBox() { Location = new Point(240, 250), Size = new Size(200, 100) };
        internal ComboBox ComboBoxSelectionHistory { get; } = new ComboBox() { Location = new Point(580, 40), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        internal DataGridView DataGridViewStationRanges { get; } = Grid(240, 10, SelectionFormText.FromStation, SelectionFormText.ToStation);
        internal DataGridView DataGridViewConditions { get; } = Grid(450, 80, SelectionFormText.Use, SelectionFormText.Condition, SelectionFormText.Side, SelectionFormText.Value);
        internal DataGridView DataGridViewIntersectionPoints { get; } = Grid(450, 250, SelectionFormText.Use, SelectionFormText.IntersectionPoint, SelectionFormText.Side, SelectionFormText.Exists);
        private readonly CheckBox checkBoxLoadConditions = new CheckBox() { Text = SelectionFormText.Conditions, Location = new Point(240, 360), AutoSize = true };
        private readonly CheckBox checkBoxLoadIntersection = new CheckBox() { Text = SelectionFormText.IntersectionPoints, Location = new Point(240, 385), AutoSize = true };
        private readonly RadioButton radioButtonNew = new RadioButton() { Text = SelectionFormText.NewSelection, Location = new Point(450, 12), AutoSize = true, Checked = true };
        private readonly RadioButton radioButtonExisting = new RadioButton() { Text = SelectionFormText.ExistingSelection, Location = new Point(450, 42), AutoSize = true };
        private readonly TextBox textBoxName = new TextBox() { Location = new Point(580, 10), Width = 200 };
        private readonly TextBox textBoxFrom = new TextBox() { Location = new Point(240, 165), Width = 60 };
        private readonly TextBox textBoxTo = new TextBox() { Location = new Point(310, 165), Width = 60 };

        /// <summary>
        /// Read-only views of the dialog's choices for code outside the form.
        /// </summary>
        internal bool LoadConditions { get { return checkBoxLoadConditions.Checked; } }
        internal bool LoadIntersection { get { return checkBoxLoadIntersection.Checked; } }
        internal bool UseExistingSelection { get { return radioButtonExisting.Checked; } }

        internal static SingleSelection GetSelection(ControllerSelection control)
        {
            controller = control;
            // Cleared so a cancelled dialog returns null rather than an earlier selection.
            returnData = null;
            using (var form = new SelectionForm())
            {
                Instance = form;
                controller.PopulateData();
                form.ShowDialog(MainForm.Instance);
            }
            return returnData;
        }

        /// <summary>
        /// Any grid with exactly four headers gets check box columns at positions 0 and 3 and
        /// read-only text columns between them; other grids get plain text columns. For the
        /// intersection grid that means Use and Exists are check boxes, while the point name and
        /// side cannot be edited.
        /// </summary>
        private static DataGridView Grid(int x, int y, params string[] headers)
        {
            var view = new DataGridView()
            {
                Location = new Point(x, y), Size = new Size(330, 150), AllowUserToAddRows = false, RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            for (int i = 0; i < headers.Length; i++)
            {
                bool check = headers.Length == 4 && (i == 0 || i == 3);
                DataGridViewColumn column = check ? new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                column.HeaderText = headers[i];
                column.ReadOnly = headers.Length == 4 && !check;
                view.Columns.Add(column);
            }
            return view;
        }

        private SelectionForm()
        {
            Instance = this;
            Text = SelectionFormText.FormName;
            ClientSize = new Size(790, 450);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            // Narrower than the 330 pixels Grid gives, and not editable by the user.
            DataGridViewStationRanges.Size = new Size(200, 150);
            DataGridViewStationRanges.ReadOnly = true;
            Controls.AddRange(new Control[] { TreeViewStations, DataGridViewStationRanges, textBoxFrom, textBoxTo, ListBoxSelectionHistory,
                checkBoxLoadConditions, checkBoxLoadIntersection, radioButtonNew, radioButtonExisting, textBoxName,
                ComboBoxSelectionHistory, DataGridViewConditions, DataGridViewIntersectionPoints });
            Controls.Add(new Label() { Text = SelectionFormText.ExistingSelection, Location = new Point(240, 232), AutoSize = true });

            // The tree toggles a clicked node itself; the ranges follow its new state.
            TreeViewStations.NodeMouseClick += (s, e) =>
            {
                // Top-level nodes are ignored; only their children reach the controller.
                if (e.Node.Parent == null) return;
                if (TreeViewStations.IsNodeSelected(e.Node)) controller.AddStation(e.Node);
                else controller.RemoveStation(e.Node);
            };
            // The range is added only when the controller accepts both ends.
            AddButton("+", 380, 165, 30, () => { if (controller.CheckStationRange(textBoxFrom.Text, textBoxTo.Text)) controller.AddRange(textBoxFrom.Text, textBoxTo.Text); });
            AddButton("-", 410, 165, 30, () =>
            {
                // An empty To field makes From both ends: From "5" with To empty calls
                // RemoveRange("5", "5").
                string to = textBoxTo.Text == "" ? textBoxFrom.Text : textBoxTo.Text;
                if (controller.CheckStationRange(textBoxFrom.Text, to)) controller.RemoveRange(textBoxFrom.Text, to);
            });
            AddButton("X", 240, 195, 30, () => controller.ClearSelectedStations());
            // Calls the same handler as a change of the history list's selection, so the selected
            // entry can be applied again without reselecting it.
            AddButton(SelectionFormText.Load, 380, 358, 60, () => controller.HistorySelectionChanged());
            // Deleting needs a selected history entry.
            AddButton("Del", 380, 385, 60, () => { if (ListBoxSelectionHistory.SelectedIndex >= 0) controller.DeleteSelectionFromHistory(); });
            ListBoxSelectionHistory.SelectedIndexChanged += (s, e) => controller.HistorySelectionChanged();
            AcceptButton = AddButton(SelectionFormText.Select, 620, 415, 75, () =>
            {
                // A rejected name leaves the dialog open and returnData null.
                if (!controller.CheckData(textBoxName.Text)) return;
                returnData = controller.CreateData(textBoxName.Text);
                Close();
            });
            // Escape or Cancel closes without a result, so the caller gets null.
            CancelButton = AddButton(SelectionFormText.Cancel, 705, 415, 75, Close);
        }

        /// <summary>
        /// Width is a parameter so the +, - and X buttons can be 30 pixels wide; the height is
        /// always 25.
        /// </summary>
        private Button AddButton(string text, int x, int y, int width, System.Action click)
        {
            var button = new Button() { Text = text, Location = new Point(x, y), Size = new Size(width, 25) };
            button.Click += (s, e) => click();
            Controls.Add(button);
            return button;
        }
    }
}
