/*
 * Maps eight codes to German descriptions, from "Kreis bis Kämpfer" to a catch-all entry. The
 * codes run "0" to "6" and then jump to "9". One instance is built on the first access to Instance
 * and reused.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.G
{
    public class G309 : IReferenceTable
    {
        private static G309? __Instance;
        public List<ReferencePair> Values { get; private set; }
        public List<string> Keys { get; private set; }

        public static IReferenceTable Instance { get { 
                if (__Instance == null) 
                    __Instance = new G309();
                return __Instance;
            } }
        Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();
        private G309()
        {
            Keys = new List<string>()
            {
                 "0", "1", "2", "3", "4", "5", "6", "9"
            };
            Values = new List<ReferencePair>();
            // Pairing is by position, not by numeric value: the eighth description lands on
            // Keys[7], which is "9", because the list skips "7" and "8".
            int a = 0;            
            Values.Add(new ReferencePair(Keys[a++],"Kreis bis Kämpfer"));
            Values.Add(new ReferencePair(Keys[a++], "Kreis bis Scheitel"));
            Values.Add(new ReferencePair(Keys[a++], "Rechteck bis Kämpfer"));
            Values.Add(new ReferencePair(Keys[a++], "Rechteck bis Scheitel"));
            Values.Add(new ReferencePair(Keys[a++], "geschlossenes Gerinne"));
            Values.Add(new ReferencePair(Keys[a++], "Schussrinne"));
            Values.Add(new ReferencePair(Keys[a++], "Kaskade"));
            Values.Add(new ReferencePair(Keys[a++], "wenn keine der aufgeführten Quellen zutrifft"));
                                
            foreach (var item in Values)
                pairsByKeys.Add(item.Key,item);
        }

        public string? this[string key]
        {
            get 
            {
                // Codes inside the gap, such as "7" or "8", are not keys and return null.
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
