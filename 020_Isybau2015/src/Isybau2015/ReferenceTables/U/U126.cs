/*
 * Lazily built singleton lookup table mapping the letter codes "A", "B", "E", "G", "R" and "C" to
 * German description strings.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.U
{
    public class U126 : IReferenceTable {
private static U126 __Instance = null;

public List<ReferencePair> Values {get; private set;}

public List<string> Keys {get; private set;}

private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

public static IReferenceTable Instance 
{
    get
    {
        if(__Instance == null) __Instance = new U126();
        return __Instance;
    }
}



public string this[string key] 
{
    get 
    {
        // Returns null for any code outside the six registered letters, for example "D".
        if(pairsByKeys.ContainsKey(key)) return pairsByKeys[key].Value;
        else return null;
    }
}

public string GetValue(string key) 
{
        return this[key];
}







private U126()
{
        // The keys are not alphabetical and pairing is by position, so "E", third here, maps to
        // the third Add, and "C", last here, maps to the last Add.
        Keys = new List<string>() {"A", "B", "E", "G", "R", "C"};
        Values = new List<ReferencePair>();
    
	   int cnt = 0;
		Values.Add(new ReferencePair(Keys[cnt++], "Beginn Streckenschaden"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Ende Streckenschaden"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Ende Streckenschaden"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Schaden über die gesamte Länge eines Objektes"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Schaden über die Baulänge eines Rohres"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Änderung Quantifizierung und/oder Lage am Umfang eines Streckenschadens"));		
	
            // Lookups are case-sensitive: "c" returns null while "C" returns the last description.
            foreach(var pair in Values) pairsByKeys.Add(pair.Key, pair);		   
}


}
}
