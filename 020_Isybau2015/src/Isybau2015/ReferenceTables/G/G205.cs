/*
 * Maps cross-section profile codes "0" to "13" onto descriptions, exposed through one instance
 * created lazily. The constructor builds the fourteen keys, walks the descriptions with a running
 * index to pair them into Values, and then indexes the pairs in pairsByKeys. Lookups by indexer or
 * GetValue return the stored description, or null when the code is null or not present.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Profilart  <br/>
    /// "Profil"
    /// </summary>
    public class G205 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G205 __Instance;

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
                // Creates the table once, on first access, and hands out that same instance
                // afterwards.
                if (__Instance == null) __Instance = new G205();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // The comparison is exact and case-sensitive, so "13" returns "andere Profilart",
                // while "14", "013" or null return null.
                if (key != null && pairsByKeys.ContainsKey(key)) return pairsByKeys[key].Value;
                else return null;
            }
        }
        public string GetValue(string key)
        {
            // A thin wrapper over the indexer.
            return this[key];
        }

        /// <summary>
        /// Pairs by keys
        /// </summary>
        private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

        /// <summary>
        /// Initializes the list of values and keys
        /// </summary>
        private G205()
        {

            // There are fourteen keys, which is as many as there are Add calls. A fifteenth Add
            // would read Keys[14] and throw ArgumentOutOfRangeException.
            Keys = new List<string>()
            {
                "0",
                "1",
                "2",
                "3",
                "4",
                "5",
                "6",
                "7",
                "8",
                "9",
                "10",
                "11",
                "12",
                "13",
            };

            Values = new List<ReferencePair>();
            
            int a = 0;
            // a is 0 here, so "Kreisprofil" is stored under "0".
            Values.Add(new ReferencePair(Keys[a++], @"Kreisprofil"));
            Values.Add(new ReferencePair(Keys[a++], @"Eiprofil (H/B=3/2)"));
            Values.Add(new ReferencePair(Keys[a++], @"Maulprofil (H/B = 1,66/2)"));
            Values.Add(new ReferencePair(Keys[a++], @"Rechteckprofil (geschlossen)"));
            Values.Add(new ReferencePair(Keys[a++], @"Kreisprofil (doppelwandig)"));
            Values.Add(new ReferencePair(Keys[a++], @"Rechteckprofil (offen)"));
            Values.Add(new ReferencePair(Keys[a++], @"Eiprofil (H/B ungleich 3/2)m"));
            Values.Add(new ReferencePair(Keys[a++], @"Maulprofil (H/B ungleich 1,66/2)"));
            Values.Add(new ReferencePair(Keys[a++], @"Trapezprofil"));
            Values.Add(new ReferencePair(Keys[a++], @"Doppeltrapezprofil"));
            // a is 10 on this line, so this description is stored under "10".
            Values.Add(new ReferencePair(Keys[a++], @"U-förmig (kreisförmige Sohle und Decke mit parallelen Wänden)"));
            Values.Add(new ReferencePair(Keys[a++], @"Bogenförmig (kreisförmiger Scheitel und flache Sohle mit parallelen Wänden)"));
            Values.Add(new ReferencePair(Keys[a++], @"oval (Sohle und Scheitel kreisförmig mit gleichem Durchmesser und parallelen Wänden)"));
            // This is the last pair, at key "13". After this line a is 14, which equals
            // Keys.Count.
            Values.Add(new ReferencePair(Keys[a++], @"andere Profilart"));

            // Builds the key index from the completed Values list, in list order.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
