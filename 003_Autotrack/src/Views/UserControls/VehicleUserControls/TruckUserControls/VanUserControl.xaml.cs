/*
 * Code-behind for the van sheet; it loads its layout and exposes its grid to the base control
 * through gridBase.
 */
namespace Autotrack.Views.UserControls.VehicleUserControls.TruckUserControls
{
    /// <summary>
    /// VanUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class VanUserControl : Autotrack.Views.UserControls.VehicleUserControls.VehicleChangedBaseUserControl
    {
        protected override System.Windows.Controls.Grid gridBase => grid;

        public VanUserControl()
        {
            InitializeComponent();
        }
    }
}
