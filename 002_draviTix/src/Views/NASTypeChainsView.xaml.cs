/*
 * A window whose code-behind only loads its XAML layout.
 */
using System.Windows;

namespace _draviTix.Views
{
    public partial class NASTypeChainsView : Window
    {
        public NASTypeChainsView()
        {
            InitializeComponent();
        }
    }
}
