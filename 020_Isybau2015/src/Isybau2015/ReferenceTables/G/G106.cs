/*
 * Maps the traffic-load codes "0" to "11" onto location descriptions, exposed through a single
 * instance that is built lazily. The constructor lists the codes, then walks the descriptions with
 * a running index a, pairing each one with Keys[a] into Values. It then loads those pairs into
 * pairsByKeys. The indexer and GetValue answer only from that dictionary and return null for
 * anything not listed.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Verkehrsbelastung <br/>
    /// "Vkbl"
    /// </summary>
    public class G106 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G106 __Instance;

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
                // Creates the table on the first call and returns the cached instance afterwards.
                if (__Instance == null) __Instance = new G106();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // Codes are text, not numbers, so "10" matches but "010" and "10 " do not. A null
                // key returns null without reaching the dictionary.
                if (key != null && pairsByKeys.ContainsKey(key)) return pairsByKeys[key].Value;
                else return null;
            }
        }
        public string GetValue(string key)
        {
            // Has the same semantics as the indexer.
            return this[key];
        }

        /// <summary>
        /// Pairs by keys
        /// </summary>
        private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

        /// <summary>
        /// Initializes the list of values and keys
        /// </summary>
        private G106()
        {

            // There are twelve keys for twelve descriptions. Their order must follow the Add calls
            // below, because pairing is by position only.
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
            };

            Values = new List<ReferencePair>();
            
            int a = 0;
            // a is 0 here, so "unbekannt" is stored under key "0".
            Values.Add(new ReferencePair(Keys[a++], @"unbekannt"));
            Values.Add(new ReferencePair(Keys[a++], @"schwere Zugänglichkeit (Autobahn, Gleisanlage, etc.)"));
            Values.Add(new ReferencePair(Keys[a++], @"Fahrbahn/Hoffläche fileßender Verkehr"));
            Values.Add(new ReferencePair(Keys[a++], @"Parkstreifen/Hoffläche rugender Verkehr/Abstellbereich"));
            Values.Add(new ReferencePair(Keys[a++], @"Geh-/Rad-/Wirtschafrsweg befestigt"));
            Values.Add(new ReferencePair(Keys[a++], @"Geh-/Rad-/Wirtschafrsweg unbefestigt"));
            Values.Add(new ReferencePair(Keys[a++], @"Straßenseitenraum, unbefestigt"));
            Values.Add(new ReferencePair(Keys[a++], @"unter einem Gebäude"));
            Values.Add(new ReferencePair(Keys[a++], @"Wald/Forstbereich"));
            Values.Add(new ReferencePair(Keys[a++], @"Garten-/Grünfläche"));
            // This is the eleventh Add, so a is 10 and "Brachfläche/Wiese" is stored under "10".
            Values.Add(new ReferencePair(Keys[a++], @"Brachfläche/Wiese"));
            Values.Add(new ReferencePair(Keys[a++], @"unter Gewässer/Wasserstraße"));

            // Uses the Key carried by each pair, so the dictionary agrees with the positional
            // pairing above.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
