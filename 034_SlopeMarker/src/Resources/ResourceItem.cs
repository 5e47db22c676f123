/*
 * Pairs an embedded resource's name, with its path prefix removed by the loader, with its text.
 */
namespace SlopeMarker.Resources;

internal class ResourceItem
{
    public string FileName { get; set; }

    public string Content { get; set; }

    public ResourceItem(string fileName, string content)
    {
        FileName = fileName;
        Content = content;
    }
}
