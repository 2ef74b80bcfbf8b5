using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Bentley.UI.Vendor.Wpf
{
    /** 
     * Creates a set of ColorBrushes of the same size to be used for GradientOffsetTop and GradientOffsetBottom sections of the control
     */
    [ValueConversion(typeof(Color), typeof(SolidColorBrush))]
    public class ColorBrushContrastOutlineConverter : IValueConverter
    {

        // In this converter, the color of the brush sytle is based off the value passed in, which represents the current color.
        // Falloff code computes the luminance component of that color and
        // darkens the brush color if the color has a high luminance
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a Color, because unboxing anything else throws.
            Color color = (Color) value;
            double luminance = (0.3*color.R + 0.59*color.G + 0.11*color.B);
            double sensitivity = ((double) color.R + color.G + color.B)/3;

            // Blends 25% of the plain channel average with 75% of weighted luminance. For example,
            // yellow (255, 255, 0) scores 212.7, and 212.7 / 255 = 0.83, so it is darkened.
            double shadeDarkness = (sensitivity*.25 + luminance*.75);
            Color adjustedColor; 

            if (shadeDarkness/255.0 > .8)
            {
                // Scales R, G and B by 0.75 and keeps alpha. The byte cast truncates, so white
                // becomes (191, 191, 191).
                float correctionFactor = 0.75f;
                float red = color.R*correctionFactor;
                float blue = color.G*correctionFactor;  
                float green = color.B*correctionFactor;
                adjustedColor = System.Windows.Media.Color.FromArgb(color.A, (byte) red, (byte) blue, (byte) green);


            }
            else
                adjustedColor = color;
            SolidColorBrush brush = new SolidColorBrush(adjustedColor);


            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
