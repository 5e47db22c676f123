using System.Windows;
using System.Windows.Controls;

using System.Windows.Markup;

namespace _draviTix.Views
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : Window
    {
        /// <summary>
        /// No logic here. All content comes from the XAML.
        /// </summary>
        public MainView()
        {
            InitializeComponent();
        }
    }
}
