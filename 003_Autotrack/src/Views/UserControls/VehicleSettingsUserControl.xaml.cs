/*
 * Hosts vehicle settings bound to a VehicleSettingsViewModel that it creates and uses as its
 * DataContext. The Builder property passes each new builder to the model's CurrentBuilder. When a
 * settings change event arrives, the wheels control is refreshed and the base class's
 * vehicle-changed event is raised.
 */
using System.Windows;
using System.Windows.Controls;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Views.UserControls.VehicleSettingsModels;
using Autotrack.Views.UserControls.VehicleUserControls;

namespace Autotrack.Views.UserControls
{
    /// <summary>
    /// Interaction logic for VehicleSettingsUserControl.xaml
    /// </summary>
    public partial class VehicleSettingsUserControl : VehicleChangedBaseUserControl
    {

        public static readonly DependencyProperty BuilderProperty =
            DependencyProperty.Register("Builder", typeof(IVehicleBuilder), typeof(VehicleSettingsUserControl), new PropertyMetadata(builderChanged));

        public IVehicleBuilder Builder
        {
            get => (IVehicleBuilder)GetValue(BuilderProperty);
            set => SetValue(BuilderProperty, value);
        }

        private VehicleSettingsViewModel model { get; }

        private static void builderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VehicleSettingsUserControl control = (VehicleSettingsUserControl)d;
            // The model exists from the constructor onward, so the callback can write to it
            // directly. A null builder is passed on as null.
            control.model.CurrentBuilder = (IVehicleBuilder)e.NewValue;
        }

        public VehicleSettingsUserControl()
        {
            InitializeComponent();
            // The model is created after InitializeComponent and then set as the DataContext, so
            // bindings resolve against it once it is assigned.
            model = new VehicleSettingsViewModel();
            DataContext = model;
        }

        private void vehicleSettings_Changed(object sender, RoutedEventArgs e)
        {
            // The wheels are redrawn first, and then the event from VehicleChangedBaseUserControl
            // is raised.
            wheelsControl.Refresh();
            RaiseVehicleChangedEvent();
        }
    }
    
}
