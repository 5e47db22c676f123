/*
 * Turns a builder into a display wrapper for bindings. A ComplexBuilder is labelled "Vehicle" and
 * any other BuilderBase "Template", and its name, description and the original object are copied
 * into a BuilderWrapper. Any other value, null included, converts to null. Converting back always
 * throws, so the binding works one way only.
 */
using Autotrack.Models.VehicleBuilders;
using System.Globalization;
using System.Windows.Data;

namespace Autotrack.Views.ExportModels
{
    public class BuilderDisplayValueConverter : IValueConverter
    {
        public object? Convert(object value, Type targetType, object? parameter, CultureInfo culture)
        {
            BuilderWrapper w = new BuilderWrapper();
            // ComplexBuilder is tested first, so it gets the Vehicle label whatever other base it
            // has.
            if (value is ComplexBuilder)
            {
                var vehicle = (ComplexBuilder)value;
                w.Builder = vehicle;
                w.Name = vehicle.Name;
                w.Description = vehicle.Description;
                w.BuilderTypeName = "Vehicle";
            }
            else if (value is BuilderBase)
            {

                var t = (BuilderBase)value;
                w.Builder = t;
                w.Name = t.Name;
                w.Description = t.Description;
                w.BuilderTypeName = "Template";
            }
            else w = null!;

            return w;
        }

        public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class BuilderWrapper
    {
        public string? Name { get; set; }
        public string? Description { get; set; }
        public string? BuilderTypeName { get; set; }
        public object Builder { get; set; }
    }
}
