/*
 * Tests the loader add-in, which finds the main plug-in under Libraries_8/Bricscad beside its own
 * file and loads it. The first test builds a temp folder with a compiled one-class
 * LoaderBricscad.dll, calls Initialize in an isolated domain and checks that this exact file got
 * loaded. The second copies the real plug-in build and runs the CAD host with queued commands,
 * then looks for the dialog titles in the output.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Bricscad.ApplicationServices;
using Teigha.Runtime;
using Xunit;

namespace Tests.CadBaseLoader
{
    [Collection("CadHost")]
    public class PluginLoaderTests
    {
        [Fact]
        public void InitializeLoadsTheMainPluginFromItsLibrariesFolder()
        {
            // In a domain of its own: the empty LoaderBricscad.dll must not stand in for the real one
            // in the tests of 026.
            Assert.Equal("loaded", Isolated.Run(LoadInOwnDomain));
        }

        static void LoadInOwnDomain()
        {
            // The add-in in a folder of its own, beside Libraries_8 and Libraries_8/Bricscad, which holds
            // an (empty) main plug-in LoaderBricscad.dll.
            var root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var platform = Path.Combine(root, "Libraries_8", "Bricscad");
            Directory.CreateDirectory(platform);
            var loader = Path.Combine(root, "CadBaseLoader.dll");
            var testsBin = Path.GetDirectoryName(new Uri(typeof(PluginLoaderTests).Assembly.CodeBase).LocalPath);
            // The loader's build folder is found by swapping tests/bin for 025_CadBaseLoader/bin
            // in the test output path, which relies on both builds sharing that layout.
            File.Copy(testsBin.Replace(Path.Combine("tests", "bin"), Path.Combine("025_CadBaseLoader", "bin")) + "/CadBaseLoader.dll", loader);
            File.Copy(new Uri(typeof(MyLog.MyTraceSource).Assembly.CodeBase).LocalPath, Path.Combine(root, "Libraries_8", "MyLog.dll"));
            var main = Path.Combine(platform, "LoaderBricscad.dll");
            // Written to disk (GenerateInMemory false) so that a real file exists at the path the
            // loader searches.
            var compiled = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new System.CodeDom.Compiler.CompilerParameters { OutputAssembly = main, GenerateInMemory = false }, "public class LoaderBricscadPlugin { }");
            // Stops at the first compiler error with its text.
            if (compiled.Errors.Count > 0) throw new InvalidOperationException(compiled.Errors[0].ToString());
            Application.DocumentManager.Add("");

            // Loaded from the copied location, so the loader sees the temp folder as its home.
            var plugin = (IExtensionApplication)Activator.CreateInstance(Assembly.LoadFrom(loader).GetType("CadBaseLoader.MyPlugin"));
            plugin.Initialize();

            // Matched by full path with ordinal comparison; dynamic assemblies are skipped because
            // they have no file location.
            bool loaded = AppDomain.CurrentDomain.GetAssemblies().Any(a => !a.IsDynamic && string.Equals(Path.GetFullPath(a.Location), Path.GetFullPath(main), StringComparison.Ordinal));
            Isolated.Return(loaded ? "loaded" : "not loaded");
        }

        [Fact]
        public void HostStartedWithTheLoaderRunsTheCommandsTheMainPluginMakesAtItsStart()
        {
            // CadBaseLoader.dll beside Libraries_8 (MyLog.dll) and Libraries_8/Bricscad (the main plug-in as built)
            var root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var testsBin = Path.GetDirectoryName(new Uri(typeof(PluginLoaderTests).Assembly.CodeBase).LocalPath);
            var main = testsBin.Replace(Path.Combine("tests", "bin"), Path.Combine("026_CadPlugin", "bin"));
            Directory.CreateDirectory(Path.Combine(root, "Libraries_8", "Bricscad"));
            // Every DLL of the plug-in build goes to Libraries_8/Bricscad, and MyLog.dll one level
            // up.
            foreach (var f in Directory.GetFiles(main, "*.dll")) File.Copy(f, Path.Combine(root, "Libraries_8", "Bricscad", Path.GetFileName(f)));
            File.Copy(Path.Combine(main, "MyLog.dll"), Path.Combine(root, "Libraries_8", "MyLog.dll"));
            File.Copy(testsBin.Replace(Path.Combine("tests", "bin"), Path.Combine("025_CadBaseLoader", "bin")) + "/CadBaseLoader.dll", Path.Combine(root, "CadBaseLoader.dll"));
            var input = new System.Collections.Generic.Queue<string>(new[] { "123DC", "*", "123Inventary", "*", "QUIT" });
            var output = new StringWriter();
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : null;
            Application.Output = output;
            try
            {
                CadHost.Host.Start(new[] { Path.Combine(root, "CadBaseLoader.dll") });
                CadHost.Host.Run();
            }
            finally { Application.Output = Console.Out; }
            Assert.Contains("Dialog \"DcDialog\"", output.ToString());
            Assert.Contains("Dialog \"INVENTARY - Kanalmanagement\"", output.ToString());
        }
    }
}
