using Inventory.Model.Documents;
using Inventory.View.DocumentsForms.AddDocuments;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;

namespace Inventory.View.DocumentsForms;

/// <summary>
/// Documents of one object: lists its Dokument entries, adds files (copied into the documents
/// tree) and removes them; the documents base folder can be changed.
/// </summary>
internal class DocumentsController
{
    private readonly IDocumentsView view;
    private readonly AbwassertechnischeAnlagen ab;

    public static void Show(AbwassertechnischeAnlagen ab)
    {
        var view = new DocumentsView();
        new DocumentsController(view, ab);
        view.ShowDialog();
    }

    private DocumentsController(IDocumentsView view, AbwassertechnischeAnlagen ab)
    {
        this.view = view;
        this.ab = ab;
        view.ObjectData = $"{ab.Objektbezeichnung}  {ab.Lage?.Ortsteilname} {ab.Lage?.Strassenname}";
        view.DocumentsPath = DirectoryStructure.DocumentsDirectoryBase;
        view.ChangeDocumentsDirectory += () =>
        {
            var fd = new FolderBrowserDialog { SelectedPath = DirectoryStructure.DocumentsDirectoryBase };
            if (fd.ShowDialog() != DialogResult.OK) return;
            DirectoryStructure.DocumentsDirectoryBase = fd.SelectedPath;
            view.DocumentsPath = DirectoryStructure.DocumentsDirectoryBase;
        };
        view.AddDocuments += () =>
        {
            var files = AddDocumentsController.GetFiles();
            if (files == null) return;
            DocumentsManager.AddDocuments(ab, files);
            fill();
        };
        view.RemoveDocuments += () =>
        {
            // Rows of the selected cells (the grid selects cells).
            var paths = view.DGVMain.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow.Cells[2].Value as string).Distinct().ToList();
            foreach (var path in paths)
                DocumentsManager.RemoveDocument(ab, path);
            fill();
        };
        fill();
    }

    private void fill()
    {
        view.DGVMain.Rows.Clear();
        foreach (var d in ab.Dokuments)
        {
            string path = d.Dateiname;
            string date = DirectoryStructure.GetDateFromFolderName(Path.GetDirectoryName(path));
            view.DGVMain.Rows.Add(Path.GetFileName(path), date, path, DirectoryStructure.IsSharedDirectory(DirectoryStructure.DocumentsDirectoryBase + path));
        }
    }
}
