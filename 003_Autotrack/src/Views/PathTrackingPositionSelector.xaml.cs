/*
 * Opens a modal dialog where the user adjusts a vehicle's path-tracking offset. The dialog is
 * bound to a view model seeded with the current offset, and the helper returns either the edited
 * value or the original one.
 */
using Autotrack.Models.VehicleModels;
using System.Windows;
using System.Windows.Controls;

namespace Autotrack.Views
{
    internal class PathTrackingPositionSelectorController
    {
        public static double GetOffset(ComplexVehicle v, double currentTrackOffset)
        {
            var vm = new PathTrackingPositionSelectorViewModel(v, currentTrackOffset);

            var window = new PathTrackingPositionSelector();
            window.DataContext = vm;
            // ShowDialog returns a nullable bool that is true only when ok_Click set DialogResult.
            // A cancel or a closed window keeps currentTrackOffset.
            if (window.ShowDialog() == true)
            {
                return vm.TrackOffset;
            }
            else
            {
                return currentTrackOffset;
            }
        }
    }

    public partial class PathTrackingPositionSelector : Window
    {

        public PathTrackingPositionSelector()
        {
            InitializeComponent();
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
