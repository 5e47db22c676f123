/*
 * Finds the loaded nodes that have an XML property whose key contains a typed term, then groups
 * the matches by definition id. It drives a chain of selections: group, then node, then property,
 * then content. The view model listens to its own PropertyChanged event, and setting SearchTerm
 * reruns the search. Choosing a group clears the node and property, choosing a node picks the
 * matching property again, and choosing a property copies its value into PropertyContent. Every
 * setter passes a callback to the base OnPropertyChanged, and the listener links these steps
 * together.
 */
using _draviTix.Models.NAS.Models.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace _draviTix.ViewModel.PropertySearchModels;
internal class PropertySearchViewModel : Notify
{
    private LoadedNAS loaded;
    private List<SearchGroup> groups;
    private SearchGroup selectedGroup;
    private List<string> nodeIds;
    private NASItemNode selectedNode;
    private List<string> properties;
    private string searchTerm;
    private bool enabledSearch;
    private KeyValuePair<string, string> selectedProperty;
    private string propertyContent;
    public bool EnabledSearch
    {
        get => enabledSearch;
        set => OnPropertyChanged(() => enabledSearch = value, 
            nameof(EnabledSearch));
    }
    public List<SearchGroup> Groups
    {
        get => groups;
        set => OnPropertyChanged(() => groups = value, 
            nameof(Groups));
    }
    public SearchGroup SelectedGroup
    {
        get => selectedGroup;
        set => OnPropertyChanged(() => selectedGroup = value, 
            nameof(SelectedGroup));
    }
    public NASItemNode SelectedNode
    {
        get => selectedNode;
        set => OnPropertyChanged(() => selectedNode = value, 
            nameof(SelectedNode));
    }
    public KeyValuePair<string, string> SelectedProperty
    {
        get => selectedProperty;
        set => OnPropertyChanged(() => selectedProperty = value, 
            nameof(SelectedProperty));
    }
    public string PropertyContent
    {
        get => propertyContent;
        set => OnPropertyChanged(() => propertyContent = value, 
            nameof(PropertyContent));
    }
    public string SearchTerm
    {
        get => searchTerm;
        set => OnPropertyChanged(() => searchTerm = value, 
            nameof(SearchTerm));
    }
    public PropertySearchViewModel(LoadedNAS loaded)
    {
        this.loaded = loaded;
        EnabledSearch = true;
        // This self-subscription is what runs the search and the selection chain; without it,
        // changing SearchTerm or a selection would trigger nothing.
        PropertyChanged += PropertySearchViewModel_PropertyChanged;
    }

    private void PropertySearchViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(SearchTerm):
                UpdateSearch();
                return;
            case nameof(SelectedGroup):
                SelectedNode = null;
                SelectedProperty = default;
                return;
            case nameof(SelectedNode):
                // Keeps the same property key selected when moving to another node. If the new
                // node lacks that key, FirstOrDefault returns an empty pair with null Key and
                // Value.
                SelectedProperty = SelectedNode is null ? default :
                    SelectedNode.AllXMLProperties
                    .FirstOrDefault(x => x.Key == SelectedProperty.Key);
                return;
            case nameof(SelectedProperty):
                PropertyContent = SelectedProperty.Value;
                return;
        }
    }

    private void UpdateSearch()
    {
        // Search is disabled and every selection is cleared before rebuilding, so no selection
        // still points into the old groups.
        EnabledSearch = false;
        Groups = null;
        SelectedGroup = null;
        SelectedNode = null;
        SelectedProperty = default;
        var term = SearchTerm.ToLower();
        // Key and term are both lowercased, so the match ignores case; for example, the term
        // "Area" matches the key "TotalArea". The fallbacks to false skip nodes with no property
        // map and keys that are null.
        var nodes = loaded.Nodes.
            Where(x => x.AllXMLProperties?.Keys.
            Any(y => y?.ToLower().Contains(term) ?? false)
            ?? false).ToList();
        // GroupBy keeps groups in the order of their first match. Nodes with no Definition share
        // one group whose Name is null.
        Groups = nodes.GroupBy(x => x.Definition?.Name.Id).
            Select(x => new SearchGroup
            {
                Name = x.Key,
                Nodes = x.ToList()
            }).ToList();
        EnabledSearch = true;
    }
}
