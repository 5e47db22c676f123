using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CadPlugin.HatchToolbars;
using CadPlugin.HatchToolbars.Data;
using CadPlugin.HatchToolbars.Menu.GalleryItems;
using CadPlugin.HatchToolbars.Persistence;

namespace CadPlugin.Views.Windows
{
    /// <summary>
    /// Modal editor of one hatch entry: name, text size, pattern (SOLID, _USER or a predefined
    /// name), scale, angle, transparency and colour. The entry is written only when OK passes the
    /// checks; the dialog's size and place are kept in the settings.
    /// </summary>
    public class SingleHatchView : Form
    {
        /// <summary>
        /// The entry is changed only by UpdateData, which runs after CheckData passes; cancelling
        /// leaves it untouched.
        /// </summary>
        private readonly SingleHatchData data;
        private readonly ErrorProvider error = new ErrorProvider();
        private readonly TextBox textBoxName = new TextBox { Name = "textBoxName" };
        private readonly TextBox textBoxTextSize = new TextBox { Name = "textBoxTextSize" };
        private readonly ComboBox comboBoxPattern = new ComboBox { Name = "comboBoxPattern" };
        private readonly TextBox textBoxScale = new TextBox { Name = "textBoxScale" };
        private readonly TextBox textBoxAngle = new TextBox { Name = "textBoxAngle" };
        /// <summary>
        /// Minimum stays at the default 0, so the allowed range is 0 to 90.
        /// </summary>
        private readonly NumericUpDown numericTransparency = new NumericUpDown { Name = "numericTransparency", Maximum = 90 };
        private readonly TextBox textBoxColor = new TextBox { Name = "textBoxColor", ReadOnly = true, Enabled = false };

        internal SingleHatchView(SingleHatchData d)
        {
            data = d;
            Text = "Schraffur-Definition";
            StartPosition = FormStartPosition.CenterParent;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            // Adds the label and then the control, so the two-column table fills one row per call.
            void Row(string label, Control c) { table.Controls.Add(new Label { Text = label, AutoSize = true }); table.Controls.Add(c); }
            var buttonColor = new Button { Name = "buttonColorChange", Text = "Ändern" };
            buttonColor.Click += (s, e) =>
            {
                // The dialog opens on the current colour. Cancelling keeps it.
                using (var dlg = new ColorDialog { Color = textBoxColor.BackColor })
                    if (dlg.ShowDialog() == DialogResult.OK)
                        textBoxColor.BackColor = dlg.Color;
            };
            Row("Name", textBoxName);
            Row("Text-Höhe", textBoxTextSize);
            Row("Muster", comboBoxPattern);
            Row("Skalierung", textBoxScale);
            Row("Winkel", textBoxAngle);
            Row("Transparenz", numericTransparency);
            Row("Farbe", textBoxColor);
            Row("", buttonColor);
            var ok = new Button { Name = "buttonOk", Text = "Ok" };
            // CheckData must pass before UpdateData runs. On failure the dialog stays open with
            // the bad fields marked.
            ok.Click += (s, e) => { if (CheckData()) { UpdateData(); DialogResult = DialogResult.OK; Close(); } };
            Row("", ok);
            AcceptButton = ok;
            Controls.Add(table);

            var defaults = new List<string>();
            var custom = new List<string>();
            Common.CADHatchHelpers.GetAllHatchPatterns(ref defaults, ref custom);
            // SOLID and _USER come first. Distinct drops a second copy when the default list also
            // holds one of them. Custom patterns are not offered.
            comboBoxPattern.Items.AddRange(new[] { "SOLID", "_USER" }.Concat(defaults).Distinct().ToArray());
            textBoxName.Text = data.Name;
            textBoxTextSize.Text = data.TextSize.ToStringInvariant();
            // UpdateData maps this text back: SOLID and _USER choose their own types, and any
            // other text becomes a predefined pattern name.
            comboBoxPattern.Text = data.HatchType.ToString();
            textBoxScale.Text = data.HatchType.Scale.ToStringInvariant();
            textBoxAngle.Text = data.HatchType.Angle.ToStringInvariant();
            // A level outside 0 to 90 makes this assignment throw.
            numericTransparency.Value = data.HatchType.TransparencyLevel;
            textBoxColor.BackColor = data.HatchType.PatternColor.ToColor();

            // The saved bounds are used only when both sizes are positive. Otherwise the dialog
            // opens centred at 260 by 300.
            int width = DataPersistence.GetSingleHatchDialogWidth(), height = DataPersistence.GetSingleHatchDialogHeight();
            if (width > 0 && height > 0)
            {
                StartPosition = FormStartPosition.Manual;
                Bounds = new Rectangle(DataPersistence.GetSingleHatchDialogPositionX(), DataPersistence.GetSingleHatchDialogPositionY(), width, height);
            }
            else
                ClientSize = new Size(260, 300);
            // This runs on every close, cancel included. It stores the outer size and the corner,
            // which Bounds restores above.
            FormClosed += (s, e) =>
            {
                DataPersistence.SaveSingleHatchDialogWidth(Width);
                DataPersistence.SaveSingleHatchDialogHeight(Height);
                DataPersistence.SaveSingleHatchDialogPositionX(Left);
                DataPersistence.SaveSingleHatchDialogPositionY(Top);
            };
        }

        private bool CheckData()
        {
            // Marks from an earlier try are cleared. All checks run, so every bad field is marked
            // at once.
            error.Clear();
            bool ok = true;
            if (string.IsNullOrEmpty(textBoxName.Text)) { error.SetError(textBoxName, "Please enter non empty name!"); ok = false; }
            if (!textBoxTextSize.Text.TryParseInvariant(out double d) || d <= 0) { error.SetError(textBoxTextSize, "Text size must be greater than 0!"); ok = false; }
            if (string.IsNullOrEmpty(comboBoxPattern.Text)) { error.SetError(comboBoxPattern, "Please select a hatch"); ok = false; }
            // A scale below 0.01 is refused, so 0.005 fails as well as 0.
            if (!textBoxScale.Text.TryParseInvariant(out d) || d < 0.01) { error.SetError(textBoxScale, "Scale must be greater than 0!"); ok = false; }
            if (!textBoxAngle.Text.TryParseInvariant(out d)) { error.SetError(textBoxAngle, "Please enter decimal value!"); ok = false; }
            return ok;
        }

        private void UpdateData()
        {
            data.Name = textBoxName.Text;
            // UpdateData parses these texts again, so it relies on CheckData having accepted them.
            data.TextSize = textBoxTextSize.Text.ParseInvariantDouble();
            var pattern = comboBoxPattern.Text;
            // The combo box also takes typed text, so a name missing from the list still becomes a
            // Predefined pattern.
            HatchType type = pattern == "SOLID" ? new Solid() : pattern == "_USER" ? new UserDefined() : new Predefined { PatternName = pattern };
            type.Scale = textBoxScale.Text.ParseInvariantDouble();
            type.Angle = textBoxAngle.Text.ParseInvariantDouble();
            type.TransparencyLevel = (int)numericTransparency.Value;
            // The read-only box's background holds the chosen colour.
            type.PatternColor = new ColorPersistence(textBoxColor.BackColor);
            // A new type object replaces the old one, so nothing of the old type that this dialog
            // does not edit carries over.
            data.HatchType = type;
        }
    }
}
