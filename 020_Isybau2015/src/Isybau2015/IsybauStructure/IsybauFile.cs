/*
 * Holds a file path as given and its bare name, derived once through Path.GetFileName.
 */
namespace Isybau2015.IsybauStructure
{
    public class IsybauFile
    {
	public IsybauFile(string fileName)
	{
	    FullFileName = fileName;
	    FileName = System.IO.Path.GetFileName(fileName);
	}
	public string FullFileName { get; private set; }
	public string FileName { get; private set; }
    }
}
