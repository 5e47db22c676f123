/*
 * Formats a bound speed in metres per second as km/h text; converting back throws, and the
 * steering converter throws in both directions.
 */
using System.Globalization;
using System.Windows.Data;

namespace Autotrack.Views.DashboardViews.ValueConverters;
public class SpeedValueConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// Converts metres per second to km/h; for example, 5 gives 5 / 1000 * 3600 = 18, shown as
		// "18.0 km/h". The value must be a boxed double, or the cast throws.
		double val = (double)value / 1_000 * 3600;

		return val.ToString("0.0") + " km/h";
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotImplementedException();
	}
}

internal class SteerValueConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotImplementedException();
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotImplementedException();
	}
}
