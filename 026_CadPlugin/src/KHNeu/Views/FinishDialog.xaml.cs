/*
 * Code-behind for a modal OK/Cancel window whose data context is the shared Settings instance.
 * Each button handler sets DialogResult before closing, so ShowDialog returns true after OK and
 * false after Cancel. WindowEventArgs holds a single CancelClose flag.
 */
using System.Windows;
using System.Windows.Controls;
using CadPlugin.KHNeu.Models;

namespace CadPlugin.KHNeu.Views
{
    /// <summary>
    /// Interaction logic for FinishDialog.xaml
    /// </summary>
    public partial class FinishDialog : Window
    {
        public FinishDialog()
        {
            InitializeComponent();

            this.DataContext = Settings.Instance;
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

    }

    public class WindowEventArgs
    {
        public bool CancelClose { get; set; }
    }
}
