/*
 * Shows a list in a window. Double-clicking an item copies the second string of the item's tuple
 * to the clipboard through MyCommands and opens a confirmation popup for 1.5 seconds.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace _draviTix.Views
{
    public partial class NASConnectionItemView : Window
    {
        public NASConnectionItemView()
        {
            InitializeComponent();
        }

        private void ShowCopiedSuccess()
        {
            popup.IsOpen = true;
            // The continuation runs off the UI thread, so closing the popup goes back through
            // Dispatcher.
            Task.Delay(1500).ContinueWith(t => Dispatcher.Invoke(() => popup.IsOpen = false));
        }

        private void InputDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ShowCopiedSuccess();
            var item = (ListBoxItem)sender;
            // The item's DataContext must be a (string, string) tuple, or the cast throws.
            var id = ((string, string))item.DataContext;
            var data = id.Item2;
            var save = MyCommands.CopyToClipboard(data);
        }
    }
}
