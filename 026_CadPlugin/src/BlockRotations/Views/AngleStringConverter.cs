/*
 * Converts a double angle in degrees to text with one decimal place, using the invariant culture,
 * and converts text back to a double the same way.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace CadPlugin.BlockRotations.Views;

internal class AngleStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // Unboxing throws InvalidCastException if the bound value is not a double.
        double deg = (double)value;
        var str = System.DoubleHelper.ToStringInvariant(deg, 1);
        return str;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        var str = (string)value;
        double deg = 0;
        // The success flag is ignored, so the result is whatever value TryParseInvariant writes to
        // deg.
        System.DoubleHelper.TryParseInvariant(str, out deg);
        return deg;
    }
}
