/*
 * Exports a table to CSV. A save dialog opens in the last folder used and proposes the table name
 * as the file name. On OK, the chosen folder is stored, the file is written and Explorer opens
 * with it selected. Returns false when the dialog is cancelled.
 */
using System.IO;
using System.Windows.Forms;

using CadPlugin.HatchToolbars.Data;
using CadPlugin.HatchToolbars.Persistence;

namespace CadPlugin.HatchToolbars;

class ExportTableCSV
{
    public static bool Start(Table table)
    {
        SaveFileDialog dlg = new SaveFileDialog();
        dlg.InitialDirectory = DataPersistence.LoadCsvLocation();
        dlg.OverwritePrompt = true;
        dlg.FileName = table.GetTableName() + ".csv";
        dlg.Filter = "CSV files (*.csv)|*csv|All files (*.*)|*.*";
        if (dlg.ShowDialog() == DialogResult.OK)
        {
            var dir = Path.GetDirectoryName(dlg.FileName);
            // The folder is saved only after OK, so a cancelled dialog keeps the previous
            // location.
            DataPersistence.SaveCsvLocation(dir);

            string txt = GetTableCSV(table);
            File.WriteAllText(dlg.FileName, txt);

            System.Diagnostics.Process.Start("explorer.exe", "/select, \"" + dlg.FileName + "\"");

            return true;
        }
        return false;
    }



    /// <summary>
    /// Writes one line per attribute: the prefix, then the boundary area and boundary length, both
    /// formatted with DoubleHelper.ToStringInvariant. No header row is written.
    /// </summary>
    static string GetTableCSV(Table table)
    {
        var sb = new System.Text.StringBuilder();
        foreach (var t in table.Attributes)
        {
            var str = $"{t.Prefix},{(global::System.DoubleHelper.ToStringInvariant(t.Area.Boundary.Area, 2, false))},{(global::System.DoubleHelper.ToStringInvariant(t.Area.Boundary.Length, 2, false))}";
            sb.AppendLine(str);
        }
        return sb.ToString();
    }
}
