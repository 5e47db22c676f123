/*
 * Declares a file loader that implements IFileLoad and adds no members of its own.
 */
using Profiler.Construction;

namespace Profiler.Loaders
{
    public class ConstructionLoader : IFileLoad
        
    {
    }
}
