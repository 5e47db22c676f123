/*
 * Keeps a grid of recently used ISYBAU XML files and loads the files the user picks, either from
 * that grid or from a file dialog, into the shared Isybau manager. Both view commands lead into
 * LoadFilesConcurrently. It drops files that are already loaded, has LoadFile parse each remaining
 * file and ask for confirmation, collects the accepted results in loadFilesData, and then
 * registers each one with the manager. Afterwards the saved recent list is updated with the newest
 * entries first, and the grid is rebuilt from it, marking the files that are currently loaded.
 */
using System.Windows.Forms;
using Inventory.View.FileLoadManager;
using Isybau2015;
using Isybau2015.IsybauStructure;
using Isybau2015.Ownerships;
using Inventory.Model;
using MyLog;

namespace Inventory.View.FileControl
{
    internal class FileController
    {
        #region Constants

        /// <summary>
        /// Marker that UpdateLoadedFiles writes into the second grid column for a loaded file, with
        /// two leading spaces added there.
        /// </summary>
        static readonly public string Yes = "Ja";
        static readonly public string Nein = "Nein";

        #endregion
        #region Public fields and events

        /// <summary>
        /// Raised after every load request from the view, even when every file was skipped or
        /// declined, and after the user accepts loading the autosave.
        /// </summary>
        public event Action FilesLoaded;

        private readonly IFileView view;
        private readonly Manager _manager;

        #endregion

        #region Nonpublic 
        //loading files in background
        private static readonly object lockObjectUserPermission = new object();
        private static readonly object lockObjectManager = new object();

        /// <summary>
        /// LoadFile fills this with each parsed and confirmed file, and each LoadFilesConcurrently
        /// call clears it first, so it only holds the current batch.
        /// </summary>
        private readonly List<SingleFileData> loadFilesData = new List<SingleFileData>();
        /// <summary>
        /// Carries one parsed file from the parse-and-confirm step to the registration step: its
        /// path, the parsed Identifikation and the data groups computed from it.
        /// </summary>
        private class SingleFileData
        {
            public SingleFileData(string fileName, Identifikation id, IsybauFileDataGroups groups)
            {
                FileName = fileName;
                Identifikation = id;
                DataGroups = groups;
            }
            public string FileName;
            public Identifikation Identifikation;
            public IsybauFileDataGroups DataGroups;
        }

        #endregion

        #region Constructor and public methods

        /// <summary>
        /// Subscribes to the view's three commands and then fills the grid from the saved recent
        /// list, so the view's grid must already exist when this runs.
        /// </summary>
        internal FileController(Manager m, IFileView view)
        {
            this.view = view;
            _manager = m;

            view.AddNewFilesEvent += View_AddNewFilesEvent;
            view.LoadSelectedFilesEvent += View_LoadSelectedFilesEvent;
            view.LoadOwnersFileEvent += View_LoadOwnersFileEvent;

            Initialize();
        }

        /// <summary>
        /// A path already in the list returns early, leaving its position and the grid unchanged.
        /// When the setting exists, Insert changes that settings list itself; UpdateLastUsedFiles
        /// then finds the path at index 0, removes it and inserts it again, so the path ends up
        /// first and appears only once.
        /// </summary>
        public void AddFileToRecent(string fullFileName)
        {
            var lastLoaded = Properties.Settings.Default.LastLoadedFiles ?? new();
            bool exists = lastLoaded.Contains(fullFileName);
            if (exists) return;
            lastLoaded.Insert(0, fullFileName);

            UpdateLastUsedFiles(lastLoaded.ToList());
            UpdateLoadedFiles();
        }

        private void View_LoadOwnersFileEvent()
        {
            OwnershipManager.LoadNew(_manager.IsybauManager);
        }

        private void Initialize()
        {
            view.DGVFiles.SuspendLayout();
            IList<string> lastUsedFiles = Properties.Settings.Default.LastLoadedFiles;
            if (lastUsedFiles == null)
                lastUsedFiles = new List<string>();

            // Only the first 15 saved entries are shown at startup, while UpdateLoadedFiles later
            // lists the whole saved list; rows get only the path cell, so the loaded marker starts
            // empty.
            lastUsedFiles = lastUsedFiles.Take(15).ToList();
            if (lastUsedFiles == null)
                lastUsedFiles = new List<string>();

            foreach (var fileName in lastUsedFiles)
                view.DGVFiles.Rows.Add(new object[] { fileName });

            view.DGVFiles.ResumeLayout(true);
        }

        /// <summary>
        /// Only a Yes answer loads; No and Cancel go straight to the final log entry. On Yes, the
        /// parsed file is registered with both data flags set when parsing returned an object, and
        /// AutosaveLoaded and FilesLoaded are set and raised even when it returned null. Any
        /// exception is logged as a warning without a message box, and the closing information
        /// entry is written in every case.
        /// </summary>
        public void CheckAutosave()
        {
            if (!ProjectManager.AutosaveExists()) return;
            var fileName = ProjectManager.FileInventaryAutosave;
            Identifikation id = null;
            try
            {
                if (MessageBox.Show("Load Isybau from last Inventory session?", "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    id = IsybauLoader.LoadFromXMLFile(fileName);
                    if (id != null)
                        Manager.Instance.IsybauManager.LoadFile(fileName, id,
                            new()
                            {
                                LoadStammData = true,
                                LoadZusData = true
                            });
                    view.AutosaveLoaded = true;
                    FilesLoaded?.Invoke();
                }
            }
            catch (Exception)
            {
                MyTraceSource.Warning("Error by loading autosave isybau.");
            }
            MyTraceSource.Information("Autoload finished.");
        }

        #endregion

        #region Handling DGV buttons

        private void View_LoadSelectedFilesEvent()
        {
            List<string> filesToLoad = new List<string>();
            // Only cells in column 0 are taken, so a row is included only when its path cell
            // itself is selected, not just another cell of that row.
            foreach (DataGridViewCell cell in view.DGVFiles.SelectedCells)
            {
                // select only the Full File path cells
                if (cell.ColumnIndex != 0)
                    continue;
                // save file path to list
                filesToLoad.Add((string)cell.Value);
            }
            LoadFilesConcurrently(filesToLoad);

            FilesLoaded?.Invoke();
        }

        /// <summary>
        /// The dialog starts in the folder of the file on the current grid row. If there is none,
        /// it falls back to the saved last folder and then to the process working directory. The
        /// saved folder is only read here, never updated.
        /// </summary>
        private void View_AddNewFilesEvent()
        {
            //Getting paths to files
            var selectedFolder = Properties.Settings.Default.Last_FileManager_LoadFolder;
            if (view.DGVFiles.CurrentRow != null)
            {
                string currentFullFilePath = view.DGVFiles.CurrentRow.Cells[0].Value as string;
                if (!string.IsNullOrEmpty(currentFullFilePath))
                {
                    var folder = Path.GetDirectoryName(currentFullFilePath);
                    if (!string.IsNullOrEmpty(folder))
                        selectedFolder = folder;
                }
            }

            var fileDialog = new OpenFileDialog();
            if (string.IsNullOrEmpty(selectedFolder))
                selectedFolder = Directory.GetCurrentDirectory();
            fileDialog.InitialDirectory = selectedFolder;
            fileDialog.CheckFileExists = true;
            fileDialog.Multiselect = true;
            fileDialog.Filter = "XML files *.xml|*.xml| All files *.*|*.*";
            // Cancelling the dialog returns before any load and without raising FilesLoaded.
            if (fileDialog.ShowDialog() != DialogResult.OK) return;
            var files = fileDialog.FileNames.ToList();
            LoadFilesConcurrently(files);

            FilesLoaded?.Invoke();
        }

        #endregion

        #region Loading / updating Form

        /// <summary>
        /// Runs the batch in order on the calling thread. Paths the manager already reports as
        /// loaded are listed once in a warning box and dropped. LoadFile parses and confirms each
        /// remaining path, and the collected results are then registered one by one. A registration
        /// failure shows a message, is logged with its stack trace, and the loop goes on with the
        /// next file.
        /// </summary>
        private void LoadFilesConcurrently(List<string> files)
        {
            var cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            List<string> loadedFiles = new();

            foreach (var file in files)
                if (_manager.IsybauManager.IsFileLoaded(file))
                    loadedFiles.Add(file);
            if (loadedFiles.Count > 0)
            {
                MyTraceSource.Current.Information($"Skipping already loaded <{loadedFiles.Count}> files.");
                MyTraceSource.Current.Verbose($"Already loaded files: {String.Concat(loadedFiles.Select(x => $"<{x}>\r\n").ToArray())}");
                MessageBox.Show($"Skipping already loaded files:\n{string.Concat(loadedFiles.Select(x => x + "\n").ToArray())}\n"
                , "Warning"
                                , MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // From here on, files holds only new paths, and this same list is later written to the
            // recent list, so files that failed to parse or were declined still appear there.
            files = files.Where(x => !loadedFiles.Contains(x)).ToList();

            MyTraceSource.Current.Information($"Start loading <{files.Count}> files.");

            var tasks = new Task[files.Count];


            loadFilesData.Clear();
            for (int i = 0; i < files.Count; i++)
            {
                string file = files[i];
                LoadFile(file);
            }

            //Finishing loading process in main thread
            Cursor.Current = Cursors.WaitCursor;
            foreach (var data in loadFilesData)
            {
                try
                {
                    _manager.IsybauManager.LoadFile(data.FileName, data.Identifikation, data.DataGroups);
                    MyTraceSource.Information("File " + $"{System.IO.Path.GetFileName(data.FileName)}" + " loaded!");
                }
                catch (Exception e)
                {
                    MessageBox.Show("Error when loading isybau file: " + data.FileName);
                    MyTraceSource.Error("File " + $"{System.IO.Path.GetFileName(data.FileName)}" + " not loaded! " + "Error: " + e.Message + " Stack trace: " + e.StackTrace);
                }
            }

            // UpdateLastUsedFiles reverses this list in place; after the call, files is only used
            // for its count.
            UpdateLastUsedFiles(files);
            UpdateLoadedFiles();

            MyTraceSource.Current.Information($"Finished loading <{files.Count}> files.");
            Cursor.Current = cursor;
        }
        /// <summary>
        /// A parse failure shows a box, logs the message and any inner message, and returns without
        /// adding anything. A parsed file is added to loadFilesData only when
        /// FileLoadConfirm.LoadFile returns true for its path and data groups.
        /// </summary>
        private void LoadFile(string fileName)
        {
            Identifikation identifikation;
            try
            {
                identifikation = IsybauLoader.LoadFromXMLFile(fileName);
                MyTraceSource.Current.Information("File: " + fileName + " loaded.");
            }
            catch (Exception e)
            {
                MessageBox.Show("Error occured while loading XML file: " + fileName);
                MyTraceSource.Error("Isybau file " + fileName + "  problem!");
                MyTraceSource.Error("Error message: " + e.Message);
                if (e.InnerException != null)
                    MyTraceSource.Error("Inner error: " + e.InnerException.Message);
                return;
            }

            // The data groups are computed before confirmation because they are passed to the
            // confirmation and stored with the result.
            IsybauFileDataGroups dataGroups = IsybauStructureManager.GetAllGroupsData(identifikation);
            lock (lockObjectUserPermission)
            {
                //Checking user if he wants to load all data exluding any changes
                if (!FileLoadConfirm.LoadFile(fileName, dataGroups))
                    return;
            }

            lock (lockObjectManager)
            {
                loadFilesData.Add(new SingleFileData(fileName, identifikation, dataGroups));
            }
        }

        /// <summary>
        /// Rebuilds every row from the full saved list, which must not be null; both callers assign
        /// it through UpdateLastUsedFiles first. The second cell is filled only for paths the
        /// manager reports as loaded.
        /// </summary>
        void UpdateLoadedFiles()
        {
            view.DGVFiles.Rows.Clear();
            foreach (var fileName in Properties.Settings.Default.LastLoadedFiles)
                view.DGVFiles.Rows.Add(new object[] {
                    fileName,
                _manager.IsybauManager.IsFileLoaded(fileName) ? $"  {Yes}" : ""
            });
        }

        /// <summary>
        /// Moves each given path to the front of the saved list and removes its earlier entry, so
        /// paths stay unique. The reversed input keeps selection order: for input [A, B] and saved
        /// [B, C], B is moved to give [B, C], then A is inserted to give [A, B, C]. The list is not
        /// trimmed here.
        /// </summary>
        void UpdateLastUsedFiles(List<string> itemsToAdd)
        {
            List<string> lastLoadedFiles = Properties.Settings.Default.LastLoadedFiles;
            if (lastLoadedFiles == null)
                lastLoadedFiles = new List<string>();

            //Reversing to have same ordering as user selection
            itemsToAdd.Reverse();
            foreach (string file in itemsToAdd)
            {
                int index = lastLoadedFiles.IndexOf(file);
                if (index > -1)
                    lastLoadedFiles.RemoveAt(index);
                lastLoadedFiles.Insert(0, file);
            }
            Properties.Settings.Default.LastLoadedFiles = lastLoadedFiles;
        }

        #endregion

    }
}
