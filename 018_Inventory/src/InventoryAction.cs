namespace Inventory;

/// <summary>
/// Action requested on the drawing: nothing, draw data, or clear all data.
/// </summary>
public enum InventoryAction : int
{
    None,
    DrawData,
    ClearAllData,
    /// <summary>
    /// The plug-in's name for drawing the data handed back by the inventory form.
    /// </summary>
    ImportData = DrawData
}
