/*
 * Code-behind for the view shown when no dimensions apply. Like the other vehicle views, it hands
 * its XAML grid to the base class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using Autotrack.Views.UserControls.VehicleUserControls.Models;
using Autotrack.Models.VehicleBuilders;

namespace Autotrack.Views.UserControls.VehicleUserControls.TruckUserControls
{
  /// <summary>
  /// Interaktionslogik für NoneDimensionsUserControl.xaml
  /// </summary>
  public partial class NoneDimensionsUserControl : VehicleChangedBaseUserControl
  {
    /// <summary>
    /// The grid's DataContext must implement IModelBuilder, because the base DataContextChanged
    /// handler casts it and assigns the new builder.
    /// </summary>
    protected override Grid gridBase => grid;

    public NoneDimensionsUserControl()
    {
      InitializeComponent();

    }
  }
}
