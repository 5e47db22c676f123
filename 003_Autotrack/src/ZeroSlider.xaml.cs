/*
 * Code-behind for a resource dictionary whose button click sets a nearby slider Track back to
 * zero.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Autotrack
{
    public partial class ZeroSlider : ResourceDictionary
    {
        private void zero_Click(object sender, RoutedEventArgs e)
        {
            Button a = (Button)sender;
            // Expects the button's parent's parent to be a Grid that holds a Track. Otherwise the
            // null casts or First throw.
            var f = a.Parent as FrameworkElement;
            var g = f.Parent as Grid;
            var r = g.Children.OfType<System.Windows.Controls.Primitives.Track>().First();
            r.Value = 0;
        }
    }
}
