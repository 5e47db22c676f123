using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CadPlugin
{
    /// <summary>
    /// The floating toolbar of the hatch and linetype tools: the list of stamps (pattern entries)
    /// with buttons to draw one, to add, edit and remove entries, and the table buttons. Entries,
    /// the collapsed state of the table buttons and whether the toolbar is open are kept in the
    /// module's settings through the given functions.
    /// </summary>
    public class ToolbarForm<T> : Form where T : class
    {
        private readonly Func<List<T>> load;
        private readonly Action<List<T>> save;
        private readonly Func<T> create;
        private readonly Func<T, T> copy;
        private readonly Func<T, bool> edit;
        private readonly Action<bool> saveOpened;
        private readonly Action<bool> saveCollapsed;
        /// <summary>Set when the application begins to quit (subscribed before any toolbar's own quit handler); cleared when a toolbar is shown.</summary>
        private static bool quitting;

        /// <summary>
        /// Static fields are separate for each T, so every toolbar type subscribes its own quitting
        /// flag.
        /// </summary>
        static ToolbarForm() => Bricscad.ApplicationServices.Application.BeginQuit += (s, e) => quitting = true;

        /// <summary>
        /// Entries are shown by their Name property.
        /// </summary>
        protected ListBox listBoxData = new ListBox { Name = "listBoxData", Dock = DockStyle.Fill, IntegralHeight = false, DisplayMember = "Name" };
        private readonly FlowLayoutPanel panelTable = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 150 };

        /// <summary>Raised with the chosen entry when the user draws with it.</summary>
        public event Action<T> Selected;
        public event Action CreateTable, DeleteTable, AppendAreaToTable, RemoveAreaFromtTable, AreaToSelection,
            AllAreasToSelection, AreaTablesToSelection, SaveTableToCSV, TableSettings;

        public ToolbarForm(string title, Func<List<T>> load, Action<List<T>> save, Func<T> create, Func<T, T> copy, Func<T, bool> edit,
            Action<bool> saveOpened, bool collapsed, Action<bool> saveCollapsed)
        {
            this.load = load; this.save = save; this.create = create; this.copy = copy; this.edit = edit;
            this.saveOpened = saveOpened; this.saveCollapsed = saveCollapsed;
            Text = title;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            ClientSize = new Size(260, 420);
            var data = load();
            // A null or empty saved list is replaced by one fresh entry. This keeps SelectedIndex
            // 0 valid; the fresh entry is saved only after a change.
            listBoxData.Items.AddRange((data == null || data.Count == 0 ? new List<T> { create() } : data).ToArray());
            listBoxData.SelectedIndex = 0;
            listBoxData.DoubleClick += (s, e) => Draw();

            var panelData = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 60 };
            panelData.Controls.AddRange(new Control[] {
                Button("buttonDraw", "Zeichnen", Draw), Button("buttonNew", "Neu", New),
                Button("buttonEdit", "Ändern", Edit), Button("buttonDelete", "Löschen", Delete),
                Button("buttonCollapse", "Tabellen", () => SetCollapsed(panelTable.Visible)) });
            panelTable.Controls.AddRange(new Control[] {
                Button("buttonCreateTable", "Tabelle erstellen", () => CreateTable?.Invoke()),
                Button("buttonDeleteTable", "Tabelle löschen", () => DeleteTable?.Invoke()),
                Button("buttonAddToTable", "Zur Tabelle", () => AppendAreaToTable?.Invoke()),
                Button("buttonRemoveFromTable", "Aus Tabelle", () => RemoveAreaFromtTable?.Invoke()),
                Button("buttonAreaToSelection", "Zeile wählen", () => AreaToSelection?.Invoke()),
                Button("buttonAllAreasToSelection", "Alle wählen", () => AllAreasToSelection?.Invoke()),
                Button("buttonTablesToSelection", "Tabellen wählen", () => AreaTablesToSelection?.Invoke()),
                Button("buttonExportCsv", "CSV", () => SaveTableToCSV?.Invoke()),
                Button("buttonTableSettings", "Einstellungen", () => TableSettings?.Invoke()) });
            // The list with Dock Fill is added first, so it is docked last and takes the space the
            // two bottom panels leave. The table panel, added last, sits lowest.
            Controls.Add(listBoxData);
            Controls.Add(panelData);
            Controls.Add(panelTable);
            // This also saves the collapsed state when the toolbar is built.
            SetCollapsed(collapsed);
        }

        private static Button Button(string name, string text, Action click)
        {
            var b = new Button { Name = name, Text = text, AutoSize = true };
            b.Click += (s, e) => click();
            return b;
        }

        private void SetCollapsed(bool collapsed)
        {
            panelTable.Visible = !collapsed;
            saveCollapsed(collapsed);
        }

        /// <summary>
        /// This is null when nothing is selected.
        /// </summary>
        private T Current => listBoxData.SelectedItem as T;

        private void Draw()
        {
            if (Current != null)
                Selected?.Invoke(Current);
        }

        private void New()
        {
            var data = create();
            // A new entry is added only when the edit is confirmed.
            if (!edit(data))
                return;
            listBoxData.Items.Add(data);
            listBoxData.SelectedItem = data;
            Save();
        }

        private void Edit()
        {
            if (Current == null)
                return;
            // Editing works on a copy, so a cancelled edit leaves the entry unchanged. A confirmed
            // copy replaces it at the same index.
            var data = copy(Current);
            if (!edit(data))
                return;
            listBoxData.Items[listBoxData.SelectedIndex] = data;
            Save();
        }

        private void Delete()
        {
            if (Current == null)
                return;
            // The list may become empty and is saved that way; the next toolbar then starts with
            // one fresh entry.
            listBoxData.Items.RemoveAt(listBoxData.SelectedIndex);
            if (listBoxData.Items.Count > 0)
                listBoxData.SelectedIndex = 0;
            Save();
        }

        /// <summary>
        /// The whole list is saved in display order after every change.
        /// </summary>
        private void Save() => save(listBoxData.Items.Cast<T>().ToList());

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Showing a toolbar clears the flag, so a later user close is saved again.
            quitting = false;
            saveOpened(true);
        }

        /// <summary>Closed by the user, the toolbar does not come back at the next start; closed when the application quits, it does.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // The check comes after base, so a close cancelled by a handler saves nothing.
            if (!quitting && !e.Cancel)
                saveOpened(false);
        }
    }

    /// <summary>Asks for the prefix of a label, offering the prefixes used before.</summary>
    public class PrefixForm : Form
    {
        private readonly ComboBox comboBoxPrefix = new ComboBox { Name = "comboBoxPrefix", Location = new Point(12, 12), Width = 200 };

        public PrefixForm(string prefix, IEnumerable<string> history)
        {
            Text = "Präfix";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(300, 50);
            comboBoxPrefix.Items.AddRange(history.ToArray());
            comboBoxPrefix.Text = prefix;
            var ok = new Button { Name = "buttonOk", Text = "Ok", DialogResult = DialogResult.OK, Location = new Point(220, 10) };
            Controls.Add(comboBoxPrefix);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        /// <summary>The prefix entered, or null when the dialog was cancelled; an accepted prefix is put first in the history.</summary>
        public static string Ask(string prefix, List<string> history, Action<IList<string>> saveHistory)
        {
            using (var form = new PrefixForm(prefix, history))
            {
                // There is no cancel button; closing the window returns Cancel and gives null.
                if (Bricscad.ApplicationServices.Application.ShowModalDialog(form) != DialogResult.OK)
                    return null;
                var result = form.comboBoxPrefix.Text;
                // An existing prefix moves to the front instead of being repeated. The caller's
                // list is changed in place.
                history.Remove(result);
                history.Insert(0, result);
                saveHistory(history);
                return result;
            }
        }
    }

    /// <summary>Chooses the value columns of new tables and whether they get a sum row.</summary>
    public class ColumnsForm : Form
    {
        /// <summary>
        /// Only columns listed here get a checkbox, so any other ColumnType is never in the chosen
        /// list.
        /// </summary>
        public static readonly Dictionary<ColumnType, string> ColumnNames = new Dictionary<ColumnType, string>
        {
            { ColumnType.Area, "Fläche [m²]" }, { ColumnType.Length, "Länge [m]" }, { ColumnType.Hoehe, "Höhe [m]" }, { ColumnType.Breite, "Breite [m]" },
        };
        private readonly Dictionary<ColumnType, CheckBox> boxes = new Dictionary<ColumnType, CheckBox>();
        private readonly CheckBox checkBoxSumRow = new CheckBox { Name = "checkBoxSumRow", Text = "Summenzeile", AutoSize = true };

        public ColumnsForm(IEnumerable<ColumnType> columns, bool sumRow)
        {
            Text = "Tabellen-Einstellungen";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            foreach (var c in ColumnNames)
                panel.Controls.Add(boxes[c.Key] = new CheckBox { Name = "checkBox" + c.Key, Text = c.Value, Checked = columns.Contains(c.Key), AutoSize = true });
            checkBoxSumRow.Checked = sumRow;
            panel.Controls.Add(checkBoxSumRow);
            var ok = new Button { Name = "buttonOk", Text = "Ok", DialogResult = DialogResult.OK };
            panel.Controls.Add(ok);
            AcceptButton = ok;
            Controls.Add(panel);
        }

        /// <summary>Shows the choice; on OK gives the chosen columns (in the order of ColumnType) and the sum row flag.</summary>
        public static bool Show(IEnumerable<ColumnType> columns, bool sumRow, out List<ColumnType> chosen, out bool chosenSumRow)
        {
            using (var form = new ColumnsForm(columns, sumRow))
            {
                var ok = Bricscad.ApplicationServices.Application.ShowModalDialog(form) == DialogResult.OK;
                // The choice is filled even on cancel; callers should use it only when true is
                // returned.
                chosen = form.boxes.Where(x => x.Value.Checked).Select(x => x.Key).ToList();
                chosenSumRow = form.checkBoxSumRow.Checked;
                return ok;
            }
        }
    }
}
