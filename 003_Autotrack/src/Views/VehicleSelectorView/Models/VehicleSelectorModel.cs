/*
 * View model for the vehicle selector. It takes the builder manager and global settings from the
 * plugin's DI container, mirrors the manager's custom builders as wrappers in an observable list,
 * and exposes the selected wrapper with its builder and total length. Wrappers compare by the
 * builder they hold, so a newly made wrapper can locate and remove an existing list entry.
 */
using Autotrack.Models;
using Autotrack.Models.VehicleBuilders;

using System.Collections.ObjectModel;

namespace Autotrack.Views.VehicleSelectorView.Models;

public class VehicleSelectorModel : Notify
{
    BuilderManager manager { get; }

    public GlobalSettings Settings { get; }
    public ObservableCollection<ComplexBuilderWrapper> ComplexBuilders { get; } = new();
    public ComplexBuilderWrapper SelectedWrapper
    {
        get => selectedWrapper;
        // Setting the selection also notifies SelectedComplex and TotalLength, because both are
        // computed from selectedWrapper and have no setters of their own.
        set
        {
            selectedWrapper = value;
            OnPropertyChanged(nameof(SelectedWrapper));
            OnPropertyChanged(nameof(SelectedComplex));
            OnPropertyChanged(nameof(TotalLength));
        }
    }

    public ComplexBuilder SelectedComplex { get => selectedWrapper?.Builder; }
    /// <summary>
    /// With no selection this yields 0 instead of null.
    /// </summary>
    public double TotalLength { get => selectedWrapper?.Builder.GetTotalLength() ?? 0; }

    private ComplexBuilderWrapper selectedWrapper;

    public VehicleSelectorModel()
    {
        manager = myPlugin.DI.Get<BuilderManager>();
        Settings = myPlugin.DI.Get<GlobalSettings>();
        RefreshBuilders();
    }

    /// <summary>
    /// Rebuilds the list from scratch, so every wrapper returns to Expanded = true. When the
    /// manager has no custom builders, the list ends up empty.
    /// </summary>
    public void RefreshBuilders()
    {
        ComplexBuilders.Clear();
        if (manager.CustomBuilders != null)
        {
            foreach (var builderComplex in manager.CustomBuilders)
                ComplexBuilders.Add(new ComplexBuilderWrapper(builderComplex));
        }
    }

    public class ComplexBuilderWrapper : Notify
    {
        public ComplexBuilder Builder { get; }
        
        public ComplexBuilderWrapper(ComplexBuilder b) => Builder = b;
        private bool _expanded = true;
        
        public bool Expanded
        {
            get => _expanded;
            set { _expanded = value; OnPropertyChanged(nameof(Expanded)); }
        }

        public override bool Equals(object obj) => this.Builder == (obj as ComplexBuilderWrapper)?.Builder;
        public override int GetHashCode() => Builder.GetHashCode();
    }
}
