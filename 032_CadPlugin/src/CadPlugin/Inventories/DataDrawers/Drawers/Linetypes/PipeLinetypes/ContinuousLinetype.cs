/*
 * Linetype strategy that ignores the assigned sewage object and always returns
 * LinetypeManager.Continuous.
 */
using CadPlugin.Inventories.Linetypes;
using Teigha.DatabaseServices;

namespace CadPlugin.Inventories.DataDrawers.Drawers.Linetypes.PipeLinetypes;

internal class ContinuousLinetype : PipeLinetype
{
    public override string GetLinetype()
    {
        return LinetypeManager.Continuous;
    }
}
