/*
 * Dialog for converting a LandXML file. The user picks a file, chooses D40 and/or D21 export and
 * whether axes are drawn, and runs FileConverter's conversion on a worker thread. checkEnabled
 * alone decides which buttons are usable, from the selected file, the export checkboxes and
 * exportFolder, and is called after each change to them. A successful run sets exportFolder and
 * lists the created files. The two folder buttons open Explorer at the source file or the export
 * directory.
 */
using CadPlugin.Common;

using FileConverter;

using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

using Teigha.DatabaseServices;


using acApp = Bricscad.ApplicationServices.Application;
using acDoc = Bricscad.ApplicationServices.Document;
namespace Klotoida.Axis.Views
{
    public class ConvertLandXMLDialog : Form
    {
        private Button buttonConvertLandXML;
        private ListBox listBoxInfo;
        private CheckBox checkBoxExport40;
        private CheckBox checkBoxExport21;
        private CheckBox checkBoxDrawAxes;
        private TextBox textBoxFilePath;
        private Button buttonSelectFile;
        private Button buttonOpenSourceDir;
        private Button buttonOpenExportDir;

        private Button buttonClose;
        /// <summary>
        /// Path from the open-file dialog; null until a file is chosen.
        /// </summary>
        private string selectedLandXML;
        /// <summary>
        /// Set only by a successful conversion and cleared at the start of each run; drives the
        /// export-folder button.
        /// </summary>
        private string exportFolder;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Action buttons start disabled; the captions set here replace the designer's texts
        /// because InitializeComponent runs first.
        /// </summary>
        public ConvertLandXMLDialog()
        {
            this.InitializeComponent();

            this.buttonConvertLandXML.Enabled = false;
            this.buttonOpenExportDir.Enabled = false;
            this.buttonOpenSourceDir.Enabled = false;

            this.buttonSelectFile.Text = "Wähle LandXML";
            this.buttonConvertLandXML.Text = "Convert";
            this.checkBoxDrawAxes.Text = "Zeichne Achse";
            this.buttonOpenExportDir.Text = "Export Verzeichnis";
            this.buttonClose.Text = "Schliessen";
        }
        /// <summary>
        /// Convert needs an existing selected file and at least one export type. The export-folder
        /// button needs an existing exportFolder, and the source-folder button only the file.
        /// Existence is rechecked on disk on every call.
        /// </summary>
        private void checkEnabled()
        {
            bool _fileForConvert;
            bool _exportDirectoryCreated;
            bool _enabled;

            _fileForConvert = this.selectedLandXML != null && File.Exists(this.selectedLandXML);
            _exportDirectoryCreated = this.exportFolder != null && Directory.Exists(this.exportFolder);

            _enabled = true;
            if (_fileForConvert == false)
            {
                _enabled = false;
            }
            if (this.checkBoxExport21.Checked == false && this.checkBoxExport40.Checked == false)
            {
                _enabled = false;
            }
            this.buttonConvertLandXML.Enabled = _enabled;

            _enabled = true;
            if (_exportDirectoryCreated == false)
            {
                _enabled = false;
            }
            this.buttonOpenExportDir.Enabled = _enabled;

            this.buttonOpenSourceDir.Enabled = _fileForConvert;
        }
        private void buttonSelectFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog _dialog = new OpenFileDialog();
            _dialog.Filter = "XML format files (*.xml)|*.xml";
            // On cancel nothing changes and the previous selection stays.
            DialogResult result = _dialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                this.selectedLandXML = _dialog.FileName;
                this.textBoxFilePath.Text = this.selectedLandXML;
                this.checkEnabled();
            }
        }

        private async void buttonConvertLandXML_Click(object sender, EventArgs e)
        {
            FileConverter.ConversionParameters convParam = new FileConverter.ConversionParameters();
            convParam.DrawAxisPolyline = this.checkBoxDrawAxes.Checked;
            convParam.DrawDiagnostics = false;
            convParam.SourceType = FileConverter.FileType.LandXML;
            // Both types may be added; checkEnabled keeps Convert disabled when neither box is
            // checked.
            if (this.checkBoxExport40.Checked) convParam.ExportTypes.Add(FileType.D40);
            if (this.checkBoxExport21.Checked) convParam.ExportTypes.Add(FileType.D21);
            convParam.FullFilePath = this.selectedLandXML;

            // The form is disabled while converting so no second run can start; finally restores
            // it, and checkEnabled then reflects the new exportFolder.
            this.Enabled = false;
            this.Cursor = Cursors.WaitCursor;

            try
            {
                await Convert(convParam);
            }
            finally
            {
                this.Enabled = true;
                this.Cursor = Cursors.Default;
            }

            this.checkEnabled();
        }

        private void buttonOpenFolder_Click(object sender, EventArgs e)
        {
            // Bound to buttonOpenExportDir; Explorer's /open switch shows the export folder.
            Process.Start("explorer.exe", "/open,  \"" + this.exportFolder + "\"");
        }
        private async Task Convert(FileConverter.ConversionParameters parameters)
        {
            this.listBoxInfo.Items.Clear();
            // Cleared first so a failed run leaves the export-folder button disabled.
            this.exportFolder = null;

            Action<string> addMsg = (string s) => this.listBoxInfo.Items.Add(s);

            try
            {
                // Task.Run moves the conversion off the UI thread; the await resumes on the UI
                // thread, so the list box and message boxes below are used from there.
                FileConverter.ConversionResult fileConverterResult = await Task.Run(() => new FileConverter.MyCommands().Convert(parameters));
                if (fileConverterResult.Success == true)
                {
                    this.exportFolder = fileConverterResult.ExportDirectory;

                    addMsg.Invoke($"File '{Path.GetFileName(parameters.FullFilePath)}' converted successfully!");
                    addMsg.Invoke($"Export dir: '{fileConverterResult.ExportDirectory}'");
                    addMsg.Invoke($"Created files:");
                    // Each axis result may add several files; only file names are listed, under
                    // the export directory line.
                    foreach (FileConverter.AxisResult axis in fileConverterResult.Axes)
                    {
                        foreach (ExportedFile exportFile in axis.ExportFiles)
                        {
                            addMsg.Invoke($"\t{Path.GetFileName(exportFile.ExportFilePath)}");
                        }
                    }
                    MessageBox.Show("Konvertierung erfolgreich", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    addMsg.Invoke($"Not converted!");

                    MessageBox.Show("Conversion not successful", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }
            catch (Exception ex)
            {
                // Exceptions become list entries and an error box instead of reaching the click
                // handler.
                addMsg.Invoke($"Error while converting!");
                addMsg.Invoke(ex.Message);
                addMsg.Invoke(ex.StackTrace);

                MessageBox.Show("Conversion error!", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Toggling either export type can change whether Convert is allowed.
        /// </summary>
        private void checkBoxExport40_CheckedChanged(object sender, EventArgs e)
        {
            this.checkEnabled();
        }

        private void checkBoxExport21_CheckedChanged(object sender, EventArgs e)
        {
            this.checkEnabled();
        }

        private void buttonOpenSourceDir_Click(object sender, EventArgs e)
        {
            // The /select switch opens the folder holding the file with the file highlighted.
            Process.Start("explorer.exe", "/select,  \"" + this.selectedLandXML + "\"");
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // buttonClose is also the form's CancelButton, so Esc closes the dialog too.
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The shown InitializeComponent never assigns components, so this branch is skipped
            // and only the base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvertLandXMLDialog));
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonSelectFile = new System.Windows.Forms.Button();
			this.checkBoxDrawAxes = new System.Windows.Forms.CheckBox();
			this.checkBoxExport21 = new System.Windows.Forms.CheckBox();
			this.checkBoxExport40 = new System.Windows.Forms.CheckBox();
			this.buttonConvertLandXML = new System.Windows.Forms.Button();
			this.textBoxFilePath = new System.Windows.Forms.TextBox();
			this.listBoxInfo = new System.Windows.Forms.ListBox();
			this.buttonOpenExportDir = new System.Windows.Forms.Button();
			this.buttonOpenSourceDir = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(583, 357);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 0;
			this.buttonClose.Text = "Close";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonSelectFile
			// 
			this.buttonSelectFile.Location = new System.Drawing.Point(12, 61);
			this.buttonSelectFile.Name = "buttonSelectFile";
			this.buttonSelectFile.Size = new System.Drawing.Size(117, 23);
			this.buttonSelectFile.TabIndex = 1;
			this.buttonSelectFile.Text = "Select LandXML";
			this.buttonSelectFile.UseVisualStyleBackColor = true;
			this.buttonSelectFile.Click += new System.EventHandler(this.buttonSelectFile_Click);
			// 
			// checkBoxDrawAxes
			// 
			this.checkBoxDrawAxes.AutoSize = true;
			this.checkBoxDrawAxes.Location = new System.Drawing.Point(107, 108);
			this.checkBoxDrawAxes.Name = "checkBoxDrawAxes";
			this.checkBoxDrawAxes.Size = new System.Drawing.Size(76, 17);
			this.checkBoxDrawAxes.TabIndex = 3;
			this.checkBoxDrawAxes.Text = "Draw axes";
			this.checkBoxDrawAxes.UseVisualStyleBackColor = true;
			// 
			// checkBoxExport21
			// 
			this.checkBoxExport21.AutoSize = true;
			this.checkBoxExport21.Checked = true;
			this.checkBoxExport21.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxExport21.Location = new System.Drawing.Point(12, 131);
			this.checkBoxExport21.Name = "checkBoxExport21";
			this.checkBoxExport21.Size = new System.Drawing.Size(79, 17);
			this.checkBoxExport21.TabIndex = 2;
			this.checkBoxExport21.Text = "Export D21";
			this.checkBoxExport21.UseVisualStyleBackColor = true;
			this.checkBoxExport21.CheckedChanged += new System.EventHandler(this.checkBoxExport21_CheckedChanged);
			// 
			// checkBoxExport40
			// 
			this.checkBoxExport40.AutoSize = true;
			this.checkBoxExport40.Checked = true;
			this.checkBoxExport40.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxExport40.Location = new System.Drawing.Point(12, 108);
			this.checkBoxExport40.Name = "checkBoxExport40";
			this.checkBoxExport40.Size = new System.Drawing.Size(79, 17);
			this.checkBoxExport40.TabIndex = 1;
			this.checkBoxExport40.Text = "Export D40";
			this.checkBoxExport40.UseVisualStyleBackColor = true;
			this.checkBoxExport40.CheckedChanged += new System.EventHandler(this.checkBoxExport40_CheckedChanged);
			// 
			// buttonConvertLandXML
			// 
			this.buttonConvertLandXML.Location = new System.Drawing.Point(210, 125);
			this.buttonConvertLandXML.Name = "buttonConvertLandXML";
			this.buttonConvertLandXML.Size = new System.Drawing.Size(89, 23);
			this.buttonConvertLandXML.TabIndex = 0;
			this.buttonConvertLandXML.Text = "Convert";
			this.buttonConvertLandXML.UseVisualStyleBackColor = true;
			this.buttonConvertLandXML.Click += new System.EventHandler(this.buttonConvertLandXML_Click);
			// 
			// textBoxFilePath
			// 
			this.textBoxFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxFilePath.Location = new System.Drawing.Point(12, 35);
			this.textBoxFilePath.Name = "textBoxFilePath";
			this.textBoxFilePath.ReadOnly = true;
			this.textBoxFilePath.Size = new System.Drawing.Size(646, 20);
			this.textBoxFilePath.TabIndex = 18;
			// 
			// listBoxInfo
			// 
			this.listBoxInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listBoxInfo.FormattingEnabled = true;
			this.listBoxInfo.Location = new System.Drawing.Point(12, 170);
			this.listBoxInfo.Name = "listBoxInfo";
			this.listBoxInfo.Size = new System.Drawing.Size(646, 160);
			this.listBoxInfo.TabIndex = 19;
			// 
			// buttonOpenExportDir
			// 
			this.buttonOpenExportDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOpenExportDir.Location = new System.Drawing.Point(526, 127);
			this.buttonOpenExportDir.Name = "buttonOpenExportDir";
			this.buttonOpenExportDir.Size = new System.Drawing.Size(132, 23);
			this.buttonOpenExportDir.TabIndex = 20;
			this.buttonOpenExportDir.Text = "Export directory";
			this.buttonOpenExportDir.UseVisualStyleBackColor = true;
			this.buttonOpenExportDir.Click += new System.EventHandler(this.buttonOpenFolder_Click);
			// 
			// buttonOpenSourceDir
			// 
			this.buttonOpenSourceDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOpenSourceDir.Location = new System.Drawing.Point(526, 61);
			this.buttonOpenSourceDir.Name = "buttonOpenSourceDir";
			this.buttonOpenSourceDir.Size = new System.Drawing.Size(132, 23);
			this.buttonOpenSourceDir.TabIndex = 21;
			this.buttonOpenSourceDir.Text = "Show in directory";
			this.buttonOpenSourceDir.UseVisualStyleBackColor = true;
			this.buttonOpenSourceDir.Click += new System.EventHandler(this.buttonOpenSourceDir_Click);
			// 
			// ConvertLandXMLDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(670, 392);
			this.Controls.Add(this.buttonOpenSourceDir);
			this.Controls.Add(this.buttonOpenExportDir);
			this.Controls.Add(this.listBoxInfo);
			this.Controls.Add(this.buttonConvertLandXML);
			this.Controls.Add(this.checkBoxDrawAxes);
			this.Controls.Add(this.textBoxFilePath);
			this.Controls.Add(this.checkBoxExport21);
			this.Controls.Add(this.checkBoxExport40);
			this.Controls.Add(this.buttonSelectFile);
			this.Controls.Add(this.buttonClose);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ConvertLandXMLDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ConvertLandXML2DA";
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion
    }
}
