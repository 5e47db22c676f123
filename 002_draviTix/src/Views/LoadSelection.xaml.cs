/*
 * WPF code-behind for the load-selection dialog. The confirm button closes the window with
 * DialogResult true, which is the value the caller's ShowModalWindow returns. A per-row button
 * lets the user choose that row's hatch color. Three more buttons forward their clicks to the
 * LoadSelectionViewModel held in DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using System.Windows.Markup;
using Bricscad.ApplicationServices;

namespace _draviTix.Views
{
    /// <summary>
    /// Interaction logic for LoadSelection.xaml
    /// </summary>
    public partial class LoadSelection : System.Windows.Window
    {
        public LoadSelection()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true is what makes the caller see true; closing the window
            // any other way leaves it unset, and callers treat that as a cancel.
            DialogResult = true;
            this.Close();
        }

        private void ChangeColor_Click(object sender, RoutedEventArgs e)
        {
            var btn = (Button)e.Source;
            // Each row's button inherits that row's SingleDisplayItem as its DataContext, so the
            // cast picks the item of the row that was clicked.
            var viewItem = (ViewModel.LoadSelectionModels.SingleDisplayItem)btn.DataContext;
            var colorPicker = new System.Windows.Forms.ColorDialog();
            colorPicker.Color = viewItem.HatchColor;
            // The dialog opens with the item's current color, and the color is written back only
            // on OK, so cancelling leaves the item unchanged.
            if (colorPicker.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                viewItem.HatchColor = colorPicker.Color;
            }
        }

        /// <summary>
        /// These handlers assume DataContext is a LoadSelectionViewModel; any other DataContext
        /// makes the cast throw.
        /// </summary>
        private void ToggleClick(object sender, RoutedEventArgs e)
        {
            ((ViewModel.LoadSelectionViewModel)DataContext).ToggleLoadAll();
        }
        private void LoadPredefinedClick(object sender, RoutedEventArgs e)
        {
            ((ViewModel.LoadSelectionViewModel)DataContext).LoadPredefined();
        }
        private void LoadNotPredefinedClick(object sender, RoutedEventArgs e)
        {
            ((ViewModel.LoadSelectionViewModel)DataContext).LoadNotPredefined();
        }
    }
}
