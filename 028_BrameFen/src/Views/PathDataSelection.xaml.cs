using System.Windows;
using System.Windows.Controls;

namespace BrameFen.Views
{
    /// <summary>
    /// Interaction logic for PathDataSelection.xaml
    /// </summary>
    public partial class PathDataSelection : Window
    {
        /// <summary>
        /// Only loads its XAML, whose layout is an empty grid.
        /// </summary>
        public PathDataSelection()
        {
            InitializeComponent();


        }
    }
}
