/*
 * Maps "R" to "rund", "E" to "eckig" and "Z" to "andere Form". One instance is built on the first
 * access to Instance and then reused.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    public class G305 : IReferenceTable
    {
        private static G305? __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }

        public static IReferenceTable Instance { get { 
                if (__Instance == null) 
                    __Instance = new G305();
                return __Instance;
            } }
        Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();
        private G305()
        {
            Keys = new List<string>()
            {
                "R","E","Z"
            };
            Values = new List<ReferencePair>();
            // Pairs keys and descriptions by position, so the two lists must stay aligned in order
            // and length.
            int a = 0;            
            Values.Add(new ReferencePair(Keys[a++],"rund"));
            Values.Add(new ReferencePair(Keys[a++], "eckig"));
            Values.Add(new ReferencePair(Keys[a++], "andere Form"));
                                
            foreach (var item in Values)
                pairsByKeys.Add(item.Key,item);
        }

        public string? this[string key]
        {
            get 
            {
                // Unknown or differently cased codes return null.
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
