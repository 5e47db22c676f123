using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Zusatzentwässerung <br/>
    /// "Art.Ap"
    /// </summary>
    public class G207 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G207 __Instance;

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
            // First access creates the table with no lock.
            get
            {
                if (__Instance == null) __Instance = new G207();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // Null for unknown or null keys.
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
        private G207()
        {

            // Two codes, "1" and "2", paired by position.
            Keys = new List<string>()
            {
                "1",
                "2",
            };

            Values = new List<ReferencePair>();
            
            // The index advances once per Add.
            int a = 0;
            Values.Add(new ReferencePair(Keys[a++], @"Überdruckentwässerung"));
            Values.Add(new ReferencePair(Keys[a++], @"Vakuumentwässerung"));

            // Codes must be unique or Dictionary.Add throws.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
