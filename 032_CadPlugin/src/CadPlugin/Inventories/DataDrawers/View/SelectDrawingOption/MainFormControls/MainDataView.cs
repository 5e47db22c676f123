/*
 * Turns a list of option names into one row of controls each, reading and writing the
 * SelectedDrawingOptions properties of the same names by reflection. The constructor only sizes
 * the group; the rows appear once Initialize is called with an options object. The check boxes and
 * lists write into the object given to the latest Initialize, while a text box edits the
 * DamageClassSelection it was built from in place.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CadPlugin.Inventories.View.SelectDrawingOptionsTypes;

namespace CadPlugin.Inventories.DataDrawers.View.SelectDrawingOption.MainFormControls
{
    /// <summary>
    /// One group of the drawing options: a check box per yes/no option, a list per choice and a
    /// text box of damage classes (e.g. "3,4,5"; empty = all). Each control is named after its
    /// option and writes it back when changed.
    /// </summary>
    public class MainDataView : UserControl
    {
        private readonly string[] optionNames;
        private SelectedDrawingOptions options;

        public Control ContainerControl { get; }

        public MainDataView(string title, params string[] optionNames)
        {
            this.optionNames = optionNames;
            ContainerControl = new GroupBox { Text = title, Dock = DockStyle.Fill };
            Controls.Add(ContainerControl);
            // Each row is 27 high and the first starts 20 down, so three options give 30 + 81 =
            // 111.
            Height = 30 + 27 * optionNames.Length;
            Dock = DockStyle.Top;
        }

        public void Initialize(SelectedDrawingOptions opt)
        {
            options = opt;
            // Calling Initialize again replaces the rows rather than adding more.
            ContainerControl.Controls.Clear();
            int y = 20;
            foreach (var name in optionNames)
            {
                // The name must match a public property exactly; otherwise prop is null and the
                // next line throws.
                var prop = typeof(SelectedDrawingOptions).GetProperty(name);
                var value = prop.GetValue(opt);
                Control c;
                if (value is bool b)
                {
                    var cb = new CheckBox { Text = name, Checked = b };
                    cb.CheckedChanged += (s, e) => prop.SetValue(options, cb.Checked);
                    c = cb;
                }
                else if (value is DamageClassSelection sel)
                {
                    // Classes are shown by their numbers, so a selection of classes 3 and 4 reads
                    // "3,4".
                    var tb = new TextBox { Text = string.Join(",", sel.Selected.Cast<int>()) };
                    tb.TextChanged += (s, e) =>
                    {
                        // Each edit rebuilds the list from the whole text. A part that is not a
                        // whole number or not a defined DamageClass value is skipped, and empty
                        // text leaves the list empty, which means all classes.
                        sel.Selected.Clear();
                        foreach (var part in tb.Text.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                            if (int.TryParse(part, out int n) && Enum.IsDefined(typeof(DamageClass), n)) sel.Selected.Add((DamageClass)n);
                    };
                    c = tb;
                }
                else
                {
                    // Any value that is neither bool nor a damage selection is taken to be an
                    // enum: its names are listed, matched by ToString and parsed back on change.
                    var list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                    list.Items.AddRange(Enum.GetNames(prop.PropertyType));
                    list.SelectedItem = value.ToString();
                    list.SelectedIndexChanged += (s, e) => prop.SetValue(options, Enum.Parse(prop.PropertyType, (string)list.SelectedItem));
                    c = list;
                }
                c.Name = name;
                c.SetBounds(10, y, 300, 23);
                ContainerControl.Controls.Add(c);
                y += 27;
            }
        }
    }
}
