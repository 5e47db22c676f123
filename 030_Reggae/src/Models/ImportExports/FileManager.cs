/*
 * Lists the files in the two directories that IOSettings supplies. It returns full paths of
 * top-level files only, or an empty list when the directory does not exist.
 */
using System.Collections.Generic;
using System.IO;

namespace Reggae.Models.ImportExports
{
    public class FileManager
    {
        public static IEnumerable<string> LoadDefaultFiles()
        {
            return loadFileNames(IOSettings.DefaultDirectory);
        }

        public static IEnumerable<string> LoadDocumentFiles()
        {
            return loadFileNames(IOSettings.DocumentsDirectory);
        }

        private static IEnumerable<string> loadFileNames(string dirPath)
        {
            List<string> files = new List<string>();
            // An empty DocumentsDirectory fails this check, so the list comes back empty.
            if (Directory.Exists(dirPath))
            {
                files.AddRange(Directory.GetFiles(dirPath));
            }

            return files;
        }
    }
}
