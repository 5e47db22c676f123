/*
 * Maps the two codes "1" and "2" to the descriptions "Kante" and "Knoten" through one shared
 * instance, which is created on first access. The private constructor fills Keys, then Values,
 * then the lookup dictionary, and the indexer and GetValue both read from that dictionary.
 */
using System;
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    public class G100 : IReferenceTable
    {
        //XSD type G100
        private static G100 __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }
        public static IReferenceTable Instance
        {
            get
            {
                if (__Instance == null)
                    __Instance = new G100();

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
                // A null, empty or whitespace-only key returns null at this point, before the
                // dictionary is consulted, so a null key never reaches ContainsKey.
                if (String.IsNullOrWhiteSpace(key)) return null;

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
        private G100()
        {
            Keys = new List<string>() {
                "1","2"
            };

            Values = new List<ReferencePair>();

            int i = 0;
            // Keys[i++] pairs each description with the key at the same position, so "Kante" gets
            // Keys[0] = "1" and "Knoten" gets Keys[1] = "2".
            Values.Add(new ReferencePair(Keys[i++], "Kante")); // 1
            Values.Add(new ReferencePair(Keys[i++], "Knoten")); // 2

            foreach (var e in Values)
                pairsByKeys.Add(e.Key, e);
        }
    }
}
