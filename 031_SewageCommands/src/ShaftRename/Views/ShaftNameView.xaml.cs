/*
 * Code-behind of the naming window. It creates its own ShaftNameModel as DataContext, refreshes
 * the preview column widths on every model change, turns arrow clicks into part moves, closes with
 * DialogResult true or false, and raises ChangeBlockOrder so the caller can reselect blocks while
 * the dialog stays open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SewageCommands.ShaftRename.Views;


namespace SewageCommands.ShaftRename.Views
{
    /// <summary>
    /// Interaction logic for ShaftNameView.xaml
    /// </summary>
    public partial class ShaftNameView : Window
    {
        public ShaftNameModel Model { get => (ShaftNameModel)DataContext; }
        public ShaftNameView()
        {
            InitializeComponent();
            DataContext = new ShaftNameModel();
            Model.PropertyChanged += Model_PropertyChanged;
        }

        private void Model_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            refreshColumnSize();
        }

        void refreshColumnSize()
        {
            // Force column width refresh
            GridView gridView = previewList.View as GridView;
            if (gridView == null)
                return;
            foreach (var column in gridView.Columns)
            {
                // Switching from a fixed width back to NaN makes the column auto-size again; a
                // column already at NaN first gets its current width, otherwise setting NaN again
                // would not change it.
                if (double.IsNaN(column.Width))
                    column.Width = column.ActualWidth;
                column.Width = double.NaN;
            }
        }

        private void clickLeft(object sender, RoutedEventArgs e)
        {
            // Each arrow button sits in a part's row, so its DataContext is that NamePart.
            NamePart item = (sender as Button)?.DataContext as NamePart;
            if (item != null)
                Model.MoveLeft(item);
        }

        private void clickRight(object sender, RoutedEventArgs e)
        {
            NamePart item = (sender as Button)?.DataContext as NamePart;
            if (item != null)
                Model.MoveRight(item);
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

        /// <summary>
        /// The dialog only raises this event; reordering and refreshing the preview are left to the
        /// subscriber.
        /// </summary>
        public event Action ChangeBlockOrder;
        private void changeOrder_Click(object sender, RoutedEventArgs e)
        {
            ChangeBlockOrder?.Invoke();
        }
    }
}
