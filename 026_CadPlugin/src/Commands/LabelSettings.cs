/*
 * Keeps the slope label settings of every axis in a holder and edits them in a modal dialog. The
 * caller fills the holder with AddAxis and then AddLevelline. The dialog builds one row of
 * controls per axis and levelline in key order and names each control after its pair. On OK, Apply
 * reads the controls back by those names into the same settings objects. The holder is changed in
 * place, so a cancelled dialog leaves it as it was.
 */
using System.Globalization;
using System.Windows.Forms;

namespace CadPlugin.Commands
{
    /// <summary>How a slope label shows the slope: in percent or as a ratio 1:n.</summary>
    public enum LabelType { PERCENT, RATIO }

    /// <summary>Label settings of one levelline (key -1: the crown of the road) of one axis.</summary>
    public class LevellineLabelSettings
    {
        public string Name { get; set; } = "";
        public bool Display { get; set; }
        public LabelType Type { get; set; }
        public double TextSize { get; set; }
    }

    /// <summary>The label settings of all axes, by axis number and levelline key, with the decimals shared by all.</summary>
    public class LabelSettingsHolder
    {
        /// <summary>
        /// Sorted by axis number, so the dialog lists the axes in ascending order.
        /// </summary>
        private readonly SortedDictionary<int, string> axes = new SortedDictionary<int, string>();
        /// <summary>
        /// Per axis the levellines, sorted by key so the crown (-1) comes before the positive keys.
        /// </summary>
        private readonly Dictionary<int, SortedDictionary<int, LevellineLabelSettings>> levellines = new Dictionary<int, SortedDictionary<int, LevellineLabelSettings>>();

        public int NumberOfDecimalPlacesForRatio { get; set; }
        public int NumberOfDecimalPlacesForPercent { get; set; }

        /// <summary>
        /// Setting a known axis again only renames it; its levellines are kept.
        /// </summary>
        public void AddAxis(int axis, string name)
        {
            axes[axis] = name;
            if (!levellines.ContainsKey(axis))
                levellines.Add(axis, new SortedDictionary<int, LevellineLabelSettings>());
        }

        /// <summary>
        /// The axis must have been added first, otherwise the lookup throws KeyNotFoundException; a
        /// levelline added twice keeps its first settings object.
        /// </summary>
        public void AddLevelline(int axis, int levelline)
        {
            if (!levellines[axis].ContainsKey(levelline))
                levellines[axis].Add(levelline, new LevellineLabelSettings());
        }

        /// <summary>Null when the axis or levelline is unknown.</summary>
        public LevellineLabelSettings this[int axis, int levelline] =>
            levellines.TryGetValue(axis, out var lines) && lines.TryGetValue(levelline, out var s) ? s : null;

        /// <summary>
        /// A copy of the keys; an unknown axis gives an empty list.
        /// </summary>
        public IEnumerable<int> GetAllLevellines(int axis) =>
            levellines.TryGetValue(axis, out var lines) ? lines.Keys.ToList() : new List<int>();

        public IEnumerable<KeyValuePair<int, string>> Axes => axes;
    }

    /// <summary>
    /// Settings dialog of the slope labels: per axis and levelline whether the label shows, its type
    /// and text size; the decimal places of ratio and percent labels.
    /// </summary>
    public class LabelSettings : Form
    {
        private readonly LabelSettingsHolder holder;
        private readonly NumericUpDown ratioDecimals;
        private readonly NumericUpDown percentDecimals;

        private LabelSettings(LabelSettingsHolder holder)
        {
            this.holder = holder;
            Text = "Beschriftung Neigungen";
            // Controls fill the four columns row by row, so an empty label pads each row of three
            // controls and the next row starts in column one.
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, ColumnCount = 4 };
            // Minimum stays at its default 0, so a stored value outside 0 to 10 makes this
            // assignment throw ArgumentOutOfRangeException.
            ratioDecimals = new NumericUpDown { Name = "RatioDecimals", Maximum = 10, Value = holder.NumberOfDecimalPlacesForRatio };
            percentDecimals = new NumericUpDown { Name = "PercentDecimals", Maximum = 10, Value = holder.NumberOfDecimalPlacesForPercent };
            table.Controls.Add(new Label { Text = "Nachkommastellen 1:n / %" });
            table.Controls.Add(ratioDecimals);
            table.Controls.Add(percentDecimals);
            table.Controls.Add(new Label());
            foreach (var axis in holder.Axes)
                foreach (int key in holder.GetAllLevellines(axis.Key))
                {
                    var s = holder[axis.Key, key];
                    // Names are unique per pair, e.g. axis 2 and levelline -1 give A2L-1Display,
                    // A2L-1Type and A2L-1TextSize; Apply finds the controls by these names.
                    string prefix = $"A{axis.Key}L{key}";
                    table.Controls.Add(new CheckBox { Name = prefix + "Display", Text = axis.Value + ": " + s.Name, Checked = s.Display, AutoSize = true });
                    var type = new ComboBox { Name = prefix + "Type", DropDownStyle = ComboBoxStyle.DropDownList };
                    // Only the two enum names can be picked, the same text Enum.Parse reads in
                    // Apply.
                    type.Items.AddRange(new object[] { LabelType.PERCENT.ToString(), LabelType.RATIO.ToString() });
                    type.Text = s.Type.ToString();
                    table.Controls.Add(type);
                    // Written with the invariant culture, so the decimal point is '.', the format
                    // double.Parse expects in Apply.
                    table.Controls.Add(new TextBox { Name = prefix + "TextSize", Text = s.TextSize.ToString(CultureInfo.InvariantCulture) });
                    table.Controls.Add(new Label());
                }
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            // Runs before the dialog closes with OK; Cancel never calls Apply, so the holder keeps
            // its old values.
            ok.Click += (_, __) => Apply();
            var cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            table.Controls.Add(ok);
            table.Controls.Add(cancel);
            Controls.Add(table);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void Apply()
        {
            holder.NumberOfDecimalPlacesForRatio = (int)ratioDecimals.Value;
            holder.NumberOfDecimalPlacesForPercent = (int)percentDecimals.Value;
            foreach (var axis in holder.Axes)
                foreach (int key in holder.GetAllLevellines(axis.Key))
                {
                    var s = holder[axis.Key, key];
                    string prefix = $"A{axis.Key}L{key}";
                    // Controls[0] is the table panel, the only control of the form; its name
                    // indexer returns the child with that name.
                    s.Display = ((CheckBox)Controls[0].Controls[prefix + "Display"]).Checked;
                    s.Type = (LabelType)Enum.Parse(typeof(LabelType), Controls[0].Controls[prefix + "Type"].Text);
                    // Text that is not a number in invariant format throws FormatException here.
                    s.TextSize = double.Parse(Controls[0].Controls[prefix + "TextSize"].Text, CultureInfo.InvariantCulture);
                }
        }

        /// <summary>Shows the dialog; true when closed with OK (the settings then hold the chosen values).</summary>
        public static bool SetLabels(LabelSettingsHolder holder)
        {
            // The dialog is disposed after it closes; the result is true only for DialogResult.OK.
            using (var dialog = new LabelSettings(holder))
                return Bricscad.ApplicationServices.Application.ShowModalDialog(dialog) == DialogResult.OK;
        }
    }
}
