using Inventory.Filters;

namespace Inventory.View.GlobalFilter;

/// <summary>
/// The global filter as chosen in its view: object type, subtype, town parts and streets (empty
/// lists mean all).
/// </summary>
public class FilterChangedEventArgs : EventArgs
{
    public MainObjects Type { get; set; }
    public int Subtype { get; set; }
    public List<string> Towns { get; } = new List<string>();
    public List<string> Streets { get; } = new List<string>();

    public void Clear()
    {
        Towns.Clear();
        Streets.Clear();
    }
}
