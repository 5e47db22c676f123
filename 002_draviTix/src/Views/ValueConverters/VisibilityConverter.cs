/*
 * A one-way binding converter from a bool to Visibility.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace _draviTix.Views.ValueConverters
{
    internal class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, 
            object parameter, CultureInfo culture)
        {
            // False maps to Hidden rather than Collapsed, so a hidden element still takes up its
            // layout space.
            return (bool)value ? Visibility.Visible : 
                Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, 
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
