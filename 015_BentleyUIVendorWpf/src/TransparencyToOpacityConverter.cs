using System;
using System.Globalization;
using System.Windows.Data;

namespace Bentley.UI.Vendor.Wpf
{
	public class TransparencyToOpacityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Transparency is read as a percentage and rounded first, so 25.4 gives 25 and then an
			// opacity of 0.75.
			double val = Math.Round(Double.Parse(value.ToString(), CultureInfo.InvariantCulture.NumberFormat));
			return 1.00 - (val / 100);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{

			try
			{
				// Returns the rounded input as it is, with no inverse of the opacity formula; any
				// parse failure yields 0.
				double val = Math.Round(Double.Parse(value.ToString(), CultureInfo.InvariantCulture.NumberFormat));
				return val;
			}
			catch
			{
				return 0;
			}
		}
	}
}
