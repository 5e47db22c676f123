/*
 * Binding converter that turns a System.Drawing.Color into a WPF SolidColorBrush with the same
 * alpha, red, green and blue values. It works one way only, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace DTM.DTM.Views.ValueConverters
{
    internal class BackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a System.Drawing.Color, including null, fails at this cast.
            System.Drawing.Color source = (System.Drawing.Color)value;
            SolidColorBrush brush = new SolidColorBrush(Color.FromArgb(source.A, source.R, source.G, source.B));
            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
