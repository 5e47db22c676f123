// Stand-in for the BricsCAD host: modal dialogs are answered on the command line. The host lists the
// dialog's named fields and buttons, then reads lines "Name=value" (text boxes, check boxes, numbers,
// lists, sliders, tabs by index; a grid takes "row,column name,value"; a property grid "property:value") or a button's name (pressed; a button that closes the dialog ends it); an empty line presses
// OK (the accept button), "*" presses Cancel.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace CadHost
{
    public static class Dialogs
    {
        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        static IEnumerable<PropertyDescriptor> Properties(PropertyGrid g) => TypeDescriptor.GetProperties(g.SelectedObject).Cast<PropertyDescriptor>().Where(p => p.IsBrowsable && !p.IsReadOnly);

        static string Value(Control c)
        {
            switch (c)
            {
                case CheckBox b: return b.Checked.ToString();
                case RadioButton r: return r.Checked.ToString();
                case NumericUpDown n: return n.Value.ToString(CultureInfo.InvariantCulture);
                case TrackBar tb: return tb.Value.ToString(CultureInfo.InvariantCulture);
                case ComboBox cb: return cb.Text;
                case TabControl tc: return tc.SelectedIndex.ToString(CultureInfo.InvariantCulture);
                case TextBoxBase t: return t.Text;
                case ListBox l: return string.Join(";", l.SelectedItems.Cast<object>().Select(l.GetItemText));
                case PropertyGrid pg when pg.SelectedObject != null: return string.Join("; ", Properties(pg).Select(p => p.Name + ":" + p.Converter.ConvertToInvariantString(p.GetValue(pg.SelectedObject))));
                case DataGridView g: return string.Join("; ", g.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(x => x.FormattedValue))));
                default: return null;
            }
        }

        static bool Set(Control c, string v)
        {
            switch (c)
            {
                case CheckBox b: b.Checked = v.Equals("true", StringComparison.OrdinalIgnoreCase) || v == "1" || v.Equals("yes", StringComparison.OrdinalIgnoreCase); return true;
                case RadioButton r: r.Checked = v.Equals("true", StringComparison.OrdinalIgnoreCase) || v == "1" || v.Equals("yes", StringComparison.OrdinalIgnoreCase); return true;
                case NumericUpDown n: n.Value = decimal.Parse(v, CultureInfo.InvariantCulture); return true;
                case TrackBar tb:
                    // moved as the user drags it: the value, then Scroll
                    tb.Value = int.Parse(v, CultureInfo.InvariantCulture);
                    typeof(TrackBar).GetMethod("OnScroll", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tb, new object[] { EventArgs.Empty });
                    return true;
                case ComboBox cb: cb.Text = v; return true;
                case TabControl tc: tc.SelectedIndex = int.Parse(v, CultureInfo.InvariantCulture); return true;
                case TextBoxBase t: t.Text = v; return true;
                case ListBox l when l.SelectionMode == SelectionMode.One:
                    // picked as a user clicks it: no step through "nothing selected"
                    l.SelectedIndex = l.Items.Cast<object>().Select(l.GetItemText).ToList().IndexOf(v.Trim());
                    return true;
                case ListBox l:
                    l.ClearSelected();
                    foreach (var item in v.Split(';')) l.SetSelected(l.Items.Cast<object>().Select(l.GetItemText).ToList().IndexOf(item.Trim()), true);
                    return true;
                case PropertyGrid pg:
                    var kv = v.Split(new[] { ':' }, 2);
                    var property = Properties(pg).First(x => x.Name == kv[0].Trim());
                    property.SetValue(pg.SelectedObject, property.Converter.ConvertFromInvariantString(kv[1].Trim()));
                    pg.Refresh();
                    return true;
                case DataGridView g:
                    // "row,column,value" sets the cell's value, "row,column" makes the cell current
                    var p = v.Split(new[] { ',' }, 3);
                    var cell = g[p[1], int.Parse(p[0])];
                    if (p.Length > 2) cell.Value = Convert.ChangeType(p[2], cell.ValueType ?? typeof(string), CultureInfo.InvariantCulture);
                    else g.CurrentCell = cell;
                    return true;
                default: return false;
            }
        }

        public static DialogResult Answer(Form form)
        {
            var fields = All(form).Where(c => !string.IsNullOrEmpty(c.Name) && Value(c) != null).ToList();
            var ed = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            ed.WriteMessage($"\nDialog \"{form.Text}\": " + string.Join(", ", fields.Select(f => f.Name + "=" + Value(f))));
            var buttons = All(form).OfType<Button>().Where(b => !string.IsNullOrEmpty(b.Name) && b != form.AcceptButton && b != form.CancelButton).ToList();
            if (buttons.Count > 0) ed.WriteMessage("\nButtons: " + string.Join(", ", buttons.Select(b => b.Name)));
            bool closed = false;
            form.FormClosing += (s, e) => closed = true;
            while (true)
            {
                ed.WriteMessage("\nField=value, Enter for OK, * for Cancel: ");
                var line = ed.ReadInput();
                ed.WriteMessage(line ?? "*");
                if (line == null || line.Trim() == "*") return form.DialogResult = DialogResult.Cancel;
                line = line.Trim();
                if (line.Length == 0) break;
                var eq = line.IndexOf('=');
                var button = eq < 0 ? buttons.FirstOrDefault(b => b.Name.Equals(line, StringComparison.OrdinalIgnoreCase)) : null;
                if (button != null)
                {
                    // a button that closes the dialog (sets its result or closes it) ends the answer
                    typeof(Button).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
                    if (form.IsDisposed || closed || form.DialogResult != DialogResult.None) return form.DialogResult;
                    continue;
                }
                var field = eq < 0 ? null : fields.FirstOrDefault(f => f.Name.Equals(line.Substring(0, eq).Trim(), StringComparison.OrdinalIgnoreCase));
                try
                {
                    if (field == null || !Set(field, line.Substring(eq + 1).Trim())) ed.WriteMessage("\nNo such field.");
                }
                catch (Exception e) { ed.WriteMessage("\n" + e.Message); }
            }
            if (form.AcceptButton is Button ok)
            {
                typeof(Button).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ok, new object[] { EventArgs.Empty });
                if (ok.DialogResult != DialogResult.None) form.DialogResult = ok.DialogResult;
            }
            return form.DialogResult == DialogResult.None ? form.DialogResult = DialogResult.OK : form.DialogResult;
        }

        /// <summary>Mono lists a file dialog's folder on a worker thread that invokes the dialog: the dialog's messages are
        /// handled until that thread has ended (at most 3 s), so it never invokes a closed dialog.</summary>
        public static void WaitForListing(FileDialog fd)
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            var vfs = typeof(FileDialog).GetField("vfs", any)?.GetValue(fd);
            var end = DateTime.Now.AddSeconds(3);
            while (vfs != null && DateTime.Now < end && (!(vfs.GetType().GetField("worker", any).GetValue(vfs) is System.Threading.Thread t) || t.IsAlive))
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        static readonly HashSet<Form> shownModal = new HashSet<Form>();

        /// <summary>
        /// Forms the code shows itself with ShowDialog are answered the same way, from the idle time of
        /// their message loop; a file dialog asks for the file name ("*" cancels).
        /// </summary>
        public static void AnswerModal(object sender, EventArgs e)
        {
            var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
            if (form == null || !shownModal.Add(form)) return;
            const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            if (form.GetType().GetField("owner", any)?.GetValue(form) is FileDialog fd)
            {
                // a file dialog shown again (reused) is answered again
                form.VisibleChanged += (s, a) => { if (!form.Visible) shownModal.Remove(form); };
                var ed = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
                ed.WriteMessage($"\nFile dialog \"{fd.Title}\": file name: ");
                var line = ed.ReadInput();
                ed.WriteMessage(line ?? "*");
                if (line == null || line.Trim() == "*") { form.DialogResult = DialogResult.Cancel; return; }
                WaitForListing(fd);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", any).GetValue(fd)).Text = line.Trim();
                ((Button)typeof(FileDialog).GetField("openSaveButton", any).GetValue(fd)).PerformClick();
            }
            else
            {
                var result = Answer(form);
                if (!form.IsDisposed) form.DialogResult = result;
            }
        }
    }
}
