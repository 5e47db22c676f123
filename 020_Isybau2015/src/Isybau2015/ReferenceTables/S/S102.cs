/*
 * Lazily built singleton lookup table mapping the codes "1" to "5" to German description strings;
 * the indexer and GetValue return the description or null.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.S
{
    public class S102 : IReferenceTable {
private static S102 __Instance = null;

public List<ReferencePair> Values {get; private set;}

public List<string> Keys {get; private set;}

private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

public static IReferenceTable Instance 
{
    get
    {
        if(__Instance == null) __Instance = new S102();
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







private S102()
{
        // Keys and descriptions are paired by position, so "4" labels the fourth Add, "punktuell,
        // Muffe".
        Keys = new List<string>() {"1", "2", "3", "4", "5"};
        Values = new List<ReferencePair>();
    
	   int cnt = 0;
		Values.Add(new ReferencePair(Keys[cnt++], "gesamte(r) Haltung / Leitung / Schacht"));		
		Values.Add(new ReferencePair(Keys[cnt++], "partiell"));		
		Values.Add(new ReferencePair(Keys[cnt++], "punktuell"));		
		Values.Add(new ReferencePair(Keys[cnt++], "punktuell, Muffe"));		
		Values.Add(new ReferencePair(Keys[cnt++], "punktuell, Abzweig / Stutzen"));		
	
            // Only this dictionary serves lookups, so GetValue("5") returns "punktuell, Abzweig /
            // Stutzen" and GetValue("6") returns null.
            foreach(var pair in Values) pairsByKeys.Add(pair.Key, pair);		   
}


}
}
