/*
 * Builds a modal dialog with one labelled drop-down per item list and returns the chosen items in
 * list order, or null when it is not confirmed with OK.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Texts = Profiler.Language.SimpleItemSelectionForm;

namespace Profiler.Forms
{
    /// <summary>
    /// Small modal dialogs that let the user pick one item, or one item per side. Cancel gives
    /// null.
    /// </summary>
    public class SimpleItemsSelection : Form
    {
        private readonly List<ComboBox> boxes = new List<ComboBox>();

        /// <summary>
        /// labels[i] names the list items[i], so labels needs at least as many entries as items.
        /// </summary>
        private SimpleItemsSelection(string[] labels, List<string>[] items)
        {
            Text = Texts.Select;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            Width = 320;
            int y = 10;
            for (int i = 0; i < items.Length; i++)
            {
                Controls.Add(new Label() { Text = labels[i], Left = 10, Top = y + 3, Width = 100 });
                ComboBox box = new ComboBox() { Left = 110, Top = y, Width = 180, DropDownStyle = ComboBoxStyle.DropDownList };
                box.Items.AddRange(items[i].ToArray());
                // The first item is preselected; an empty list leaves nothing selected, and that
                // slot of the result is null.
                if (box.Items.Count > 0) box.SelectedIndex = 0;
                Controls.Add(box);
                boxes.Add(box);
                y += 30;
            }
            Button ok = new Button() { Text = Texts.Ok, Left = 110, Top = y, DialogResult = DialogResult.OK };
            Button cancel = new Button() { Text = Texts.Cancel, Left = 200, Top = y, DialogResult = DialogResult.Cancel };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            // Rows take 30 pixels each from y 10, so one row gives a height of 115 and two rows
            // 145.
            Height = y + 75;
        }

        private static string[] Show(string[] labels, params List<string>[] items)
        {
            using (SimpleItemsSelection form = new SimpleItemsSelection(labels, items))
            {
                // Shown without an owner; closing by Cancel, Escape or the title bar returns null.
                if (form.ShowDialog() != DialogResult.OK) return null;
                return form.boxes.ConvertAll(b => (string)b.SelectedItem).ToArray();
            }
        }

        public static string SelectItem(List<string> items)
        {
            string[] result = Show(new[] { Texts.Select }, items);
            // One list under one label, so the result has a single entry.
            return result == null ? null : result[0];
        }

        public static string[] SelectLeftAndRight(List<string> left, List<string> right)
        {
            return Show(new[] { Texts.SelectLeft, Texts.SelectRight }, left, right);
        }
    }
}
