using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Lage Gewässergerinne <br/>
    /// "Lage.Gwg"
    /// </summary>
    public class G109 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G109 __Instance;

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
            // Lazy creation without synchronisation.
            get
            {
                if (__Instance == null) __Instance = new G109();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // Unlisted or null codes return null.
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
        private G109()
        {

            // Four codes, "0" to "3", paired with the descriptions below by position.
            Keys = new List<string>()
            {
                "0",
                "1",
                "2",
                "3",
            };

            Values = new List<ReferencePair>();
            
            // "0" gets the first description, "3" the last.
            int a = 0;
            Values.Add(new ReferencePair(Keys[a++], @"Gerinne oberhalb des Grundwasserleiters"));
            Values.Add(new ReferencePair(Keys[a++], @"Gerinne in der Wechselzone"));
            Values.Add(new ReferencePair(Keys[a++], @"Gerinne im Grundwasserleiter"));
            Values.Add(new ReferencePair(Keys[a++], @"Sonstige"));

            // A repeated code would throw here during construction.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
