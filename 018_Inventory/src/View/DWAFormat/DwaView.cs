using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Inventory.Model.DWA;

namespace Inventory.View.DWAFormat
{
    /// <summary>
    /// File → Dwa to Isybau: picks a DWA file and the ISYBAU file to write, and converts.
    /// </summary>
    public class DwaView : Form
    {
        /// <summary>
        /// Raised with the full name of each ISYBAU file written.
        /// </summary>
        public event Action<string> IsybauXmlFileCreated;

        internal TextBox TextBoxDwa { get; } = new TextBox { Bounds = new Rectangle(12, 28, 380, 20) };
        internal TextBox TextBoxIsybau { get; } = new TextBox { Bounds = new Rectangle(12, 74, 380, 20) };

        public DwaView()
        {
            Text = "DWA to Isybau";
            ClientSize = new Size(490, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            var browseDwa = new Button { Text = "...", Bounds = new Rectangle(398, 26, 30, 23) };
            var browseIsybau = new Button { Text = "...", Bounds = new Rectangle(398, 72, 30, 23) };
            var convert = new Button { Text = "Convert", Bounds = new Rectangle(317, 106, 75, 23) };
            var close = new Button { Text = "Close", Bounds = new Rectangle(398, 106, 75, 23), DialogResult = DialogResult.Cancel };
            browseDwa.Click += (_, __) =>
            {
                var d = new OpenFileDialog { Filter = "XML files *.xml|*.xml| All files *.*|*.*", CheckFileExists = true };
                if (d.ShowDialog() != DialogResult.OK) return;
                TextBoxDwa.Text = d.FileName;
                TextBoxIsybau.Text = Path.ChangeExtension(d.FileName, ".isybau.xml");
            };
            browseIsybau.Click += (_, __) =>
            {
                var d = new SaveFileDialog { Filter = "XML files *.xml|*.xml", FileName = TextBoxIsybau.Text };
                if (d.ShowDialog() == DialogResult.OK) TextBoxIsybau.Text = d.FileName;
            };
            convert.Click += (_, __) => Convert();
            Controls.AddRange(new Control[]
            {
                new Label { Text = "DWA file", AutoSize = true, Location = new Point(12, 10) },
                new Label { Text = "Isybau file", AutoSize = true, Location = new Point(12, 56) },
                TextBoxDwa, TextBoxIsybau, browseDwa, browseIsybau, convert, close
            });
            CancelButton = close;
        }

        internal void Convert()
        {
            string dwa = TextBoxDwa.Text, isybau = TextBoxIsybau.Text;
            if (!File.Exists(dwa) || string.IsNullOrWhiteSpace(isybau))
            {
                MessageBox.Show("Choose an existing DWA file and the Isybau file to write.");
                return;
            }
            DateTime before = File.Exists(isybau) ? File.GetLastWriteTime(isybau) : DateTime.MinValue;
            ConvertManager.ConvertDwaToIsybau(dwa, isybau);
            // The converter reports its own errors; a file written now means success.
            if (File.Exists(isybau) && File.GetLastWriteTime(isybau) != before)
                IsybauXmlFileCreated?.Invoke(isybau);
        }
    }
}
