/*
 * Declares two attached string properties, Name and Description, that any DependencyObject can
 * carry. The static Get and Set pairs follow the pattern XAML needs to set them as attributes such
 * as CustomToolTipBehavior.Name.
 */
using System.Windows;

namespace Bentley.UI.Vendor.Wpf
{
    public class CustomToolTipBehavior
    {
        /// <summary>
        /// Both properties are registered without metadata, so each defaults to null and a change
        /// runs no callback.
        /// </summary>
        public static DependencyProperty NameProperty = DependencyProperty.RegisterAttached("Name", typeof(string), typeof(CustomToolTipBehavior));
        public static DependencyProperty DescriptionProperty =
            DependencyProperty.RegisterAttached("Description", typeof(string), typeof(CustomToolTipBehavior));

        public static string GetName(DependencyObject target)
        {
            return (string)target.GetValue(NameProperty);
        }

        public static void SetName(DependencyObject target, string value)
        {
            target.SetValue(NameProperty, value);
        }

        public static string GetDescription(DependencyObject target)
        {
            return (string)target.GetValue(DescriptionProperty);
        }

        public static void SetDescription(DependencyObject target, string value)
        {
            target.SetValue(DescriptionProperty, value);
        }
    }
}
