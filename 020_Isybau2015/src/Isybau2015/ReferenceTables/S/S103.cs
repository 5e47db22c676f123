/*
 * Maps single-letter codes to parts of a shaft, such as Schachtdeckel, Schachtring, Wand, Leiter
 * or Steigeisen, with U as a catch-all entry. The shared instance is created on the first access
 * to Instance. Its constructor lists the codes in Keys, pairs descriptions with them by position
 * into Values, and indexes Values by key. The indexer and GetValue read only that index and never
 * Keys itself.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.S
{
    public class S103 : IReferenceTable
    {
        //XSD type S103
        private static S103 __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }
        public static IReferenceTable Instance
        {
            get
            {
                if (__Instance == null)
                    __Instance = new S103();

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
                // Lookups are exact and case-sensitive: "D" returns "Schachtdeckel,
                // Schachtabdeckung", "d" returns null, and a null key makes ContainsKey throw.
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
        private S103()
        {
            // Keys is grouped by letter range in the comments. The Add calls below take codes from
            // the front of this list, so its order must match those calls one to one.
            Keys = new List<string>() {
                //A-J
                "A" , "B" ,"C" ,  "D" ,"E" ,  "F" ,"G" ,  "H" ,"I" ,  "J" ,
                //K-T
                "K" ,"L" ,  "M" ,"N" ,  "O" ,"P" ,  "Q" ,"R" ,  "S" , "T" ,
				//U-Z
				"U" , "V" , "W" , "X" , "Y" , "Z" ,
				//-
				"-"
            };

            Values = new List<ReferencePair>();

            // Pairing is by position: the first Add takes Keys[0] = "A", and the eleventh takes
            // Keys[10] = "K" for "Leiter".
            int i = 0;
         
            Values.Add(new ReferencePair(Keys[i++], "Ablaufseite (Rohranschluss Haltungen)")); // A
            Values.Add(new ReferencePair(Keys[i++], "Ablaufseite (Rohranschluss Haltungen)")); // B
            Values.Add(new ReferencePair(Keys[i++], "Auflagerring")); // C
            Values.Add(new ReferencePair(Keys[i++], "Schachtdeckel, Schachtabdeckung")); // D
            Values.Add(new ReferencePair(Keys[i++], "Zulaufseite (Rohranschluss Haltungen)")); // E
            Values.Add(new ReferencePair(Keys[i++], "Schmutzfänger")); // F
            Values.Add(new ReferencePair(Keys[i++], "Gerinne, Sohle")); // G
            Values.Add(new ReferencePair(Keys[i++], "Schachthals, Konus")); // H
            Values.Add(new ReferencePair(Keys[i++], "Schachtring")); // I
            Values.Add(new ReferencePair(Keys[i++], "Decke (Abdeckplatte)")); // J
            Values.Add(new ReferencePair(Keys[i++], "Leiter")); // K
            Values.Add(new ReferencePair(Keys[i++], "Hochbauteil")); // L
            Values.Add(new ReferencePair(Keys[i++], "Geländer")); // M
            Values.Add(new ReferencePair(Keys[i++], "Sohlplatte")); // N
            Values.Add(new ReferencePair(Keys[i++], "Formstück (Armaturen, Schieber, etc.)")); // O
            Values.Add(new ReferencePair(Keys[i++], "Steigeisen")); // P
            Values.Add(new ReferencePair(Keys[i++], "Treppe")); // Q
            Values.Add(new ReferencePair(Keys[i++], "Einstiegshilfe (Haltegriff)")); // R
            Values.Add(new ReferencePair(Keys[i++], "Wand")); // S
            Values.Add(new ReferencePair(Keys[i++], "Zulauf (Rohranschluss Leitungen)")); // T
            // The description for U is a catch-all. Its escaped quotes end up as literal quote
            // characters in the stored text.
            Values.Add(new ReferencePair(Keys[i++], "wenn keines der aufgeführten Kürzel zutrifft (In diesemFall sind Angaben im Bemerkungsfeld \"ergänzendeAngaben zur Lage\" zu machen.)")); // U
            // Each entry in Values becomes one dictionary entry keyed by its code; a repeated code
            // would make Dictionary.Add throw ArgumentException.
            foreach (var e in Values)
                pairsByKeys.Add(e.Key, e);
        }
    }
}
