using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Bentley.UI.Vendor.Wpf
{
    /**
     * Converts a string to ucinsigned double format and back
     * Can be used to display the user input of type Double in the same format in WPF window as we do in MicroStation
     */
    [ValueConversion(typeof(string), typeof(double))]
    public class DegreeStringToDoubleConverter : IValueConverter
    {
        //Interface functions
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a double. It is formatted with the binding culture and gets a
            // trailing degree sign.
            return ((double)value).ToString(culture) + "°";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Get the string
            string input = (string) value;

            // Get rid of ° symbol if it's there
            if (input.EndsWith("°", true, culture))
            {
                // Removes every degree sign, not only the trailing one.
                input = input.Replace("°", "");
            }

            //Convert to double    
            double result;
            // NumberStyles.Any also accepts signs, thousands separators and currency symbols for
            // the culture. Text that cannot be parsed is reported as a conversion failure.
            if (double.TryParse(input, System.Globalization.NumberStyles.Any, culture, out result))
            {
                return result;
            }

            return System.Windows.DependencyProperty.UnsetValue;
        }
       
    }
}
