namespace Inventory.View.DataForDisplaySelection;

/// <summary>
/// What goes to CAD: which kinds of objects, and the selected objects or all. The counts are
/// shown in the selection dialog.
/// </summary>
public class SelectionData
{
    public class ObjectCounts
    {
        public int MainPipes { get; set; }
        public int MainShafts { get; set; }
        public int StatusPipes { get; set; }
        public int StatusShafts { get; set; }
    }

    public bool IncludeMainPipes { get; set; } = true;
    public bool IncludeMainShafts { get; set; } = true;
    public bool IncludeStatusPipes { get; set; } = true;
    public bool IncludeStatusShafts { get; set; } = true;

    public ChosenObjects Selection { get; set; } = ChosenObjects.Selected;

    public ObjectCounts SelectedObjects { get; } = new ObjectCounts();
    public ObjectCounts AllObjects { get; } = new ObjectCounts();
}
