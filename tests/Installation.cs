using System;
using System.IO;
using Microsoft.Win32;

namespace Tests
{
    /// <summary>
    /// What the setup leaves behind: HKCU\Software\talnorio with the install folder (holding the
    /// suite's config.xml) and the documents folder, both in a new temporary folder.
    /// </summary>
    public static class Installation
    {
        public static string Make()
        {
            string root = Path.Combine(Path.GetTempPath(), "talnorio-" + Guid.NewGuid().ToString("N"));
            string install = Path.Combine(root, "install");
            Directory.CreateDirectory(install);
            string repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
            File.Copy(Path.Combine(repo, "010_GlobalConfig", "config.xml"), Path.Combine(install, "config.xml"));
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\talnorio"))
            {
                key.SetValue("LocationDir", install + "/");
                key.SetValue("DocumentsDir", Path.Combine(root, "documents") + "\\");
            }
            return root;
        }
    }
}
