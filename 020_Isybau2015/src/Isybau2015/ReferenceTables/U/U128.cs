/*
 * Lazily built singleton lookup table mapping 19 letter codes to German description strings. The
 * letters "A" through "R" run in order, and the final key is "Z", so "S" to "Y" are absent. The
 * constructor pairs each key with the description at the same position, then indexes the pairs in
 * pairsByKeys, which backs the indexer and GetValue.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.U
{
    public class U128 : IReferenceTable {
private static U128 __Instance = null;

public List<ReferencePair> Values {get; private set;}

public List<string> Keys {get; private set;}

/// <summary>
/// Keyed by the code string with the default comparer, so lookups are case-sensitive.
/// </summary>
private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

public static IReferenceTable Instance 
{
    get
    {
        if(__Instance == null) __Instance = new U128();
        return __Instance;
    }
}



public string this[string key] 
{
    get 
    {
        // For example, "Q" returns "Loch in Auskleidung", "Z" returns the last description and "S"
        // returns null.
        if(pairsByKeys.ContainsKey(key)) return pairsByKeys[key].Value;
        else return null;
    }
}

public string GetValue(string key) 
{
        return this[key];
}







private U128()
{
        // The count must match the 19 Adds below. A missing key makes Keys[cnt++] throw
        // ArgumentOutOfRangeException, and an extra key is left out of the lookups.
        Keys = new List<string>() {"A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "Z"};
        Values = new List<ReferencePair>();
    
	   // Starts at 0 so the first Add uses "A"; it reaches 19 after the last Add.
	   int cnt = 0;
		Values.Add(new ReferencePair(Keys[cnt++], "Ablösung der Auskleidung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Randablösung der Auskleidung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Ablösung der Innenfolie"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Ablösung der Nahtabdeckung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Auskleidung verfärbt (kein Schmutz)"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Mechanisch herbeigeführte Kerbe/Abplatzung in der Auskleidung/Beschichtung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Beule nach außen"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Beule nach innen"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Falte in Auskleidung, längs"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Falte in Auskleidung, radial"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Falte in Auskleidung, komplex"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Schadhafte Schweißnaht"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Verbindung defekt (Auskleidung)"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Überbogen Auskleidung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Auskleidung endet im Kanal/Leitung (vor Schacht)"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Auflösung Auskleidungswerkstoff"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Loch in Auskleidung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Riss in der Auskleidung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Renovierung nicht fachgerecht"));		
	
            foreach(var pair in Values) pairsByKeys.Add(pair.Key, pair);		   
}


}
}
