/*
 * Lets the user pick a D21 and a D40 file and convert them to LandXML through
 * FileConverter.MyCommands, listing the outcome in the info list box. The two selection handlers
 * store a path and call checkEnabled, which re-derives the button states and the canExport flag
 * from what exists on disk. The Convert click disables the form and awaits Convert, which runs the
 * conversion on a worker task. On success it records the export directory and calls checkEnabled
 * again, so the export-directory button reflects the new folder.
 */
using FileConverter;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Klotoida.Axis.Views
{
    public partial class ConvertDAToLandXML : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each path stays null until its dialog returns OK; exportFolder is reset to null at the
        /// start of every conversion and set only on success.
        /// </summary>
        string selectedD21;
        string selectedD40;
        string exportFolder;

        // if conversion is possible
        bool canExport = false;

        // Methods:

        public ConvertDAToLandXML()
        {
            InitializeComponent();
            // Convert and both "show in directory" buttons start disabled until checkEnabled finds
            // the selected files.
            this.buttonConvertLandXML.Enabled = false;
            this.buttonOpenD21Dir.Enabled = false;
            this.buttonOpenD40Dir.Enabled = false;
            buttonSelectD21.Text = "Wähle D21";
            buttonSelectD40.Text = "Wähle D40";
            buttonOpenD21Dir.Text = "Vezeichnis";
            buttonOpenD40Dir.Text = "Vezeichnis";
            buttonOpenExportDir.Text = "Export Vezeichnis";
            this.buttonClose.Text = "Schliessen";
        }

        private void buttonOpenD40Dir_Click(object sender, EventArgs e)
        {
            // Opens the folder containing the selected D40 file; the quotes keep a path with
            // spaces as one explorer argument.
            Process.Start("explorer.exe", "/open,  \"" + Path.GetDirectoryName(selectedD40) + "\"");
        }
        private void buttonOpend21Dir_Click(object sender, EventArgs e)
        {
            Process.Start("explorer.exe", "/open,  \"" + Path.GetDirectoryName(selectedD21) + "\"");
        }

        private void buttonOpenExportDir_Click(object sender, EventArgs e)
        {
            Process.Start("explorer.exe", "/open,  \"" + exportFolder + "\"");
        }

        private async void buttonConvertLandXML_Click(object sender, EventArgs e)
        {
            // Repeats the gate kept by checkEnabled, so a click cannot convert unless both files
            // existed at the last check.
            if (!this.canExport) return;
            // D40 is passed as the main file and D21 as the secondary one, and LandXML is the only
            // export type requested.
            var res = new ConversionParameters()
            {
                SourceType = FileType.Format021,
                DrawAxisPolyline = checkBoxDrawAxes.Checked,
                FullFilePath = this.selectedD40,
                SecondaryFilePath = this.selectedD21,
                ExportTypes = new List<FileType>() { FileType.LandXML }
            };

            // Convert in background thread with UI blocking (only LandXML)
            try
            {
                // Disabling the whole form blocks further clicks while the conversion is awaited;
                // the finally block re-enables it even if Convert throws.
                this.Enabled = false;
                Cursor = Cursors.WaitCursor;
                await this.Convert(res);
            }
            finally
            {
                this.Enabled = true;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Check if all input files exist and if export is possible
        /// <br/>
        /// Based on a result, button "Convert" will be enabled or disabled,
        /// export buttons (Directory with results, directories with D40 and D21)
        /// also will be enabled/disabled as it is necessary
        /// </summary>
        private void checkEnabled()
        {
            // Existence is checked on disk at each call, so a file deleted after selection
            // disables its button on the next check.
            var d21Exists = selectedD21 != null && File.Exists(selectedD21);
            var d40Exists = selectedD40 != null && File.Exists(selectedD40);
            var exportExists = exportFolder != null && Directory.Exists(exportFolder);
            buttonOpenD21Dir.Enabled = d21Exists;
            buttonOpenD40Dir.Enabled = d40Exists;
            buttonOpenExportDir.Enabled = exportExists;
            // Both flags must be true: for example, a D21 that exists with no D40 chosen gives
            // canExport false and a disabled Convert button.
            canExport = d21Exists & d40Exists;
            buttonConvertLandXML.Enabled = canExport;
        }

        /// <summary>
        /// Close button click event.
        /// Close the form.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Convert files D21 and D40 to LandXML.
        /// </summary>
        private async Task Convert(ConversionParameters parameters)
        {
            listBoxInfo.Items.Clear();
            // Cleared first so a failed or throwing run leaves no folder from an earlier
            // conversion recorded.
            exportFolder = null;
            Action<string> addMsg = (s) => listBoxInfo.Items.Add(s);

            try
            {
                // The conversion runs on a thread-pool task; the await resumes on the UI thread,
                // so the list box and message boxes are updated from there.
                var result = await Task.Run(() => new FileConverter.MyCommands().Convert(parameters));
                if (result.Success)
                {
                    exportFolder = result.ExportDirectory;
                    // Called after exportFolder is set so the export-directory button turns on for
                    // the new folder.
                    checkEnabled();
                    addMsg($"File '{Path.GetFileName(parameters.FullFilePath)}' converted successfully!");
                    addMsg($"Export dir: '{result.ExportDirectory}'");
                    addMsg("Created files:");
                    // Writes one tab-indented line per exported file, for each axis in the result.
                    foreach (var axis in result.Axes)
                        foreach (var file in axis.ExportFiles)
                            addMsg("\t" + Path.GetFileName(file.ExportFilePath));
                    MessageBox.Show("Konvertierung erfolgreich", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
                else
                {
                    addMsg("Not converted!");
                    MessageBox.Show("Conversion not successful", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
            catch (Exception e)
            {
                // Exceptions thrown inside the converter surface here through the await, and their
                // message and stack trace go to the list.
                addMsg("Error while converting!");
                addMsg(e.Message);
                addMsg(e.StackTrace);
                MessageBox.Show("Conversion error!", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Select D21 file
        /// </summary>
        private void buttonSelectD21_Click(object sender, EventArgs e)
        {
            // Create a new openFileDialog instance 
            OpenFileDialog clsOpenFileDialog = new OpenFileDialog();

            // The dialog shows files ending in .021, .d21 or .21.
            clsOpenFileDialog.Filter = "021 format files (*.021)|*.021;*.d21;*.21";
            //show file dialog control
            DialogResult result = clsOpenFileDialog.ShowDialog();
            // Cancelling leaves the earlier selection and button states as they were.
            if (result == DialogResult.OK)
            {
                //store selected file
                selectedD21 = clsOpenFileDialog.FileName;
                textBoxFileD21Path.Text = selectedD21;
                checkEnabled();
            }
        }

        /// <summary>
        /// Select D40 file
        /// </summary>
        private void buttonSelectD40_Click(object sender, EventArgs e)
        {
            // Create a new openFileDialog instance 
            OpenFileDialog clsOpenFileDialog = new OpenFileDialog();
            // Filter only d40 file
            clsOpenFileDialog.Filter = "040 format files (*.040)|*.040;*.d40;*.40";
            // show file dialog control     
            DialogResult result = clsOpenFileDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                //store selected file
                selectedD40 = clsOpenFileDialog.FileName;
                textBoxFileD40Path.Text = selectedD40;
                checkEnabled();
            }
        }
    }
}
