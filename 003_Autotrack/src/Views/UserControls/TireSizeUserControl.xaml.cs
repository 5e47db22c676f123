/*
 * Exposes TireWidth and TireHeight as dependency properties that the control's XAML and its
 * callers can bind to. Each property's change callback writes the new value back to the same
 * property through SetCurrentValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autotrack.Views.UserControls
{
    /// <summary>
    /// Interaction logic for TireSizeUserControl.xaml
    /// </summary>
    public partial class TireSizeUserControl : UserControl
    {

        /// <summary>
        /// The metadata gives only a callback, so the default value is default(double), which is
        /// 0.0.
        /// </summary>
        public static DependencyProperty TireWidthProperty = DependencyProperty.Register(nameof(TireWidth), typeof(double), typeof(TireSizeUserControl), new PropertyMetadata(OnWidthChanged));

        public double TireWidth
        {
            get => (double)GetValue(TireWidthProperty);
            set => SetValue(TireWidthProperty, value);
        }

        /// <summary>
        /// Like TireWidthProperty, this property defaults to 0.0 because its metadata supplies only
        /// a change callback.
        /// </summary>
        public static DependencyProperty TireHeightProperty = DependencyProperty.Register(nameof(TireHeight), typeof(double), typeof(TireSizeUserControl), new PropertyMetadata(OnHeightChanged));

        public double TireHeight
        {
            get => (double)GetValue(TireHeightProperty);
            set => SetValue(TireHeightProperty, value);
        }

        private static void OnHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TireSizeUserControl control = (TireSizeUserControl)d;
            // SetCurrentValue writes the value without replacing a binding or local value. The
            // value equals the one just set, so the property system sees no change and does not
            // call this callback again.
            control.SetCurrentValue(TireHeightProperty, (double)e.NewValue);
        }

        private static void OnWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TireSizeUserControl control = (TireSizeUserControl)d;
            control.SetCurrentValue(TireWidthProperty, (double)e.NewValue);
        }

        public TireSizeUserControl()
        {
            InitializeComponent();
        }

        private void heightChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            
        }

        private void widthChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            
        }
    }
}
