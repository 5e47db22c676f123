/*
 * Code-behind for the ribbon control that turns selection changes into command calls. The
 * drawing-pipe, drawing-type and colour-source selectors each run the command bound on a hidden
 * button, so the command and its parameter are set up in XAML rather than here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BrameFen.Views.UserControls
{
    /// <summary>
    /// Interaction logic for KSoptRibbon.xaml
    /// </summary>
    public partial class KSoptRibbon : UserControl
    {
        public KSoptRibbon()
        {
            InitializeComponent();
        }
        private void drawPipe_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            Execute(drawPipeHiddenButton);
        }

        private void drawType_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            Execute(drawtypeHiddenButton);
        }

        private void labelScale_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {

        }

        private void colorSource_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            Execute(colorSourceHiddenButton);
        }

        /// <summary>
        /// Passes the button's own CommandParameter, so the value sent to the command comes from
        /// the button's binding.
        /// </summary>
        private static void Execute(Button b)
        {
            b.Command.Execute(b.CommandParameter);
        }
    }
}
