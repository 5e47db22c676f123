using Profiler.Actions;
using Profiler.Construction;
using System;

namespace Profiler.Loaders
{
    /// <summary>
    /// Action type with no members of its own.
    /// </summary>
    public class LoadProject : Actions.Action
    {
        // Projects load through Project.LoadProject; as an action, LOAD_PROJECT is not supported.
        public override void Execute() { throw new NotSupportedException(); }
    }

    public class ProjectLoade : ConstructionLoader
    {
    }
}
