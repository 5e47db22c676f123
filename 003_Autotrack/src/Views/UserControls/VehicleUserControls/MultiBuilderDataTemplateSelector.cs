/*
 * Extends the builder selector so that a SingleItemModel can get its own template. The template is
 * chosen by the display name of its ComplexBuilder. Four fixed names map to alternative bus,
 * garbage and box-truck templates. Any other name falls back to the base type-name lookup, applied
 * to the item's Builder.
 */
using System.Windows;

namespace Autotrack.Views.UserControls.VehicleUserControls
{
  public class MultiBuilderDataTemplateSelector : BuilderDataTemplateSelector
  {
    public DataTemplate BusTemplate2 { get; set; }
    public DataTemplate GarbageTemplate2 { get; set; }
    public DataTemplate GarbageTemplate3 { get; set; }
    public DataTemplate TruckBoxTemplate2 { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      DataTemplate dataTemplate = NoneTemplate;

      // Items of any other type, including null, get NoneTemplate.
      if (!(item is ComplexVehicleModels.SingleItemModel multiItem)) return dataTemplate;

      switch (multiItem.ComplexBuilder.Name)
      {
        case "Reisebus - 2":
          dataTemplate = BusTemplate2;
          break;

        case "Müllfahrzeug - 2":
          dataTemplate = GarbageTemplate2;
          break;

        case "Müllfahrzeug - 3":
          dataTemplate = GarbageTemplate3;
          break;

        case "LKW - 2":
          dataTemplate = TruckBoxTemplate2;
          break;

        default:
          // The base selector decides from the type of the wrapped Builder, not from the
          // SingleItemModel itself.
          dataTemplate = base.SelectTemplate(multiItem.Builder, container);
          break;
      }

      return dataTemplate;

    }
  }
}
