/*
 * Forwards window events to the NASConnectionViewModel data context. It keeps the list columns at
 * equal width, tells the model when the window closes, scrolls to the selected id, and asks the
 * model to select the chosen search result.
 */
using _draviTix.ViewModel.NASConnectionModels;
using System.Windows;
using System.Windows.Controls;

namespace _draviTix.Views
{
    public partial class NASConnectionView : Window
    {
        /// <summary>
        /// Read from DataContext on every use, so the data context must already be a
        /// NASConnectionViewModel when these handlers run.
        /// </summary>
        private NASConnectionViewModel model => (NASConnectionViewModel)DataContext;
        public NASConnectionView()
        {
            InitializeComponent();
        }

        private void ListView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var listView = (ListView)sender;
            double totalWidth = listView.ActualWidth;
            // Splits the width evenly; for example, a 600-wide list with 3 columns gives each
            // column 200.
            double columnWidth = totalWidth / gridview.Columns.Count;

            foreach (var column in gridview.Columns)
            {
                column.Width = columnWidth;
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            model.OnClosing();
            base.OnClosing(e);
        }

        private void selectedIdChanged(object sender, SelectionChangedEventArgs e)
        {
            // Scrolls only when the selection changes while the search box or the result list has
            // focus.
            if (!searchBox.IsFocused && !searchResult.IsFocused) return;
            if (string.IsNullOrEmpty(model.SelectedItemId)) return;
            var box = (ListView)sender;
            box.ScrollIntoView(model.SelectedItemId);
        }

        private void selectedSearchResult_Changed(object sender, SelectionChangedEventArgs e)
        {
            model.SelectFromSearchResult();
        }
    }
}
