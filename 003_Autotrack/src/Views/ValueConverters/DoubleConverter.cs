using System;
using System.Globalization;
using System.Windows.Data;

namespace Autotrack.Views.ValueConverters
{
    public class DoubleConverter : IValueConverter
    {
        public int Decimals { get; set; } = 2;

        private int GetDecimals(object value)
        {
            int decimals = Decimals;
            // A parameter of "3" gives 3 decimals. A parameter that is not a string, is empty or
            // does not parse falls back to Decimals, which defaults to 2.
            if (value is string decimalsString)
            {
                if (!string.IsNullOrEmpty(decimalsString))
                {
                    if (int.TryParse(decimalsString, out int outInt))
                        decimals = outInt;
                }
            }

            return decimals;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int decimals = GetDecimals(parameter);
            double doubleValue = (double)value;
            // The "F" format always writes the given number of decimals: 3.14159 with 2 becomes
            // "3.14", using the culture's decimal separator.
            string doubleString = doubleValue.ToString("F" + decimals.ToString(), culture);
            return doubleString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int decimals = GetDecimals(parameter);
            string doubleString = (string)value;
            // Double.Parse throws a FormatException on text that is not a number. Otherwise the
            // value is rounded, so "3.14159" with 2 decimals is returned as 3.14.
            double doubleValue = Double.Parse(doubleString, culture);
            doubleValue = Math.Round(doubleValue, decimals);
            return doubleValue;
        }
    }
}
