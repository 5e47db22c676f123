/*
 * Lazily built singleton lookup table mapping the codes "1" to "5" to German description strings.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.U
{
    /// <summary>
    /// Implements IReferenceTable through Values, Keys, the indexer and GetValue. The constructor
    /// is private, so Instance is the only way to obtain the table.
    /// </summary>
    public class U127 : IReferenceTable {
private static U127 __Instance = null;

public List<ReferencePair> Values {get; private set;}

public List<string> Keys {get; private set;}

private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

public static IReferenceTable Instance 
{
    get
    {
        if(__Instance == null) __Instance = new U127();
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







private U127()
{
        // Five keys for five Adds; "4" is paired with "Keine Videoreferenz vorhanden".
        Keys = new List<string>() {"1", "2", "3", "4", "5"};
        Values = new List<ReferencePair>();
    
	   int cnt = 0;
		Values.Add(new ReferencePair(Keys[cnt++], "Timecode"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Framenummern"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Videozählerstand"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Keine Videoreferenz vorhanden"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Bildparameter"));		
	
            // Lookups use this dictionary, not the Keys list.
            foreach(var pair in Values) pairsByKeys.Add(pair.Key, pair);		   
}


}
}
