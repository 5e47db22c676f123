/*
 * Maps profile codes to cross-section descriptions. The numeric codes "0" to "13" name detailed
 * profile types, and the letters "R", "E" and "Z" name coarse shapes (rund, eckig, andere Form). A
 * single instance is built on the first access to Instance. The constructor fills Keys, pairs them
 * by position with descriptions into Values, and then indexes Values in the dictionary used by the
 * indexer and GetValue.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.S
{
    public class S104 : IReferenceTable
    {
        //XSD type S104
        private static S104 __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }
        /// <summary>
        /// The first read creates the table, and later reads return the same instance.
        /// </summary>
        public static IReferenceTable Instance
        {
            get
            {
                if (__Instance == null)
                    __Instance = new S104();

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
                // Codes are strings, not numbers: "10" finds the U-förmig entry, but "010" returns
                // null.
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
        private S104()
        {
            // Keys holds 17 codes: the numeric strings come first and the letters follow, matching
            // the order of the Add calls.
            Keys = new List<string>() {
                "0","1", "2","3", "4","5",
                "6","7", "8","9", "10","11",
                "12","13","R","E","Z"
            };

            Values = new List<ReferencePair>();

            // With i counting from 0, the fifteenth Add takes Keys[14] = "R", the first letter
            // code, for "rund".
            int i = 0;
            Values.Add(new ReferencePair(Keys[i++], "Kreisprofil")); // 0
            Values.Add(new ReferencePair(Keys[i++], "Eiprofil (H/B=3/2)")); // 1
            Values.Add(new ReferencePair(Keys[i++], "Maulprofil (H/B = 1,66/2)")); // 2
            Values.Add(new ReferencePair(Keys[i++], "Rechteckprofil (geschlossen)")); // 3
            Values.Add(new ReferencePair(Keys[i++], "Kreisprofil (doppelwandig)")); // 4
            Values.Add(new ReferencePair(Keys[i++], "Rechteckprofil (offen)")); // 5
            Values.Add(new ReferencePair(Keys[i++], "Eiprofil (H/B ungleich 3/2)")); // 6
            Values.Add(new ReferencePair(Keys[i++], "Maulprofil (H/B ungleich 1,66/2)")); // 7
            Values.Add(new ReferencePair(Keys[i++], "Trapezprofil")); // 8
            Values.Add(new ReferencePair(Keys[i++], "Doppeltrapezprofil")); // 9
            Values.Add(new ReferencePair(Keys[i++], "U-förmig (kreisförmige Sohle und Decke mit parallelen Wänden)")); // 10
            Values.Add(new ReferencePair(Keys[i++], "Bogenförmig (kreisförmiger Scheitel und flache Sohle mit parallelen Wänden)")); // 11
            Values.Add(new ReferencePair(Keys[i++], "oval (Sohle und Scheitel kreisförmig mit gleichem Durchmesser und parallele Wände)")); // 12
            Values.Add(new ReferencePair(Keys[i++], "andere Profilart")); // 13
            Values.Add(new ReferencePair(Keys[i++], "rund")); // R
            Values.Add(new ReferencePair(Keys[i++], "eckig")); // E
            Values.Add(new ReferencePair(Keys[i++], "andere Form")); // Z

            // The dictionary is built last, once Values is complete, so each of the 17 codes is
            // indexed exactly once.
            foreach (var e in Values)
                pairsByKeys.Add(e.Key, e);
        }
    }
}
