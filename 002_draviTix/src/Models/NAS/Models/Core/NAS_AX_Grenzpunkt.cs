/*
 * Non-drawable node exposing a Punktkennung, which NAS_Flurstueck.GetPunktkennung reads from its
 * output links.
 */
using _draviTix.Models.NAS.Models.NonDrawables.Core;

namespace _draviTix.Models.NAS.Models.Core
{
    /// <summary>
    /// Grenzpunkt
    /// </summary>
    public class NAS_AX_Grenzpunkt : NonDrawable, IPunktkennung
    {
        public string Punktkennung { get; set; }
    }
}
