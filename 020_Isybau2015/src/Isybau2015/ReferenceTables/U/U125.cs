/*
 * Lazily built singleton lookup table mapping the codes "1" to "3" to German description strings.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.U
{
    public class U125 : IReferenceTable {
private static U125 __Instance = null;

public List<ReferencePair> Values {get; private set;}

public List<string> Keys {get; private set;}

private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

public static IReferenceTable Instance 
{
    get
    {
        // The table is built once, on the first read, and later reads return the cached object.
        if(__Instance == null) __Instance = new U125();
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







private U125()
{
        // Three keys for the three Adds below; "1" maps to "aus Plänen".
        Keys = new List<string>() {"1", "2", "3"};
        Values = new List<ReferencePair>();
    
	   int cnt = 0;
		Values.Add(new ReferencePair(Keys[cnt++], "aus Plänen"));		
		Values.Add(new ReferencePair(Keys[cnt++], "aus Stammdaten"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Fe ststellung vorOrt"));		
	
            // Adds each pair under its key. A duplicate key would throw ArgumentException and
            // abort construction.
            foreach(var pair in Values) pairsByKeys.Add(pair.Key, pair);		   
}


}
}
