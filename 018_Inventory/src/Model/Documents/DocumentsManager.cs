/*
 * Copies files into the document directory tree and records each one as a Dokument on the given
 * object. It also removes such entries together with their files. AddDocuments copies a non-shared
 * file into the object's own directory, optionally under a date subdirectory. It copies a shared
 * file once into a common shared folder. It then stores the path relative to the documents base.
 * RemoveDocument drops the entry and deletes the file unless it is shared. It then removes the
 * directory if no files are left in it.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;

namespace Inventory.Model.Documents;

internal class DocumentsManager
{
    /// <summary>
    /// Add new documents to an object.
    /// </summary>
    /// <param name="ab">Object to add the Documents to.</param>
    /// <param name="files">Files to add.</param>
    public static void AddDocuments(AbwassertechnischeAnlagen ab, params FileData[] files)
    {
        if (ab.Lage == null)
            throw new NullReferenceException("Lage information of the Abwassertechnische is null!");

        string OT = ab.Lage.Ortsteilname;
        string str = ab.Lage.Strassenname;
        string id = ab.Objektbezeichnung;
        string subtype = ab.GetSubtypeString();

        foreach (var f in files)
        {
            // Object directory for this file's project; the shared branch overwrites this value.
            string relative = DirectoryStructure.GetObjectDirectoryAbsolutePath(OT, str, id, subtype, f.ProjectName);
            if (f.SharedFile)
            {
                // A source already inside the documents tree is only referenced, not copied again.
                if (!DirectoryStructure.IsDocumentsPath(f.SourceFilePath))
                {
                    string basePath = DirectoryStructure.GetSewageSharedFolderAbsolutePath();
                    string destAbsolute = $"{basePath}{Path.DirectorySeparatorChar}{f.FileName}";
                    FileInfo fi = new FileInfo(destAbsolute);
                    fi.Directory.Create();
                    // An existing destination is not overwritten. The error is logged, and the new
                    // entry still points at the file already there.
                    if (File.Exists(destAbsolute))
                    {
                        MyLog.MyTraceSource.Error($"Destination file exists: {destAbsolute} for source file: {f.SourceFilePath}");
                    }
                    else
                    {
                        File.Copy(f.SourceFilePath, destAbsolute);
                    }

                    relative = $"{DirectoryStructure.SharedDirectory}{Path.DirectorySeparatorChar}{f.FileName}";
                }
                else
                {
                    relative = DirectoryStructure.GetDocumentsRelativePath(f.SourceFilePath);
                }
            }
            else
            {
                // add date subdirectory if set and preserve original file name
                if (f.Date != null)
                {
                    relative += DirectoryStructure.GetDateString(f.Date.Value) + Path.DirectorySeparatorChar;
                    if (!Directory.Exists(relative)) Directory.CreateDirectory(relative);
                }
                relative += f.FileName;

                FileInfo fi = new FileInfo(relative);
                fi.Directory.Create();
                // As in the shared branch, an existing file is kept and only logged.
                if (File.Exists(relative))
                {
                    MyLog.MyTraceSource.Error($"Destination file exists: {relative} for source file: {f.SourceFilePath}");
                }
                else
                {
                    File.Copy(f.SourceFilePath, relative);
                }
                // Converts the destination path into the relative form stored in Dateiname.
                relative = DirectoryStructure.GetDocumentsRelativePath(relative);
            }

            // Each file gets an entry, even when its copy was skipped because the destination
            // existed.
            var new_document = new Dokument(ab);
            new_document.Dateiname = relative;

            ab.Dokuments.Add(new_document);
        }
        
    }

    /// <summary>
    /// Remove a document entry and a file from an Abwassertechnische object.
    /// </summary>
    /// <param name="ab">Object to removed the Document from.</param>
    /// <param name="relativePath">Relative path to the Document.</param>
    public static void RemoveDocument(AbwassertechnischeAnlagen ab, string relativePath)
    {
        // Only the first entry with exactly this path is removed.
        Dokument doc = null;
        foreach (var d in ab.Dokuments)
            if (d.Dateiname == relativePath)
            {
                doc = d;
                break;
            }
        if (doc != null)
            ab.Dokuments.Remove(doc);

        // The file is handled even when no entry matched the path.
        string absolutePath = DirectoryStructure.DocumentsDirectoryBase + relativePath;
        if (DirectoryStructure.IsSharedDirectory(absolutePath))
        {
            // Shared files may be referenced by other objects, so they stay on disk.
        }
        else if (!File.Exists(absolutePath))
        {
            MyLog.MyTraceSource.Error($"File to be deleted not found: {absolutePath}");
        }
        else
        {
            File.Delete(absolutePath);
        }
        // The directory is removed only when it holds no files. If subdirectories remain,
        // Directory.Delete throws IOException, which is logged.
        var dir = Path.GetDirectoryName(absolutePath);
        if(Directory.Exists(dir) && Directory.GetFiles(dir).Length == 0)
        {
            try
            {
                Directory.Delete(dir);
            }
            catch (IOException)
            {
                // dir is not empty or otherwise locked
                MyLog.MyTraceSource.Error($"Directory can't be deleted: {dir}");
            }
        }


        MyLog.MyTraceSource.Information($"Removed document: {relativePath} for object: {ab.Objektbezeichnung}");
    }
}
