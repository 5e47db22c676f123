/*
 * Entry point of the plugin in the CAD host. The static constructor prepares three small C#
 * sources, each declaring one command that forwards to a stored Action, starts recording assembly
 * loads and loads the dependency-injection modules. Initialize wires object and command events for
 * every open and later document, compiles those sources, initializes the toolbars, runs the tests,
 * loads the CUI file once and logs the recorded loads. Terminate calls each compiled class's
 * Dispose to drop its Action. The hatch and linetype toolbars receive every object change and
 * erasure, plus an ApplyUpdates call after each command.
 */
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Teigha.Runtime;
using Bricscad;
using Bricscad.ApplicationServices;
using BlocksAttributes;
using SharedUtilities.GlobalDependencyInjection;
using CadPlugin.Common;
using CadPlugin.Tests;
using CadPlugin.LinetypeToolbars.Persistence;

namespace CadPlugin
{
    public class MyPlugin : IExtensionApplication
    {
        #region Assemblies code
        static string inventoryClass;
        static string dynamicCurvesClass;
        static string dtmFastClass;

        static Assembly inventoryAssembly;
        static Assembly dynamicCurvesAssembly;
        static Assembly dtmFastAssembly;
        #endregion

        /// <summary>
        /// Filled by CurrentDomain_AssemblyLoad from static construction on, and written to the log
        /// only by FlushMessages once logging is initialized.
        /// </summary>
        static List<string> loadedAssemblies;

        static void LoadModules()
        {
            Console.WriteLine("LOADING MODULES MANUALLY!!!");
        }

        static MyPlugin()
        {
            // Each source keeps its Action in a static field that init sets, the command invokes
            // and Dispose clears; the name given in CommandMethod is what the user types.
            inventoryClass = "using Teigha.Runtime;" +
                "using System;" +
                "[assembly: CommandClass(typeof(CadPlugin_Compiled.Sewage))]" +

                "namespace CadPlugin_Compiled" +
                "{" +
                "public class Sewage" +
                "{" +
                "private static Action call;" +
                "public static void init(Action a)" +
                "{" +
                "call = a;" +
                "}" +
                "[CommandMethod(\"123Inventary\")]" +
                "public static void Command_123Inventory()" +
                "{" +
                "call.Invoke();" +
                "}" +

                "public static void Dispose()" +
                "{" +
                "call = null;" +
                "}" +

                "}" +
                "}";

            dynamicCurvesClass = "using Teigha.Runtime;" +
                "using System;" +
                "[assembly: CommandClass(typeof(CadPlugin_Compiled.DynamicCurves))]" +

                "namespace CadPlugin_Compiled" +
                "{" +
                "public class DynamicCurves" +
                "{" +
                "private static Action call;" +
                "public static void init(Action a)" +
                "{" +
                "call = a;" +
                "}" +

                "[CommandMethod(\"123DC\")]" +
                "public static void Command_123DynamicalCurves()" +
                "{" +
                "call.Invoke();" +
                "}" +

                "public static void Dispose()" +
                "{" +
                "call = null;" +
                "}" +

                "}" +
                "}";


            dtmFastClass = "using Teigha.Runtime;" +
                "using System;" +
                "[assembly: CommandClass(typeof(CadPlugin_Compiled.DTMFast))]" +

                "namespace CadPlugin_Compiled" +
                "{" +
                "public class DTMFast" +
                "{" +
                "private static Action call;" +
                "public static void init(Action a)" +
                "{" +
                "call = a;" +
                "}" +

                "[CommandMethod(\"123DTM_NEW\")]" +
                "public static void Command_123DTMFast()" +
                "{" +
                "call.Invoke();" +
                "}" +

                "public static void Dispose()" +
                "{" +
                "call = null;" +
                "}" +

                "}" +

                "}";




            // These stay null until Initialize compiles them; Terminate skips any that are still
            // null, such as one whose compile failed.
            inventoryAssembly = null;
            dynamicCurvesAssembly = null;
            dtmFastAssembly = null;
            loadedAssemblies = new List<string>();

            // Subscribed before the DI modules load, so assemblies loaded from here on, including
            // any the modules pull in, are recorded.
            AppDomain.CurrentDomain.AssemblyLoad += CurrentDomain_AssemblyLoad;

            // Where WPF is absent (Mono) the load goes on without it.
            try { SetResourceAssembly(); } catch (System.IO.FileNotFoundException) { }

            GlobalDI.LoadModule<DIModule>();
            GlobalDI.LoadModuleCad<DIModuleCad>();
        }

        /// <summary>
        /// Kept in its own method so that a missing WPF assembly surfaces as FileNotFoundException
        /// when this method is compiled, inside the caller's try, rather than failing the whole
        /// static constructor.
        /// </summary>
        static void SetResourceAssembly() => System.Windows.Application.ResourceAssembly = Assembly.GetExecutingAssembly();

        /// <summary>
        /// Compiles one of the command class sources in memory and hands its command the action to run;
        /// the host registers the command when the compiled assembly loads. A failed compile is logged
        /// and leaves that command out.
        /// </summary>
        static Assembly CompileCommandClass(string source, string typeName, Action call)
        {
            // System.dll and the host runtime assembly are referenced because the sources use
            // Action and the CommandClass and CommandMethod attributes.
            var options = new System.CodeDom.Compiler.CompilerParameters { GenerateInMemory = true };
            options.ReferencedAssemblies.Add("System.dll");
            options.ReferencedAssemblies.Add(typeof(CommandMethodAttribute).Assembly.Location);
            var result = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options, source);
            if (result.Errors.HasErrors)
            {
                MyLog.MyTraceSource.Warning($"Unable to compile {typeName}: {result.Errors[0].ErrorText}");
                return null;
            }
            // init is called through reflection because the compiled type exists only at run time.
            result.CompiledAssembly.GetType(typeName).GetMethod("init").Invoke(null, new object[] { call });
            return result.CompiledAssembly;
        }

        static void FlushMessages()
        {
            MyLog.MyTraceSource.Initialize();
            // A copy is iterated because logging may load assemblies, and the load handler would
            // then modify the list during the foreach and throw.
            var messages = loadedAssemblies.ToArray();
            foreach (var msg in messages)
                MyLog.MyTraceSource.Information(msg);
        }

        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            return null;
        }

        static void CurrentDomain_UnhandledException(object sender, System.UnhandledExceptionEventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("EXCEPTION " + e?.ToString());
        }

        static void CurrentDomain_FirstChanceException(object sender, FirstChanceExceptionEventArgs e)
        {
            Debug.WriteLine("First change exception" + e.Exception?.ToString());
        }

        static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            // Each entry carries the load time and the assembly's full name.
            loadedAssemblies.Add("Time: " + DateTime.Now.ToString() + "Asembly loaded: " + args.LoadedAssembly.FullName);
        }

        #region Interface implementation
        void IExtensionApplication.Initialize()
        {
            // Subscribing before the loop covers documents created later, while the loop covers
            // those already open.
            Application.DocumentManager.DocumentCreated += DocumentManager_DocumentCreated;
            foreach (Document doc in Application.DocumentManager)
            {
                InitiDocument(doc);
            }

            var blockAttributePlugin = new AttributePlugin();
            blockAttributePlugin.Initialize();

            // The actions are lambdas, so the active document is looked up when the command runs,
            // not at initialization.
            inventoryAssembly = CompileCommandClass(inventoryClass, "CadPlugin_Compiled.Sewage", () => Commands.InventoryCommands.StartCommand(Application.DocumentManager.MdiActiveDocument));
            dynamicCurvesAssembly = CompileCommandClass(dynamicCurvesClass, "CadPlugin_Compiled.DynamicCurves", () => new global::DynamicCurves.MyCommands().CommandDC());
            // the terrain model stays behind its activation
            dtmFastAssembly = CompileCommandClass(dtmFastClass, "CadPlugin_Compiled.DTMFast", () => { if (dtm_protection.ActivationManager.CheckActivation()) new global::DTM.MyCommands().CommandDtm(); });

            Commands.HatchToolbar.ApplicationInitialized();
            Commands.LinetypeToolbar.ApplicationInitialized();

            TestManager.RunTests();

            LoadCui();
            // Runs last, so assembly loads caused by all earlier steps are included.
            FlushMessages();
        }

        public static void LoadCui()
        {
            try
            {
                // A missing key leaves regKey null, and the resulting exception is caught and
                // logged below like any other failure.
                using (var regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\talnorio", true))
                {
                    // CuiLoaded is written before the load is attempted, so the load is tried at
                    // most once per user even if it then fails.
                    var val = regKey.GetValue("CuiLoaded");
                    if (val != null) return;

                    regKey.SetValue("CuiLoaded", 0);

                    var location = regKey.GetValue("LocationDir") as string;
                    string cuiFile = location + @"Support\";

                    // For version 3.8 the name ends in "talnorio 3.8-white.cui".
                    cuiFile = cuiFile + "talnorio " + CadPlugin.Version.Major + "." + CadPlugin.Version.Minor + "-white.cui";

                    // Backslashes are doubled because the path goes inside a LISP string, where a
                    // backslash escapes the next character.
                    cuiFile = cuiFile.Replace(@"\", @"\\");
                    // The command is queued to the active document and runs after the current code
                    // returns.
                    Application.DocumentManager.MdiActiveDocument.SendStringToExecute($"(command \"_.cuiload\" \"{cuiFile}\")\n", false, false, false);
                }
            }
            catch (System.Exception e)
            {
                MyLog.MyTraceSource.Warning($"Unable to load cui file. {e.Message}");
            }
        }

        /// <summary>
        /// Every erased object in a wired database is passed to both toolbar plugins.
        /// </summary>
        private void Database_ObjectErased(object sender, Teigha.DatabaseServices.ObjectErasedEventArgs e)
        {
            CadPlugin.HatchToolbars.HatchPlugin.ObjectErased(e.DBObject);
            CadPlugin.LinetypeToolbars.LinetypePlugin.ObjectErased(e.DBObject);
        }

        /// <summary>
        /// Calls both plugins' ApplyUpdates once after every command in any wired document,
        /// alongside the per-object ObjectUpdated calls made while the command ran.
        /// </summary>
        private void MdiActiveDocument_CommandEnded(object sender, CommandEventArgs e)
        {
            CadPlugin.HatchToolbars.HatchPlugin.ApplyUpdates();
            CadPlugin.LinetypeToolbars.LinetypePlugin.ApplyUpdates();
        }

        private void Database_ObjectModified(object sender, Teigha.DatabaseServices.ObjectEventArgs e)
        {
            CadPlugin.HatchToolbars.HatchPlugin.ObjectUpdated(e.DBObject);
            CadPlugin.LinetypeToolbars.LinetypePlugin.ObjectUpdated(e.DBObject);
        }

        /// <summary>
        /// Wires one document: open ones from Initialize and new ones from DocumentCreated;
        /// MyCommands also receives each document's CommandEnded.
        /// </summary>
        private void InitiDocument(Document doc)
        {
            doc.Database.ObjectModified += Database_ObjectModified;
            doc.Database.ObjectErased += Database_ObjectErased;

            doc.CommandEnded += MyCommands.MdiActiveDocument_CommandEnded;
            doc.CommandEnded += MdiActiveDocument_CommandEnded;
        }

        private void DocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs e)
        {
            InitiDocument(e.Document);
        }

        /// <summary>
        /// Each Dispose is invoked through reflection in its own try, so a failure for one compiled
        /// class does not stop the others from being cleared.
        /// </summary>
        void IExtensionApplication.Terminate()
        {
            try
            {
                if (inventoryAssembly != null)
                {
                    Type personType = inventoryAssembly.GetType("CadPlugin_Compiled.Sewage");
                    MethodInfo methodInfo = personType.GetMethod("Dispose", BindingFlags.Static | BindingFlags.Public);
                    methodInfo.Invoke(null, null);
                    inventoryAssembly = null;
                }
            }
            catch (System.Exception) { }

            try
            {
                if (dynamicCurvesAssembly != null)
                {
                    Type personType = dynamicCurvesAssembly.GetType("CadPlugin_Compiled.DynamicCurves");
                    MethodInfo methodInfo = personType.GetMethod("Dispose", BindingFlags.Static | BindingFlags.Public);
                    methodInfo.Invoke(null, null);
                    dynamicCurvesAssembly = null;
                }
            }
            catch (System.Exception) { }

            try
            {
                if (dtmFastAssembly != null)
                {
                    Type personType = dtmFastAssembly.GetType("CadPlugin_Compiled.DTMFast");
                    MethodInfo methodInfo = personType.GetMethod("Dispose", BindingFlags.Static | BindingFlags.Public);
                    methodInfo.Invoke(null, null);
                    dtmFastAssembly = null;
                }
            }
            catch (System.Exception) { }
        }
        #endregion
    }
}
