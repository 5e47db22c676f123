/*
 * Code-behind for a shared XAML resource dictionary. A focus handler selects all text in the
 * TextBox that raised it; the two text-change handlers do nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Autotrack
{
    public partial class SharedDictionary : ResourceDictionary
    {
        private void selectAll_Focus(object sender, RoutedEventArgs e)
        {
            // The direct cast throws InvalidCastException unless the handler is attached to a
            // TextBox.
            TextBox a = (TextBox)sender;
            a.SelectAll();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void text_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
