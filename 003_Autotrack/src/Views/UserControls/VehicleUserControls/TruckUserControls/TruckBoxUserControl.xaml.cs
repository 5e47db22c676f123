/*
 * Code-behind for the box-truck view. It exposes its XAML grid so the base class can pass each new
 * builder into it.
 */
using System.Windows.Controls;

namespace Autotrack.Views.UserControls.VehicleUserControls.TruckUserControls
{
  /// <summary>
  /// Interaction logic for TruckBoxUserControl.xaml
  /// </summary>
  public partial class TruckBoxUserControl : VehicleChangedBaseUserControl
  {
    protected override Grid gridBase => grid;

    public TruckBoxUserControl()
    {
      InitializeComponent();
    }
  }
}
