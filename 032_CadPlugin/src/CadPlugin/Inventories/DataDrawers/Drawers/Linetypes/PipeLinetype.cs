/*
 * Base for strategies that pick a linetype name for a sewage object. Callers assign the object
 * through SetSewageObject, which also runs the Refresh hook, and then ask GetLinetype.
 */
using CadPlugin.Inventories.Linetypes;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;

using Teigha.DatabaseServices;

namespace CadPlugin.Inventories.DataDrawers.Drawers.Linetypes;

internal abstract class PipeLinetype
{
    public abstract string GetLinetype();

    protected SewageObject obj { get; private set; }

    public void SetSewageObject(SewageObject s)
    {
        obj = s;
        Refresh();
    }

    protected virtual void Refresh() { }

    /// <summary>
    /// Matches drainage codes case-sensitively: R codes map to Dashed_21, S codes to Continuous and
    /// M codes to Dashed_31p1. Any other value, null included, returns the literal "CONTINUOUS".
    /// </summary>
    protected static string GetEntwaesserungsartLinetype(AbwassertechnischeAnlagen ab)
    {
        var fileName = "CONTINUOUS";
        switch (ab.Entwaesserungsart)
        {
            case "KR":
            case "DR":
            case "GR":
                fileName = LinetypeManager.Dashed_21;
                break;

            case "KS":
            case "DS":
            case "GS":
                fileName = LinetypeManager.Continuous;
                break;

            case "KM":
            case "DM":
            case "GM":
                fileName = LinetypeManager.Dashed_31p1;
                break;
        }

        return fileName;
    }
}
