/*
 * Picks one of three images from a priority for a multi-binding whose values arrive as priority,
 * same, front, back: zero gives same, negative gives front, positive gives back, so -2 gives
 * front. Conversion works one way only, as ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Bentley.UI.Vendor.Wpf
{
    public class PriorityToImageConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double val = (double)values[0];
            ImageSource same = (ImageSource)values[1];
            ImageSource front = (ImageSource)values[2];
            ImageSource back = (ImageSource)values[3];

            // NaN fails both comparisons and so yields the back image.
            if (val == 0)
                return same;
            else if (val < 0)
                return front;
            else
                return back;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new ArgumentException("Unknown paramater type.");
        }
    }
}
