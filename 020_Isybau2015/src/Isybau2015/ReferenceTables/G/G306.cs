/*
 * Maps the codes "1" to "5" to kinds of climbing aid, with "5" meaning "nicht vorhanden". One
 * instance is built on the first access to Instance and reused, and lookups return the description
 * or null.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    public class G306 : IReferenceTable
    {
        private static G306? __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }

        public static IReferenceTable Instance { get { 
                if (__Instance == null) 
                    __Instance = new G306();
                return __Instance;
            } }
        Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();
        private G306()
        {
            Keys = new List<string>()
            {
                "1","2","3","4","5"
            };
            Values = new List<ReferencePair>();
            // a++ pairs Keys[0] with the first description, Keys[1] with the second, and so on.
            // Inserting a description means inserting its key at the same position.
            int a = 0;            
            Values.Add(new ReferencePair(Keys[a++],"einläufiger Steigeisengang"));
            Values.Add(new ReferencePair(Keys[a++], "zweiläufiger Steigeisengang"));
            Values.Add(new ReferencePair(Keys[a++], "Leiter"));
            Values.Add(new ReferencePair(Keys[a++], "Steigkästen"));
            Values.Add(new ReferencePair(Keys[a++], "nicht vorhanden"));
                                
            foreach (var item in Values)
                pairsByKeys.Add(item.Key,item);
        }

        public string? this[string key]
        {
            get 
            {
                // Lookup is exact; for example, "3" gives "Leiter" and "6" gives null.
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
