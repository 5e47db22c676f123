/*
 * Each Resolving subscriber is wrapped in an AssemblyResolve handler that turns the requested name
 * into an AssemblyName. The dictionary keeps the wrapper for each delegate, so remove can detach
 * that same instance.
 */
using System.Collections.Generic;
using System.Reflection;

namespace System.Runtime.Loader
{
    /// <summary>
    /// .NET Framework has no AssemblyLoadContext: its one default context is the application
    /// domain, which loads, lists and resolves assemblies here.
    /// </summary>
    internal class AssemblyLoadContext
    {
        private readonly Dictionary<Func<AssemblyLoadContext, AssemblyName, Assembly>, ResolveEventHandler> handlers = new Dictionary<Func<AssemblyLoadContext, AssemblyName, Assembly>, ResolveEventHandler>();

        public static AssemblyLoadContext Default { get; } = new AssemblyLoadContext();

        public IEnumerable<Assembly> Assemblies => AppDomain.CurrentDomain.GetAssemblies();

        public Assembly LoadFromAssemblyPath(string assemblyPath) => Assembly.LoadFrom(assemblyPath);

        public event Func<AssemblyLoadContext, AssemblyName, Assembly> Resolving
        {
            add
            {
                ResolveEventHandler h = (s, e) => value(this, new AssemblyName(e.Name));
                // Adding the same delegate again replaces the stored wrapper, and remove then
                // detaches only the latest one.
                handlers[value] = h;
                AppDomain.CurrentDomain.AssemblyResolve += h;
            }
            remove
            {
                // Removing a delegate that was never added does nothing.
                if (handlers.TryGetValue(value, out var h))
                    AppDomain.CurrentDomain.AssemblyResolve -= h;
                handlers.Remove(value);
            }
        }
    }
}
