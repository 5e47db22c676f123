/*
 * Maps the codes "1" to "6" to material descriptions, from "Eisen" to "Kunststoff". One instance
 * is built on the first access to Instance and reused. The constructor pairs keys with
 * descriptions by position and then indexes them for the indexer and GetValue.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    public class G307 : IReferenceTable
    {
        private static G307? __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }

        public static IReferenceTable Instance { get { 
                if (__Instance == null) 
                    __Instance = new G307();
                return __Instance;
            } }
        Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();
        private G307()
        {
            Keys = new List<string>()
            {
                "1","2","3","4","5","6"
            };
            Values = new List<ReferencePair>();
            // Position pairing: Keys[3], "4", gets "Aluminium" because it is the fourth Add, so
            // reordering either list changes the meanings.
            int a = 0;            
            Values.Add(new ReferencePair(Keys[a++],"Eisen"));
            Values.Add(new ReferencePair(Keys[a++], "Galvanisiertes Eisen"));
            Values.Add(new ReferencePair(Keys[a++], "Nichtrostender Stahl"));
            Values.Add(new ReferencePair(Keys[a++], "Aluminium"));
            Values.Add(new ReferencePair(Keys[a++], "Kunststoffummanteltes Metalln"));
            Values.Add(new ReferencePair(Keys[a++], "Kunststoff"));
                  
            foreach (var item in Values)
                pairsByKeys.Add(item.Key,item);
        }

        public string? this[string key]
        {
            get 
            {
                // Any code outside "1" to "6" returns null.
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
