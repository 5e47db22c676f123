/*
 * Builds a text key from an AbwassertechnischeAnlagen as Objektbezeichnung, an underscore, then
 * Objektart, e.g. "S1_1".
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;

namespace Inventory.View.Orders.Models
{
    public class SewageObjectId
    {
        public static string GetId(AbwassertechnischeAnlagen ab)
        {
            return ab.Objektbezeichnung + '_' + ab.Objektart.ToString();
        }
    }
}
