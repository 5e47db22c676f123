/*
 * Loads a main plugin and its dependencies into the default load context from a Libraries_8 folder
 * next to this assembly, with a Bricscad subfolder as a second place to look. The static
 * constructor fixes both folders and fails if either is missing. LoadMainPlugin registers a
 * Resolving handler first, then loads MyLog and the plugin. Later lookups the runtime cannot
 * satisfy come back through Default_Resolving, which reuses an already loaded assembly or searches
 * the same two folders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.IO;
using System.Diagnostics;

internal class PluginLoader
{
    /// <summary>
    /// Set once by the static constructor; findAssemblyFilePath looks here first, then in
    /// pathPluginPlatform.
    /// </summary>
    private static string pathPlugin;
    private static string pathPluginPlatform;
    private static string pluginName;

    /// <summary>
    /// Both lists are only appended to, recording every resolve request and every assembly the
    /// handler loaded.
    /// </summary>
    private static List<AssemblyName> resolvingAssemblies = new List<AssemblyName>();
    private static List<Assembly> loadedAssemblies = new List<Assembly>();

    static PluginLoader()
    {
        string platformTrimmed = "Bricscad"; 
        pluginName = "LoaderBricscad";
        string pathPluginsRoot = Assembly.GetExecutingAssembly().Location;
        pathPluginsRoot = Path.GetDirectoryName(pathPluginsRoot);

        pathPlugin = Path.Combine(pathPluginsRoot, "Libraries_8");
        pathPluginPlatform = Path.Combine(pathPlugin, platformTrimmed);

        // A throw here escapes the type initializer, so the first use of PluginLoader fails with
        // TypeInitializationException.
        if (!Directory.Exists(pathPlugin))
            throw new DirectoryNotFoundException(pathPlugin);
        if (!Directory.Exists(pathPluginPlatform))
            throw new DirectoryNotFoundException(pathPluginPlatform);
    }

    /// <summary>
    /// For "Foo" it tries Libraries_8/Foo.dll, then Libraries_8/Bricscad/Foo.dll, and returns null
    /// when neither file exists.
    /// </summary>
    private static string? findAssemblyFilePath(string assemblyName)
    {
        string filename = assemblyName + ".dll";
        string assemblyFilePath = Path.Combine(PluginLoader.pathPlugin, filename);
        if (File.Exists(assemblyFilePath))
            return assemblyFilePath;

        assemblyFilePath = Path.Combine(PluginLoader.pathPluginPlatform, filename);
        if (File.Exists(assemblyFilePath))
            return assemblyFilePath;

        return null;
    }

    /// <summary>
    /// Runs only for names the default context could not bind itself, and returns null to let
    /// binding fail.
    /// </summary>
    static Assembly? Default_Resolving(AssemblyLoadContext context, AssemblyName assemblyName)
    {
        string simpleName = assemblyName.Name;

        Debug.WriteLine("Resolving: " + simpleName);
        resolvingAssemblies.Add(assemblyName);

        // Matches by simple name alone, so any already loaded version is returned regardless of
        // the requested version.
        Assembly? loaded = context.Assemblies.FirstOrDefault(a => a.GetName().Name == simpleName);
        if (loaded != null)
            return loaded;

        string? filePath = findAssemblyFilePath(simpleName);
        if (filePath != null)
        {
            try
            {
                Assembly section = context.LoadFromAssemblyPath(filePath);
                Console.WriteLine("Loaded: '" + simpleName + "' from: " + filePath);
                loadedAssemblies.Add(section);
                MyLog.MyTraceSource.Information("Loaded: " + filePath);
                return section;
            }
            catch (Exception ex)
            {
                // A load failure is only printed, then falls through to the warning and a null
                // result.
                Console.WriteLine($"Unable to load: {simpleName} from: '{filePath}' with error: {ex.Message}");
            }
        }

        MyLog.MyTraceSource.Warning("Unable to find assembly file for: "+simpleName);
        return null;
    }
    public static void LoadMainPlugin()
    {
        try
        {
            // Registered before any load so the plugin's dependencies resolve through this
            // handler.
            AssemblyLoadContext.Default.Resolving += Default_Resolving;
            string myLogName = "MyLog";
            // MyLog is loaded before the plugin so the handler's own calls into MyLog find it in
            // the default context.
            string? myLogFilePath = findAssemblyFilePath(myLogName);
            LoadAssembly(myLogName, myLogFilePath);

            string? pluginFilePath = findAssemblyFilePath(pluginName);
            // A null path makes LoadFromAssemblyPath throw, which the catch below reports.
            LoadAssembly(pluginName, pluginFilePath);
        }
        catch (Exception ex)
        {
            string msg = "Failed loading plugin: " + ex.Message;
            Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(msg);
        }
    }

    public static void LoadModules()
    {
        string[] modules = { "SharedUtilities", "SewageUtilities" };
        foreach (string assemblyName in modules)
        {
            string? moduleFilePath = findAssemblyFilePath(assemblyName);
            if (moduleFilePath == null)
            {
                // A missing file stops the loop, so modules after it are not loaded.
                throw new FileNotFoundException("module");
            }
            LoadAssembly(assemblyName, moduleFilePath);
        }
    }

    private static void LoadAssembly(string assemblyName, string filePath)
    {
        var assemblies = AssemblyLoadContext.Default.Assemblies.Where(x => x.GetName().Name == assemblyName).ToList();
        // Skips loading when an assembly with this simple name is already in the default context,
        // making repeated calls harmless.
        if (assemblies.Any()) return;
        AssemblyLoadContext.Default.LoadFromAssemblyPath(filePath);
    }
}
