/*
 * Maps eleven two-letter codes to flow descriptions. The first letter groups the values by flow
 * kind: K for Freispiegelabfluss im geschlossenen Profil, D for Druckabfluss and G for Abfluss im
 * offenen Profil. The second letter matches the system named in the text (R, S, M or W). A single
 * instance is built on the first access to Instance and reused after that. The constructor fills
 * Keys, pairs them by position with descriptions into Values, and indexes Values by key for the
 * indexer and GetValue.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    public class G101 : IReferenceTable
    {
        //XSD type G101
        private static G101 __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }
        /// <summary>
        /// The first read creates the table and later reads return the same object, which callers
        /// see only through IReferenceTable.
        /// </summary>
        public static IReferenceTable Instance
        {
            get
            {
                if (__Instance == null)
                    __Instance = new G101();

                return __Instance;
            }
        }
        Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();
        /// <summary>
        /// Wert zu Schluessel
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string this[string key]
        {
            get
            {
                // There is no blank-key guard here. An unknown key such as "KX" returns null,
                // while a null key makes ContainsKey throw ArgumentNullException.
                if (pairsByKeys.ContainsKey(key))
                    return pairsByKeys[key].Value;
                else
                    return null;
            }
        }
        /// <summary>
        /// Wert zu Schluessel
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetValue(string key)
        {
            return this[key];
        }
        private G101()
        {
            Keys = new List<string>() {
                "KR","KS","KM","KW",
                "DR","DS","DM",
                "GR","GS","GM","GW"
            };

            Values = new List<ReferencePair>();

            // The Add calls must keep the order of Keys because i moves forward once per call; for
            // example, the seventh call takes Keys[6] = "DM".
            int i = 0;
            Values.Add(new ReferencePair(Keys[i++], "Freispiegelabfluss im geschlossenen Profil, Regenwassersystem")); // KR
            Values.Add(new ReferencePair(Keys[i++], "Freispiegelabfluss im geschlossenen Profil, Schmutzwassersystem")); // KS
            Values.Add(new ReferencePair(Keys[i++], "Freispiegelabfluss im geschlossenen Profil, Mischwassersystem")); // KM
            Values.Add(new ReferencePair(Keys[i++], "Freispiegelabfluss im geschlossenen Profil, Fließgewässer")); // KW
            Values.Add(new ReferencePair(Keys[i++], "Druckabfluss, Regenwassersystem")); // DR
            Values.Add(new ReferencePair(Keys[i++], "Druckabfluss, Schmutzwassersystem")); // DS
            Values.Add(new ReferencePair(Keys[i++], "Druckabfluss, Mischwassersystem")); // DM
            Values.Add(new ReferencePair(Keys[i++], "Abfluss im offenen Profil, Regenwassersystem")); // GR
            Values.Add(new ReferencePair(Keys[i++], "Abfluss im offenen Profil, Schmutzwassersystem")); // GS
            Values.Add(new ReferencePair(Keys[i++], "Abfluss im offenen Profil Mischwassersystem")); // GM
            Values.Add(new ReferencePair(Keys[i++], "Abfluss im offenen Profil, Fließgewässer")); // GW

            foreach (var e in Values)
                pairsByKeys.Add(e.Key, e);
        }
    }
}
