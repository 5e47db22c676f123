/*
 * A window whose code-behind only loads its XAML layout.
 */
using System.Windows;

namespace _draviTix.Views
{
    public partial class PropertySearchView : Window
    {
        public PropertySearchView()
        {
            InitializeComponent();
        }
    }
}
