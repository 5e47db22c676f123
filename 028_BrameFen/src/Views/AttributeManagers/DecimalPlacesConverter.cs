/*
 * Turns an integer decimal-places value into display text for WPF bindings, with zero shown as a
 * dash, and parses edited text back into an integer.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BrameFen.Views.AttributeManagers
{
    internal class DecimalPlacesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var x = (int)value;
            return x == 0 ? "-" : x.ToString();
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or non-numeric text gives 0, which Convert shows again as a dash.
            if (int.TryParse(value as string, out var x))
                return x;
            else
                return 0;
        }
    }
}
