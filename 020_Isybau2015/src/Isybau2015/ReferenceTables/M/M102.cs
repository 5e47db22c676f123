/*
 * Maps "1" to "Bautechnischer Bestand" and "2" to "Hydraulisches oder hydrologisches Ersatzsystem"
 * through a single instance created on first access. The constructor fills Keys, pairs them with
 * descriptions into Values, and indexes those by key for the indexer and GetValue.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.M
{
    public class M102 : IReferenceTable
    {
        //XSD type M102
        private static M102 __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }
        /// <summary>
        /// The first read constructs the table, and every later read returns that same object.
        /// </summary>
        public static IReferenceTable Instance
        {
            get
            {
                if (__Instance == null)
                    __Instance = new M102();

                return __Instance;
            }
        }
        Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();
        /// <summary>
        /// Wert zu Schluessel
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string this[string key]
        {
            get
            {
                if (pairsByKeys.ContainsKey(key))
                    return pairsByKeys[key].Value;
                else
                    return null;
            }
        }
        /// <summary>
        /// Wert zu Schluessel
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetValue(string key)
        {
            return this[key];
        }
        private M102()
        {
            Keys = new List<string>() {
                "1","2"
            };

            Values = new List<ReferencePair>();

            // i starts at 0 and moves forward by one per Add, so the number of Add calls must not
            // exceed Keys.Count, or Keys[i++] throws ArgumentOutOfRangeException.
            int i = 0;
            Values.Add(new ReferencePair(Keys[i++], "Bautechnischer Bestand")); // 1
            Values.Add(new ReferencePair(Keys[i++], "Hydraulisches oder hydrologisches Ersatzsystem")); // 2

            foreach (var e in Values)
                pairsByKeys.Add(e.Key, e);
        }
    }
}
