using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Bauwerkstyp (übergeordnet) <br/>
    /// "Bauwerkstyp"
    /// </summary>
    public class G300 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G300 __Instance;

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
            // Unsynchronised lazy creation.
            get
            {
                if (__Instance == null) __Instance = new G300();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // Null for codes not listed, such as "3".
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
        private G300()
        {

            // Three codes, "0" to "2", aligned with the Adds below.
            Keys = new List<string>()
            {
                "0",
                "1",
                "2",
            };

            Values = new List<ReferencePair>();
            
            // "0" pairs with the first description, "2" with the third.
            int a = 0;
            Values.Add(new ReferencePair(Keys[a++], @"Schacht"));
            Values.Add(new ReferencePair(Keys[a++], @"Anschlusspunkt"));
            Values.Add(new ReferencePair(Keys[a++], @"Bauwerk"));

            // A repeated code would throw here.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
