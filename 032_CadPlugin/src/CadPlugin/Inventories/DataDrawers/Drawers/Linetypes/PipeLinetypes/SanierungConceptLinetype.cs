/*
 * Rehabilitation linetypes: the concept one is always continuous, while the procedure one follows
 * the drainage type of the assigned object.
 */
using CadPlugin.Inventories.Linetypes;

namespace CadPlugin.Inventories.DataDrawers.Drawers.Linetypes.PipeLinetypes;

internal class SanierungConceptLinetype : PipeLinetype
{
    public override string GetLinetype()
    {
        return LinetypeManager.Continuous;
    }
}

internal class SanierungProcedureLinetype : PipeLinetype
{
    public override string GetLinetype()
    {
        return GetEntwaesserungsartLinetype(obj.Abwasser);
    }
}
