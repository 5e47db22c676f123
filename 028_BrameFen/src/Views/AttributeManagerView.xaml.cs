/*
 * Code-behind for a WPF window; apart from loading its XAML, its only logic is a click handler
 * that closes the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrameFen.Views
{
    /// <summary>
    /// Interaction logic for AttributeManagerView.xaml
    /// </summary>
    public partial class AttributeManagerView : Window
    {
        public AttributeManagerView()
        {
            InitializeComponent();

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
