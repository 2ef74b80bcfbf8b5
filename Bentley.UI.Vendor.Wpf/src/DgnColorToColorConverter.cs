/*
 * Converts between DgnColor and WPF Color in both directions. The forward direction returns the
 * DgnColor's Color, or black for null. The backward direction builds an RGB DgnColor from the red,
 * green and blue channels of a Color.
 */
using System;
using System.Linq;
using System.Windows.Data;
using Bentley.UI.Drawing;
using System.Windows.Media;
using System.Windows;

namespace Bentley.UI.Vendor.Wpf
{
    /**
     * Converts from DGN color to WPF color format
     */
    [ValueConversion(typeof(Color), typeof(DgnColor))]
    public class DgnColorToColorConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null binding value is shown as black.
            if (value == null)
                return Colors.Black;

            DgnColor dgnColor = (DgnColor)value;
            if (dgnColor == null)
                return null;
            return dgnColor.Color; // Convert the palette item color in an actual color value
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a Color converts back to black.
            if (!(value is System.Windows.Media.Color))
                return DgnColor.CreateRGBColor(0,0,0); 
            System.Windows.Media.Color color = (System.Windows.Media.Color)value;
            // The alpha channel is dropped.
            return DgnColor.CreateRGBColor(color.R, color.G, color.B);
        }
        #endregion
    }
}
