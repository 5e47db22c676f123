/*
 * Lazily built singleton lookup table mapping the codes "1" to "3" to German description strings.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.U
{
    public class U119 : IReferenceTable {
private static U119 __Instance = null;

public List<ReferencePair> Values {get; private set;}

public List<string> Keys {get; private set;}

private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

public static IReferenceTable Instance 
{
    get
    {
        if(__Instance == null) __Instance = new U119();
        return __Instance;
    }
}



/// <summary>
/// Keys are looked up by exact string. "2" returns the second description, any key not in Keys
/// returns null, and a null key throws ArgumentNullException from ContainsKey.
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







private U119()
{
        Keys = new List<string>() {"1", "2", "3"};
        Values = new List<ReferencePair>();
    
	   int cnt = 0;
		Values.Add(new ReferencePair(Keys[cnt++], "Inspektionsauftrag"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Dictheitprüfung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Dichtheitprüfung mit TV-Überwachung"));		
	
            // Each key from Keys ends up here once, stored under ReferencePair.Key.
            foreach(var pair in Values) pairsByKeys.Add(pair.Key, pair);		   
}


}
}
