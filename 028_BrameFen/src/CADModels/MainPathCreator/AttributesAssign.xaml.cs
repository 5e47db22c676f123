/*
 * A WPF dialog whose handlers pass user actions to the AttributesAssignModel held in DataContext,
 * so DataContext must be set to that model before the reset or radio-button handlers run. The OK
 * handler reports true through DialogResult and closes the window. The cancel handler reports
 * false, which on a window shown with ShowDialog also ends the dialog.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrameFen.CADModels.MainPathCreator
{
    /// <summary>
    /// Interaction logic for AttributesAssign.xaml
    /// </summary>
    public partial class AttributesAssign : Window
    {
        public AttributesAssign()
        {
            InitializeComponent();
        }

        private void buttonOk_Cancel(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as AttributesAssignModel).Reset();
        }

        private void radioButton_DmpSmp(object sender, RoutedEventArgs e)
        {
            (DataContext as AttributesAssignModel).Combo = AttributeCombination.DmpSmp;
        }

        private void radioButton_DmpDepth(object sender, RoutedEventArgs e)
        {
            (DataContext as AttributesAssignModel).Combo = AttributeCombination.DmpDepth;
        }

        private void radioButton_SmpDepth(object sender, RoutedEventArgs e)
        {
            (DataContext as AttributesAssignModel).Combo = AttributeCombination.SmpDepth;
        }
    }
}
