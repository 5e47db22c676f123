/*
 * Status linetype follows the drainage type of the object given to SetSewageObject, through the
 * shared base mapping.
 */
using CadPlugin.Inventories.Linetypes;

namespace CadPlugin.Inventories.DataDrawers.Drawers.Linetypes.PipeLinetypes;

internal class StatusLinetype : PipeLinetype
{
    public override string GetLinetype()
    {
        var fileName = "";
        fileName = GetEntwaesserungsartLinetype(obj.Abwasser);
        return fileName;
    }
}
