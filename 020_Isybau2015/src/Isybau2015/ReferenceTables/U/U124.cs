/*
 * Lazily built singleton lookup table mapping the codes "1" to "4" to German description strings.
 * The first access to Instance runs the constructor, which fills Keys, Values and the lookup
 * dictionary.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.U
{
    public class U124 : IReferenceTable {
private static U124 __Instance = null;

public List<ReferencePair> Values {get; private set;}

public List<string> Keys {get; private set;}

private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

public static IReferenceTable Instance 
{
    get
    {
        if(__Instance == null) __Instance = new U124();
        return __Instance;
    }
}



public string this[string key] 
{
    get 
    {
        // A key is found only if it was in Keys when the constructor ran; "4" returns
        // "Querschnittsvermessung".
        if(pairsByKeys.ContainsKey(key)) return pairsByKeys[key].Value;
        else return null;
    }
}

/// <summary>
/// Delegates to the indexer, so it shares the indexer's null result for unknown keys.
/// </summary>
public string GetValue(string key) 
{
        return this[key];
}







private U124()
{
        Keys = new List<string>() {"1", "2", "3", "4"};
        Values = new List<ReferencePair>();
    
	   int cnt = 0;
		Values.Add(new ReferencePair(Keys[cnt++], "aus Plänen"));		
		Values.Add(new ReferencePair(Keys[cnt++], "aus Stammdaten"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Gemessen am Knoten (z.B. mit Bandmaß)"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Querschnittsvermessung"));		
	
            foreach(var pair in Values) pairsByKeys.Add(pair.Key, pair);		   
}


}
}
