/*
 * Maps manhole-type codes "1" to "12" to descriptions, shared through one instance that is built
 * lazily. Construction lists the keys, pairs them by position with the descriptions into Values,
 * and then indexes the pairs by key. The indexer and GetValue answer from that index, returning
 * null for a null key or a code outside "1" to "12".
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Schachttyp (untergeordnet, inkl. Ableitungen SONSTIGE) <br/>
    /// "Typ.Sh"
    /// </summary>
    public class G301 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G301 __Instance;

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
                // Builds the table on the first read and returns the stored instance on every
                // later read.
                if (__Instance == null) __Instance = new G301();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // Example: "10" returns "Inspektionsöffnung", while "0" and "13" return null.
                if (key != null && pairsByKeys.ContainsKey(key)) return pairsByKeys[key].Value;
                else return null;
            }
        }
        public string GetValue(string key)
        {
            // Same lookup as the indexer.
            return this[key];
        }

        /// <summary>
        /// Pairs by keys
        /// </summary>
        private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

        /// <summary>
        /// Initializes the list of values and keys
        /// </summary>
        private G301()
        {

            // There are twelve keys starting at "1". Their order must match the descriptions
            // below, because keys and descriptions are paired only by index.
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
                "10",
                "11",
                "12",
            };

            Values = new List<ReferencePair>();
            
            int a = 0;
            // Key "1" goes to the first description.
            Values.Add(new ReferencePair(Keys[a++], @"Schacht"));
            Values.Add(new ReferencePair(Keys[a++], @"Sonderschacht"));
            Values.Add(new ReferencePair(Keys[a++], @"Kontrollschacht"));
            Values.Add(new ReferencePair(Keys[a++], @"Drosselschacht"));
            Values.Add(new ReferencePair(Keys[a++], @"Lampenschacht"));
            Values.Add(new ReferencePair(Keys[a++], @"Probenahmeschacht"));
            Values.Add(new ReferencePair(Keys[a++], @"Hausrevisionschacht"));
            Values.Add(new ReferencePair(Keys[a++], @"Verbindungschacht"));
            Values.Add(new ReferencePair(Keys[a++], @"Schacht mit Notüberlauf"));
            Values.Add(new ReferencePair(Keys[a++], @"Inspektionsöffnung"));
            Values.Add(new ReferencePair(Keys[a++], @"Reinigungsöffnung"));
            // a is 11 here, so Keys[11], which is "12", goes to the last description.
            Values.Add(new ReferencePair(Keys[a++], @"Probenahmeöffnung"));

            // Indexes all twelve pairs, and a duplicate key would throw here.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
