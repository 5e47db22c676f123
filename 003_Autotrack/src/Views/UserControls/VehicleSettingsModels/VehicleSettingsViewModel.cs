/*
 * Holds the builder whose settings are currently shown. It raises a change notification on every
 * assignment, even of the same builder or of null, so bound views reload.
 */
using Autotrack.Models;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Views.UserControls.VehicleUserControls.Models;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Autotrack.Views.UserControls.VehicleSettingsModels
{

    public class VehicleSettingsViewModel : INotifyPropertyChanged
    {
        private IVehicleBuilder? builder;

        public IVehicleBuilder? CurrentBuilder
        {
            get => builder;
            set
            {
                builder = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string? name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
