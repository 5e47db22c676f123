using System.IO;

namespace _123ASCII.ASCII;

class CoordinateFileLoad
{
    /// <summary>
    /// Loaded gsi file name
    /// </summary>
    internal string? LoadedFileName { get; private set; }

    /// <summary>
    /// Total read lines in file
    /// </summary>
    internal int TotalLines { get; private set; }

    /// <summary>
    /// Loaded gsi lines
    /// </summary>
    internal string[]? AllLines { get; private set; }


    /// <summary>
    /// Process open and data load from gsi file
    /// </summary>
    /// <param name="fileName">gsi file</param>
    /// <returns>true - no error<br/>false - fail</returns>
    public bool LoadFile(string fileName)
    {
        // Clears the previous state first, so a failed read leaves no stale file name behind.
        LoadedFileName = "";
        AllLines = null;

        // Throws on a missing or unreadable file rather than returning false, and the file is
        // recorded as last used only after a successful read.
        AllLines = File.ReadAllLines(fileName);
        FileHandler.Instance.SetLastUsedInputFile(fileName);

        if (AllLines == null)  return false;

        LoadedFileName = fileName;
        return true;
    }
}
