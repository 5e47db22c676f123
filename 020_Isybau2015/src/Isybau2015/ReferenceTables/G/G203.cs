using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Leitungszustand Wasserleitung <br/>
    /// "Z.Wl"
    /// </summary>
    public class G203 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G203 __Instance;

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
            // Unsynchronised lazy instance creation.
            get
            {
                if (__Instance == null) __Instance = new G203();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // Unlisted or null codes give null.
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
        private G203()
        {

            // Two codes, paired by position with the two Adds below.
            Keys = new List<string>()
            {
                "1",
                "2",
            };

            Values = new List<ReferencePair>();
            
            // "1" takes the first description and "2" the second.
            int a = 0;
            Values.Add(new ReferencePair(Keys[a++], @"offen"));
            Values.Add(new ReferencePair(Keys[a++], @"abgedeckt"));

            // Keys must be distinct for Dictionary.Add.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
