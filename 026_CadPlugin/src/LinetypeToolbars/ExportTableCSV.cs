/*
 * Saves a table's attributes as a CSV file. A save dialog opens in the last used CSV folder; the
 * chosen folder is stored for next time, the file is written, and Explorer is opened with the file
 * selected.
 */
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Diagnostics;
using CadPlugin.LinetypeToolbars.Data;
using CadPlugin.LinetypeToolbars.Persistence;

namespace CadPlugin.LinetypeToolbars
{
    internal class ExportTableCSV
    {
        public static bool Start(Table table)
        {
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.InitialDirectory = DataPersistence.LoadCsvLocation();
            saveFile.OverwritePrompt = true;
            saveFile.FileName = table.GetTableName() + ".csv";
            saveFile.Filter = "CSV files (*.csv)|*csv|All files (*.*)|*.*";

            if (saveFile.ShowDialog() == DialogResult.OK)
            {
                string folderPath = Path.GetDirectoryName(saveFile.FileName);
                DataPersistence.SaveCsvLocation(folderPath);

                var res = GetTableCSV(table);
                File.WriteAllText(saveFile.FileName, res);
                Process.Start("explorer.exe", $"/select, \"{saveFile.FileName}\"");

                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes one line per attribute with no header row: the prefix as is, then the boundary
        /// area and the boundary length, both formatted with ToStringInvariant(2).
        /// </summary>
        private static string GetTableCSV(Table table)
        {
            StringBuilder sb = new StringBuilder();

            foreach (var att in table.Attributes)
            {
                string record = att.Prefix + "," + att.Area.Boundary.Area.ToStringInvariant(2) + "," + att.Area.Boundary.Length.ToStringInvariant(2);
                sb.AppendLine(record);
            }

            return sb.ToString();
        }
    }
}
