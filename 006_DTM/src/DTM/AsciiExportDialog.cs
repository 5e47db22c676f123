/*
 * Lets the user export a DtmObject's points to an ASCII .xyz file. The OK handler asks for a
 * target file and builds the column order X, Y, Z, adding Name when the second option is checked.
 * It then passes the file name and columns to ExportASCII.Export.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using DTM.DTM.Save;

namespace DTM.DTM
{
    public partial class AsciiExportDialog : Form
    {
        private DtmObject dtm;

        public AsciiExportDialog(DtmObject dtm)
        {
            InitializeComponent();

            this.dtm = dtm;

            // Replaces the radio captions set by the designer at run time, so these texts are the
            // ones shown.
            radioButtonExportXYZ.Text = "Punkt-Export XYZ ";
            radioButtonExportXYZName.Text = "Punkt-Export XYZ mit Punktbezeichnung";
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "ASCII format files (*.xyz)|*.xyz|All files (*.*)|*.*";
            dialog.OverwritePrompt = true;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Column order in the array sets the output order, so Name always follows the
                // three coordinates.
                ASCIIColumns[] columns = new[] { ASCIIColumns.ColumnX, ASCIIColumns.ColumnY, ASCIIColumns.ColumnZ };
                if (radioButtonExportXYZName.Checked)
                {
                    columns = columns.Append(ASCIIColumns.Name).ToArray();
                }
                ExportASCII.Export(new ExportASCIIParams
                {
                    FileName = dialog.FileName,
                    Columns = columns
                }, dtm);
            }

            // Also reached when the save dialog is cancelled, so cancelling it closes this dialog
            // too without exporting.
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
