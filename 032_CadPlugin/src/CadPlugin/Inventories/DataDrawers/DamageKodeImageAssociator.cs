/*
 * Keeps a static code-to-icon-path map, filled once on first use from CadImageAssociationsLoader.
 * It also holds two fallback entries, one for unknown pipe codes and one for unknown shaft codes.
 */
using System.Collections.Generic;
using System.IO;

namespace CadPlugin.Inventories.DataDrawers
{
    using Common;

    /// <summary>
    /// It is a singleton class; knows codes and associates image path with it
    /// </summary>
    class DamageKodeImageAssociator
    {
        static DamageKodeImageAssociator()
        {
            kodeFileName = new Dictionary<string, string>();

            // Both defaults start as null, so the checks below can tell whether definition.txt
            // supplied them. If this static constructor throws, later uses of the type fail with
            // TypeInitializationException.
            kodeFileName["default_pipe"] = null; // format {code}->{image path}
            kodeFileName["default_shaft"] = null; // format {code}->{image path}

            var load = CadImageAssociationsLoader.Load();
            foreach (var p in load)
                kodeFileName[p.Key] = p.Value;

            if (kodeFileName["default_pipe"] == null)
                throw new  FileNotFoundException("Default icons for pipe damage has not been found! Check definition.txt.");
            if (kodeFileName["default_shaft"] == null)
                throw new FileNotFoundException("Default icons for shaft damage has not been found! Check definition.txt.");
        }
        
        
        private static Dictionary<string, string> kodeFileName;

        public static IEnumerable<string> GetAllImageFileNames()
        {
            // Yields every value, including the two defaults. A path shared by several codes is
            // yielded more than once.
            foreach (var p in kodeFileName.Values)
                yield return p;
        }

        public static string GetImageName(string kode)
        {
            if (kodeFileName.ContainsKey(kode))
                return kodeFileName[kode];
            // Lookup order is exact code first, then the first letter: an unknown "BXY" gets
            // default_pipe, "DXY" gets default_shaft, and anything else gets null. An empty code
            // throws here.
            if (kode[0] == 'B')
                return kodeFileName["default_pipe"];
            if (kode[0] == 'D')
                return kodeFileName["default_shaft"];

            return null;
        }
    }
}
