/*
 * Lazily built singleton lookup table mapping five two-letter codes to German description strings,
 * with null for any other code.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.U
{
    public class U134 : IReferenceTable {
private static U134 __Instance = null;

public List<ReferencePair> Values {get; private set;}

public List<string> Keys {get; private set;}

private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

public static IReferenceTable Instance 
{
    get
    {
        if(__Instance == null) __Instance = new U134();
        return __Instance;
    }
}



public string this[string key] 
{
    get 
    {
        // A lookup of "ge" returns null, because only the upper-case form is registered.
        if(pairsByKeys.ContainsKey(key)) return pairsByKeys[key].Value;
        else return null;
    }
}

public string GetValue(string key) 
{
        // Delegates to the indexer, so missing keys give null here as well.
        return this[key];
}







private U134()
{
        // The two-letter keys are matched exactly and case-sensitively; "GN" pairs with the second
        // Add and "ZE" with the fifth.
        Keys = new List<string>() {"GE", "GN", "IN", "AV", "ZE"};
        Values = new List<ReferencePair>();
    
	   int cnt = 0;
		Values.Add(new ReferencePair(Keys[cnt++], "Gegenseite erreicht"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Gegenseite nicht erreicht"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Inspektion von der Gegenseite nicht möglich"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Auftraggeber verzichtet auf weitere Untersuchung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Inspektionsziel erreicht"));		
	
            foreach(var pair in Values) pairsByKeys.Add(pair.Key, pair);		   
}


}
}
