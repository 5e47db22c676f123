/*
 * View model for editing vehicle builders. It holds separate truck and trailer builder
 * collections, the builder selected in the UI, and a name property that reads and writes that
 * builder's Name. Both the selection setter and the name setter notify the SelectedBuilder and
 * SelectedName properties, so bindings to either one stay in step.
 */
using Autotrack.Models;
using Autotrack.Models.VehicleBuilders;
using System.Collections.ObjectModel;

namespace Autotrack.Views.EditBuilderModels
{
    public class EditBuilderModel : Notify
    {
        private BuilderBase selectedBuilder;
        private BuilderManager manager;
        
        /// <summary>
        /// Truck Builders
        /// </summary>
        public ObservableCollection<BuilderBase> TruckBuilders
        { get; set; }

        /// <summary>
        /// Trailer Builders
        /// </summary>
        public ObservableCollection<BuilderBase> TrailerBuilders
        { get; set; }

        /// <summary>
        /// The selected builder from the UI
        /// </summary>
        public BuilderBase SelectedBuilder
        {
            get { return selectedBuilder; }
            set 
            { 
                selectedBuilder = value;
                OnPropertyChanged(nameof(SelectedBuilder));
                OnPropertyChanged(nameof(SelectedName));
            }
        }

        public string SelectedName 
        { 
            // With no selection this returns an empty string instead of null.
            get { return selectedBuilder?.Name ?? ""; } 
            set 
            {
                // Edits are dropped while nothing is selected.
                if (selectedBuilder == null) return;
                selectedBuilder.Name = value;
                OnPropertyChanged(nameof(SelectedName));
                // Also notifies SelectedBuilder, so list items bound to the same builder show the
                // new name.
                OnPropertyChanged(nameof(SelectedBuilder));
            }            
        }

        public EditBuilderModel() 
        {
            // The builder manager is resolved from the plugin container at construction.
            manager = myPlugin.DI.Get<BuilderManager>();
        }
    }
}
