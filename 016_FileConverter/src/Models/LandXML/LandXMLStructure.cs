/*
 * Holds the axes read from one LandXML source file, along with its name.
 */
namespace FileConverter.Models.LandXML;

class LandXMLStructure
{
    public string SourceFileName { get; }
    public List<LandXMLAxis> Axes { get; } = new();

    public LandXMLStructure(string sourceFileName = "")
    {
        SourceFileName = sourceFileName;
    }
}
