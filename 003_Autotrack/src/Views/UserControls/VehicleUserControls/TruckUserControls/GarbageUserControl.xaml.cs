/*
 * Code-behind for the garbage-truck view. It inherits the base input handling and exposes its XAML
 * grid, which receives the builder whenever DataContext changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Autotrack.Views.UserControls.VehicleUserControls.TruckUserControls
{
  /// <summary>
  /// Interaction logic for GarbageUserControl.xaml
  /// </summary>
  public partial class GarbageUserControl : VehicleChangedBaseUserControl
  {
    protected override Grid gridBase => grid;

    public GarbageUserControl()
    {
      InitializeComponent();
    }
  }
}
