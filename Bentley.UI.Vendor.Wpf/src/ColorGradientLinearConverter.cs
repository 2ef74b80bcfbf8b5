using Bentley.UI.Drawing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Media;

namespace Bentley.UI.Vendor.Wpf
{
    /**
     * Creates a LinearGradient Brush based off a collection of ColorGradientStopViewModels
     * Used as the PaletteBrush property on GradientWindow that determines the appearance of the palette where we select colors
     */
    // ColorGradientStop style converter.
    [ValueConversion(typeof(ObservableCollection<ColorGradientStopViewModel>), typeof(LinearGradientBrush))]
    public class ColorGradientLinearConverter : IValueConverter, IMultiValueConverter
    {
        #region IValueConverter Members

        /**
         * Converts a single input of the ColorGradientStopViewModels to a linear brush
         * The input for the conversion will be determined by looking at the SelectedGradient property of the control and 
         * then binding to the Values property of that object in the GradientWindow control
         * -inputs: ObservableCollection<ColorGradientStopViewModel>, also, some input flags,
         * -output: LinearBrush style
         */

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only an ObservableCollection<ColorGradientStopViewModel> produces a brush. Any other
            // input gives null.
            LinearGradientBrush b = new LinearGradientBrush();

            ObservableCollection<ColorGradientStopViewModel> gradient = value as ObservableCollection<ColorGradientStopViewModel>;
            if (gradient == null)
                return null;

            //Switches the start/end points of the gradient to be left to right instead of down and up
            b.StartPoint = new System.Windows.Point(0, 0.5);
            b.EndPoint = new System.Windows.Point(1, 0.5);

            // Sorts a copy so the bound collection keeps its order. The stops are added in
            // ascending offset order.
            List<ColorGradientStopViewModel> sortedList = new List<ColorGradientStopViewModel>(gradient);
            sortedList.Sort((x, y) => x.Offset.CompareTo(y.Offset));

            foreach (ColorGradientStopViewModel c in sortedList)
            {
                b.GradientStops.Add(new GradientStop(c.DgnColor.Color, c.Offset));
            }
            return b;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IMultiValueConverter Members

        /**
         * Multiple conversion identical to single conversion above
         * inputs - Can have two or four, determined by what format the ColorControl.xaml references it in
         * 4 inputs means that we want only enable settings and two inputs means we want the gradient
         */
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Four values with values[3] false give a light gray brush. values[3] is unboxed, so
            // it must be a bool whenever four values are bound.
            if (4 == values.Length && !(bool) (values[3]))
            {
                return new SolidColorBrush(Colors.LightGray); 
            }

            // Only values[0] feeds the gradient. All other values are ignored here.
            return Convert(values[0], targetType, parameter, culture); 
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
