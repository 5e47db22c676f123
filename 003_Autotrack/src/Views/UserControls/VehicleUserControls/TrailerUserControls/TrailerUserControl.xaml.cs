/*
 * Code-behind for the trailer sheet; it loads its layout and exposes its grid to the base control
 * through gridBase.
 */
namespace Autotrack.Views.UserControls.VehicleUserControls.TrailerUserControls
{
    /// <summary>
    /// TrailerUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class TrailerUserControl : Autotrack.Views.UserControls.VehicleUserControls.VehicleChangedBaseUserControl
    {
        protected override System.Windows.Controls.Grid gridBase => grid;

        public TrailerUserControl()
        {
            InitializeComponent();
        }
    }
}
