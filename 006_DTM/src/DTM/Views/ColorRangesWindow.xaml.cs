/*
 * Code-behind for a WPF window whose DataContext must be a ColorRangesViewModel. Each button
 * handler forwards to that model, and the two closing handlers set DialogResult to true or false
 * before closing.
 */
using DTM.DTM.Views.ColorRangesModels;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DTM.DTM.Views
{
    /// <summary>
    /// Логика взаимодействия для ColorRangesWindow.xaml
    /// </summary>
    public partial class ColorRangesWindow : Window
    {
        /// <summary>
        /// Cast on every access, so a DataContext of any other type throws InvalidCastException in
        /// the handlers.
        /// </summary>
        private ColorRangesViewModel model
        {
            get => (ColorRangesViewModel)DataContext;
        }

        public ColorRangesWindow()
        {
            InitializeComponent();
        }

        private void ChangeColor_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            // The clicked button's own DataContext is its row's ColorRangeModel, which differs
            // from the window's view model.
            var model = (ColorRangeModel)btn.DataContext;
            this.model.ChangeCurrentColor(model);
        }

        private void AddRange_Click(object sender, RoutedEventArgs e)
        {
            model.AddRange();
        }

        private void RemoveSelected_click(object sender, RoutedEventArgs e)
        {
            model.RemoveRange();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void CloseSkip_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Reset_Click(object sender, RoutedEventArgs e) => model.Reset();
    }
}
