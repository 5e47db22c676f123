/*
 * Maps the codes "1" to "8" to kinds of data set, running from Bestandsdaten and Erfassungsdaten
 * through five planning stages to sonstiger Datenbestand. One instance is created on the first
 * read of Instance. The constructor builds Keys, Values and the lookup dictionary in that order,
 * and both the indexer and GetValue answer from the dictionary.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.M
{
    public class M100 : IReferenceTable
    {
        //XSD type M100
        private static M100 __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }
        public static IReferenceTable Instance
        {
            get
            {
                if (__Instance == null)
                    __Instance = new M100();

                return __Instance;
            }
        }
        /// <summary>
        /// Field initializers run before the constructor body, so this dictionary already exists
        /// when the loop at the end of the constructor fills it.
        /// </summary>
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
                // Keys must match exactly: "1" finds "Bestandsdaten", while "01" or " 1" returns
                // null, and a null key makes ContainsKey throw.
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
        private M100()
        {
            Keys = new List<string>() {
                "1","2","3","4","5","6","7","8"
            };

            Values = new List<ReferencePair>();

            // Pairing is by position; for example, the fourth Add takes Keys[3] = "4" for
            // "Planungsdaten - Entwurfsplanung".
            int i = 0;
            Values.Add(new ReferencePair(Keys[i++], "Bestandsdaten")); // 1
            Values.Add(new ReferencePair(Keys[i++], "Erfassungsdaten")); // 2
            Values.Add(new ReferencePair(Keys[i++], "Planungsdaten - Generelle Planung")); // 3
            Values.Add(new ReferencePair(Keys[i++], "Planungsdaten - Entwurfsplanung")); // 4
            Values.Add(new ReferencePair(Keys[i++], "Planungsdaten - Genehmigungsplanung")); // 5
            Values.Add(new ReferencePair(Keys[i++], "Planungsdaten - Ausführungsplanung")); // 6
            Values.Add(new ReferencePair(Keys[i++], "Planungsdaten - Objektplanung")); // 7
            Values.Add(new ReferencePair(Keys[i++], "sonstiger Datenbestand")); // 8

            foreach (var e in Values)
                pairsByKeys.Add(e.Key, e);
        }
    }
}
