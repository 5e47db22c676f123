/*
 * Code-behind for the text settings window. The constructor makes a TextSettingsViewModel around
 * the passed formatter and sets it as the DataContext. Formatter hands back that view model's
 * TextFormatter once the dialog closes. OK closes the window only when the view model reports no
 * errors.
 */
using System.Windows;
using DTM.DTM.Models;
using DTM.DTM.ViewModels;

namespace DTM.DTM.Views
{
    /// <summary>
    /// Interaktionslogik für TextSettingsView.xaml
    /// </summary>
    public partial class TextSettingsView : Window
    {
        public TextFormatter Formatter => model.TextFormatter;
        /// <summary>
        /// Valid only while DataContext still holds the view model set in the constructor.
        /// </summary>
        private TextSettingsViewModel model => (TextSettingsViewModel)DataContext;

        public TextSettingsView(TextFormatter? textFormatter = null)
        {
            InitializeComponent();
            DataContext = new TextSettingsViewModel(textFormatter!);
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            if (model.HasErrors)
            {
                MessageBox.Show("Please correct errors", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            DialogResult = true;
            Close();
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            // Closes a modal window with a false result.
            DialogResult = false;
        }
    }
}
