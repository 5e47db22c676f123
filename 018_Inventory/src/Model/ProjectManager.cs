/*
 * Manages the Inventory autosave of the Isybau data under the sewage documents directory. The
 * static constructor builds the paths and creates the Inventary and Autosave folders. Initialize
 * offers to reload the autosave at start-up, and Exit writes a fresh one at shutdown. Both consume
 * an existing autosave by renaming it with a random numeric suffix and deleting the renamed file
 * in a background task, so the autosave path is free at once.
 */
using GlobalConfig;
using Isybau2015;
using Isybau2015.Orders;
using MyLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Inventory.Model
{
    internal class ProjectManager
    {
        private static string AutosaveFileName { get; set; } = "autosave.isybau.xml";

        /// <summary>
        /// Paths are built by string concatenation with trailing backslashes, so DirectoryMain must
        /// end in a separator.
        /// </summary>
        public static string DirectoryMain { get; private set; }

        public static string DirectoryInventary { get => DirectoryMain + @"Inventary\"; }

        public static string DirectoryInventaryAutosave { get => DirectoryInventary + @"Autosave\"; }

        public static string FileInventaryAutosave { get => DirectoryInventaryAutosave + AutosaveFileName; }

        public static string FileInventaryColumnGroups { get => DirectoryInventary + @"column groups.xml"; }

        /// <summary>
        /// Runs before any member is first used, so the folders exist before Initialize or Exit
        /// touch the autosave path.
        /// </summary>
        static ProjectManager()
        {
            DirectoryMain = DirectoryManager.Instance.DocumentsSewageDir;
            if (!Directory.Exists(DirectoryInventary))
                Directory.CreateDirectory(DirectoryInventary);
            if (!Directory.Exists(DirectoryInventaryAutosave))
                Directory.CreateDirectory(DirectoryInventaryAutosave);
        }

        /// <summary>
        /// Only checks for the file; unlike Initialize, it does not refresh DirectoryMain.
        /// </summary>
        public static bool AutosaveExists()
        {
            string filename = FileInventaryAutosave;
            bool exists = File.Exists(filename);
            return exists;
        }

        public static void Initialize()
        {
            // Re-reads the base directory, but the subfolders are only created by the static
            // constructor.
            DirectoryMain = DirectoryManager.Instance.DocumentsSewageDir;
            try
            {
                string filename = FileInventaryAutosave;
                if (File.Exists(filename))
                { // autosave present, asking to load...
                    Identifikation id = null;
                    try
                    {
                        // asking if to load isybau from last session
                        if (MessageBox.Show("Load Isybau from last Inventory session?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // The file is parsed first. Only a non-null result is handed to the
                            // IsybauManager together with the path, loading both the Stamm and Zus
                            // data groups.
                            id = IsybauLoader.LoadFromXMLFile(filename);
                            if (id != null)
                                Manager.Instance.IsybauManager.LoadFile(filename, id, new Isybau2015.IsybauStructure.IsybauFileDataGroups() { LoadStammData = true, LoadZusData = true });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Load failures are only logged; the finally block still removes the
                        // autosave, so a broken autosave is not offered again.
                        MyTraceSource.Warning("Error by loading autosave isybau.");
                    }
                    finally
                    {
                        if (File.Exists(filename)) { // to reset FileSystemwatcher
                            // artificial "delete" for isybaumanager
                            Random random = new(DateTime.Now.Millisecond);
                            string newFile = $"{filename}.{random.Next(100)}";
                            File.Move(filename, newFile);
                            Task.Run(() => File.Delete(newFile));
                        }
                    }

                }
                MyTraceSource.Information("Autoload finished.");
            }
            catch (KeyNotFoundException e)
            {
                // KeyNotFoundException is reported separately as a directory problem; every other
                // exception is logged with its details.
                MyTraceSource.Warning("Error with directory for inventary autosave.");
            }
            catch (Exception e)
            {
                MyTraceSource.Warning("Error while loading autosave file. " + e);
            }
        }

        /// <summary>
        /// Called at shutdown to replace any earlier autosave with the current Identifikation. The
        /// removal step runs outside the try, so an exception from the rename reaches the caller.
        /// </summary>
        public static void Exit()
        {
            string filename = FileInventaryAutosave;
            if (File.Exists(filename))
            { // deleting autosave first
                Random random = new(DateTime.Now.Millisecond);
                string newFile = $"{filename}.{random.Next(100)}";
                File.Move(filename, newFile);
                Task.Run(() => File.Delete(newFile));
            }


            // With no Identifikation loaded nothing is written, so the next Initialize finds no
            // autosave to offer.
            Identifikation id = Manager.Instance.IsybauManager.Identifikation;
            if (id != null)
            {
                filename = FileInventaryAutosave;
                try
                {
                    // The Isybau data is saved first; changed order data is then saved by
                    // FileManager to the same path.
                    Isybau2015.IsybauSave.SaveToXMLFile(filename, id, true, true);
                    
                    if (Manager.Instance.IsybauManager.OrderDataChanged)
                    {
                        FileManager.Save(Manager.Instance.IsybauManager, filename);
                    }

                    MyTraceSource.Information("Autosave finished.");
                }
                catch (KeyNotFoundException e)
                {
                    // Save errors are logged and swallowed, so shutdown continues.
                    MyTraceSource.Warning("Error with directory for inventary autosave.");
                }
                catch (Exception e)
                {
                    MyTraceSource.Warning("Error while saving autosave file. " + e);
                }
            }
        }
    }
}
