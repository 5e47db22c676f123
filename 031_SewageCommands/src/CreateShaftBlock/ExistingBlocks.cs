using System.Collections.Generic;

namespace SewageCommands.CreateShaftBlock;

/// <summary>
/// all blocks that could be found in DWG.
/// </summary>
public class ExistingBlocks
{
    public Dictionary<string, List<string>> AllBlocks { get; private set; }
        = new Dictionary<string, List<string>>();
    
    /// <summary>
    /// Keeps the passed dictionary itself, so later changes by the caller show up here.
    /// </summary>
    public void SetAllBlocks(Dictionary<string, List<string>> blocks)
    {
        AllBlocks = blocks;
    }
    
    public readonly List<string> SelectedBlockNames = new();
}
