/*
 * Holds a fixed lookup of five codes to German shape descriptions; for example, "RV" gives "rund,
 * verschraubt". One instance is built on the first access to Instance and then reused. The
 * constructor pairs each key with the description at the same position and indexes the pairs by
 * key.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    public class G302 : IReferenceTable
    {
        private static G302? __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }

        public static IReferenceTable Instance { get { 
                if (__Instance == null) 
                    __Instance = new G302();
                return __Instance;
            } }
        Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();
        private G302()
        {
            Keys = new List<string>()
            {
                "R","RV","E","EV","Z"
            };
            Values = new List<ReferencePair>();
            int a = 0;            
            // a++ walks Keys in order, so the descriptions must stay in the same order as Keys,
            // and there must be no more descriptions than keys.
            Values.Add(new ReferencePair(Keys[a++],"rund"));
            Values.Add(new ReferencePair(Keys[a++], "rund, verschraubt"));
            Values.Add(new ReferencePair(Keys[a++], "rechteckig"));
            Values.Add(new ReferencePair(Keys[a++], "rechteckig, verschraubt"));
            Values.Add(new ReferencePair(Keys[a++], "andere Form"));
                                
            foreach (var item in Values)
                pairsByKeys.Add(item.Key,item);
        }

        public string? this[string key]
        {
            get 
            {
                // Lookup is exact and case-sensitive: "rv" returns null.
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
