/*
 * Maps the usage-state codes "0" to "6" onto descriptions and shares one instance that is built
 * lazily. Construction builds Keys, then pairs each key with a description by position into
 * Values, then indexes the pairs by key. Lookups through the indexer or GetValue consult only the
 * resulting dictionary, and a missing code returns null instead of throwing.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Nutzungszustand <br/>
    /// "Nz"
    /// </summary>
    public class G105 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G105 __Instance;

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
                // The constructor runs on the first read only, and every caller then receives the
                // same table.
                if (__Instance == null) __Instance = new G105();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // For example, "3" returns "außer Betrieb", while "7" is not in the table and
                // returns null, as does a null key.
                if (key != null && pairsByKeys.ContainsKey(key)) return pairsByKeys[key].Value;
                else return null;
            }
        }
        public string GetValue(string key)
        {
            // Delegates to the indexer, so it has the same null behaviour.
            return this[key];
        }

        /// <summary>
        /// Pairs by keys
        /// </summary>
        private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

        /// <summary>
        /// Initializes the list of values and keys
        /// </summary>
        private G105()
        {

            // The codes start at "0", so the first description below is stored under "0", not "1".
            Keys = new List<string>()
            {
                "0",
                "1",
                "2",
                "3",
                "4",
                "5",
                "6",
            };

            Values = new List<ReferencePair>();
            
            int a = 0;
            // a is 0 here, so this pair gets Keys[0], which is "0", and a moves on to 1.
            Values.Add(new ReferencePair(Keys[a++], @"vorhanden (in Betrieb)"));
            Values.Add(new ReferencePair(Keys[a++], @"geplant"));
            Values.Add(new ReferencePair(Keys[a++], @"fiktiv (modelltechnische Gründe)"));
            Values.Add(new ReferencePair(Keys[a++], @"außer Betrieb"));
            Values.Add(new ReferencePair(Keys[a++], @"verdämmt / verfüllt, Stilllegung"));
            Values.Add(new ReferencePair(Keys[a++], @"Sonstige"));
            Values.Add(new ReferencePair(Keys[a++], @"rückgebaut"));

            // Indexes the seven pairs by key; a duplicate key would throw here.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
