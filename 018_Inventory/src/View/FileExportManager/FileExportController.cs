using Isybau2015;
using Isybau2015.Orders;
using MyLog;

namespace Inventory.View.FileExportManager;

/// <summary>
/// File → Export XML: writes the loaded data as one ISYBAU file, with its order positions.
/// </summary>
public static class FileExportController
{
    public static void Export(Identifikation id)
    {
        var dialog = new SaveFileDialog
        {
            Filter = "XML files *.xml|*.xml| All files *.*|*.*",
            DefaultExt = "xml",
            AddExtension = true,
        };
        if (dialog.ShowDialog() != DialogResult.OK) return;
        Export(id, dialog.FileName);
    }

    internal static void Export(Identifikation id, string fileName)
    {
        try
        {
            IsybauSave.SaveToXMLFile(fileName, id, true, true);
            if (Manager.Instance.IsybauManager.OrderDataChanged)
            {
                FileManager.Save(Manager.Instance.IsybauManager, fileName);
                Manager.Instance.IsybauManager.OrderDataChanged = false;
            }
            MyTraceSource.Information($"Isybau exported to {fileName}");
        }
        catch (Exception e)
        {
            MyTraceSource.Error($"Isybau export to {fileName} failed. {e}");
            MessageBox.Show("Export failed! Check log file for details.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
