/*
 * Rounds a bound number to the nearest whole value in both directions, formatting and parsing with
 * the invariant culture so the result does not depend on the user's locale.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bentley.UI.Vendor.Wpf
{
	public class RoundConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{

			// Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4. The result is a
			// double, and input that cannot be parsed throws here.
			return Math.Round(Double.Parse(System.Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture.NumberFormat));
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				return Math.Round(Double.Parse(System.Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture.NumberFormat));
			}
			catch
			{

				// Any parse failure returns UnsetValue, so no value is written back to the source.
				return DependencyProperty.UnsetValue;
			}
		}
	}
}
