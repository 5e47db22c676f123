/*
 * Code-behind for the bus trailer sheet. It loads its layout and gives the base control the grid
 * named grid through the gridBase override.
 */
using Autotrack.Models;
using Autotrack.Models.VehicleBuilders.Builders;
using Autotrack.Views.UserControls.VehicleUserControls.Models;

namespace Autotrack.Views.UserControls.VehicleUserControls.TrailerUserControls
{
    /// <summary>
    /// BusTrailerUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class BusTrailerUserControl : Autotrack.Views.UserControls.VehicleUserControls.VehicleChangedBaseUserControl
    {
        protected override System.Windows.Controls.Grid gridBase => grid;

        public BusTrailerUserControl()
        {
            InitializeComponent();
        }
    }
}
