using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using ZustandsDataLoad.Model.Zustandsklassifizierungs.Masterdata;
using ZustandsDataLoad.Model.Zustandsklassifizierungs.Processes;

namespace ZustandsDataLoad.View.CodeTableDisplayForm
{
    /// <summary>
    /// Window with the classification table of the current damage code; toggled from the order editor.
    /// </summary>
    public class CodeDisplayManager
    {
        /// <summary>
        /// A single window for the whole program.
        /// </summary>
        public static CodeDisplayManager Instance { get; } = new CodeDisplayManager();

        private Form form;
        private readonly TextBox text = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };
        internal string TableText => text.Text;

        public void ToggleTableForm()
        {
            // A visible window is hidden; otherwise it is shown, after making a new one when none
            // exists or it was disposed.
            if (form != null && !form.IsDisposed && form.Visible)
            {
                form.Hide();
                return;
            }
            if (form == null || form.IsDisposed)
            {
                // TopMost keeps the table above the order editor.
                form = new Form { Text = "Kodetabelle", Size = new Size(420, 300), TopMost = true };
                form.Controls.Add(text);
            }
            form.Show();
        }

        public void CloseForm()
        {
            if (form != null && !form.IsDisposed) form.Close();
            // Dropping the reference makes the next toggle create a new form.
            form = null;
        }

        public void SetTableImageForCurrentDamage(InspizierteAbwassertechnischeAnlagen iab, string code, string ch1, string ch2)
        {
            var key = CodeTable.GetKey(code);
            // Text is updated even while hidden; rules matching Charakterisierung 1 are marked ">
            // ", the others indented two spaces so the lines align.
            text.Text = key == null ? "" : ClassificationManager.GetCodeDescription(iab, code, ch1, ch2) + Environment.NewLine
                + string.Join(Environment.NewLine, CodeTable.Rules[key].Select(r => (r.Matches(ch1) ? "> " : "  ") + r));
        }
    }
}
