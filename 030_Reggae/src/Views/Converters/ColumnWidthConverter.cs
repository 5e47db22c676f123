using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Reggae.Views.Converters
{
	/// <summary>
	/// A column width plus the parameter (e.g. -100): visible while the sum is positive, so a
	/// column shows only beside a wide enough neighbour.
	/// </summary>
	public class ColumnWidthConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var width = (double)value + double.Parse((string)parameter, CultureInfo.InvariantCulture);
			return width > 0 ? Visibility.Visible : Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
