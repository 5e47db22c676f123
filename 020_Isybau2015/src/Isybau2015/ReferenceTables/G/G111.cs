using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Lage Grundwasserleiter <br/>
    /// "Lage.Grw"
    /// </summary>
    public class G111 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G111 __Instance;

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
            // Lazy creation of the single instance with no lock.
            get
            {
                if (__Instance == null) __Instance = new G111();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // Returns null for codes not in the table.
                if (key != null && pairsByKeys.ContainsKey(key)) return pairsByKeys[key].Value;
                else return null;
            }
        }
        public string GetValue(string key)
        {
            return this[key];
        }

        /// <summary>
        /// Pairs by keys
        /// </summary>
        private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

        /// <summary>
        /// Initializes the list of values and keys
        /// </summary>
        private G111()
        {

            // Five codes, "0" to "4", matched to descriptions by position.
            Keys = new List<string>()
            {
                "0",
                "1",
                "2",
                "3",
                "4",
            };

            Values = new List<ReferencePair>();
            
            // "0" pairs with the first description, "4" with the last.
            int a = 0;
            Values.Add(new ReferencePair(Keys[a++], @"Sand, Kies"));
            Values.Add(new ReferencePair(Keys[a++], @"Feinsand, lehmiger Sand"));
            Values.Add(new ReferencePair(Keys[a++], @"sandiger Lehm, Löss"));
            Values.Add(new ReferencePair(Keys[a++], @"Lehm, Ton"));
            Values.Add(new ReferencePair(Keys[a++], @"Sonstige"));

            // Codes must be unique or construction throws.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
