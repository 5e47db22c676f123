/*
 * Maps the sewer-channel type codes "1" to "7" to descriptions, with a single instance built on
 * first use. The constructor lists the keys, pairs each one with the description at the same index
 * into Values, then loads the pairs into a dictionary. The indexer and GetValue read only that
 * dictionary.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Abwasserkanaltyp <br/>
    /// "Typ.Abw"
    /// </summary>
    public class G201 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G201 __Instance;

        /// <summary>
        /// Collection of values
        /// </summary>
        public List<ReferencePair> Values { get; private set; }

        /// <summary>
        /// Collection of keys
        /// </summary>
        public List<string> Keys { get; private set; }

        /// <summary>
        /// Singleton accessor
        /// </summary>
        public static IReferenceTable Instance
        {
            get
            {
                // The first read constructs the table, and every later read returns the cached
                // one.
                if (__Instance == null) __Instance = new G201();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // There is no "0" code here, so "0" returns null, as does a null key. "7" returns
                // "Düker".
                if (key != null && pairsByKeys.ContainsKey(key)) return pairsByKeys[key].Value;
                else return null;
            }
        }
        public string GetValue(string key)
        {
            // Returns exactly what the indexer returns.
            return this[key];
        }

        /// <summary>
        /// Pairs by keys
        /// </summary>
        private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

        /// <summary>
        /// Initializes the list of values and keys
        /// </summary>
        private G201()
        {

            // There are seven keys starting at "1", matching the seven Add calls below one for
            // one.
            Keys = new List<string>()
            {
                "1",
                "2",
                "3",
                "4",
                "5",
                "6",
                "7",
            };

            Values = new List<ReferencePair>();
            
            int a = 0;
            // Keys[a++] gives key "1" to this first description.
            Values.Add(new ReferencePair(Keys[a++], @"Haltung, Transportkanal"));
            Values.Add(new ReferencePair(Keys[a++], @"Stauraumkanal mit oben liegender Entlastung SKO"));
            Values.Add(new ReferencePair(Keys[a++], @"Stauraumkanal mit mittig liegender Entlastung SKM"));
            Values.Add(new ReferencePair(Keys[a++], @"Stauraumkanal mit unten liegender Entlastung SKU"));
            Values.Add(new ReferencePair(Keys[a++], @"Stauraumkanal als Kaskade SKK"));
            Values.Add(new ReferencePair(Keys[a++], @"Entlastungskanal EK"));
            // a is 6 here, so the last description is stored under "7".
            Values.Add(new ReferencePair(Keys[a++], @"Düker"));

            // Copies each pair into the dictionary by its own Key, and a repeated key would throw
            // ArgumentException.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
