/*
 * One-way binding converter that turns a System.Drawing.Color into a WPF SolidColorBrush by
 * copying its alpha, red, green and blue bytes unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Data;
using System.Windows.Media;
using MyColor = System.Drawing.Color;

namespace Autotrack.Views.ValueConverters;

public class ColorToBrushValueConverter : IValueConverter
{
    public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
    {
        MyColor color = (MyColor)value;
        SolidColorBrush brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
        return brush;
    }
    public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
    {
        // Refusing ConvertBack limits this converter to bindings that never write a brush back to
        // the source.
        throw new System.NotSupportedException();
    }
}
