/*
 * Maps "R", "E", "O" and "Z" to shape descriptions, with "O" meaning "ohne Schachtunterteil". One
 * instance is built on the first access to Instance and reused, and lookups return the description
 * or null.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    public class G308 : IReferenceTable
    {
        private static G308? __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }

        public static IReferenceTable Instance { get { 
                if (__Instance == null) 
                    __Instance = new G308();
                return __Instance;
            } }
        Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();
        private G308()
        {
            Keys = new List<string>()
            {
                 "R","E","O","Z"
            };
            Values = new List<ReferencePair>();
            // Pairs keys and descriptions by position, so both lists must keep the same order and
            // length.
            int a = 0;            
            Values.Add(new ReferencePair(Keys[a++],"rund"));
            Values.Add(new ReferencePair(Keys[a++], "eckig"));
            Values.Add(new ReferencePair(Keys[a++], "ohne Schachtunterteil"));
            Values.Add(new ReferencePair(Keys[a++], "andere Form"));
                                
            foreach (var item in Values)
                pairsByKeys.Add(item.Key,item);
        }

        public string? this[string key]
        {
            get 
            {
                // Lookup is exact and case-sensitive: "o" returns null.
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
