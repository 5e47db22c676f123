/*
 * Writes a BuilderManager's vehicle definitions to a text file and reads them back. The file holds
 * a short header, a marker line, and the serialized BuilderForExport. Import and ImportPreview
 * find the body as everything after the first line starting with the marker. Import merges the
 * body straight into the given manager, while ImportPreview returns it for ApplyPreview to merge
 * into the container's manager later. Export errors are logged and shown in a message box; import
 * errors are logged or turned into false or null.
 */
using FileFormatException = Autotrack.Exceptions.FileFormatException;
using myPlugin = Autotrack.myPlugin;

namespace Autotrack.Models.ImportExport
{
    internal class BuilderManagerExport
    {
        class Header
        {
            public string Description { get; set; } = "renvaTro files with vehicle definitions.";
            public int VersionMajor { get; set; } = 0;
            public int VersionMinor { get; set; } = 1;

            /// <summary>
            /// For a "Version:" line the text after the 8-character prefix is split on dots, and
            /// the first two parts become major and minor. Example: "Version:0.1" has length 11 and
            /// gives 0 and 1. Non-numeric parts make int.Parse throw. A later matching line
            /// overwrites an earlier one.
            /// </summary>
            public void Parse(string[] lines)
            {
                foreach (string line in lines)
                {
                    if (line.StartsWith("Version:"))
                    {
                        if (line.Length < 11)
                            throw new FileFormatException("Problem with version: " + line);
                        string version = line.Substring(8);
                        string[] v = version.Split('.');
                        if (v.Length < 2)
                            throw new FileFormatException("Problem with version");
                        VersionMajor = int.Parse(v[0]);
                        VersionMinor = int.Parse(v[1]);
                    }
                    else if (line.StartsWith("Description: "))
                    {
                        Description = line.Substring(13);
                    }
                }
            }

            public override string ToString()
            {
                // The trailing empty entry makes the joined text end with CRLF, so the serialized
                // body starts on the line after the marker.
                string txt = string.Join("\r\n", new string[]
                {
                    $"Description {this.Description}",
                    $"Version:{this.VersionMajor}.{this.VersionMinor}",
                    BuilderManagerExport.SectionMarker,
                    string.Empty
                });
                return txt;
            }
        }

        public const string SectionMarker = "##START##";
        /// <summary>
        /// Builds the header with its default version, serializes the manager's exported form after
        /// it, creates the target directory if needed and overwrites any existing file.
        /// </summary>
        public void Export(string fileName, BuilderManager mgr)
        {
            try
            {
                var h = new Header();
                var mgrEx = new BuilderForExport();
                mgrEx.LoadFrom(mgr);

                string content = h.ToString() + Serializer.Serialize(mgrEx);
                string path = Path.GetDirectoryName(fileName);
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                File.WriteAllText(fileName, content);
            }
            catch (Exception ex)
            {
                string msg = "Unable to export Autotrack Vehicles file to \n" + 
                    fileName + "\n" + ex.Message;
                MyLog.MyTraceSource.Warning(msg);
                System.Windows.Forms.MessageBox.Show(msg);
            }
        }

        public bool Import(string fileName, BuilderManager mgr)
        {
            // A missing file returns false. A file with no marker or nothing after it throws
            // FileFormatException to the caller, because that check is outside the try.
            // Deserialization or merge failures are logged and return false.
            if (!File.Exists(fileName))
                return false;
            string data = getVehiclesJson(fileName);
            if (string.IsNullOrEmpty(data))
                throw new FileFormatException("Vehicles json is empty");
            try
            {
                var mgrEx = Serializer.Deserialize<BuilderForExport>(data);
                mgrEx.AddTo(mgr);
            }
            catch (Exception ex)
            {
                string msg = "Unable to import Autotrack Vehicles file from \n" + 
                    fileName + "\n" + ex.Message;
                MyLog.MyTraceSource.Warning(msg);
                return false;
            }

            return true;
        }

        public BuilderForExport ImportPreview(string fileName)
        {
            // Same reading as Import without merging; a missing file or a deserialization failure
            // returns null.
            if (!File.Exists(fileName))
                return null;
            string data = getVehiclesJson(fileName);
            if (string.IsNullOrEmpty(data))
                throw new FileFormatException("Vehicles json is empty");
            try
            {
                var mgrEx = Serializer.Deserialize<BuilderForExport>(data);
                return mgrEx;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void ApplyPreview(BuilderForExport data)
        {
            var mgr = myPlugin.DI.Get<BuilderManager>();
            data.AddTo(mgr);
        }

        /// <summary>
        /// Returns the lines after the first marker line, joined with CRLF, or null if no line
        /// starts with the marker or reading fails. Example: lines [header, "##START##", "{", "}"]
        /// return "{\r\n}". Later marker lines stay in the body.
        /// </summary>
        private static string? getVehiclesJson(string fileName)
        {
            try
            {
                string[] lines = File.ReadAllLines(fileName);
                string vehicles = null;
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i];
                    if (!line.StartsWith(SectionMarker))
                        continue;
                    string[] noHead = lines.Skip(i + 1).ToArray();
                    vehicles = string.Join("\r\n", noHead);
                    break;
                }
                return vehicles;
            }
            catch
            {
                return null;
            }
        }

    }
}
