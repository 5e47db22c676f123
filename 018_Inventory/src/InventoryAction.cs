namespace Inventory;

/// <summary>
/// Action requested on the drawing: nothing, draw data, or clear all data.
/// </summary>
public enum InventoryAction : int
{
    None,
    DrawData,
    ClearAllData
}
