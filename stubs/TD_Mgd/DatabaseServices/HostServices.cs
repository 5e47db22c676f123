// Stand-in for the BricsCAD .NET API (TD_Mgd, Teigha.DatabaseServices): host services (working database,
// support files). The suite's Windows install and block folders resolve to the stand-in's Support folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Teigha.DatabaseServices
{
    public enum FindFileHint { Default = 0, FontFile = 1, CompiledShapeFile = 2, TrueTypeFontFile = 3, EmbeddedImageFile = 4, XRefDrawing = 5, PatternFile = 6, ArxApplication = 7, FontMapFile = 8 }

    public class HostApplicationServices
    {
        public static Database WorkingDatabase { get; set; }
        public static HostApplicationServices Current { get; set; } = new HostApplicationServices();
        /// <summary>Where the stand-in keeps support files and placeholder block drawings.</summary>
        public static string SupportFolder { get; set; } = Path.Combine(Path.GetDirectoryName(new Uri(typeof(HostApplicationServices).Assembly.CodeBase).LocalPath), "Support");
        /// <summary>Windows folders of the suite and the local folders they stand for.</summary>
        public static List<KeyValuePair<string, string>> FolderMap { get; } = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>(@"C:\Program Files\Common Files\TALNORIO Blöcke\", "TALNORIO Blöcke"),
        };
        /// <summary>Receives the lines that entities print for LIST.</summary>
        public Action<string> WriteLine { get; set; } = Console.WriteLine;

        /// <summary>A Windows path of the suite as a path on this machine.</summary>
        public static string ResolvePath(string path)
        {
            if (string.IsNullOrEmpty(path)) return path;
            foreach (var m in FolderMap)
                if (path.StartsWith(m.Key, StringComparison.OrdinalIgnoreCase))
                    return Path.Combine(Path.Combine(SupportFolder, m.Value), path.Substring(m.Key.Length).TrimStart('\\', '/').Replace('\\', Path.DirectorySeparatorChar));
            if (Path.DirectorySeparatorChar == '\\') return path;
            if (path.Length > 1 && path[1] == ':') path = path.Substring(2);
            return path.Replace('\\', '/');
        }
        public static string FindFileOrNull(string name)
        {
            var p = ResolvePath(name);
            if (File.Exists(p)) return p;
            var s = Path.Combine(SupportFolder, Path.GetFileName(p));
            return File.Exists(s) ? s : null;
        }
        /// <summary>
        /// The database and hint are ignored here and the name is only resolved through ResolvePath
        /// and the support folder, whereas the real host uses them in its file search.
        /// </summary>
        public string FindFile(string fileName, Database database, FindFileHint hint)
            => FindFileOrNull(fileName) ?? throw new Teigha.Runtime.Exception(Teigha.Runtime.ErrorStatus.FileNotFound, fileName);
        /// <summary>
        /// Always null in this stub, whereas the real GetRemoteFile downloads the URL and returns
        /// the path of the local copy.
        /// </summary>
        public string GetRemoteFile(Uri url, bool ignoreCache) => null;
    }

    /// <summary>Reads linetype definitions (*NAME,description / A,dash,...) from a .lin file.</summary>
    internal static class LinetypeFile
    {
        internal static void Load(Database db, string name, string file)
        {
            if (!File.Exists(file)) throw new Teigha.Runtime.Exception(Teigha.Runtime.ErrorStatus.FileNotFound, file);
            var lines = File.ReadAllLines(file);
            var lt = (LinetypeTable)db.Lookup(db.LinetypeTableId.H);
            bool any = false;
            for (int i = 0; i + 1 < lines.Length; i++)
            {
                if (!lines[i].StartsWith("*")) continue;
                var head = lines[i].Substring(1).Split(new[] { ',' }, 2);
                if (name != "*" && !string.Equals(head[0], name, StringComparison.OrdinalIgnoreCase)) continue;
                any = true;
                if (lt.Has(head[0])) continue;
                var dashes = lines[i + 1].Split(',').Skip(1).Select(x => x.Trim()).Where(x => x.Length > 0 && !x.StartsWith("[")).Select(x => double.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToList();
                var rec = new LinetypeTableRecord { Name = head[0], AsciiDescription = head.Length > 1 ? head[1] : "" };
                var was = lt.IsWriteEnabled; lt.UpgradeOpen();
                lt.Add(rec);
                rec.NumDashes = dashes.Count; for (int k = 0; k < dashes.Count; k++) rec.SetDashLengthAt(k, dashes[k]);
                rec.PatternLength = dashes.Sum(Math.Abs);
                if (!was) lt.DowngradeOpen();
            }
            if (!any) throw new Teigha.Runtime.Exception(Teigha.Runtime.ErrorStatus.KeyNotFound, "linetype " + name + " not in " + file);
        }
    }
}
