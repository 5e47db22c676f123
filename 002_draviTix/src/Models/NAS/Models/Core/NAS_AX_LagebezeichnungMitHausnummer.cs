/*
 * Non-drawable node carrying a house number that building and parcel lookups read.
 */
namespace _draviTix.Models.NAS.Models.Core
{
    public class NAS_AX_LagebezeichnungMitHausnummer : NonDrawable
    {
        public string HouseNumber { get; set; }
    }
}
