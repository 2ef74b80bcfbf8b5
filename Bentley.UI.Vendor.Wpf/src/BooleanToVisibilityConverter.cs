/*
 * Converts binding values for WPF in one direction only, a boolean to Visible or Collapsed and a
 * pair of booleans to a stacking order; both ConvertBack methods throw.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bentley.UI.Vendor.Wpf
{
    public class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws on null or on a value that is not a boxed bool.
            return (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class BooleanToZIndexConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool inSelection = (bool)values[0];
            bool inFront = (bool)values[1];

            // The in-front flag wins over selection, so (true, true) gives 100, selection alone
            // gives 99 and neither gives 1.
            if (inFront)
                return 100;
            
            if (inSelection)
                return 99;
            
            return 1;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
