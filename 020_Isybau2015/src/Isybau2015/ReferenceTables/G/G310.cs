/*
 * Maps thirteen two-letter codes to German descriptions of connection points; for example, "GA"
 * gives "Gebäudeanschluss". Unlike its sibling tables, it lists the pairs directly, and then
 * derives Keys from them. One instance is built on the first access to Instance and reused.
 */
using System.Collections.Generic;
using System.Linq;

namespace Isybau2015.ReferenceTables.G
{
    public class G310 : IReferenceTable
    {
        private static G310? __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }

        public static IReferenceTable Instance { get { 
                if (__Instance == null) 
                    __Instance = new G310();
                return __Instance;
            } }

        Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();
        private G310()
        {
            Values = new List<ReferencePair>()
            {
                new ReferencePair("AP","Anschlusspunkt allgemein"),
                new ReferencePair("ER","Zu-/Ablauf Entwässerungsrinne"),
                new ReferencePair("GA","Gebäudeanschluss"),
                new ReferencePair("RR","Regenfallrohr"),
                new ReferencePair("SE","Straßenablauf"),
                new ReferencePair("NN","nicht bekannt, weiterer Verlauf unbekannt"),
                new ReferencePair("AV","Zu-/Ablauf Versickerungs-/ Regenwassernutzungsanlage"),
                new ReferencePair("RV","Rohrende verschlossen"),
                new ReferencePair("EG","Entwässerungspunkt im Gebäude"),
                new ReferencePair("BA","Bodenablauf"),
                new ReferencePair("ZG","Zulauf Gerinne"),
                new ReferencePair("DR","Drainage, Anfang"),
                new ReferencePair("GP","Gerinnepunkt"),
                
            };
            // Keys follow the order of Values, so a new pair needs only one list entry and cannot
            // fall out of step.
            Keys = Values.Select(x => x.Key).ToList();


            // Dictionary.Add throws on a repeated code, so a duplicate pair would make
            // construction fail on the first access to Instance.
            foreach (var item in Values)
                pairsByKeys.Add(item.Key, item);
        }

        public string? this[string key]
        {
            get
            {
                if (pairsByKeys.ContainsKey(key))
                    return pairsByKeys[key].Value;
                else
                    return null;

            }

        }

        public string? GetValue(string key)
        {
            return this[key];
        }
    }
}
