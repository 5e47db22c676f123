/*
 * Builds a modal find-and-replace dialog in code. It has two text boxes, a tag combo box and OK
 * and Cancel buttons tied to DialogResult. After the dialog closes, callers read Find, ReplaceWith
 * and Tag, where Tag turns the "all" entry into null.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CadPlugin.ReplaceUI
{
    /// <summary>
    /// Asks for the text to find, its replacement and the attribute (tag) to search in, or all of them.
    /// </summary>
    public class ReplaceView : Form
    {
        /// <summary>
        /// This is the sentinel entry meaning every tag. A real tag spelled the same way would also
        /// come back as null from Tag.
        /// </summary>
        public const string AllTags = "(alle)";
        private TextBox textBoxFind = new TextBox();
        private TextBox textBoxReplace = new TextBox();
        private ComboBox comboBoxTag = new ComboBox();
        private Button buttonOk = new Button();
        private Button buttonCancel = new Button();

        /// <summary>
        /// These values are read live from the text boxes, so they are only meaningful after the
        /// dialog has closed with OK.
        /// </summary>
        public string Find => textBoxFind.Text;
        public string ReplaceWith => textBoxReplace.Text;
        /// <summary>The chosen tag; null for all tags.</summary>
        public new string Tag => comboBoxTag.Text == AllTags ? null : comboBoxTag.Text;

        public ReplaceView(IEnumerable<string> tags)
        {
            comboBoxTag.Name = "comboBoxTag";
            // The sentinel goes first, at index 0, and the given tags follow in their original
            // order. Duplicates in tags are kept.
            comboBoxTag.Items.AddRange(new object[] { AllTags }.Concat(tags).ToArray());
            // All tags is the default choice. The combo box keeps its default DropDown style, so
            // typed text that matches no item is also returned by Tag.
            comboBoxTag.Text = AllTags;
            textBoxFind.Name = "textBoxFind";
            textBoxReplace.Name = "textBoxReplace";
            buttonOk.Text = "OK";
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.Text = "Abbruch";
            buttonCancel.DialogResult = DialogResult.Cancel;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            // With two columns the table fills row by row, giving three label and field pairs and
            // then OK beside Cancel.
            table.Controls.AddRange(new Control[] { new Label { Text = "Suchen" }, textBoxFind, new Label { Text = "Ersetzen durch" }, textBoxReplace,
                new Label { Text = "Attribut" }, comboBoxTag, buttonOk, buttonCancel });
            Controls.Add(table);
            // Enter and Esc press these buttons, and their DialogResult closes the form.
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            ClientSize = new Size(300, 130);
            StartPosition = FormStartPosition.CenterParent;
            Text = "Suchen und Ersetzen";
        }
    }
}
