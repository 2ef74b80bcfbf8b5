/*
 * Converts a transparency percentage into an opacity of one minus a hundredth of it, and converts
 * back, parsing with the invariant culture both ways.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bentley.UI.Vendor.Wpf
{
	public class TransparencyToOpacityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double val = Math.Round(Double.Parse(System.Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture.NumberFormat));
			// The percentage is rounded first, so 25.4 gives 25 and an opacity of 0.75. Values
			// outside 0 to 100 are not clamped.
			return 1.00 - (val / 100);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{

			try
			{
				// Returns the rounded transparency percentage from the opacity; a parse
				// failure is reported as a conversion error.
				double val = Double.Parse(System.Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture.NumberFormat);
				// 0.75 gives 25, and 0.333 gives 66.7, which rounds to 67.
				return Math.Round((1.00 - val) * 100);
			}
			catch
			{
				return DependencyProperty.UnsetValue;
			}
		}
	}
}
