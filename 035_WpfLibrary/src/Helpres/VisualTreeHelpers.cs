using System.Windows;
using System.Windows.Media;

namespace WpfLibrary.Helpres
{
    public class VisualTreeHelpers
    {
        /// <summary>
        /// First ancestor of type T up the visual tree, or null.
        /// </summary>
        public static T GetVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
                parent = VisualTreeHelper.GetParent(parent);
            return parent as T;
        }
    }
}
