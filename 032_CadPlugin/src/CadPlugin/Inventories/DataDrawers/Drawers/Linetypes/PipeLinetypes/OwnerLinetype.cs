/*
 * Picks a pipe linetype from ownership. Objects whose owner entry has code "K" get the
 * drainage-type linetype; all others, including those without an entry, get continuous.
 */
using CadPlugin.Inventories.Linetypes;

namespace CadPlugin.Inventories.DataDrawers.Drawers.Linetypes.PipeLinetypes;

internal class OwnerLinetype : PipeLinetype
{
    public override string GetLinetype()
    {
        var ownYpe = obj.Abwasser.Parent.Parent.Parent.Owners.GetOwnership(obj.Abwasser);

        string strokelassifikation = LinetypeManager.Continuous;
        if (ownYpe?.Owner == "K") strokelassifikation = GetEntwaesserungsartLinetype(obj.Abwasser);
        return strokelassifikation;
    }
}
