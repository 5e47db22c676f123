/*
 * Binds a ColumnDivider property to a radio button. The ConverterParameter names the button
 * ("format", "blank" or "custom"), and Convert returns true when the bound value equals that
 * divider. ConvertBack ignores the incoming value and always returns the parameter's divider.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace _123ASCII.Views.ValueConverters
{
    public class ColumnDividerValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string? temp = parameter as string;
            // A missing or unknown parameter counts as BlankSpace; for example, "xyz" compares the
            // value with BlankSpace.
            ColumnDivider myParam = ColumnDivider.BlankSpace;
            switch (temp)
            {
                case "format":
                    myParam = ColumnDivider.CustomFormat;
                    break;
                case "blank":
                    myParam = ColumnDivider.BlankSpace;
                    break;
                case "custom":
                    myParam = ColumnDivider.CustomCharacter;
                    break;
            }

            // The bound value must be a ColumnDivider, or this cast throws.
            ColumnDivider myValue = (ColumnDivider)value;

            bool output = myParam == myValue;

            return output;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string? temp = parameter as string;
            ColumnDivider myParam = ColumnDivider.BlankSpace;
            switch (temp)
            {
                case "format":
                    myParam = ColumnDivider.CustomFormat;
                    break;
                case "blank":
                    myParam = ColumnDivider.BlankSpace;
                    break;
                case "custom":
                    myParam = ColumnDivider.CustomCharacter;
                    break;
            }
            // Also returned when value is false, since value is not read here.
            return myParam;
        }
    }
}
