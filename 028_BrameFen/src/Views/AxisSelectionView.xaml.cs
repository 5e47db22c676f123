/*
 * Code-behind for the axis selection WPF window; apart from loading its XAML, its one handler
 * closes the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrameFen.Views
{
    /// <summary>
    /// Interaction logic for AxisSelection.xaml
    /// </summary>
    public partial class AxisSelectionView : Window
    {
        public AxisSelectionView()
        {
            InitializeComponent();
            
        }

        private void closeClick(object sender, RoutedEventArgs e)
        {
            Close();

        }
    }
}
