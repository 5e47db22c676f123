using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Sondermedium <br/>
    /// "Art"
    /// </summary>
    public class G108 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G108 __Instance;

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
            // First access builds the table; no lock guards it.
            get
            {
                if (__Instance == null) __Instance = new G108();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // Null is returned for a null or unknown code.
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
        private G108()
        {

            // Four codes, "1" to "4"; "0" is not listed and looks up as null.
            Keys = new List<string>()
            {
                "1",
                "2",
                "3",
                "4",
            };

            Values = new List<ReferencePair>();
            
            // The index pairs Keys in order with the Adds below.
            int a = 0;
            Values.Add(new ReferencePair(Keys[a++], @"POL (Öl, Benzin, Schmierstoffe)"));
            Values.Add(new ReferencePair(Keys[a++], @"Biologisch (Fette, Stärke, biologische Abfälle)"));
            Values.Add(new ReferencePair(Keys[a++], @"Chemisch (außer POL, z.B.: Quecksilber)"));
            Values.Add(new ReferencePair(Keys[a++], @"Strahlen belastet"));

            // Each code must be unique or Dictionary.Add throws.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
