/*
 * Holds a block name and its attribute settings, keyed in a dictionary whose values AttributeData
 * edits in place.
 */
using System.Collections.Generic;

namespace SewageCommands.CreateShaftBlock;

public class ShaftBlockSettings
{
    public string BlockName { get; private set; }
    
    public Dictionary<string, ShaftBlockAttributeSettings> Attributes { get; }

    public ShaftBlockSettings(string blockName)
    {
        BlockName = blockName;
        Attributes = new Dictionary<string, ShaftBlockAttributeSettings>();
    }
}
