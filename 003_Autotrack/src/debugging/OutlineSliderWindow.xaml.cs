/*
 * Code-behind that only loads the window's XAML layout; its bindings come from the DataContext the
 * caller assigns.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autotrack.debugging
{
    /// <summary>
    /// Interaction logic for OutlineSliderWindow.xaml
    /// </summary>
    public partial class OutlineSliderWindow : Window
    {
        public OutlineSliderWindow()
        {
            InitializeComponent();
        }
    }
}
