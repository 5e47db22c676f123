/*
 * Process-wide service registry. Modules add registrations to the shared Services collection, and
 * Get resolves services from a provider built lazily from that collection. Loading any module
 * clears the cached provider, so the next Get builds a new one that includes the new
 * registrations.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;

namespace SharedUtilities.GlobalDependencyInjection;

public class GlobalDI
{
    private static readonly HashSet<string> loadedModules = new();
    public static IServiceCollection Services { get; } = new ServiceCollection();
    private static IServiceProvider? provider;
    private static IServiceProvider Provider => provider ??= Services.BuildServiceProvider();

    public static void Rebuild() => provider = null;

    public static void LoadModule<T>() where T : global::GlobalDependencyInjection.BaseDIModule
    {
        // Runs on every call; only LoadModuleCad consults loadedModules.
        var module = (global::GlobalDependencyInjection.BaseDIModule)Activator.CreateInstance(typeof(T));
        module.Load(Services);
        loadedModules.Add(typeof(T).Name);
        Rebuild();
    }
    public static void LoadModuleCad<T>() where T : global::GlobalDependencyInjection.BaseDiModuleCad
    {
        var type = typeof(T);
        // Keyed by the simple type name, so a repeated load of the same type is skipped.
        if (loadedModules.Contains(type.Name))
            return;
        var module = (global::GlobalDependencyInjection.BaseDiModuleCad)Activator.CreateInstance(type);
        module.Load(Services);
        loadedModules.Add(type.Name);
        Rebuild();
    }

    public static T Get<T>()
    {
        T t = default;
        // GetRequiredService throws when T is not registered.
        t = Provider.GetRequiredService<T>();
        return t;
    }
}
