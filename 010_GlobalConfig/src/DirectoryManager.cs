/*
 * Builds per-user document folder paths and install paths from HKCU Software\talnorio on first
 * access to Instance. If the key is absent, it throws ApplicationException. DocumentsDir comes
 * from the DocumentsDir registry value. Otherwise it falls back to "TALNORIO Documents" under My
 * Documents. It is then forced to end in a backslash, and the Logs, ASCII, Profiler and Sewage
 * paths are built from it. CreateDirectoriesIfNeeded then creates the missing folders and reports
 * failures in one dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Microsoft.Win32;


namespace GlobalConfig
{
    /// <summary>
    /// Manager for directory and file paths in talnorio
    /// </summary>
    public class DirectoryManager
    {
        #region Properties
        public static DirectoryManager Instance
        {
            get { return __Instance ?? (__Instance = new DirectoryManager()); }
        }

        public string DocumentsDir { get; private set; }
        public string InstallationDir { get; }
        public string InstallationSewageImagesDir { get; }
        public string DocumentsLogDir { get; private set; }
        public string DocumentsAsciiDir { get; private set; }
        public string DocumentsProfilerDir { get; private set; }
        public string DocumentsSewageDir { get; private set; }
        #endregion

        #region Constructors
        private DirectoryManager()
        {
            DocumentsDir = null;

            // Opened writable because CreateDirectoriesIfNeeded may store DocumentsDir back into
            // this key.
            using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\talnorio", writable: true))
            {
                // Read and check the documents directory value
                if (regKey != null)
                {
                    string documentsDir = regKey.GetValue("DocumentsDir") as string;
                    // An empty value counts as unset and falls through to the My Documents default
                    // below.
                    if (!string.IsNullOrEmpty(documentsDir))
                        DocumentsDir = documentsDir;
                }
                else
                {
                    // Thrown out of the constructor, so Instance stores nothing and each later
                    // access retries construction and throws again while the key is missing.
                    throw new ApplicationException("talnorio is not installed! No registry entry is found!");
                }

                // Local variable for easier reference
                string installationDir = regKey.GetValue(WELBEBEXRegistryPaths.ValueLocationDir) as string;
                InstallationDir = installationDir;
                // Appended without a separator, so LocationDir must end in a backslash; if the
                // value is absent, the result is the relative path Support\SewageIcons\.
                InstallationSewageImagesDir = installationDir + @"Support\SewageIcons\";

                // Check if documents directory is still null, if it is, construct it at user's documents directory
                if (DocumentsDir == null)
                    DocumentsDir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\" + "TALNORIO Documents" + "\\";

                // Append '\' to the user's home documents directory if needed
                if (DocumentsDir.Last() != '\\')
                    DocumentsDir += "\\";

                // Make sub-directory paths
                DocumentsLogDir = DocumentsDir + "Logs" + "\\";
                // These rely on DocumentsDir ending in a backslash, ensured above: "D:\Docs"
                // becomes "D:\Docs\" and gives "D:\Docs\Logs\".
                DocumentsAsciiDir = DocumentsDir + "ASCII" + "\\";
                DocumentsProfilerDir = DocumentsDir + "Profiler" + "\\";
                DocumentsSewageDir = DocumentsDir + "Sewage" + "\\";

                // Must come after all paths are set, since it checks and creates each of them.
                CreateDirectoriesIfNeeded(regKey);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Creates each missing folder in its own try block so that one failure does not stop the
        /// rest. It gathers every failure message and shows them in one warning dialog instead of
        /// throwing, so construction still completes.
        /// </summary>
        private void CreateDirectoriesIfNeeded(RegistryKey key)
        {
            string errorMessage = "";

            // Check main documents directory
            try
            {
                if (!Directory.Exists(DocumentsDir))
                {
                    Directory.CreateDirectory(DocumentsDir);
                    // The registry value is written only when the main folder was newly created
                    // here; if CreateDirectory throws, this is skipped.
                    key.SetValue("DocumentsDir", DocumentsDir);
                }
            }
            catch (Exception ex)
            {
                errorMessage += "Documents directory can't be created! " + ex.Message + "\n";
            }

            // Check log directory
            try
            {
                if (!Directory.Exists(DocumentsLogDir))
                    Directory.CreateDirectory(DocumentsLogDir);
            }
            catch (Exception ex)
            {
                errorMessage += "Log directory can't be created! " + ex.Message + "\n";
            }

            // Check ASCII exports directory
            try
            {
                if (!Directory.Exists(DocumentsAsciiDir))
                    Directory.CreateDirectory(DocumentsAsciiDir);
            }
            catch (Exception ex)
            {
                errorMessage += "ASCII directory can't be created! " + ex.Message + "\n";
            }

            // Check profile data directory
            try
            {
                if (!Directory.Exists(DocumentsProfilerDir))
                    Directory.CreateDirectory(DocumentsProfilerDir);
            }
            catch (Exception ex)
            {
                errorMessage += "Profile directory can't be created! " + ex.Message + "\n";
            }

            // Check sewage data directory
            try
            {
                if (!Directory.Exists(DocumentsSewageDir))
                    Directory.CreateDirectory(DocumentsSewageDir);
            }
            catch (Exception ex)
            {
                errorMessage += "Sewage directory can't be created! " + ex.Message + "\n";
            }

            // An empty message means every folder already existed or was created.
            if (errorMessage != "")
            {
                // Inform user of the problem if any
                MessageBox.Show(errorMessage, "Problem with creating documents directory", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion

        #region Private members
        /// <summary>
        /// Cached instance; stays null until a constructor call succeeds.
        /// </summary>
        private static DirectoryManager __Instance;
        #endregion
    }
}
