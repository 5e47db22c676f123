/*
 * Maps wastewater-type codes to descriptions through a single instance that is created lazily. The
 * code list skips "7", so after the seventh entry the position in the list no longer equals the
 * code. Construction pairs keys and descriptions by position into Values and then indexes them by
 * key, which is what the indexer and GetValue read.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Abwasserart <br/>
    /// "Art"
    /// </summary>
    public class G107 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G107 __Instance;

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
                // The first access builds the table, and later accesses reuse it.
                if (__Instance == null) __Instance = new G107();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // "7" is not a key, so it returns null just like a null or unknown code. "8"
                // returns "Sonstiges".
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
        private G107()
        {

            // Nine keys for nine descriptions: "0" to "6", then "8" and "9".
            Keys = new List<string>()
            {
                "0",
                "1",
                "2",
                "3",
                "4",
                "5",
                "6",
                "8",
                "9",
            };

            Values = new List<ReferencePair>();
            
            int a = 0;
            Values.Add(new ReferencePair(Keys[a++], @"häuslich"));
            Values.Add(new ReferencePair(Keys[a++], @"gewerblich"));
            Values.Add(new ReferencePair(Keys[a++], @"industriell (hier Sonderabwässer)"));
            Values.Add(new ReferencePair(Keys[a++], @"Abwasser mit wassergefährdenden Stoffen"));
            Values.Add(new ReferencePair(Keys[a++], @"Drainagewasser"));
            Values.Add(new ReferencePair(Keys[a++], @"Regenwasser"));
            Values.Add(new ReferencePair(Keys[a++], @"Thermisch belastetes Wasser"));
            // a is 7 at this point, and Keys[7] is "8", so "Sonstiges" is stored under "8". The
            // next line then gets "9".
            Values.Add(new ReferencePair(Keys[a++], @"Sonstiges"));
            Values.Add(new ReferencePair(Keys[a++], @"keine Angaben"));

            // Builds the lookup from the pairs, so the gap at "7" is kept there too.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
