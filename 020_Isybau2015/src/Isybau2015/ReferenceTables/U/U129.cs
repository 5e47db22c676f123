/*
 * Lazily built singleton lookup table mapping 18 letter codes, "A" through "Q" and then "Z", to
 * German description strings. The constructor pairs keys and descriptions by position and
 * registers each pair in pairsByKeys. That dictionary alone serves the indexer and GetValue, and
 * codes outside the list yield null.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.U
{
    public class U129 : IReferenceTable {
private static U129 __Instance = null;

public List<ReferencePair> Values {get; private set;}

public List<string> Keys {get; private set;}

private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

public static IReferenceTable Instance 
{
    get
    {
        // Built on the first read; all callers then share this instance and its lists.
        if(__Instance == null) __Instance = new U129();
        return __Instance;
    }
}



public string this[string key] 
{
    get 
    {
        // For example, "L" returns the twelfth description, and "R" returns null because this
        // table has no "R" key.
        if(pairsByKeys.ContainsKey(key)) return pairsByKeys[key].Value;
        else return null;
    }
}

public string GetValue(string key) 
{
        return this[key];
}







private U129()
{
        // Changing a letter here renames the code for the description at the same position, and
        // inserting a letter shifts every later pairing by one.
        Keys = new List<string>() {"A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "Z"};
        Values = new List<ReferencePair>();
    
	   int cnt = 0;
		Values.Add(new ReferencePair(Keys[cnt++], "Ablösung Sanierungswerkstoff vom Altrohr"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Fehlender Sanierungswerkstoff an der Kontaktfläche"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Folien-/Beschichtungsablösung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Auskleidung verfärbt (kein Schmutz)"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Beule in Auskleidung nach außen"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Beule in Auskleidung nach innen"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Falte in Auskleidung, längs"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Falte in Auskleidung, radial"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Falte in Auskleidung, komplex"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Hindernis Werkstoffüberschuss/-übergang"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Fehlendes Harz im Laminat"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Anbindung Auskleidung an Schacht/Inspektionsöffnung fehlt oder nicht fachgerecht"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Auflösung Sanierungswerkstoff"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Loch im Sanierungswerkstoff"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Riss im Sanierungswerkstoff"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Zulauföffnung (Auskleidung) fehlt"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Zulauföffnung Auskleidung (ohne Anschlusseinbindung) nicht fachgerecht"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Reparatur nicht fachgerecht"));		
	
            // A repeated key would throw ArgumentException here, which would fail construction and
            // the first read of Instance.
            foreach(var pair in Values) pairsByKeys.Add(pair.Key, pair);		   
}


}
}
