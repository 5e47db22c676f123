/*
 * Holds the lining-method table, which maps the codes "1" to "9" to descriptions. The table is
 * built once, on the first access to Instance, and is queried by code through the indexer or
 * GetValue. The constructor fills Keys, pairs them by position into Values, and then copies the
 * pairs into a dictionary that answers every lookup.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Sanierung <br/>
    /// "Art.Auskleidung"
    /// </summary>
    public class G104 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G104 __Instance;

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
                // Nothing is built until the first read, and the stored object is reused for every
                // read after that.
                if (__Instance == null) __Instance = new G104();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // Keys are compared as exact strings, so "1" finds "Auskleidung werkseitig
                // eingebracht", while "01", " 1" or null return null.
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
        private G104()
        {

            // There are nine keys for the nine descriptions below. Too few keys would make an Add
            // throw, and any extra key would get no entry.
            Keys = new List<string>()
            {
                "1",
                "2",
                "3",
                "4",
                "5",
                "6",
                "7",
                "8",
                "9",
            };

            Values = new List<ReferencePair>();
            
            int a = 0;
            // Keys[a++] uses the current index and then advances it, so this line gets key "1" and
            // the last Add gets "9".
            Values.Add(new ReferencePair(Keys[a++], @"Auskleidung werkseitig eingebracht"));
            Values.Add(new ReferencePair(Keys[a++], @"Spritzwasserauskleidung"));
            Values.Add(new ReferencePair(Keys[a++], @"Von-Ort-Auskleidung"));
            Values.Add(new ReferencePair(Keys[a++], @"Abschnittsweise Auskleidung"));
            Values.Add(new ReferencePair(Keys[a++], @"Auskledung mittels einzelner Rohre"));
            Values.Add(new ReferencePair(Keys[a++], @"Schlauchrelining"));
            Values.Add(new ReferencePair(Keys[a++], @"Auskleidung mittels Endlosrohren"));
            Values.Add(new ReferencePair(Keys[a++], @"Close-Fit Auskleidung"));
            Values.Add(new ReferencePair(Keys[a++], @"Wickelrohrrelining"));

            // Every lookup reads from this dictionary, never from the lists.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
