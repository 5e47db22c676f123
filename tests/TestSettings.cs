using System;
using Xunit;

// Tests share the per-user registry (HKCU\Software\talnorio) and process-wide singletons, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs a static method in a new application domain, so that the singletons it builds
    /// (DirectoryManager, ConfigManager, MyTraceSource) start from the registry as the test set it.
    /// </summary>
    public static class Isolated
    {
        public static string Run(CrossAppDomainDelegate action)
        {
            AppDomain domain = AppDomain.CreateDomain("isolated", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(action);
                return domain.GetData("result") as string;
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        public static void Return(string result) => AppDomain.CurrentDomain.SetData("result", result);
    }
}

namespace Tests
{
    /// <summary>Answers a Mono file dialog with a file name, as a user typing it and pressing its button.</summary>
    public static class FileDialogAnswer
    {
        const System.Reflection.BindingFlags Any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;

        public static void Answer(System.Windows.Forms.FileDialog fd, string file)
        {
            // Mono lists the folder on a worker thread that invokes the dialog: its messages are handled until that thread has ended
            var vfs = typeof(System.Windows.Forms.FileDialog).GetField("vfs", Any)?.GetValue(fd);
            var end = DateTime.Now.AddSeconds(3);
            while (vfs != null && DateTime.Now < end && (!(vfs.GetType().GetField("worker", Any).GetValue(vfs) is System.Threading.Thread t) || t.IsAlive))
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            ((System.Windows.Forms.ComboBox)typeof(System.Windows.Forms.FileDialog).GetField("fileNameComboBox", Any).GetValue(fd)).Text = file;
            ((System.Windows.Forms.Button)typeof(System.Windows.Forms.FileDialog).GetField("openSaveButton", Any).GetValue(fd)).PerformClick();
        }
    }
}
