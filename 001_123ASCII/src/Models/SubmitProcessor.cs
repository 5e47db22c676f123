/*
 * Chooses a format for a processed file by its extension: SourceFileProcessor picks an
 * IProcessFileManager, which fills in file.Format.
 */
using System.IO;

namespace _123ASCII.Models;

public class ProcessedFile
{
    public required string FileName { get; set; }

    public required string Data { get; set; }

    public LoadSave.FormatData? Format { get; set; }

}

public class SourceFileProcessor
{
    public void Process(ProcessedFile file)
    {
        
        // The match is case-sensitive, so ".GSI" gets no manager; a name without an extension
        // gives an empty string and is left unchanged.
        string? extensionWithoutDot = Path.GetExtension(file.FileName)?.TrimStart('.');
        IProcessFileManager? manager = null;

        switch(extensionWithoutDot)
        {
            case "gsi":
                manager = new GisFile();
                break;
        }
        
        if(manager == null) return;
        manager.Apply(file);
    }
}

public class GisFile : IProcessFileManager
{
    public void Apply(ProcessedFile file)
    {
        // Only Divider and Value are set; every other property keeps its FormatData default.
        var format = new LoadSave.FormatData()
        {
            Divider = ColumnDivider.CustomFormat,
            Value = "0, 4, 6"
        };

        file.Format = format;
    }
}

public interface IProcessFileManager
{
    void Apply(ProcessedFile file);
}
