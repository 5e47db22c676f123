/*
 * Lazily built singleton lookup table mapping 35 three-letter codes to German description strings.
 * The private constructor pairs each entry of Keys with the description added at the same
 * position, then indexes the pairs by key in pairsByKeys. The indexer and GetValue read only that
 * dictionary and return null for unknown codes.
 */
using System.Collections.Generic;

namespace Isybau2015.ReferenceTables.S
{
    public class S101 : IReferenceTable {
private static S101 __Instance = null;

public List<ReferencePair> Values {get; private set;}

public List<string> Keys {get; private set;}

/// <summary>
/// Filled once at the end of the constructor. Lookups go only through this dictionary, so entries
/// added to Keys or Values afterwards are not found by the indexer.
/// </summary>
private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

public static IReferenceTable Instance 
{
    get
    {
        // The constructor runs on the first read only, and every later read returns the same
        // object.
        if(__Instance == null) __Instance = new S101();
        return __Instance;
    }
}



public string this[string key] 
{
    get 
    {
        // A missing code such as "XYZ" yields null. Matching uses the default string comparison,
        // which is case-sensitive, so "ans" also yields null.
        if(pairsByKeys.ContainsKey(key)) return pairsByKeys[key].Value;
        else return null;
    }
}

public string GetValue(string key) 
{
        return this[key];
}







private S101()
{
        // Order matters: the n-th key here labels the n-th Values.Add below, so "ANS" gets the
        // first description and "ZNN" the 35th. The keys are not alphabetical, so inserting a key
        // shifts every later pairing.
        Keys = new List<string>() {"ANS", "AUF", "AVR", "APR", "ATB", "AUM", "BER", "EVA", "FLU", "INU", "INL", "INM", "KUR", "LRS", "LAR", "MON", "NOP", "OBB", "OLA", "RED", "ROB", "RAU", "RST", "RZV", "RUV", "SCH", "SSL", "TEI", "VDR", "VFU", "VMO", "NEU", "WIK", "UEB", "ZNN"};
        Values = new List<ReferencePair>();
    
	   // Advanced once per Add. If the Adds outnumbered the keys, Keys[cnt++] would throw
	   // ArgumentOutOfRangeException.
	   int cnt = 0;
		Values.Add(new ReferencePair(Keys[cnt++], "Anschleuderverfahren"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Aufspritzverfahren"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Auskleidung mit vorgefertigten Rohren / Bauteilen"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Auspressverfahren"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Austausch von Bauteilen"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Außenmanschetten"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Berstverfahren / Berstlining"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Einbau von Abdichtungsstoffen"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Flutungsverfahren"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Injektion von Undichtigkeiten"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Injektionen der Leitungszone (Hohlraum, Bodenstruktur)"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Innenmanschetten"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Kurzrohrverfahren"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Lageregulierung Schachtabdeckung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Langrohrverfahren"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Montageverfahren"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Noppenbahnverfahren"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Oberflächenbehandlung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Ortlaminate (Kurzschläuche, Hutprofile)"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Reduktionsverfahren"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Roboterverfahren"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Rohraustausch"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Rohrstrangverfahren"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Rohrziehverfahren"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Rückverformung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Schlauchverfahren"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Schrumpfschläuche"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Teilerneuerung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Verdrängungsverfahren"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Verfugung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Vermörtelung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Vollständige Erneuerung"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Wickelrohrverfahren"));		
		Values.Add(new ReferencePair(Keys[cnt++], "Überfahren (unbemannter Vortrieb)"));		
		Values.Add(new ReferencePair(Keys[cnt++], "neue, z.Zt. nicht bekannte Verfahren"));		
	
            // A repeated key would make Add throw ArgumentException here, so the constructor, and
            // with it the first Instance read, would fail.
            foreach(var pair in Values) pairsByKeys.Add(pair.Key, pair);		   
}


}
}
