/*
 * Lazily built singleton lookup table with just two codes, "1" and "2", each mapped to a German
 * description and read through the indexer or GetValue.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.U
{
    public class U116 : IReferenceTable {
private static U116 __Instance = null;

public List<ReferencePair> Values {get; private set;}

public List<string> Keys {get; private set;}

private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

public static IReferenceTable Instance 
{
    get
    {
        if(__Instance == null) __Instance = new U116();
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







private U116()
{
        // Keys and the Adds below must keep the same length and order: "1" gets the text ending in
        // "12 Uhr" and "2" the one ending in "6 Uhr".
        Keys = new List<string>() {"1", "2"};
        Values = new List<ReferencePair>();
    
	   int cnt = 0;
		Values.Add(new ReferencePair(Keys[cnt++], "niedrigstes abgehendes Rohr bei 12 Uhr"));		
		Values.Add(new ReferencePair(Keys[cnt++], "niedrigstes abgehendes Rohr bei 6 Uhr"));		
	
            foreach(var pair in Values) pairsByKeys.Add(pair.Key, pair);		   
}


}
}
