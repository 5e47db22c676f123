/*
 * A one-way binding converter that turns a System.Drawing.Color into a WPF SolidColorBrush;
 * ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace _draviTix.Views.ValueConverters
{
    internal class BackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, 
            object parameter, CultureInfo culture)
        {
            // The bound value must be a System.Drawing.Color, or the cast throws.
            System.Drawing.Color drawingColor = 
                (System.Drawing.Color)value;
            // FromRgb copies red, green and blue but not the source alpha, so the brush is always
            // fully opaque.
            System.Windows.Media.Color corlor = 
                System.Windows.Media.Color.FromRgb(drawingColor.R, 
                drawingColor.G, drawingColor.B);
            return new SolidColorBrush(corlor);
        }
        public object ConvertBack(object value, Type targetType, 
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
