using System.Collections.Generic;
using System.Linq;
using BlockExportLib;

namespace BlockExportView
{
    /// <summary>
    /// The export dialog over 007's controller: the table of block attributes goes in, the user
    /// chooses columns, their order, separator and decimals, looks at the first row and saves the file.
    /// </summary>
    public static class Program
    {
        public static void StartExporter(List<string> header, List<List<object>> items)
        {
            var controller = Controller.GetController;
            controller.Initialize(header);
            // A shared attribute a block lacks is left null by the caller: exported as empty text.
            foreach (var row in items)
                controller.AddNewDataRow(row.Select(x => x ?? "").ToList());
            using var view = new ExportView(controller, items.Count);
            view.ShowDialog();
        }
    }
}
