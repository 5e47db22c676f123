using Reggae.Models;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Reggae.Views.Converters
{
	/// <summary>
	/// Parameter "color": visible for a property that carries a colour (a layer).
	/// </summary>
	public class PropertyVisibleConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var visible = (string)parameter == "color" && (value as SingleProperty)?.Type == SupportedType.Layer;
			return visible ? Visibility.Visible : Visibility.Hidden;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
