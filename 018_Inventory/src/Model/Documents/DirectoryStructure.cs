/*
 * Builds and tests paths below a persisted documents base folder. The base is loaded from the
 * application settings on first use, and each assignment appends a trailing separator and saves it
 * back. Object folders are composed as base, Sewage, town_street, object, subtype and an optional
 * procedure, and are created on demand. The other helpers check whether a path lies under the base
 * or the shared folder and convert dates to and from dd.MM.yyyy folder names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Inventory.Model.Documents
{
    class DirectoryStructure
    {
        public static readonly string StreetsDirectory = "Sewage";
        public static readonly string SharedDirectory = StreetsDirectory + System.IO.Path.DirectorySeparatorChar + "Shared";
        static HashSet<char> invalidCharacters = new HashSet<char>(System.IO.Path.GetInvalidFileNameChars());

        static string __DocumentsDirectoryBase = "";
        public static string DocumentsDirectoryBase
        {
            get
            {
                return __DocumentsDirectoryBase;
            }
            set
            {
                __DocumentsDirectoryBase = value;
                // Guarantees the trailing separator that the prefix test and the relative path cut
                // rely on; an empty value becomes a lone separator.
                if (!value.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    __DocumentsDirectoryBase += System.IO.Path.DirectorySeparatorChar;
                Properties.Settings.Default.LastDocumentsDirectory = __DocumentsDirectoryBase;
                Properties.Settings.Default.Save();
            } 
        }

        /// <summary>
        /// Runs before the first member access, so every helper sees the last saved base.
        /// </summary>
        static DirectoryStructure()
        {
            DocumentsDirectoryBase = Properties.Settings.Default.LastDocumentsDirectory;

        }

        public static bool IsSharedDirectory(string absolutePath)
        {
            string path = GetDocumentsRelativePath(absolutePath);
            // Both sides are lowercased, so a path differing from Sewage\Shared only in case still
            // counts as shared. A path outside the base makes GetDocumentsRelativePath throw
            // NotSupportedException.
            path = path.ToLower();
            string shared = SharedDirectory.ToLower();
            return path.StartsWith(shared);
        }

        public static string GetObjectDirectoryAbsolutePath(string town, string street, string objectName, string objectSubType, string procedureName = null)
        {
            string p1 = town + "_" + street;
            // Characters invalid in file names are stripped from the town_street part and the
            // object name, but objectSubType and procedureName are used unchanged.
            p1 = RemoveNonAllowedCharacters(p1);
            string p2 = RemoveNonAllowedCharacters(objectName);
            string path = DocumentsDirectoryBase + StreetsDirectory + System.IO.Path.DirectorySeparatorChar + p1
                + System.IO.Path.DirectorySeparatorChar + p2
                + System.IO.Path.DirectorySeparatorChar + objectSubType + System.IO.Path.DirectorySeparatorChar;
            if (procedureName != null)
                path += procedureName + System.IO.Path.DirectorySeparatorChar;
            // The folder is created if missing, so the caller gets an existing directory whose
            // path ends in a separator.
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
            return path;
        }

        public static string GetSewageSharedFolderAbsolutePath()
        {
            return DocumentsDirectoryBase + SharedDirectory + System.IO.Path.DirectorySeparatorChar;
        }


        public static bool IsDocumentsPath(string path)
        {
            // Appending the separator lets the base folder itself, given without its trailing
            // separator, still pass the prefix test, which ignores case.
            if (!path.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                path += System.IO.Path.DirectorySeparatorChar;
            return path.StartsWith(DocumentsDirectoryBase, true, System.Globalization.CultureInfo.CurrentCulture);
        }

        public static string GetDocumentsRelativePath(string path)
        {
            if (!IsDocumentsPath(path))
                throw new NotSupportedException("Path is not subtree of documents path");
            return path.Substring(DocumentsDirectoryBase.Length);
        }

        static string RemoveNonAllowedCharacters(string source)
        {
            // Invalid characters are removed rather than replaced, so on Windows "A/B" becomes
            // "AB".
            string dest = new string(source.Where(x => !invalidCharacters.Contains(x)).ToArray());
            return dest;
        }

        public static string GetDateString(DateTime dt)
        {
            // Produces the same two-digit day, two-digit month and four-digit year layout that
            // GetDateFromFolderName searches for.
            string result = dt.ToString("dd.MM.yyyy");
            return result;
        }

        public static bool IsDateFolderName(string directory)
        {
            return GetDateFromFolderName(directory) != null;
        }

        public static string GetDateFromFolderName(string directory)
        {
            if (string.IsNullOrEmpty(directory) || directory == System.IO.Path.DirectorySeparatorChar.ToString())
                return null;
            string path = directory;
            if (path[path.Length - 1] == System.IO.Path.DirectorySeparatorChar)
                path = path.Substring(0, path.Length - 1);
            // Only the last path segment is examined; the trailing separator is cut first so a
            // folder path ending in one still yields its own name.
            path = path.Substring(path.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
            // The pattern is not anchored and checks digits only, so a name merely containing such
            // a sequence matches and only the matched part is returned, with no range check on day
            // or month.
            string pattern = @"[0-9]{2}\.[0-9]{2}\.[0-9]{4}";
            Regex r = new Regex(pattern);
            Match m = r.Match(path);
            if (m.Success)
                return m.Value;
            return null;
        }
    }
}
