namespace Profiler.Loaders
{
    /// <summary>
    /// Common type of the file loaders.
    /// </summary>
    public interface IFileLoad
    {
    }
}
