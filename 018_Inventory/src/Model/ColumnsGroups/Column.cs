/*
 * Holds one column's name and whether it is shown and fixed.
 */
namespace Inventory.Model.ColumnsGroups;

internal class Column
{
    public string Name { get; set; }
    public bool Displayed { get; set; }
    public bool IsFixed { get; set; }
}
