using Profiler.Actions;
using Profiler.Construction;
using Profiler.GeometricObjects;
using System;

namespace Profiler.Loaders
{
    /// <summary>
    /// Action type with no members of its own.
    /// </summary>
    public class LoadProject : Action
    {
    }

    public class ProjectLoade : ConstructionLoader
    {
    }
}
