/*
 * Maps "1", "2" and "3" to test outcomes: nicht durchgeführt, durchgeführt und bestanden, and
 * durchgeführt und nicht bestanden. A single instance is built on first access, and its
 * constructor fills the dictionary that the indexer and GetValue read.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.S
{
    public class S108 : IReferenceTable
    {
        //XSD type S108
        private static S108 __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }
        public static IReferenceTable Instance
        {
            get
            {
                if (__Instance == null)
                    __Instance = new S108();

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
                // "2" returns "durchgeführt und bestanden"; "0", "4" or an empty string returns
                // null, and a null key throws ArgumentNullException.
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
        private S108()
        {
            Keys = new List<string>() {
                 "1","2","3"
            };

            Values = new List<ReferencePair>();

            // Each Add uses the next key, so the three descriptions must stay in key order: 1, 2,
            // 3.
            int i = 0;
            Values.Add(new ReferencePair(Keys[i++], "nicht durchgeführt")); // 1
            Values.Add(new ReferencePair(Keys[i++], "durchgeführt und bestanden")); // 2
            Values.Add(new ReferencePair(Keys[i++], "durchgeführt und nicht bestanden")); // 3

            foreach (var e in Values)
                pairsByKeys.Add(e.Key, e);
        }
    }
}
