/*
 * Declares Format066 as an IFileLoad implementation with no members of its own.
 */
using System.Runtime.InteropServices.ComTypes;
using Format066Holder;
using Profiler.Actions;
using Profiler.Enums;
using Profiler.Construction;

namespace Profiler.Loaders
{
    public class Format066 :  IFileLoad
    {
    }
}
