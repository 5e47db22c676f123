/*
 * Base type for point-location nodes that carry a position and a precision string, with three
 * empty subclasses that differ only by type, so callers tell the kinds apart with type checks.
 */
using _draviTix.Models.NAS.Models.NonDrawables.Core;

namespace _draviTix.Models.NAS.Models.Core
{
    public abstract class NAS_AX_Punktort : NASPositionBase, IPunktkennungPosition, IPrecision
    {
        public string Precision { get; set; }
    }

    /// <summary>
    /// Punktortagebäude GML
    /// </summary>
    public class NAS_AX_PunktortAG : NAS_AX_Punktort
    {
    }

    public class NAS_AX_PunktortAU : NAS_AX_Punktort
    {
    }
    public class NAS_AX_PunktortTA : NAS_AX_Punktort
    {

    }


}
