/*
 * Prepares the item types listed in a file declaration for a selection dialog. It flags each type
 * the definition manager supports and lets the user mark which types to draw. The constructor
 * builds Items once, and the three bulk actions then rewrite every item's IsDrawn flag. The two
 * option properties keep no state here; they read and write MyCommands directly.
 */
using _draviTix.Models.DrawingData;
using _draviTix.Models.IO;
using _draviTix.ViewModel.LoadSelectionModels;
using System.Collections.Generic;
using System.Linq;

namespace _draviTix.ViewModel;
internal class LoadSelectionViewModel : Notify
{
    public IEnumerable<SingleDisplayItem> Items { get; }
    /// <summary>
    /// True only when the constructor got a non-null declaration. Otherwise Items stays null, which
    /// is why each bulk action checks for null first.
    /// </summary>
    public bool DeclarationExist { get; }
    public bool WriteToLog
    {
        get => MyCommands.WriteLog;
        set => MyCommands.WriteLog = value;
    }
    public bool SeparateInvalidPolylines
    {
        get => MyCommands.SeparateInvalidPolylines;
        set => MyCommands.SeparateInvalidPolylines = value;
    }
    public LoadSelectionViewModel()
    {

    }
    public LoadSelectionViewModel(NASFileDeclaration declaration)
    {
        var service = NASDefinitionManager.Instance;
        if (declaration != null)
        {
            DeclarationExist = true;
            List<SingleDisplayItem> items = [];
            // Copied into a HashSet so that each item's membership test is a hash lookup.
            var set = new HashSet<string>(service.SupportedNames);
            foreach (var item in declaration.Items)
            {
                var newitem = new SingleDisplayItem(item.Name,
                    item.Count, set.Contains(item.Name));
                items.Add(newitem);
            }
            // Stable partition: entries whose XmlName is in SupportedNames come first, then the
            // rest, and each group keeps declaration order. For example, A (unsupported), B, C
            // (supported) becomes B, C, A.
            items = [.. items.Where(x => 
                service.SupportedNames.Contains(x.XmlName)),
                .. items.Where(x => 
                !service.SupportedNames.Contains(x.XmlName))];
            Items = items;
        }
        else
        {
            DeclarationExist = false;
        }
    }
    public void ToggleLoadAll()
    {
        if (Items == null || !Items.Any()) return;
        // The new state is the opposite of the first item's state, so a mixed list becomes
        // uniform. If the first item is drawn, every item is cleared, including items that were
        // not drawn.
        var first = Items.First();
        var newValue = !first.IsDrawn;
        foreach (var item in Items)
            item.IsDrawn = newValue;
    }
    public void LoadPredefined()
    {
        if (Items == null || !Items.Any()) return;
        foreach (var item in Items)
            item.IsDrawn = item.IsSupported;
    }
    public void LoadNotPredefined()
    {
        if (Items == null || !Items.Any()) return;
        foreach (var item in Items)
            item.IsDrawn = !item.IsSupported;
    }
}
