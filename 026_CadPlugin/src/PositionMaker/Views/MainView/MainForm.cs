/*
 * Implements the main window entirely in code. It holds a two-column label and field table for the
 * project data and the total, a row of command buttons, and a right-hand panel with the unit panel
 * and the description, while the tree panel fills the rest. Each button click only raises its
 * matching event, so the window holds no command logic of its own. The total box is read-only and
 * reachable only through the write-only TotalSum.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CadPlugin.PositionMaker.Views.MainView
{
    internal class MainForm : Form, IMainView
    {
        public Panel PanelTreeSegment { get; } = new Panel { Name = "panelTreeSegment" };
        public Panel PanelUnits { get; } = new Panel { Name = "panelUnits" };
        public TextBox Description { get; } = new TextBox { Name = "textBoxDescription", Multiline = true, ScrollBars = ScrollBars.Vertical };
        public CheckBox ShowProjectDescription { get; } = new CheckBox { Name = "checkBoxShowProjectDescription", Text = "Projektbeschreibung", AutoSize = true };
        public TextBox ServiceInfo { get; } = new TextBox { Name = "textBoxServiceInfo" };
        public TextBox ProjektName { get; } = new TextBox { Name = "textBoxProjectName" };
        public TextBox Purchaser { get; } = new TextBox { Name = "textBoxPurchaser" };
        public TextBox Company { get; } = new TextBox { Name = "textBoxCompany" };
        public TextBox Currency { get; } = new TextBox { Name = "textBoxCurrency" };
        public DateTimePicker Date { get; } = new DateTimePicker { Name = "dateTimePickerDate" };
        /// <summary>
        /// Kept private, so callers can only set its text through TotalSum and never read or
        /// replace the box.
        /// </summary>
        private readonly TextBox textBoxTotalSum = new TextBox { Name = "textBoxTotalSum", ReadOnly = true };
        public string TotalSum { set => textBoxTotalSum.Text = value; }

        public event Action ReadPositionFromDwg;
        public event Action CreatePositionClick;
        public event Action ExportXML;
        public event Action ImportXML;
        public event Action ImportD8X;
        public event Action ImportPrices;
        public event Action ManageGroups;

        public MainForm()
        {
            Text = "Positionen";
            ClientSize = new Size(900, 560);
            StartPosition = FormStartPosition.CenterScreen;

            var fields = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true };
            // Adds a label and then its control; with two columns, each pair lands on one row in
            // the order of the calls.
            void Field(string label, Control c) { c.Dock = DockStyle.Fill; fields.Controls.Add(new Label { Text = label, AutoSize = true }); fields.Controls.Add(c); }
            Field("Leistung", ServiceInfo);
            Field("Projekt", ProjektName);
            Field("Auftraggeber", Purchaser);
            Field("Firma", Company);
            Field("Währung", Currency);
            Field("Datum", Date);
            Field("Gesamt", textBoxTotalSum);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            // The lambda reads the event when the click happens, so handlers subscribed after
            // construction are still reached, and ?.Invoke does nothing when no handler is
            // subscribed.
            void AddButton(string name, string text, Action click) { var b = new Button { Name = name, Text = text, AutoSize = true }; b.Click += (_, _) => click(); buttons.Controls.Add(b); }
            AddButton("buttonImportD8X", "D8X laden", () => ImportD8X?.Invoke());
            AddButton("buttonImportXML", "XML laden", () => ImportXML?.Invoke());
            AddButton("buttonImportPrices", "Preise laden", () => ImportPrices?.Invoke());
            AddButton("buttonCreatePositions", "Positionen erstellen", () => CreatePositionClick?.Invoke());
            AddButton("buttonManageGroups", "Gruppen", () => ManageGroups?.Invoke());
            AddButton("buttonReadFromDwg", "Mengen aus Zeichnung", () => ReadPositionFromDwg?.Invoke());
            AddButton("buttonExportXML", "XML speichern", () => ExportXML?.Invoke());

            // A fixed 300-pixel column on the right holds the project fields, the unit panel, the
            // checkbox and the description.
            var right = new Panel { Dock = DockStyle.Right, Width = 300 };
            PanelUnits.Dock = DockStyle.Top;
            PanelUnits.Height = 180;
            ShowProjectDescription.Dock = DockStyle.Top;
            Description.Dock = DockStyle.Fill;
            // Docking is laid out from the last control in the collection to the first. The fields
            // table, added last, docks at the top first; the units panel and the checkbox follow
            // below it, and the description fills what is left.
            right.Controls.AddRange(new Control[] { Description, ShowProjectDescription, PanelUnits, fields });
            PanelTreeSegment.Dock = DockStyle.Fill;
            // The same rule applies here: the buttons take the top edge first, the right panel
            // takes the right edge below them, and the tree panel fills the remaining area.
            Controls.AddRange(new Control[] { PanelTreeSegment, right, buttons });
        }
    }
}
