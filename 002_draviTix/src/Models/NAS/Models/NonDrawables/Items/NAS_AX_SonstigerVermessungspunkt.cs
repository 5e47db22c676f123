/*
 * Non-drawable NAS item holding just the Punktkennung string required by IPunktkennung.
 */
using _draviTix.Models.NAS.Models.Core;
using _draviTix.Models.NAS.Models.NonDrawables.Core;

namespace _draviTix.Models.NAS.Models.NonDrawables.Items
{
    public class NAS_AX_SonstigerVermessungspunkt : NonDrawable, IPunktkennung
    {
        public string Punktkennung { get; set; }
    }
}
