using Bentley.UI.Drawing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Media;

namespace Bentley.UI.Vendor.Wpf
{
    /**
     * Converts a gradient object into a linear gradient brush
     */
    // ColorGradientStop style converter.
    [ValueConversion(typeof(ColorGradientViewModel), typeof(LinearGradientBrush))]
    public class GradientBrushConverter : IValueConverter
    {
        #region IValueConverter Members

        /**
         * Converts display format of the color gradient sytle to WPF format so it can be visualized.
         * -input: object containing the color gradient object and the color values of the gradient
         * -output - WPF Brush object with the color gradient converted in brush format
         */

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            LinearGradientBrush b = new LinearGradientBrush();

            // A null view model, or one with null Stops, gives null.
            ColorGradientViewModel gradient = value as ColorGradientViewModel;
            if (gradient == null)
                return null;

            ObservableCollection<ColorGradientStopViewModel> stops = gradient.Stops;
            if (stops == null)
                return null;

            // The brush runs left to right at mid-height, regardless of the gradient's angle or
            // mode.
            b.StartPoint = new System.Windows.Point(0, 0.5);
            b.EndPoint = new System.Windows.Point(1, 0.5);

            // Sorts a copy so the view model's stop order stays untouched.
            List<ColorGradientStopViewModel> sortedList = new List<ColorGradientStopViewModel>(stops);
            sortedList.Sort((x, y) => x.Offset.CompareTo(y.Offset));

            foreach (ColorGradientStopViewModel c in sortedList)
            {
                b.GradientStops.Add(new GradientStop(c.DgnColor.Color, c.Offset));
            }
            return b;
        }

        /**
         * Not implemented
         */
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion



    }
}
