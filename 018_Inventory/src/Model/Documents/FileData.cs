namespace Inventory.Model.Documents;

internal class FileData
{
    /// <summary>
    /// Absolute path to the file.
    /// </summary>
    public string SourceFilePath { get; private set; }
    /// <summary>
    /// File name when target copy.
    /// </summary>
    public string FileName { get; set; }
    /// <summary>
    /// Name of the project when target copy.
    /// </summary>
    public string ProjectName { get; set; }
    /// <summary>
    /// true to copy to shared directory, false copy to class directory.
    /// </summary>
    public bool SharedFile { get; set; }
    /// <summary>
    /// Give the object a subdirectory based on date.
    /// No need to use this in most cases.
    /// </summary>
    public DateTime? Date { get; set; }

    /// <summary>
    /// Target name defaults to the source file name; pass destFileName to store under another name.
    /// </summary>
    public void SetSourceFile(string source, string? destFileName = null)
    {
        SourceFilePath = source;
        if (destFileName != null)
            FileName = destFileName;
        else FileName = Path.GetFileName(source);
    }
}
