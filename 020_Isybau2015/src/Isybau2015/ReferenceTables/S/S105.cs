/*
 * Maps the direction codes "O" (von oben, in Fließrichtung) and "U" (von unten, gegen
 * Fließrichtung) to their descriptions through one shared instance built on first access. The
 * constructor fills Keys, Values and the lookup dictionary, which the indexer and GetValue read.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.S
{
    public class S105 : IReferenceTable
    {
        //XSD type S105
        private static S105 __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }
        public static IReferenceTable Instance
        {
            get
            {
                if (__Instance == null)
                    __Instance = new S105();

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
                // Only "O" and "U" are found: lowercase "o" or any other string returns null, and
                // null throws ArgumentNullException.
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
        private S105()
        {
            Keys = new List<string>() {
                "O", "U"
            };

            Values = new List<ReferencePair>();

            int i = 0;
            // Keys[0] = "O" goes with the first description and Keys[1] = "U" with the second, so
            // the two Add calls must keep this order.
            Values.Add(new ReferencePair(Keys[i++], "von oben, in Fließrichtung")); // O

            Values.Add(new ReferencePair(Keys[i++], "von unten, gegen Fließrichtung")); // U

            foreach (var e in Values)
                pairsByKeys.Add(e.Key, e);
        }
    }
}
