/*
 * Maps material codes for pipes and channels to descriptions and, through GetBending, sorts them
 * into PipeBending.BIEGESTEIF or PipeBending.BIEGEWEICH. The shared instance is built once, on
 * first access. Its constructor fills Keys, pairs them in order with descriptions into Values, and
 * indexes them for the indexer and GetValue. GetBending works on the raw code and never consults
 * the dictionary, so a code added to Keys gets a bending class only if a matching case is also
 * added to the switch.
 */
using System;
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    public class G102 : IReferenceTable
    {
        //XSD type G102
        private static G102 __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }
        /// <summary>
        /// Instance is typed as G102 rather than IReferenceTable, so callers can reach GetBending
        /// without a cast; the object is created on first read and then reused.
        /// </summary>
        public static G102 Instance
        {
            get
            {
                if (__Instance == null)
                    __Instance = new G102();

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
                // A key missing from the table returns null, and a null key makes ContainsKey
                // throw ArgumentNullException.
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
        /// <summary>
        /// Besides the two bending classes, there are two other outcomes: null for any code no case
        /// lists, and an exception for codes that are in the table but cannot be given a class.
        /// </summary>
        public PipeBending? GetBending(string key)
        {
            // Case labels compare by exact, case-sensitive string equality, so "b" or " B" falls
            // through to the final null instead of matching "B".
            switch (key)
            {
                case "AZ": //Asbestzement
                case "B": //Beton
                case "BS": //Betonsegmente	
                case "FZ": //Faserzement
                case "MA": //Mauerwerk
                case "OB": //Ortbeton
                case "P": //Porosit
                case "PC": //Polymerbeton	
                case "PCC": //Polymermodifizierter Zementbeton
                case "PHB": //Polyesterharzbeton
                case "SFB": //Stahlfaserbeton	
                case "SPB": //Spannbeton
                case "SB": //Stahlbeton
                case "STZ": //Steinzeug	
                case "SZB": //Spritzbeton
                case "ZG": //Ziegelwerk
                    
                    // The sixteen codes listed above yield BIEGESTEIF.
                    return PipeBending.BIEGESTEIF;
                
                case "CNS": //Edelstahl
                case "EIS": //Nichtidentifiziertes Eisen und Stahl	
                case "GFK": //Glasfaserverstärkter Kunststoff
                case "GG": //Grauguss
                case "GGG": //Duktiles Gusseisen
                case "KST": //Nichtidenfizierter Kunststoff
                case "PE": //Polyethylen	
                case "PEHD": //Polyethylen hoher Dichte
                case "PH": //Polyesterharz
                case "PP": //Polypropylen
                case "PVC": //Polyvinylchlorid
                case "PVCU": //Polyvinylchlorid hart
                case "ST": //Stahl	
                
                    // The thirteen codes listed above yield BIEGEWEICH.
                    return PipeBending.BIEGEWEICH;
                
                case "W": //Nichtidentifizierter Werkstoff
                case "MIX": //unterschiedliche Werkstoffe
                   
                    // W and MIX are valid keys of the table, but neither names a single material,
                    // so a plain Exception is thrown; callers must catch it or filter these codes
                    // out beforehand.
                    throw new Exception("Table G102: Keine Zuordnung möglich");

                case "BOD": // unbefestigt, anstehender Boden
                case "RAS": //Rasen	
                case "PFL": //Pflaster	
                    
                    // BOD, RAS and PFL are also keys of the table, but the message limits them to
                    // Rinnen and Gerinne, so asking for a bending class throws.
                    throw new Exception("Table G102: Nur für Rinnen und Gerinne");

            }

            // This line is reached for any code outside the cases, for example "XYZ", and for
            // null, because a switch on a null string matches no case.
            return null;
        }
        private G102()
        {
            // Keys holds 34 codes in exactly the order the Add calls below use them, so a new code
            // must be inserted at the same position in both places.
            Keys = new List<string>() {
                "AZ","B","BS","CNS","EIS","FZ","GFK","GG","GGG","KST","MA","OB","P","PC","PCC",
                "PE","PEHD","PH","PHB","PP","PVC","PVCU",
                "SFB","SPB","SB","ST","STZ","SZB","W","ZG",
                "MIX","BOD","RAS","PFL"
            };

            Values = new List<ReferencePair>();

            int i = 0;
            Values.Add(new ReferencePair(Keys[i++], "Asbestzement")); // AZ
            Values.Add(new ReferencePair(Keys[i++], "Beton")); // B
            Values.Add(new ReferencePair(Keys[i++], "Betonsegmente")); // BS
            Values.Add(new ReferencePair(Keys[i++], "Edelstahl")); // CNS
            Values.Add(new ReferencePair(Keys[i++], "Nichtidentifiziertes Eisen und Stahl")); // EIS
            Values.Add(new ReferencePair(Keys[i++], "Faserzement")); // FZ
            Values.Add(new ReferencePair(Keys[i++], "Glasfaserverstärkter Kunststoff")); // GFK
            Values.Add(new ReferencePair(Keys[i++], "Grauguss")); // GG
            Values.Add(new ReferencePair(Keys[i++], "Duktiles Gusseisen")); // GGG
            Values.Add(new ReferencePair(Keys[i++], "Nichtidenfizierter Kunststoff")); // KST
            Values.Add(new ReferencePair(Keys[i++], "Mauerwerk")); // MA
            Values.Add(new ReferencePair(Keys[i++], "Ortbeton")); // OB
            Values.Add(new ReferencePair(Keys[i++], "Porosit")); // P
            Values.Add(new ReferencePair(Keys[i++], "Polymerbeton")); // PC
            Values.Add(new ReferencePair(Keys[i++], "Polymermodifizierter Zementbeton")); // PCC
            Values.Add(new ReferencePair(Keys[i++], "Polyethylen")); // PE
            Values.Add(new ReferencePair(Keys[i++], "Polyethylen hoher Dichte")); // PEHD
            Values.Add(new ReferencePair(Keys[i++], "Polyesterharz")); // PH
            Values.Add(new ReferencePair(Keys[i++], "Polyesterharzbeton")); // PHB
            Values.Add(new ReferencePair(Keys[i++], "Polypropylen")); // PP
            Values.Add(new ReferencePair(Keys[i++], "Polyvinylchlorid")); // PVC
            Values.Add(new ReferencePair(Keys[i++], "Polyvinylchlorid hart")); // PVCU
            Values.Add(new ReferencePair(Keys[i++], "Stahlfaserbeton")); // SFB
            Values.Add(new ReferencePair(Keys[i++], "Spannbeton")); // SPB
            Values.Add(new ReferencePair(Keys[i++], "Stahlbeton")); // SB
            Values.Add(new ReferencePair(Keys[i++], "Stahl")); // ST
            Values.Add(new ReferencePair(Keys[i++], "Steinzeug")); // STZ
            Values.Add(new ReferencePair(Keys[i++], "Spritzbeton")); // SZB
            Values.Add(new ReferencePair(Keys[i++], "Nichtidentifizierter Werkstoff")); // W
            Values.Add(new ReferencePair(Keys[i++], "Ziegelwerk")); // ZG
            Values.Add(new ReferencePair(Keys[i++], "unterschiedliche Werkstoffe")); // MIX
            Values.Add(new ReferencePair(Keys[i++], "unbefestigt, anstehender Boden")); // BOD
            Values.Add(new ReferencePair(Keys[i++], "Rasen")); // RAS
            Values.Add(new ReferencePair(Keys[i++], "Pflaster")); // PFL

            // Dictionary.Add throws ArgumentException on a repeated key, so every code in Keys
            // must be unique; otherwise construction, and with it the first read of Instance,
            // fails.
            foreach (var e in Values)
                pairsByKeys.Add(e.Key, e);
        }
    }
}
