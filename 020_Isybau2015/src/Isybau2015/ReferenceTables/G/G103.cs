/*
 * Maps a fixed set of short string codes for interior linings to German descriptions, and serves
 * lookups through one shared instance that is created lazily. The private constructor first builds
 * Keys. It then pairs each description with the key at the same position into Values, and finally
 * indexes those pairs by key in pairsByKeys. The indexer and GetValue read only that dictionary.
 * Because the dictionary is filled once, later edits to the Keys or Values lists do not change
 * what a lookup returns.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    /// <summary>
    /// Interner Kanaltyp <br/>
    /// "Typ.Innenauskleidung"
    /// </summary>
    public class G103 : IReferenceTable
    {

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static G103 __Instance;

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
            // The first read creates the table and stores it in __Instance, and every later read
            // returns that same object, so the constructor body runs once.
            get
            {
                if (__Instance == null) __Instance = new G103();
                return __Instance;
            }
        }
        /// <summary>
        /// Value accessor by key
        /// </summary>
        public string this[string key]
        {
            get {
                // Checking for null first avoids the ArgumentNullException that Dictionary throws
                // for a null key, so a null code and an unknown code both yield null. Matching is
                // case-sensitive: "NV" returns "Nicht vorhanden", while "nv" returns null.
                if (key != null && pairsByKeys.ContainsKey(key)) return pairsByKeys[key].Value;
                else return null;
            }
        }
        /// <summary>
        /// Gives the same result as the indexer, including null for null or unknown keys.
        /// </summary>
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
        private G103()
        {

            // Order matters, because the n-th key here is paired with the n-th description below.
            // Every key must be unique, or the dictionary fill at the end of the constructor
            // throws.
            Keys = new List<string>()
            {
                "AIR",
                "AIS",
                "AIW",
                "AIBITR",
                "AIBITS",
                "AIBITW",
                "AIKHR",
                "AIKHS",
                "AIKHW",
                "KKIR",
                "KKIS",
                "KKIW",
                "NV",
                "ZMR",
                "ZMS",
                "ZMW",
            };

            Values = new List<ReferencePair>();
            
            int a = 0;
            // a starts at 0, and each Add reads Keys[a] before incrementing a, so the 16 keys and
            // 16 descriptions line up one to one. A description added without a matching key would
            // index past the end of Keys and throw ArgumentOutOfRangeException.
            Values.Add(new ReferencePair(Keys[a++], @"Anstrich oder Beschichtung im gesamten Innenraum"));
            Values.Add(new ReferencePair(Keys[a++], @"Anstrich oder Beschichtung im Bereich der Sohle"));
            Values.Add(new ReferencePair(Keys[a++], @"Anstrich oder Beschichtung im Bereich der Wandung"));
            Values.Add(new ReferencePair(Keys[a++], @"Bitumenanstrich im gesamten Innenraum"));
            Values.Add(new ReferencePair(Keys[a++], @"Bitumenanstrich im Bereich der Sohle"));
            Values.Add(new ReferencePair(Keys[a++], @"Bitumenanstrich im Bereich der Wandung"));
            Values.Add(new ReferencePair(Keys[a++], @"Kunstharzbeschichtung im gesamten Innenraum"));
            Values.Add(new ReferencePair(Keys[a++], @"Kunstharzbeschichtung im Bereich der Sohle"));
            Values.Add(new ReferencePair(Keys[a++], @"Kunstharzbeschichtung im Bereich der Wandung"));
            Values.Add(new ReferencePair(Keys[a++], @"Auskleidung mit Kanalklinkern im gesamten Innenraum"));
            Values.Add(new ReferencePair(Keys[a++], @"Auskleidung mit Kanalklinkern im Bereich der Sohle"));
            Values.Add(new ReferencePair(Keys[a++], @"Auskleidung mit Kanalklinkern im Bereich der Wandung"));
            // a is 12 at this point, so this description is stored under Keys[12], which is "NV".
            Values.Add(new ReferencePair(Keys[a++], @"Nicht vorhanden"));
            Values.Add(new ReferencePair(Keys[a++], @"Zementmörtelauskleidung im gesamten Innenraum"));
            Values.Add(new ReferencePair(Keys[a++], @"Zementmörtelauskleidung im Bereich der Sohle"));
            Values.Add(new ReferencePair(Keys[a++], @"Zementmörtelauskleidung im Bereich der Wandung"));

            // This runs only after both lists are complete, and Dictionary.Add throws
            // ArgumentException if a key repeats.
            foreach(ReferencePair pair in Values) pairsByKeys.Add(pair.Key, pair);
        }
    }
}
