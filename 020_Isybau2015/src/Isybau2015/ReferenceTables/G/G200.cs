using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Kanalart <br/>
    /// "Objektart"
    /// </summary>
    public class G200 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G200 __Instance;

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
            // Built on first access without synchronisation.
            get
            {
                if (__Instance == null) __Instance = new G200();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // Null for a null or unlisted key.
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
        private G200()
        {

            // Four codes, "0" to "3", aligned by position with the Adds below.
            Keys = new List<string>()
            {
                "0",
                "1",
                "2",
                "3",
            };

            Values = new List<ReferencePair>();
            
            // The index advances once per Add to take the next key.
            int a = 0;
            Values.Add(new ReferencePair(Keys[a++], @"Haltung"));
            Values.Add(new ReferencePair(Keys[a++], @"Leitung"));
            Values.Add(new ReferencePair(Keys[a++], @"Rinne"));
            Values.Add(new ReferencePair(Keys[a++], @"Gerinne"));

            // A duplicate code would throw here.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
