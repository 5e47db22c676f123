/*
 * Runs the example setup script through sh against a fresh temporary folder and checks what it
 * writes there: the registry value files, the block path entry, the menu file and the shortcuts.
 * It then runs the script again in uninstall mode and expects both shortcuts gone, and the folder
 * is removed whatever the outcome.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.TALNORIOSetup
{
    public class SetupTests
    {
        // Runs the README example (C123Install on a BricsCAD V26 registered by hand in Mono's
        // registry files under a scratch HOME), then its uninstall.
        static void Run(string dir, string mode)
        {
            string root = Path.GetFullPath(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
            // The mode is passed unquoted, so an empty mode adds no argument; UseShellExecute
            // false starts sh directly with these arguments.
            var p = Process.Start(new ProcessStartInfo("sh", $"\"{root}/027_TALNORIOSetup/example/setup.sh\" \"{dir}\" {mode}") { UseShellExecute = false });
            // Waits at most two minutes and does not look at the exit code, so only the assertions
            // below show whether the script worked.
            p.WaitForExit(120000);
        }

        [Fact]
        public void SetupWritesDemandLoadEntriesAndSupportFilesAndUninstallRemovesShortcuts()
        {
            string dir = Path.Combine(Path.GetTempPath(), "setup-" + Path.GetRandomFileName());
            string link = dir + "/Desktop/TALNORIO 4.0 (Bricscad V26x64).lnk";
            // Absolute path at the file-system root, outside dir, so the finally block does not
            // remove it.
            string menuLink = "/TALNORIO ingenieursoftware/TALNORIO 4.0 (Bricscad V26x64).lnk";
            try
            {
                Run(dir, "");
                string apps = dir + "/hklm/LocalMachine/software/bricsys/objectdrx/v26x64/applications/";
                Assert.Contains(dir + "/TALNORIO/Bricscad_8.dll", File.ReadAllText(apps + "talnorio ingenieursoftware net/values.xml"));
                Assert.Contains(dir + "/TALNORIO/TALNORIO_4.0_V26_x64.brx", File.ReadAllText(apps + "talnorio ingenieursoftware/values.xml"));
                Assert.Contains("Schacht.dwg", File.ReadAllText(dir + "/.mono/registry/CurrentUser/software/talnorio/blockpaths/values.xml"));
                Assert.Contains("<Path>" + dir + "/TALNORIO/Support</Path>", File.ReadAllText(dir + "/TALNORIO/Support/talnorio.cui"));
                Assert.True(File.Exists(link) && File.Exists(menuLink));

                Run(dir, "uninstall");
                Assert.False(File.Exists(link) || File.Exists(menuLink));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
