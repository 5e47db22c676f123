/*
 * Reads as text every embedded resource whose name contains the assembly name followed by
 * .Resources.TestGroups. and returns them sorted by resource name. Each item is labelled with the
 * name left after that prefix is removed.
 */
using System.IO;

using System.Reflection;
using System.Windows;

namespace SlopeMarker.Resources;

/// <summary>
/// Loads embedded group files.
/// </summary>
internal class ResourceLoader
{
    /// <summary>
    /// Loads all standard groups.
    /// </summary>
    public static IEnumerable<ResourceItem> LoadAll()
    {
        var result = new List<ResourceItem>();

        var assembly = Assembly.GetExecutingAssembly();
        var projectName = assembly.GetName().Name;
        // Example: for an assembly named SlopeMarker, a resource
        // SlopeMarker.Resources.TestGroups.a.json yields the file name a.json.
        var resourcePath = $"{projectName}.Resources.TestGroups.";
        var orderedFun =
            assembly.GetManifestResourceNames()
            .Where(x => x.Contains(resourcePath))
            .OrderBy(x => x);

        var resourceList = orderedFun.ToArray();

        foreach (var i in resourceList)
        {
            // An exception while reading one resource drops only that item, and the remaining
            // resources still load.
            try
            {
                var fileName = i.Replace(resourcePath, "");

                Stream stream = assembly.GetManifestResourceStream(i);
                stream.Position = 0;

                var resourceContent = new StreamReader(stream).ReadToEnd();
                result.Add(new ResourceItem(fileName, resourceContent));
            }
            catch
            { }
        }

        return result;
    }
}
