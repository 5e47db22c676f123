/*
 * Lets the user edit the display settings of named attributes on one or more blocks at once. Each
 * source modifier is wrapped in a BlockWrapper whose dictionary holds that modifier's own settings
 * objects. Selecting or deselecting wrappers rebuilds BlockAttributes as copies of the attributes
 * that every selected block shares. Prefix, Suffix, DecimalPlaces, IsDouble and IsVisible read
 * from the chosen copy. Writes go through ApplyToSelectedAttributes to that attribute in every
 * selected block and to the copy. The static ShowWindow overloads build the model and show the
 * view as a modal dialog.
 */
using System.Windows;
using System.Windows.Input;
using BrameFen.Views.ConnectionPositionsViews;
using BrameFen.CADModels.AttributeSettings;
using BrameFen.CADModels;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Windows.Media;
using Teigha.Colors;
using MyUtilities.Geometry;
using Rectangle = MyUtilities.Geometry.Rectangle<double>;
using System.Linq;
using System.Collections.Generic;
using System;
using System.ComponentModel;

namespace BrameFen.Views.AttributeManagers;

public class AttributeManagerModel : Notify
{
    SingleAttributeSettings _selectedAttribute;
    public ICommand ResetCommand { get; }

    /// <summary>
    /// True only when more than one block was wrapped; the main-shaft ShowWindow overload always
    /// passes exactly one.
    /// </summary>
    public bool IsMultiple => _blocks.Count > 1;

    public List<SingleAttributeSettings> BlockAttributes
    {
        get => _blockAttributes;
        set => OnPropertyChanged(() => _blockAttributes = value);
    }
    public List<BlockWrapper> AllBlocks
    {
        get => _blocks;
        set => OnPropertyChanged(() => _blocks = value);
    }
    public string BlockName => _blocks.FirstOrDefault().BlockName;
    public SingleAttributeSettings SelectedAttribute
    {
        get => _selectedAttribute;
        // Raising the five dependent properties here refreshes every field bound to them whenever
        // another attribute becomes current, since all their getters read _selectedAttribute.
        set => OnPropertyChanged(() =>
        {
            _selectedAttribute = value;
            OnPropertyChanged(nameof(Prefix));
            OnPropertyChanged(nameof(Suffix));
            OnPropertyChanged(nameof(DecimalPlaces));
            OnPropertyChanged(nameof(IsDouble));
            OnPropertyChanged(nameof(IsVisible));
        });
    }


    /// <summary>
    /// Writes go through ApplyToSelectedAttributes, so they are dropped while no attribute is
    /// selected and otherwise reach the same-named attribute in every selected block.
    /// </summary>
    public string Prefix
    {
        get => _selectedAttribute?.Prefix;
        set => OnPropertyChanged(() => ApplyToSelectedAttributes(x => x.Prefix = value));
    }
    public string Suffix
    {
        get => _selectedAttribute?.Suffix;
        set => OnPropertyChanged(() => ApplyToSelectedAttributes(x => x.Suffix = value));
    }
    /// <summary>
    /// Six entries for the values 0 to 5, with zero shown as "-" and the others as their digit, so
    /// an entry's index equals the DecimalPlaces value it stands for.
    /// </summary>
    public static IEnumerable<string> AllDecimalPlaces { get; } = Enumerable.Range(0, 6).Select(x => x == 0 ? "-" : x.ToString()).ToList();

    public int DecimalPlaces
    {
        // Without a selected attribute the getters fall back to 0 and false.
        get => _selectedAttribute?.DecimalPlaces ?? 0;
        set => OnPropertyChanged(() =>
        {
            ApplyToSelectedAttributes(x => x.DecimalPlaces = value);
        });
    }
    public bool IsDouble
    {
        get => _selectedAttribute?.IsDouble ?? false;
        set => OnPropertyChanged(() => ApplyToSelectedAttributes(x => x.IsDouble = value));
    }

    public bool IsVisible
    {
        get => _selectedAttribute?.IsVisible ?? false;
        set => OnPropertyChanged(() => ApplyToSelectedAttributes(x => x.IsVisible = value));
    }
    List<SingleAttributeSettings> _blockAttributes;
    List<BlockWrapper> _blocks;

    private AttributeManagerModel(IEnumerable<ShaftAttributeModifier> blocks)
    {
        // Each wrapper keys the modifier's settings by name and keeps the same objects, so edits
        // made through it change those settings directly.
        _blocks = blocks.Select(x => new BlockWrapper(x.BlockName, x.AttributeSettings.Values)).ToList();

        ResetCommand = new RelayCommand(o => Reset());

        SelectedAttribute = null;
        BlockAttributes = null;
        // Handlers must be attached before the first wrapper is selected below, because that
        // selection is what fills BlockAttributes and SelectedAttribute through
        // UpdateSelectedBlocks.
        _blocks.ForEach(x => x.PropertyChanged += BlockWrapper_PropertyChanged);
        OnPropertyChanged(nameof(IsMultiple));

        // Requires at least one block, since First throws on an empty list; selecting it raises
        // PropertyChanged and so builds the initial attribute list.
        _blocks.First().IsSelected = true;
    }

    private void BlockWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        var wrapper = (BlockWrapper)sender;

        // Only IsSelected changes rebuild the list; BlockName changes are ignored here.
        if (e.PropertyName == nameof(BlockWrapper.IsSelected))
        {
            UpdateSelectedBlocks(wrapper);
        }
    }

    /// <summary>
    /// Rebuilds the shown attributes from the whole current selection, not only from the wrapper
    /// that changed.
    /// </summary>
    void UpdateSelectedBlocks(BlockWrapper wrapper)
    {
        // Get currently selected blocks
        var selectedBlocks = _blocks.Where(x => x.IsSelected).ToList();

        if (selectedBlocks.Any())
        {
            // Get the common attributes between all selected blocks
            List<string> commonAttributes = selectedBlocks.First().AttributeModifiers.Keys.ToList();
            // Intersecting keeps only names present in every selected block; blocks with names A,
            // B, C and B, C, D leave B and C.
            for (int i = 0; i < selectedBlocks.Count; i++)
            {
                commonAttributes = commonAttributes.Intersect(selectedBlocks[i].AttributeModifiers.Keys).ToList();
            }

            // Filter the attributes based on the common attributes
            var block = selectedBlocks[0];
            var filteredModifiers = new List<SingleAttributeSettings>();

            for (int i = 0; i < commonAttributes.Count; i++)
            {
                var existingAttribute = block.AttributeModifiers[commonAttributes[i]];
                // Copies are shown instead of the block's own objects, so a block's settings
                // change only through ApplyToSelectedAttributes or Reset.
                var newMod = new SingleAttributeSettings(existingAttribute.Name, "");
                newMod.Assign(existingAttribute);
                filteredModifiers.Add(newMod);
            }

            BlockAttributes = filteredModifiers;
            // Setting SelectedAttribute also refreshes the five editing properties; it becomes
            // null when no names are shared.
            SelectedAttribute = filteredModifiers.FirstOrDefault();
        }
        else
        {
            // If there are no selected blocks, reset the overlap list
            BlockAttributes = null;
            SelectedAttribute = null;
        }
    }

    /// <summary>
    /// Applies an edit by attribute name. The name exists in every selected block because
    /// BlockAttributes was built from their common keys. The copy in _blockAttributes is updated
    /// too, so the getters, which read that copy, show the new value.
    /// </summary>
    void ApplyToSelectedAttributes(Action<SingleAttributeSettings> action)
    {
        if (_selectedAttribute == null) return;

        var blocks = _blocks.Where(x => x.IsSelected).ToList();
        var name = _selectedAttribute.Name;
        blocks.ForEach(x => action(x.AttributeModifiers[name]));
        _blockAttributes.Where(x => x.Name == name).ToList().ForEach(x => action(x));
    }
    /// <summary>
    /// Sets the shown copies and the matching attributes of each selected block back to empty
    /// defaults.
    /// </summary>
    void Reset()
    {
        // Does nothing while no attribute list has been built.
        if (BlockAttributes == null) return;

        var emptyDefault = new SingleAttributeSettings("", "");
        var selectedBlocks = _blocks.Where(x => x.IsSelected).ToList();
        foreach (var bAtt in BlockAttributes)
        {
            var name = bAtt.Name;
            selectedBlocks.ForEach(x => x.AttributeModifiers[name].Assign(emptyDefault));
            bAtt.Assign(emptyDefault);
        }

        // Raises only SelectedAttribute, not the five editing properties.
        OnPropertyChanged(nameof(SelectedAttribute));
    }

    public static void ShowWindow(MainShaftAttributeModifier attributeSettings)
    {

        // Wraps the single modifier, so IsMultiple is false.
        var model = new AttributeManagerModel(new List<ShaftAttributeModifier>() { attributeSettings.AttributeModifier });
        var view = new AttributeManagerView()
        {
            DataContext = model
        };

        // ShowDialog returns only after the window closes; edits were already written to the
        // settings while it was open.
        view.ShowDialog();
    }
    public static void ShowWindow(ConnectionShaftAttributeModifier attributeSettings)
    {
        // Every block of the connection modifier is offered for selection.
        var model = new AttributeManagerModel(attributeSettings.AllBlocks);

        var view = new AttributeManagerView()
        {
            DataContext = model
        };

        view.ShowDialog();
    }


    public class BlockWrapper : Notify
    {
        /// <summary>
        /// Keyed by attribute name; ToDictionary throws on duplicate names.
        /// </summary>
        public Dictionary<string, SingleAttributeSettings> AttributeModifiers;
        bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }
        string blockName;
        public string BlockName
        {
            get => blockName;
            set
            {
                blockName = value;
                OnPropertyChanged(nameof(BlockName));
            }
        }

        public BlockWrapper(string blockName, IEnumerable<SingleAttributeSettings> attributeModifiers)
        {
            this.blockName = blockName;
            AttributeModifiers = attributeModifiers.ToDictionary(x => x.Name, x => x);

            OnPropertyChanged(nameof(AttributeModifiers));
        }

    }
}
