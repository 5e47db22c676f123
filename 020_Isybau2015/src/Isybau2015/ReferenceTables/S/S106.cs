/*
 * Maps material abbreviations to their full names, covering resins, glass and synthetic fibres,
 * clay and cement suspensions, mortars and other materials. Instance builds the table once, on
 * first access. The constructor lists the 26 codes in Keys and attaches one name to each in the
 * same order to form Values. It then indexes Values in a dictionary that both the indexer and
 * GetValue query.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.S
{
    public class S106 : IReferenceTable
    {
        //XSD type S106
        private static S106 __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }
        public static IReferenceTable Instance
        {
            get
            {
                if (__Instance == null)
                    __Instance = new S106();

                return __Instance;
            }
        }
        /// <summary>
        /// The field initializer creates this dictionary before the constructor body runs, so the
        /// loop at the end of the constructor can fill it.
        /// </summary>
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
                // The lookup is exact and case-sensitive: "EP" returns "Epoxidharz", "ep" returns
                // null, and a null key makes ContainsKey throw.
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
        private S106()
        {
            // The trailing comma after "ZU" is allowed in a C# collection initializer and adds no
            // entry, so Keys still has 26 items.
            Keys = new List<string>() {
                "AH" ,"AS","BIT",
                "EP" ,"GF" ,"GFE" ,
                "GFCR","KH" ,"KKL" ,
                "MAC" ,"MD"  ,"PA" ,
                "PB"  ,"PHA" ,"PUR",
                "QS"  ,"SF"  ,"SG" ,
                "TS"  ,"TSG" ,"TZS",
                "UP"  ,"VE"  ,"ZM" ,
                "ZS"  ,"ZU",
            };

            Values = new List<ReferencePair>();

            // Pairing is by position. GF, GFE and GFCR are separate keys, so the fifth to seventh
            // Add calls must stay in this order: Keys[4] = "GF", Keys[5] = "GFE", Keys[6] =
            // "GFCR".
            int i = 0;
            Values.Add(new ReferencePair(Keys[i++], "Aluminiumhydroxid")); // AH
            Values.Add(new ReferencePair(Keys[i++], "Aluminiumsilikat")); // AS
            Values.Add(new ReferencePair(Keys[i++], "Bitumen")); // BIT
            Values.Add(new ReferencePair(Keys[i++], "Epoxidharz")); // EP
            Values.Add(new ReferencePair(Keys[i++], "Glasfaser")); // GF
            Values.Add(new ReferencePair(Keys[i++], "Glasfaser, E-Glas")); // GFE
            Values.Add(new ReferencePair(Keys[i++], "Glasfaser, CR-Glas")); // GFCR
            Values.Add(new ReferencePair(Keys[i++], "Kunstharz")); // KH
            Values.Add(new ReferencePair(Keys[i++], "Kanalklinker")); // KKL
            Values.Add(new ReferencePair(Keys[i++], "Methylacrylat")); // MAC
            Values.Add(new ReferencePair(Keys[i++], "Mineralischer Dämmer")); // MD
            Values.Add(new ReferencePair(Keys[i++], "Polyamid")); // PA
            Values.Add(new ReferencePair(Keys[i++], "Polybuten")); // PB
            Values.Add(new ReferencePair(Keys[i++], "Bisphenolharz")); // PHA
            Values.Add(new ReferencePair(Keys[i++], "Polyurethan-Reaktionsharz")); // PUR
            Values.Add(new ReferencePair(Keys[i++], "Quarzsand")); // QS
            Values.Add(new ReferencePair(Keys[i++], "Synthesefaser")); // SF
            Values.Add(new ReferencePair(Keys[i++], "Silikatgel")); // SG
            Values.Add(new ReferencePair(Keys[i++], "Tonsuspension")); // TS
            Values.Add(new ReferencePair(Keys[i++], "Tonzement/Silikatgel Susp.")); // TSG
            Values.Add(new ReferencePair(Keys[i++], "Ton-Zementsuspension")); // TZS
            Values.Add(new ReferencePair(Keys[i++], "Ungesättigtes Polyesterharz")); // UP
            Values.Add(new ReferencePair(Keys[i++], "Vinylester")); // VE
            Values.Add(new ReferencePair(Keys[i++], "Zementmörtel")); // ZM
            Values.Add(new ReferencePair(Keys[i++], "Zementsuspension")); // ZS
            Values.Add(new ReferencePair(Keys[i++], "Ultrafeinzement")); // ZU

            // Every key must be distinct, because Dictionary.Add throws ArgumentException on a
            // duplicate, and the first read of Instance would then fail.
            foreach (var e in Values)
                pairsByKeys.Add(e.Key, e);
        }
    }
}
