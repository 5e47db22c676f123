/*
 * Empty base class that several form text classes derive from.
 */
namespace Profiler.Language
{
    public class TextBase
    {
    }
}
