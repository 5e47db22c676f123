/*
 * Lazily built singleton lookup table mapping the ten digit codes "0" to "9" to German description
 * strings. The private constructor fills Keys and Values in step, and lookups go through a
 * dictionary built from Values.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.U
{
    public class U114 : IReferenceTable {
/// <summary>
/// Created on the first read of Instance and reused afterwards.
/// </summary>
private static U114 __Instance = null;

public List<ReferencePair> Values {get; private set;}

public List<string> Keys {get; private set;}

private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

public static IReferenceTable Instance 
{
    get
    {
        if(__Instance == null) __Instance = new U114();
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







private U114()
{
        // The codes start at "0", so the first Add, "Nicht vorhanden", belongs to "0" and the
        // tenth Add belongs to "9".
        Keys = new List<string>() {"0", "1", "2", "3", "4", "5", "6", "7", "8", "9"};
        Values = new List<ReferencePair>();
    
	   int cnt = 0;
		Values.Add(new ReferencePair(Keys[cnt++], "Nicht vorhanden"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Auskleidung werksmäßig eingebracht"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Spritzauskleidung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Vor-Ort-Auskleidung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "abschnittsweise Auskleidung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Auskleidung mittels einzelner Rohre"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Schlauchrelining"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Auskleidung mittels Endlosrohren"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Close-Fit Auskleidung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Wickelrohrrelining"));		
	
            // Only single digits are registered, so GetValue("10") returns null.
            foreach(var pair in Values) pairsByKeys.Add(pair.Key, pair);		   
}


}
}
