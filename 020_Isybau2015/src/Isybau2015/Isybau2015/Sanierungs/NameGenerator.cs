/*
 * Derives the next free identifiers for Sanierung data: a Massnahme name made of Prefix plus a
 * number, and an order id one above the largest existing one.
 */
using System.Linq;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;

namespace Isybau2015.Isybau2015.Sanierungs
{
    public static class NameGenerator
    {
        public static string Prefix { get; private set; } = "SAN";

        public static string GetNextMassnahmeName(Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen ab)
        {
            int next = 1;

            if (ab.Sanierung != null)
            {
                // Each name must be non-null and at least Prefix.Length long; the prefix text
                // itself is not compared. For example, SAN1, SAN4 and SANx yield 1 and 4, so the
                // result is SAN5.
                var numbers = ab.Sanierung.Massnahmes.Select(x => x.BezeichnungMassnahme.Substring(Prefix.Length))
                    .Where(x => int.TryParse(x, out int _))
                    .Select(x => int.Parse(x));

                if (numbers.Any())
                {
                    var current = numbers.OrderBy(x => x).Last();
                    next = current + 1;
                }
            }

            return Prefix + next.ToString();
        }

        public static int GetNextOrderId(Identifikations.Datenkollektives.Stammdatenkollektiv stamm)
        {
            var tmp = stamm.Auftrags.Max(x => x.Auftragskennung);
            return tmp + 1;
        }
    }
}
