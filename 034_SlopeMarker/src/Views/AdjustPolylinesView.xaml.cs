/*
 * Code-behind for the polyline-adjust window. The given view model becomes the data context, and
 * the button disposes that model before closing the window.
 */
using SlopeMarker.ViewModels;
using SlopeMarker.ViewModels.AdjustPolylines;
using System.Windows;

namespace SlopeMarker.Views
{
    public partial class AdjustPolylinesView : Window
    {
        private readonly AdjustPolylinesViewModel model;

        public AdjustPolylinesView(AdjustPolylinesViewModel model)
        {
            InitializeComponent();
            this.model = model;
            this.DataContext = model;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            model.Dispose();
            Close();
        }
    }
}
