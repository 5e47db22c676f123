/*
 * Maps the class codes "A" to "F" to "Klasse A" to "Klasse F", and "Z" to "sonstige/unbekannt".
 * The single instance is built on the first access to Instance. Each key is paired with the
 * description at the same position and then indexed for lookup.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    public class G304 : IReferenceTable
    {
        private static G304? __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }

        public static IReferenceTable Instance { get { 
                if (__Instance == null) 
                    __Instance = new G304();
                return __Instance;
            } }
        Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();
        private G304()
        {
            Keys = new List<string>()
            {
                "A","B","C","D","E","F","Z"
            };
            Values = new List<ReferencePair>();
            int a = 0;            
            Values.Add(new ReferencePair(Keys[a++],"Klasse A"));
            Values.Add(new ReferencePair(Keys[a++], "Klasse B"));
            Values.Add(new ReferencePair(Keys[a++], "Klasse C"));
            Values.Add(new ReferencePair(Keys[a++], "Klasse D"));
            Values.Add(new ReferencePair(Keys[a++], "Klasse E"));
            Values.Add(new ReferencePair(Keys[a++], "Klasse F"));
            Values.Add(new ReferencePair(Keys[a++], "sonstige/unbekannt"));
                                
            foreach (var item in Values)
                pairsByKeys.Add(item.Key,item);
        }

        public string? this[string key]
        {
            get 
            {
                // Lookup is exact: "a" is not "A" and returns null, as does any code outside the
                // seven.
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
