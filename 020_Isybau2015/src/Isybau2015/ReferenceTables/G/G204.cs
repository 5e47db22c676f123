using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Gewässergerinnengebäudetyp <br/>
    /// "Typ.Wg"
    /// </summary>
    public class G204 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G204 __Instance;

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
            // Lazy creation of the single instance with no lock.
            get
            {
                if (__Instance == null) __Instance = new G204();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // Returns null for unknown codes.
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
        private G204()
        {

            // Four codes, "1" to "4", with no "0"; they are aligned by position with the
            // descriptions below.
            Keys = new List<string>()
            {
                "1",
                "2",
                "3",
                "4",
            };

            Values = new List<ReferencePair>();
            
            // The index walks Keys in step with the Adds.
            int a = 0;
            Values.Add(new ReferencePair(Keys[a++], @"Gewässergerinne"));
            Values.Add(new ReferencePair(Keys[a++], @"Messgerinne"));
            Values.Add(new ReferencePair(Keys[a++], @"Entwässerungsgraben offen"));
            Values.Add(new ReferencePair(Keys[a++], @"Entwässerungsgraben verrohrt"));

            // A duplicate code would throw during construction.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
