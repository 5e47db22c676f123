/*
 * Modal rename dialog that can only be opened through GetRenameParameters, because its constructor
 * is private.
 */
using BrameFen.Views.KSoptModels;
using System.Windows;
using System.Windows.Controls;

namespace BrameFen.Views
{
    /// <summary>
    /// Interaction logic for RenameSelector.xaml
    /// </summary>
    public partial class RenameSelector : Window
    {

        private RenameSelector()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds a fresh RenameModel, shows the window modally and returns the model only when OK
        /// has set DialogResult to true. Cancel or closing the window yields null, so callers must
        /// check for null.
        /// </summary>
        public static RenameModel GetRenameParameters()
        {
            var model = new RenameModel();
            var window = new RenameSelector();
            window.DataContext = model;
            var result= window.ShowDialog();
            if (result == true)
                return model;

            return null;
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
