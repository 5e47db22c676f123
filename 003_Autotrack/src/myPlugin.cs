/*
 * Plugin entry point. Initialize hooks a process-wide handler that logs an unhandled exception and
 * shows it in a message box. It also starts the thread manager and answers requests for the
 * assembly named Autotrack with the running assembly when that one has another name. InitializeFor
 * replaces the static service locator with a new one bound to a drawing, registers shared
 * services, loads the last saved vehicles if the file exists, then builds the container.
 */
using Autotrack.Models;
using Autotrack.Models.Blocks;
using Autotrack.Models.Drawing;
using Autotrack.Models.ImportExport;
using Bricscad.ApplicationServices;
using GlobalConfig;
using MyLog;
using System.IO;
using System.Reflection;
using Teigha.Runtime;
using Exception = System.Exception;

namespace Autotrack;

public class myPlugin : IExtensionApplication
{
    public static IServiceLocator DI { get; private set; }
    /// <summary>
    /// Plain concatenation, so the base directory is expected to end with a separator.
    /// </summary>
    public static string DocumentsDir { get; } = DirectoryManager.Instance.DocumentsDir + "Track\\";

    private static string fileNameVehiclesLast = "Last Vehicles.123vh";

    public static string LastVehiclesFilePath => DocumentsDir + fileNameVehiclesLast;

    private static string fileNameVehiclesDefault = "Default Vehicles.123vh";

    void IExtensionApplication.Initialize()
    {
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

        ThreadManager.Initialize();

        AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
        {
            var assemblyName = new AssemblyName(args.Name);
            var dllName = assemblyName.Name;

            // Any other name returns null, which leaves the runtime's normal resolution outcome
            // unchanged.
            if (dllName == "Autotrack")
            {
                Assembly dacDomain = Assembly.GetExecutingAssembly();
                var name1 = dacDomain.GetName().Name;
                if (name1 != "Autotrack")
                {
                    return dacDomain;
                }
            }

            return null;
        };
    }

    public static void InitializeFor(Document doc)
    {
        // Disposing the old locator disposes its provider. Anything still holding it gets
        // ObjectDisposedException.
        DI?.Dispose();
        DI = new ServiceLocator();
        DI.RegisterInstance(ThreadManager.Manager);
        DI.RegisterSingleton<DrawManager>(() => new DrawManager(doc));
        DI.RegisterSingleton<GlobalSettings>();
        DI.RegisterSingleton<VehicleBlockManager>();

        // Created here rather than by the container so it can be filled before Build.
        var bMgr = new BuilderManager();
        DI.RegisterInstance(bMgr);
        DI.RegisterSingleton<ComplexBuilderFactory>();

        var lastFile = LastVehiclesFilePath;
        var needsDefault = false;
        // Defaults are loaded first and the last file is imported over them. A missing file or a
        // failed import leaves the defaults in place.
        bMgr.ResetToDefaults(true, true);

        if (File.Exists(lastFile))
            try
            {
                var import = new BuilderManagerExport();
                import.Import(lastFile, bMgr);
            }
            catch (Exception ex)
            {
                needsDefault = true;
            }
        else
        {
            needsDefault = true;
        }

        // Build freezes GlobalSettings, VehicleBlockManager and ComplexBuilderFactory into
        // instances. DrawManager stays factory-made.
        DI.Build();

        // init
        DI.Get<ThreadManager>();
    }

    private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        MyTraceSource.Critical("Unhandled: " + e?.ExceptionObject?.ToString());
        string str = "Error: " + e?.ExceptionObject;
        System.Windows.MessageBox.Show(str);
    }

    void IExtensionApplication.Terminate()
    {
    }
}
