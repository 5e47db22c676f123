/*
 * Loads XML data files into an IsybauStructureManager from a modal dialog, and keeps a history of
 * recently used paths in application settings. The constructor wires the view's two load events
 * and fills the view once: the history goes into the list box, and the manager's current files go
 * into the grid. Both load paths end in loadFile, which parses every file first. It then asks for
 * confirmation per file and only then hands the results to the manager. After loading, it moves
 * the paths to the front of the history and refills the view.
 */
using Inventory.Properties;
using Isybau2015;
using Isybau2015.IsybauStructure;
using MyLog;

namespace Inventory.View.FileLoadManager;

public class FileLoadController
{
    [Obsolete("No more File load dialog is used! It is now in tab.")]
    public static void ShowFileManager(IsybauStructureManager m)
    {
        // The view is cast to Form to show it modally; the controller lives only as long as the
        // view's event subscriptions keep it.
        IFileLoadView view = new FileLoadView();
        var controller = new FileLoadController(view, m);
        ((Form)(object)view).ShowDialog();
    }

    private FileLoadController(IFileLoadView view, IsybauStructureManager m)
    {
        _manager = m;
        _view = view;
        _view.LoadNewFile += _view_AddFile;
        _view.LoadSelectedFile += _view_LoadSelectedFile;

        initialize();
    }

    private readonly IFileLoadView _view;
    private readonly IsybauStructureManager _manager;
    private List<string> _filesNames = new();

    private void initialize()
    {
        _view.ListBoxFiles.SuspendLayout();
        _view.DGVFileData.SuspendLayout();
        _view.ListBoxFiles.Items.Clear();
        _view.DGVFileData.Rows.Clear();

        // When no history is stored, the list box gets a single blank entry instead of staying
        // empty.
        var usedFilesHistory = Settings.Default.LastLoadedFiles;
        if (usedFilesHistory == null) usedFilesHistory = new List<string> { "" };
        _view.ListBoxFiles.Items.AddRange(usedFilesHistory.ToArray());

        // The grid row holds the short name and the full path, while _filesNames collects the full
        // paths.
        foreach (var f in _manager.Files)
        {
            _view.DGVFileData.Rows.Add(new object[] { f.FileName, f.FullFileName });
            _filesNames.Add(f.FullFileName);
        }

        _view.ListBoxFiles.ResumeLayout();
        _view.DGVFileData.ResumeLayout();
        _view.ListBoxFiles.Refresh();
        _view.DGVFileData.Refresh();
    }
    private void _view_AddFile()
    {
        var dialog = new OpenFileDialog();
        string lastLoadedfolder = Settings.Default.Last_FileManager_LoadFolder;
        if (string.IsNullOrEmpty(lastLoadedfolder))
            lastLoadedfolder = Directory.GetCurrentDirectory();
        dialog.InitialDirectory = lastLoadedfolder;
        dialog.CheckFileExists = true;
        dialog.Multiselect = true;
        dialog.Filter = "XML files *.xml|*.xml| All files *.*|*.*";

        if (dialog.ShowDialog() != DialogResult.OK) return;

        // FileName is the first of the selected files, so its folder becomes the starting folder
        // for the next dialog.
        Settings.Default.Last_FileManager_LoadFolder = Path.GetDirectoryName(dialog.FileName);
        Settings.Default.Save();
        loadFile(dialog.FileNames);
    }
    private void _view_LoadSelectedFile()
    {
        var selectedFiles = new List<string>();
        for (int i = 0; i < _view.ListBoxFiles.SelectedItems.Count; i++)
            selectedFiles.Add((string)_view.ListBoxFiles.SelectedItems[i]);

        loadFile(selectedFiles.ToArray());
    }
    private void loadFile(string[] fileNames)
    {
        var originCursor = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        //First Check if any of the selected files are already loaded.
        List<string> filesAlreadyLoaded = new List<string>();
        foreach (var fn in fileNames)
            if (_manager.IsFileLoaded(fn))
                filesAlreadyLoaded.Add(fn);

        // This is only a warning; already loaded files still go on to be parsed and loaded below.
        if (filesAlreadyLoaded.Count > 0)
        {
            var res = MessageBox.Show("Files have already been loaded:\n" +
                $"{string.Concat(filesAlreadyLoaded.Select(x => x + "\n").ToArray())}\n",
                "Warning",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        var isyData = new Tuple<Identifikation, string, List<IsybauFileDataGroups>>[fileNames.Length];
        // index advances only on a successful parse, so failures leave null slots at the end of
        // the array. For example, with three files where the second fails, slots 0 and 1 hold the
        // first and third files, and slot 2 stays null.
        int index = 0;
        foreach (var fn in fileNames)
        {
            try
            {
                isyData[index] = new Tuple<Identifikation, string, List<IsybauFileDataGroups>>(
                    IsybauLoader.LoadFromXMLFile(fn), fn, new());
                index++;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error occured while loading XML file: " + fn);
            }
        }

        foreach (var id in isyData)
        {
            // Null slots from failed parses are skipped. Declining any file's confirmation returns
            // before anything is handed to the manager, so a refusal cancels the whole batch.
            if (id == null || id.Item1 == null)
            {
                continue;
            }
            var data = IsybauStructureManager.GetAllGroupsData(id.Item1);
            id.Item3.Add(data);

            //Show Isybau file data window.
            if (!FileLoadConfirm.LoadFile(id.Item2, data))
                return;
        }

        Cursor.Current = Cursors.WaitCursor;

        foreach (var id in isyData)
        {
            if (id == null) continue;
            try
            {
                // Item3[0] is the group data that the confirmation loop added for this file.
                _manager.LoadFile(id.Item2, id.Item1, id.Item3[0]);
                MyTraceSource.Information($"File {Path.GetFileName(id.Item2)} loaded!");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error when loading isybau file: " + id.Item2);
                MyTraceSource.Error($"File {Path.GetFileName(id.Item2)} not loaded! Error: " +
                    $"{ex.Message} Stack trace: {ex.StackTrace}");
            }
        }
        // Every requested path enters the history, including ones that failed to parse or load.
        updateLastUsedFiles(fileNames.ToList());
        Cursor.Current = originCursor;
        // Refilling the view shows the manager's file list as it stands after the load.
        initialize();
    }
    private void updateLastUsedFiles(List<string> itemsToAdd)
    {
        var newFiles = Settings.Default.LastLoadedFiles;
        if (newFiles == null) newFiles = new();
        // Inserting at the front in reverse keeps the added paths in their original order, and
        // removing an existing entry first avoids duplicates. For example, history [C, A] plus [A,
        // B] becomes [B, C, A] and then [A, B, C].
        itemsToAdd.Reverse();  //Reversed, so that they are in right order.
        foreach (var ite in itemsToAdd)
        {
            int index = newFiles.IndexOf(ite);
            if (index > -1) newFiles.RemoveAt(index);
            newFiles.Insert(0, ite);
        }
        Settings.Default.LastLoadedFiles = newFiles;
    }
}
