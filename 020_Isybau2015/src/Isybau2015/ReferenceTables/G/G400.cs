/*
 * Maps the codes "1" to "13" to kinds of sewage works and parts, from "Pumpwerk" to
 * "Regenwassernutzungsanlage". One instance is built on the first access to Instance and reused.
 * Keys and descriptions are paired by position and then indexed for lookup.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    public class G400 : IReferenceTable
    {
        private static G400? __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }

        public static IReferenceTable Instance { get { 
                if (__Instance == null) 
                    __Instance = new G400();
                return __Instance;
            } }
        Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();
        private G400()
        {
            Keys = new List<string>()
            {
                 "1","2","3","4","5","6","7","8","9","10","11","12","13"
            };
            Values = new List<ReferencePair>();

            // a++ pairs Keys[9], "10", with "Rechen", the tenth Add, so the descriptions must stay
            // in key order.
            int a = 0;            
            Values.Add(new ReferencePair(Keys[a++],"Pumpwerk"));
            Values.Add(new ReferencePair(Keys[a++], "Becken"));
            Values.Add(new ReferencePair(Keys[a++], "Behandlungsanlage"));
            Values.Add(new ReferencePair(Keys[a++], "Klaeranlage"));
            Values.Add(new ReferencePair(Keys[a++], "Auslaufbauwerk"));
            Values.Add(new ReferencePair(Keys[a++], "Pumpe"));
            Values.Add(new ReferencePair(Keys[a++], "Wehr/Überlauf"));
            Values.Add(new ReferencePair(Keys[a++], "Drossel"));
            Values.Add(new ReferencePair(Keys[a++], "Schieber"));
            Values.Add(new ReferencePair(Keys[a++], "Rechen"));
            Values.Add(new ReferencePair(Keys[a++], "Sieb"));
            Values.Add(new ReferencePair(Keys[a++], "Versickerungsanlage"));
            Values.Add(new ReferencePair(Keys[a++], "Regenwassernutzungsanlage"));
                  
            foreach (var item in Values)
                pairsByKeys.Add(item.Key,item);
        }

        public string? this[string key]
        {
            get 
            {
                // A null key becomes the empty string, which is not among the keys, so null
                // returns null instead of reaching the dictionary as a null key.
                string searchKey = key ?? "";
                if (pairsByKeys.ContainsKey(searchKey))
                    return pairsByKeys[searchKey].Value;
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
