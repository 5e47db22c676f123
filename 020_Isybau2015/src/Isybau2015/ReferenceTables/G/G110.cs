/*
 * Maps water-protection-zone codes "0" to "7" onto descriptions, served through one shared
 * instance that is created lazily. The private constructor pairs the key list with the
 * descriptions by position into Values, then indexes the pairs by key. Lookups through the indexer
 * or GetValue use that index and return null for null or unlisted codes.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Lage zu Wasserschutzgebiet <br/>
    /// "Lage.WSG"
    /// </summary>
    public class G110 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G110 __Instance;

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
                // Lazily creates the single table and returns it on every call.
                if (__Instance == null) __Instance = new G110();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // Example: "3" returns "Schutzzone II", while "8" returns null because only "0" to
                // "7" exist.
                if (key != null && pairsByKeys.ContainsKey(key)) return pairsByKeys[key].Value;
                else return null;
            }
        }
        public string GetValue(string key)
        {
            // Forwards to the indexer.
            return this[key];
        }

        /// <summary>
        /// Pairs by keys
        /// </summary>
        private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

        /// <summary>
        /// Initializes the list of values and keys
        /// </summary>
        private G110()
        {

            // The key order defines the pairing, so reordering these keys without reordering the
            // Add calls would attach codes to different descriptions.
            Keys = new List<string>()
            {
                "0",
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
            // a starts at 0, so the first description is stored under "0".
            Values.Add(new ReferencePair(Keys[a++], @"außerhalb einer Wasserschutzzone"));
            Values.Add(new ReferencePair(Keys[a++], @"Schutzzone IIIb"));
            Values.Add(new ReferencePair(Keys[a++], @"Schutzzone IIIa"));
            Values.Add(new ReferencePair(Keys[a++], @"Schutzzone II"));
            Values.Add(new ReferencePair(Keys[a++], @"Trinkwasserschutzgebiet"));
            Values.Add(new ReferencePair(Keys[a++], @"Thermal-/Heilquellenschutzgebiet"));
            Values.Add(new ReferencePair(Keys[a++], @"Schutzzone I"));
            // This is the eighth and last Add, using key "7". After it, a equals Keys.Count.
            Values.Add(new ReferencePair(Keys[a++], @"Sonstige"));

            // Dictionary.Add rejects duplicate keys, so every key in the list above must be
            // unique.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
