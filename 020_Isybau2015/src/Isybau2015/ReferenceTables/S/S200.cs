/*
 * Maps the codes "1" to "8" to types of measure, from Neubau through Rückbau and Stillegung to
 * keine Maßnahme and Zustand unbekannt. A single instance is built on the first access to
 * Instance. Its constructor fills Keys and Values in parallel order and indexes Values by key for
 * the indexer and GetValue.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.S
{
    public class S200 : IReferenceTable
    {
        //XSD type S200
        private static S200 __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }
        public static IReferenceTable Instance
        {
            get
            {
                if (__Instance == null)
                    __Instance = new S200();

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
                // Any string other than "1" to "8" returns null, and null itself makes ContainsKey
                // throw.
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
        private S200()
        {
            Keys = new List<string>() {
                 "1","2","3","4",
                 "5","6","7","8"
            };

            Values = new List<ReferencePair>();

            // Keys[i++] ties each text to the key at its position; for example, the sixth Add
            // takes Keys[5] = "6" for "Stillegung".
            int i = 0;
            Values.Add(new ReferencePair(Keys[i++], "Neubau")); // 1
            Values.Add(new ReferencePair(Keys[i++], "Erneuerung")); // 2
            Values.Add(new ReferencePair(Keys[i++], "Renovierung")); // 3
            Values.Add(new ReferencePair(Keys[i++], "Reparatur")); // 4
            Values.Add(new ReferencePair(Keys[i++], "Rückbau")); // 5
            Values.Add(new ReferencePair(Keys[i++], "Stillegung")); // 6
            Values.Add(new ReferencePair(Keys[i++], "keine Maßnahme")); // 7
            Values.Add(new ReferencePair(Keys[i++], "Zustand unbekannt")); // 8

            // Indexing happens last, once every pair exists, so lookups are possible only after
            // construction has finished.
            foreach (var e in Values)
                pairsByKeys.Add(e.Key, e);
        }
    }
}
