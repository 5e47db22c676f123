/*
 * Maps the codes "1" to "5" to data-category names from "Stammdaten" to "Kostendaten". A single
 * shared instance is built on the first access to Instance, and lookups go through a dictionary
 * that is filled at the end of the constructor.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.M
{
    public class M101 : IReferenceTable
    {
        //XSD type M101
        private static M101 __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }
        public static IReferenceTable Instance
        {
            get
            {
                if (__Instance == null)
                    __Instance = new M101();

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
                // Returns the description for a known key and null for any other string; a null
                // key makes ContainsKey throw ArgumentNullException.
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
            // GetValue is the method form of the indexer and behaves the same way.
            return this[key];
        }
        private M101()
        {
            Keys = new List<string>() {
                "1","2","3","4","5"
            };

            Values = new List<ReferencePair>();

            int i = 0;
            Values.Add(new ReferencePair(Keys[i++], "Stammdaten")); // 1
            Values.Add(new ReferencePair(Keys[i++], "Zustandsdaten")); // 2
            Values.Add(new ReferencePair(Keys[i++], "Hydraulikdaten")); // 3
            Values.Add(new ReferencePair(Keys[i++], "Betriebsdaten")); // 4
            Values.Add(new ReferencePair(Keys[i++], "Kostendaten")); // 5

            // The dictionary is filled only after Values is complete, so every key in Values is
            // indexed before the constructor returns.
            foreach (var e in Values)
                pairsByKeys.Add(e.Key, e);
        }
    }
}
