// Stand-in for the Windows Script Host object model (COM interop IWshRuntimeLibrary): WshShell
// and IWshShortcut as far as the setup calls them. Save writes the shortcut as a small text file
// (one "Name=value" line per property) at the given path.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string FullName { get; }
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string WorkingDirectory { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    public class WshShell
    {
        public object CreateShortcut(string pathLink)
        {
            return new Shortcut { FullName = pathLink };
        }

        private class Shortcut : IWshShortcut
        {
            public string FullName { get; set; }
            public string TargetPath { get; set; }
            public string Arguments { get; set; }
            public string WorkingDirectory { get; set; }
            public string IconLocation { get; set; }

            public void Save()
            {
                File.WriteAllLines(FullName, new[]
                {
                    "TargetPath=" + TargetPath, "Arguments=" + Arguments,
                    "WorkingDirectory=" + WorkingDirectory, "IconLocation=" + IconLocation
                });
            }
        }
    }
}
