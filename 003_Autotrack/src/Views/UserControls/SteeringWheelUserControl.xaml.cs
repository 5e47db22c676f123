/*
 * Turns the steering wheel graphic by a fixed multiple of the bound steering angle whenever
 * SteerAngleDeg changes. The callback calls Refresh, which writes the angle to the wheeRotate
 * transform.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autotrack.Views.UserControls
{
    /// <summary>
    /// Interaction logic for SteeringWheel.xaml
    /// </summary>
    public partial class SteeringWheelUserControl : UserControl
    {

        public static readonly DependencyProperty SteerAngleDegProperty = DependencyProperty.Register(nameof(SteerAngleDeg), typeof(double), typeof(SteeringWheelUserControl), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender, SteerChanged));

        public double SteerAngleDeg
        {
            get => (double)GetValue(SteerAngleDegProperty);
            set => SetValue(SteerAngleDegProperty, value);
        }

        public SteeringWheelUserControl()
        {
            InitializeComponent();
        }

        private static void SteerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SteeringWheelUserControl control = (SteeringWheelUserControl)d;
            control.Refresh();
        }

        private void Refresh()
        {
            // Example: a SteerAngleDeg of 2 gives a wheel rotation of 30 degrees, and -1 gives
            // -15. The callback does not run for the default value of 0.0, so the transform keeps
            // its XAML angle until the first change.
            double wheelMult = 15;
            double degPerSteer = SteerAngleDeg * wheelMult;
            wheeRotate.Angle = degPerSteer;
        }
    }

}
