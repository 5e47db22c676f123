/*
 * Lazily built singleton lookup table that maps the codes "1", "2" and "3" to German description
 * strings, read through Instance as an IReferenceTable.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.S
{
    public class S100 : IReferenceTable {
private static S100 __Instance = null;

public List<ReferencePair> Values {get; private set;}

public List<string> Keys {get; private set;}

private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

public static IReferenceTable Instance 
{
    get
    {
        if(__Instance == null) __Instance = new S100();
        return __Instance;
    }
}



public string this[string key] 
{
    get 
    {
        // Unknown keys give null rather than throwing: "2" returns "Bauauftrag" and "4" returns
        // null. A null key makes ContainsKey throw ArgumentNullException.
        if(pairsByKeys.ContainsKey(key)) return pairsByKeys[key].Value;
        else return null;
    }
}

public string GetValue(string key) 
{
        return this[key];
}







private S100()
{
        Keys = new List<string>() {"1", "2", "3"};
        Values = new List<ReferencePair>();
    
	   int cnt = 0;
		Values.Add(new ReferencePair(Keys[cnt++], "Planungsauftrag Sanierung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Bauauftrag"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Instandsetzungsauftrag"));		
	
            foreach(var pair in Values) pairsByKeys.Add(pair.Key, pair);		   
}


}
}
