/*
 * Maps "1" to "mit Belüftungsöffnung" and "2" to "ohne Belüftungsöffnung (geschlossen)". One
 * instance is built on the first access to Instance and reused, and the indexer and GetValue
 * return the description or null.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    public class G303 : IReferenceTable
    {
        private static G303? __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }

        public static IReferenceTable Instance { get { 
                if (__Instance == null) 
                    __Instance = new G303();
                return __Instance;
            } }
        Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();
        private G303()
        {
            Keys = new List<string>()
            {
                "1","2"
            };
            Values = new List<ReferencePair>();
            int a = 0;            
            Values.Add(new ReferencePair(Keys[a++],"mit Belüftungsöffnung"));
            Values.Add(new ReferencePair(Keys[a++], "ohne Belüftungsöffnung (geschlossen)"));
                                
            // Dictionary.Add throws on a repeated key, so a duplicate in Keys would make
            // construction fail on the first access to Instance.
            foreach (var item in Values)
                pairsByKeys.Add(item.Key,item);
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
