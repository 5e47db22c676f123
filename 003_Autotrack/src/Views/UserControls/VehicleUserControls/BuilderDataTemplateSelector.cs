/*
 * Picks the WPF template for a builder object by comparing the simple name of its runtime type
 * with the names of the known car, bus, van, truck and trailer builder classes. Only the last
 * segment of each nameof matters, so the namespace qualifiers have no effect on matching. A null
 * item becomes an empty name and gets NoneTemplate, as does any type whose exact name is not
 * listed, including subclasses of a listed builder. Each template is a settable property, usually
 * assigned from XAML. A property left unassigned makes its case return null.
 */
using Autotrack.Views.UserControls.ComplexVehicleModels;

using System.Windows;
using System.Windows.Controls;

namespace Autotrack.Views.UserControls.VehicleUserControls
{
  public class BuilderDataTemplateSelector : DataTemplateSelector
  {
    public DataTemplate NoneTemplate { get; set; }
    public DataTemplate CarTemplate { get; set; }
    public DataTemplate VanTemplate { get; set; }
    public DataTemplate BusTemplate { get; set; }
    public DataTemplate TruckTemplate { get; set; }
    public DataTemplate TruckBoxTemplate { get; set; }
    public DataTemplate GarbageTemplate { get; set; }
    public DataTemplate BusTrailerTemplate { get; set; }
    public DataTemplate LongTrailerTemplate { get; set; }
    public DataTemplate SemiTrailerTemplate { get; set; }
    public DataTemplate TrailerTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      DataTemplate dataTemplate = NoneTemplate;

      // Matching is on the exact runtime type name. Two builders with the same class name in
      // different namespaces would select the same template.
      string className = item?.GetType().Name ?? "";

      switch (className)
      {
        case nameof(Autotrack.Models.VehicleBuilders.Builders.TruckBuilders.CarBuilder):
          dataTemplate = CarTemplate;
          break;

        case nameof(Autotrack.Models.VehicleBuilders.Builders.TruckBuilders.BusBuilder):
          dataTemplate = BusTemplate;
          break;

        case nameof(Autotrack.Models.VehicleBuilders.Builders.TruckBuilders.VanBuilder):
          dataTemplate = VanTemplate;
          break;

        case nameof(Autotrack.Models.VehicleBuilders.Builders.TruckBuilders.TruckBoxBuilder):
          dataTemplate = TruckBoxTemplate;
          break;

        case nameof(Autotrack.Models.VehicleBuilders.Builders.TruckBuilders.TruckBuilder):
          dataTemplate = TruckTemplate;
          break;

        case nameof(Autotrack.Models.VehicleBuilders.Builders.TruckBuilders.GarbageTruckBuilder):
          dataTemplate = GarbageTemplate;
          break;

        case nameof(Autotrack.Models.VehicleBuilders.Builders.TrailerBuilders.BusTrailerBuilder):
          dataTemplate = BusTrailerTemplate;
          break;

        case nameof(Autotrack.Models.VehicleBuilders.Builders.TrailerBuilders.LongTrailerBuilder):
          dataTemplate = LongTrailerTemplate;
          break;

        case nameof(Autotrack.Models.VehicleBuilders.Builders.TrailerBuilders.SemiTrailerBuilder):
          dataTemplate = SemiTrailerTemplate;
          break;

        case nameof(Autotrack.Models.VehicleBuilders.Builders.TrailerBuilders.TrailerBuilder):
          dataTemplate = TrailerTemplate;
          break;
      }

      return dataTemplate;
    }
  }
}
