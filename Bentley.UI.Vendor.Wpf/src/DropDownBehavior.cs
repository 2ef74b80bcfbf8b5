/*
 * Defines two attached double properties, a horizontal and a vertical drop-down offset, that any
 * DependencyObject can carry. Each has static Get and Set accessors that code and XAML use to read
 * and write the value on a given target. Each defaults to 0.0.
 */
using System.Windows;

namespace Bentley.UI.Vendor.Wpf
{
    public class DropDownBehavior
    {
        public static double GetDropDownHorizontalOffset(DependencyObject target)
        {
            // The cast cannot meet null, because an unset target returns the registered default of
            // 0.0.
            return (double)target.GetValue(DropDownHorizontalOffsetProperty);
        }

        public static void SetDropDownHorizontalOffset(DependencyObject target, double value)
        {
            target.SetValue(DropDownHorizontalOffsetProperty, value);
        }

        /// <summary>
        /// Registered with no change callback, so setting the value only stores it. Whatever uses
        /// the offset must read it through GetDropDownHorizontalOffset.
        /// </summary>
        public static DependencyProperty DropDownHorizontalOffsetProperty =
           DependencyProperty.RegisterAttached("DropDownHorizontalOffset",
                                               typeof(double),
                                               typeof(DropDownBehavior),
                                               new PropertyMetadata(0.0));

        public static double GetDropDownVerticalOffset(DependencyObject target)
        {
            return (double)target.GetValue(DropDownVerticalOffsetProperty);
        }

        public static void SetDropDownVerticalOffset(DependencyObject target, double value)
        {
            target.SetValue(DropDownVerticalOffsetProperty, value);
        }

        /// <summary>
        /// Follows the same pattern as the horizontal offset, and unset targets also report 0.0.
        /// </summary>
        public static DependencyProperty DropDownVerticalOffsetProperty =
           DependencyProperty.RegisterAttached("DropDownVerticalOffset",
                                               typeof(double),
                                               typeof(DropDownBehavior),
                                               new PropertyMetadata(0.0));
    }
}
