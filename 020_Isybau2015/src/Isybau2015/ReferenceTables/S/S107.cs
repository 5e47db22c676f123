/*
 * Maps load codes to descriptions. The first twelve codes cover traffic loads for Haltungen and
 * Leitungen: Regelfahrzeuge, Eisenbahnverkehrslasten, Bemessungsflugzeug, no load and other loads.
 * The last six give Prüfkraft classes for Schächte, from 15 kN to 900 kN. A single instance is
 * built on the first read of Instance. The constructor fills Keys, pairs them by position with
 * descriptions into Values, and indexes them for the indexer and GetValue.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.S
{
    public class S107 : IReferenceTable
    {
        //XSD type S107
        private static S107 __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }
        /// <summary>
        /// The table is created on first read and shared after that.
        /// </summary>
        public static IReferenceTable Instance
        {
            get
            {
                if (__Instance == null)
                    __Instance = new S107();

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
                // Matching is exact and case-sensitive, so "UIC71m" and "UIC71e" stay distinct,
                // and "uic71M" returns null; a null key throws from ContainsKey.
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
        private S107()
        {
            // The numbers inside codes such as "BFZ350" or "D400" are only text. Nothing here
            // parses them, so the kN figures exist only in the descriptions.
            Keys = new List<string>() {
                 "SLW60" ,"SLW30" ,"LKW12","UIC71m",
                "UIC71e" ,"BFZ90" ,"BFZ180","BFZ350",
                "BFZ550" ,"BFZ750" ,"NN"    ,"SONST",
                "A15","B125","C250","D400","E600", "F900"
            };

            Values = new List<ReferencePair>();

            // Pairing is by position: the thirteenth Add takes Keys[12] = "A15" for "Prüfkraft 15
            // kN Schächte", the first shaft entry.
            int i = 0;
            Values.Add(new ReferencePair(Keys[i++], "Regelfahrzeuge 60 Haltungen / Leitungen")); // SLW60
            Values.Add(new ReferencePair(Keys[i++], "Regelfahrzeuge 30 Haltungen / Leitungen")); // SLW30
            Values.Add(new ReferencePair(Keys[i++], "Regelfahrzeuge 12 Haltungen / Leitungen")); // LKW12
            Values.Add(new ReferencePair(Keys[i++], "Eisenbahnverkehrslasten mehrgleisig Haltungen / Leitungen")); // UIC71m
            Values.Add(new ReferencePair(Keys[i++], "Eisenbahnverkehrslasten eingleisig Haltungen / Leitungen")); // UIC71e
            Values.Add(new ReferencePair(Keys[i++], "Bemessungsflugzeug 90 Haltungen / Leitungen")); // BFZ90
            Values.Add(new ReferencePair(Keys[i++], "Bemessungsflugzeug 180 Haltungen / Leitungen")); // BFZ180
            Values.Add(new ReferencePair(Keys[i++], "Bemessungsflugzeug 350 Haltungen / Leitungen")); // BFZ350
            Values.Add(new ReferencePair(Keys[i++], "Bemessungsflugzeug 550 Haltungen / Leitungen")); // BFZ550
            Values.Add(new ReferencePair(Keys[i++], "Bemessungsflugzeug 750 Haltungen / Leitungen")); // BFZ750
            Values.Add(new ReferencePair(Keys[i++], "keine Verkehrslast Haltungen / Leitungen")); // NN
            Values.Add(new ReferencePair(Keys[i++], "sonstige Verkehrslasten Haltungen / Leitungen")); // SONST
            Values.Add(new ReferencePair(Keys[i++], "Prüfkraft 15 kN Schächte")); // A15
            Values.Add(new ReferencePair(Keys[i++], "Prüfkraft 125 kN Schächte")); // B125
            Values.Add(new ReferencePair(Keys[i++], "Prüfkraft 250 kN Schächte")); // C250
            Values.Add(new ReferencePair(Keys[i++], "Prüfkraft 400 kN Schächte")); // D400
            Values.Add(new ReferencePair(Keys[i++], "Prüfkraft 600 kN Schächte")); // E600
            Values.Add(new ReferencePair(Keys[i++], "Prüfkraft 900 kN Schächte")); // F900

            // Dictionary.Add rejects a duplicate key with ArgumentException, so each of the 18
            // codes must appear exactly once.
            foreach (var e in Values)
                pairsByKeys.Add(e.Key, e);
        }
    }
}
