using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Zugang zur Leitung von <br/>
    /// "Art"
    /// </summary>
    public class G206 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G206 __Instance;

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
            // Lazy singleton creation without synchronisation.
            get
            {
                if (__Instance == null) __Instance = new G206();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // Case-sensitive lookup: "a" returns null, only "A" matches.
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
        private G206()
        {

            // Letter codes, not digits. Their order must match the two Adds below.
            Keys = new List<string>()
            {
                "A",
                "S",
            };

            Values = new List<ReferencePair>();
            
            // "A" pairs with the first description and "S" with the second.
            int a = 0;
            Values.Add(new ReferencePair(Keys[a++], @"Abzweig"));
            Values.Add(new ReferencePair(Keys[a++], @"Stutzen"));

            // Duplicate codes would throw here.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
