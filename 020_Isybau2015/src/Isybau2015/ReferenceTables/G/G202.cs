using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Leitungsart Wasserleitung <br/>
    /// "Art.Wl"
    /// </summary>
    public class G202 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G202 __Instance;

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
            // First-access creation with no lock.
            get
            {
                if (__Instance == null) __Instance = new G202();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // Null for any code other than those listed.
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
        private G202()
        {

            // Only "1" and "2"; their order decides which description each receives.
            Keys = new List<string>()
            {
                "1",
                "2",
            };

            Values = new List<ReferencePair>();
            
            // Positional pairing index into Keys.
            int a = 0;
            Values.Add(new ReferencePair(Keys[a++], @"Anschlussleitung"));
            Values.Add(new ReferencePair(Keys[a++], @"Drainageleitung"));

            // Duplicate codes would throw here.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
