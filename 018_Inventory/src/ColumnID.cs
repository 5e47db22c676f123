namespace Inventory;

/// <summary>
/// One grid column: its internal name and the ISYBAU element it shows. The element name is the
/// column header and its tooltip (also shown as the column description in the status bar).
/// </summary>
public class ColumnID
{
    public string Name { get; }
    public string Header { get; }
    public string TooltipText { get; }

    public ColumnID(string name, string isybauPath)
    {
        Name = name;
        Header = isybauPath;
        TooltipText = isybauPath;
    }
}
