/*
 * Lazily built singleton lookup table mapping the codes "A" to "I" and "Z" to German description
 * strings. Each key is paired with the description at the same position.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.U
{
    public class U130 : IReferenceTable {
private static U130 __Instance = null;

public List<ReferencePair> Values {get; private set;}

public List<string> Keys {get; private set;}

/// <summary>
/// Indexes the entries of Values by their Key for the indexer.
/// </summary>
private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

public static IReferenceTable Instance 
{
    get
    {
        if(__Instance == null) __Instance = new U130();
        return __Instance;
    }
}



public string this[string key] 
{
    get 
    {
        // Returns only the Value part of the pair: "Z" yields "Reparatur, sonstige Technik" and
        // "J" yields null.
        if(pairsByKeys.ContainsKey(key)) return pairsByKeys[key].Value;
        else return null;
    }
}

public string GetValue(string key) 
{
        return this[key];
}







private U130()
{
        // Ten keys for ten Adds; "Z" is last, so it takes the tenth description.
        Keys = new List<string>() {"A", "B", "C", "D", "E", "F", "G", "H", "I", "Z"};
        Values = new List<ReferencePair>();
    
	   // Advanced by each Keys[cnt++] and ends at 10.
	   int cnt = 0;
		Values.Add(new ReferencePair(Keys[cnt++], "Reparatur mit Injektionstechnik"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Reparatur mit Roboter"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Reparatur mit partiellerAuskleidungs-/Manschettentechnik"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Zulaufeinbindung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Reparatur Rohrwand manuell"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Reparatur Rohrverbindung manuell"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Ringspalt-/-raumabdichtung (der Auskleidung) zum Anschluss an Schacht/Inspektionsöffnung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Zulauföffnung ohne Einbindung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Rohr ausgetauscht"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Reparatur, sonstige Technik"));		
	
            foreach(var pair in Values) pairsByKeys.Add(pair.Key, pair);		   
}


}
}
