/*
 * Window that turns its button clicks into four events: add to the current LS, remove from it,
 * focus it, and create a new one. The work is left to whoever subscribes, and OK only closes the
 * window.
 */
using BrameFen.CADModels.LSection;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BrameFen.Views
{
    /// <summary>
    /// Interaction logic for LSManagerView.xaml
    /// </summary>
    public partial class LSManagerView : Window
    {
        public event Action AddToCurrentLS;

        public event Action RemoveFromCurrentLS;

        public event Action CreateNewLS;

        public event Action FocusCurrentLS;

        public LSManagerView()
        {
            InitializeComponent();

        }

        private void addToCurrent_Click(object sender, RoutedEventArgs e)
        {
            // Each handler checks for subscribers first, because invoking an event that has none
            // would throw a NullReferenceException; a click with no subscriber does nothing.
            if (AddToCurrentLS != null)
                AddToCurrentLS();
        }
        private void removeFromCurrent_Click(object sender, RoutedEventArgs e)
        {
            if (RemoveFromCurrentLS != null)
                RemoveFromCurrentLS();
        }

        private void focurCurrent_Click(object sender, RoutedEventArgs e)
        {
            if (FocusCurrentLS != null)
                FocusCurrentLS();
        }

        private void createNew_Click(object sender, RoutedEventArgs e)
        {
            if (CreateNewLS != null)
                CreateNewLS();
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
