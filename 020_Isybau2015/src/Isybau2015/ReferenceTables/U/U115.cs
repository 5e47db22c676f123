/*
 * Lazily built singleton lookup table mapping the codes "1" to "4" to German description strings.
 * The indexer and GetValue serve them from a dictionary filled in the constructor.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.U
{
    public class U115 : IReferenceTable {
private static U115 __Instance = null;

public List<ReferencePair> Values {get; private set;}

public List<string> Keys {get; private set;}

private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

public static IReferenceTable Instance 
{
    get
    {
        if(__Instance == null) __Instance = new U115();
        return __Instance;
    }
}



/// <summary>
/// Returns the Value of the matched ReferencePair: "3" gives "Nationaler Bezugspunkt", while "5"
/// gives null.
/// </summary>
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







private U115()
{
        Keys = new List<string>() {"1", "2", "3", "4"};
        Values = new List<ReferencePair>();
    
	   // Index into Keys, advanced after each use so that the n-th Add takes the n-th key.
	   int cnt = 0;
		Values.Add(new ReferencePair(Keys[cnt++], "Sohllage der tiefsten angeschlossenen Rohrleitung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Oberkante der Abdeckung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Nationaler Bezugspunkt"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Lokaler Bezugspunkt"));		
	
            foreach(var pair in Values) pairsByKeys.Add(pair.Key, pair);		   
}


}
}
