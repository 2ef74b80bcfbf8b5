/*
 * Turns a bound value into a rounded double by parsing its string form with the current culture's
 * number format. ConvertBack does the same but catches parse failures.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Bentley.UI.Vendor.Wpf
    {
    public class CurrentInfoRoundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Math.Round with no mode rounds midpoints to even, so "2.5" gives 2 and "3.5" gives
            // 4, returned as a boxed double. Unlike ConvertBack, parse errors here are not caught.
            return Math.Round(double.Parse(value.ToString(), System.Globalization.NumberFormatInfo.CurrentInfo));

        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return Math.Round(double.Parse(value.ToString(), System.Globalization.NumberFormatInfo.CurrentInfo));
            }
            catch
            {
                // Unparsable input is reported as a conversion error and leaves the source as it
                // was.
                return System.Windows.DependencyProperty.UnsetValue;
            }
        }
    }

}
