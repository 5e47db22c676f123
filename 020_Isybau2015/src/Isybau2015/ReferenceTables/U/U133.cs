/*
 * Lazily built singleton lookup table mapping the codes "A" to "G" and "Z" to German description
 * strings. Reads go through Instance, then the indexer or GetValue.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.U
{
    public class U133 : IReferenceTable {
private static U133 __Instance = null;

public List<ReferencePair> Values {get; private set;}

public List<string> Keys {get; private set;}

private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

public static IReferenceTable Instance 
{
    get
    {
        // The first read runs the private constructor, and the result is kept in __Instance.
        if(__Instance == null) __Instance = new U133();
        return __Instance;
    }
}



public string this[string key] 
{
    get 
    {
        if(pairsByKeys.ContainsKey(key)) return pairsByKeys[key].Value;
        else return null;
    }
}

public string GetValue(string key) 
{
        return this[key];
}







private U133()
{
        // Eight keys for eight Adds: "D" maps to the fourth, "Ringspalt-/-raumabdichtung", and "Z"
        // maps to the eighth.
        Keys = new List<string>() {"A", "B", "C", "D", "E", "F", "G", "Z"};
        Values = new List<ReferencePair>();
    
	   int cnt = 0;
		Values.Add(new ReferencePair(Keys[cnt++], "Reparatur mit Injektionstechnik"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Reparatur an Bauteilwandung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Reparatur Bauteilverbindung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Ringspalt-/-raumabdichtung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Anschlusseinbindung manuell"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Anschlussöffnung ohne Einbindung (Auskleidung)"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Schachtbauteil ausgetauscht"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Reparatur sonstige Technik"));		
	
            // Registration happens after all the Adds, so every entry in Values can be found by
            // key once the constructor returns.
            foreach(var pair in Values) pairsByKeys.Add(pair.Key, pair);		   
}


}
}
