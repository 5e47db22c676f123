/*
 * Modal dialog that builds or edits a polyline from the station's points, lines and arcs.
 * AddPolyline and EditPolyline both go through Show, which stores the controller and the edited
 * data in static fields that the constructor reads for its title, button text and preset values.
 * Three read-only source grids feed the polyline objects grid through the controller, and the
 * source grid the user touched last decides what the Add and Insert buttons act on. Confirm hands
 * name and level line to the controller and closes only when it accepts them.
 */
using Profiler.Construction;
using Profiler.Controllers;
using Profiler.Language;
using System;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Windows.Forms;

namespace Profiler.Forms
{
    /// <summary>
    /// Dialog that builds a polyline from the station's points, lines and arcs in a chosen order,
    /// with its name and level line number. The preview shows the chosen objects.
    /// </summary>
    public class PolylineForm : Form
    {
        internal static PolylineForm Instance { get; private set; }
        private static ControllerPolylineWindow controller;
        /// <summary>
        /// Null when adding, the polyline being edited otherwise.
        /// </summary>
        private static IPolylineData inputEditData;
        private static PolylineData returnData;

        internal DataGridView DataGridViewPoints { get; } = Grid(PolylineFormText.PointName, PolylineFormText.Side);
        internal DataGridView DataGridViewLines { get; } = Grid(PolylineFormText.LineName, PolylineFormText.Side);
        internal DataGridView DataGridViewArcs { get; } = Grid(PolylineFormText.ArcName, PolylineFormText.Side);
        internal DataGridView DataGridViewPolylineObjects { get; } = Grid(PolylineFormText.Name, PolylineFormText.Type, PolylineFormText.Side);
        internal PictureBox PictureBoxMiddle { get; } = new PictureBox() { BackColor = Color.WhiteSmoke };
        /// <summary>
        /// Docked inside PictureBoxMiddle with a transparent background, so it covers the whole
        /// preview area while the middle box shows through.
        /// </summary>
        internal PictureBox PictureBoxTop { get; } = new PictureBox() { BackColor = Color.Transparent, Dock = DockStyle.Fill };
        private readonly ComboBox comboBoxName = new ComboBox();
        private readonly TextBox textBoxLevelline = new TextBox();
        /// <summary>
        /// Null until a source grid is clicked or its current cell changes; until then Add and
        /// Insert do nothing.
        /// </summary>
        private DataGridView lastSource;

        internal static PolylineData AddPolyline(ControllerPolylineWindow control)
        {
            return Show(control, null);
        }

        internal static PolylineData EditPolyline(IPolylineData data, ControllerPolylineWindow control)
        {
            return Show(control, data);
        }

        private static PolylineData Show(ControllerPolylineWindow control, IPolylineData data)
        {
            // Both fields must be set before the form is created, since the constructor reads
            // them.
            controller = control;
            inputEditData = data;
            returnData = null;
            using (var form = new PolylineForm())
            {
                Instance = form;
                form.ShowDialog(MainForm.Instance);
            }
            return returnData;
        }

        private static DataGridView Grid(params string[] headers)
        {
            var view = new DataGridView()
            {
                AllowUserToAddRows = false, AllowUserToDeleteRows = false, ReadOnly = true, RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, Size = new Size(220, 150)
            };
            // Each column uses the header text as its name too.
            foreach (string h in headers) view.Columns.Add(h, h);
            return view;
        }

        private PolylineForm()
        {
            Instance = this;
            Text = inputEditData == null ? PolylineFormText.AddPolyline : PolylineFormText.EditPolyline;
            ClientSize = new Size(940, 520);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;

            Controls.Add(new Label() { Text = PolylineFormText.Name, Location = new Point(10, 13), AutoSize = true });
            comboBoxName.Location = new Point(80, 10);
            comboBoxName.Items.AddRange(controller.GetDefaultNames());
            comboBoxName.SelectedIndexChanged += (s, e) => textBoxLevelline.Text = controller.GetLevellineForDefaultName(comboBoxName.Text).ToString();
            Controls.Add(new Label() { Text = PolylineFormText.Levelline, Location = new Point(240, 13), AutoSize = true });
            textBoxLevelline.Location = new Point(320, 10);
            Controls.Add(comboBoxName);
            Controls.Add(textBoxLevelline);

            DataGridView[] sources = { DataGridViewPoints, DataGridViewLines, DataGridViewArcs };
            for (int i = 0; i < sources.Length; i++)
            {
                DataGridView view = sources[i];
                // The three 220-pixel grids sit 230 pixels apart, at x 10, 240 and 470.
                view.Location = new Point(10 + 230 * i, 40);
                view.CellPainting += (s, e) => controller.DataGridViewCellPainting(view, e);
                // Mouse clicks and keyboard moves both record the grid, so the buttons act on
                // whichever source was used last.
                view.CellClick += (s, e) => lastSource = view;
                view.CurrentCellChanged += (s, e) => lastSource = view;
                // Double-clicking a row does the same as the Add button for this grid.
                view.CellDoubleClick += (s, e) => controller.AddObject(view);
                Controls.Add(view);
            }
            DataGridViewPolylineObjects.Location = new Point(700, 40);
            DataGridViewPolylineObjects.Size = new Size(230, 150);
            Controls.Add(DataGridViewPolylineObjects);

            AddButton(PolylineFormText.Add, 700, 195, () => { if (lastSource != null) controller.AddObject(lastSource); }).Name = "buttonAddObject";
            AddButton(PolylineFormText.Insert, 780, 195, () => { if (lastSource != null) controller.InsertObject(lastSource); });
            AddButton("X", 860, 195, () => controller.RemoveObject(DataGridViewPolylineObjects));
            AddButton("\u2191", 700, 225, () => controller.MovePolylineObjectUp());
            AddButton("\u2193", 780, 225, () => controller.MovePolylineObjectDown());

            PictureBoxMiddle.Location = new Point(10, 260);
            PictureBoxMiddle.Size = new Size(920, 215);
            PictureBoxMiddle.Controls.Add(PictureBoxTop);
            Controls.Add(PictureBoxMiddle);

            Button ok = AddButton(inputEditData == null ? PolylineFormText.Add : PolylineFormText.Edit, 760, 485, Confirm);
            ok.Name = "buttonOk";
            Button cancel = AddButton(PolylineFormText.Cancel, 850, 485, Close);
            AcceptButton = ok;
            CancelButton = cancel;

            // The source grids are filled here, before the window is shown; the polyline objects
            // of an edit wait until Load.
            controller.PopulateDataGrids();
            if (inputEditData != null)
            {
                // The level line is set after the name, so it replaces any value the name combo's
                // SelectedIndexChanged handler may have written.
                comboBoxName.Text = inputEditData.Name;
                // An edited polyline keeps its name.
                comboBoxName.Enabled = false;
                textBoxLevelline.Text = inputEditData.Level.ToString();
            }
            else comboBoxName.Text = controller.GetFirstAvailableDefaultName() ?? "";
            // FormLoaded runs when the window is about to appear, after construction; the edited
            // objects are loaded only after it.
            Load += (s, e) =>
            {
                controller.FormLoaded(this);
                if (inputEditData != null) controller.PopulatePolylineObjectsForEdit(inputEditData.Objects);
            };
        }

        private Button AddButton(string text, int x, int y, System.Action click)
        {
            var button = new Button() { Text = text, Location = new Point(x, y), Size = new Size(75, 25) };
            button.Click += (s, e) => click();
            Controls.Add(button);
            return button;
        }

        /// <summary>
        /// The level line is passed as text; a rejected entry leaves the dialog open and returnData
        /// null.
        /// </summary>
        private void Confirm()
        {
            if (!controller.Validate(comboBoxName.Text, textBoxLevelline.Text)) return;
            returnData = controller.CreateData(comboBoxName.Text, textBoxLevelline.Text);
            Close();
        }
    }
}
