/*
 * Code-behind for the slope dialog. Every close calls Closing on the SlopeViewModel in
 * DataContext, so DataContext must be set first. CloseAndOpen sets Reopen before closing, and the
 * facade's loop reads that flag to show a fresh window.
 */
using SlopeMarker.ViewModels;
using SlopeMarker.ViewModels.SlopeViews;
using System.ComponentModel;
using System.Windows;


namespace SlopeMarker.Views
{
    public partial class SlopeView : Window, ISlopeViewNavigation
    {
        public bool Reopen;

        public SlopeView()
        {
            InitializeComponent();
            Closing += SlopeView_Closing;
        }


        private void SlopeView_Closing(object sender, CancelEventArgs e)
        {
            var model = DataContext as SlopeViewModel;
            model.Closing();
        }


        private void Close(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public void CloseAndOpen()
        {
            Reopen = true;
            Close();
        }
    }
}
