using Isybau2015.ReferenceTables.G;

namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs
{
   public static class AbwasserExtensions
   {
		/// <summary>
		/// Returns either the KantenTyp or KnotenTyp as a value of the G200 or G300 reference table.
		/// </summary>
      public static string GetSubtypeString(this AbwassertechnischeAnlagen ab)
      {
			// At most one of these casts succeeds; if Auswahlelement is null or of some other
			// type, both are null and the method returns null.
			var kante = ab.Auswahlelement as AbwassertechnischeAnlagens.Objektarts.Kante;
			var knoten = ab.Auswahlelement as AbwassertechnischeAnlagens.Objektarts.Knoten;

			if (kante != null)
			{
				// Only codes 0 to 3 are passed on to the G200 lookup; any other value gives null
				// without querying the table.
				if (kante.KantenTyp < 0 || kante.KantenTyp > 3) return null;
				return G200.Instance.GetValue(kante.KantenTyp.ToString());
			}
			else if (knoten != null)
			{
				// Knoten codes are limited to 0 to 2 for the G300 lookup.
				if (knoten.KnotenTyp < 0 || knoten.KnotenTyp > 2) return null;
				return G300.Instance.GetValue(knoten.KnotenTyp.ToString());
			}
			return null;
      }
   }
}
