/*
 * Code-behind for the bus view. It inherits Enter-key, focus-loss and DataContext handling and
 * exposes its XAML grid as the grid that receives the builder.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Autotrack.Views.UserControls.VehicleUserControls.TruckUserControls
{
  /// <summary>
  /// Interaction logic for BusUserControl.xaml
  /// </summary>
  public partial class BusUserControl : VehicleChangedBaseUserControl
  {
    protected override Grid gridBase => grid;

    public BusUserControl()
    {
      InitializeComponent();
    }
  }
}
