/*
 * Returns a solid black or white brush chosen to contrast with a bound Color; converting back
 * throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Bentley.UI.Vendor.Wpf
{
    [ValueConversion(typeof(Color), typeof(SolidColorBrush))]
    public class ColorBrushContrastConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var color = (Color)value;

            double perceptiveLuminance = 0.3 * color.R + 0.59 * color.G + 0.11 * color.B;

            double luminance = (color.R + color.G + color.B) / 3.0;

            // The brightness mixes 25% plain average with 75% weighted sum, on a 0–255 scale.
            double color_depth = luminance * 0.25 + perceptiveLuminance * 0.75;

            Color color_contrast;
            // Pure red (255,0,0) gives 76.5 weighted and 85 average, so depth 78.625 and
            // 78.625/255 ≈ 0.31, which is under 0.4 and picks white.
            if ((color_depth / 255) < 0.4)
            {
                color_contrast = Colors.White;
            }
            else
            {
                color_contrast = Colors.Black;
            }

            SolidColorBrush scb = new SolidColorBrush(color_contrast);

            return scb;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
