/*
 * Within each Stammdatenkollektiv, keeps only the first AbwassertechnischeAnlagen entry per
 * Objektbezeichnung for each kind, Kante or Knoten, and removes later repeats; entries of any
 * other kind stay. Removal waits until the scan ends, so the collection is not changed while it is
 * enumerated.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;

namespace Isybau2015.Isybau2015
{
public static class IdentifikationExtensions
{
  public static void RemoveMainDataDuplicates(this Identifikation id)
  {
    foreach (var ds in id.Datenkollektive.Stammdatenkollektiv)
    {
      //single entry for name needed
      Dictionary<string, ObjectTypeFound> knoten = new();
      var remove = new List<Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen>();
      foreach (var anlage in ds.AbwassertechnischeAnlagen)
      {
        var n = anlage.Objektbezeichnung;
        if (!knoten.ContainsKey(n)) knoten.Add(n, new ObjectTypeFound());
        if (anlage.Auswahlelement is Kante)
        {
          // Example: the entries Kante "A", Knoten "A", Kante "A" keep the first two and remove
          // the third.
          if (knoten[n].Kante) remove.Add(anlage); else knoten[n].Kante = true;
        }
        else if (anlage.Auswahlelement is Knoten)
        {
          if (knoten[n].Knoten) remove.Add(anlage); else knoten[n].Knoten = true;
        }
        //else keep
      }
      foreach (var delA in remove)
        ds.AbwassertechnischeAnlagen.Remove(delA);
    }
  }

	class ObjectTypeFound
	{
		public bool Kante { get; set; }
		public bool Knoten { get; set; }
	}
}
}
