using System.Windows;
using System.Windows.Controls;

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>
    /// This caps an ItemsControl's height at MaxRows times the height of its first item container.
    /// </summary>
    public static class MaxRowsBehavior
    {
        // Using a DependencyProperty as the backing store for IsMaxRowsEnabled.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsMaxRowsEnabledProperty =
            DependencyProperty.RegisterAttached(
                "IsMaxRowsEnabled",
                typeof(bool),
                typeof(MaxRowsBehavior),
                new UIPropertyMetadata(false, OnIsMaxRowsEnabledChanged));

        // Using a DependencyProperty as the backing store for MaxRows.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MaxRowsProperty =
            DependencyProperty.RegisterAttached(
                "MaxRows",
                typeof(int),
                typeof(MaxRowsBehavior),
                new FrameworkPropertyMetadata(1));


        public static bool GetIsMaxRowsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsMaxRowsEnabledProperty);
        }

        public static void SetIsMaxRowsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsMaxRowsEnabledProperty, value);
        }

        public static int GetMaxRows(DependencyObject obj)
        {
            return (int)obj.GetValue(MaxRowsProperty);
        }

        public static void SetMaxRows(DependencyObject obj, int value)
        {
            obj.SetValue(MaxRowsProperty, value);
        }

        /// <summary>
        /// The sender must be an ItemsControl, because the cast throws for any other type before
        /// the null check runs.
        /// </summary>
        private static void OnIsMaxRowsEnabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var itemsControl = (ItemsControl)sender;
            if (null == itemsControl)
                return;

            // remove previously attached delegate, if any, avoids leaks
            itemsControl.SizeChanged -= itemsControl_SizeChanged;

            // if we request this set the heigh adjuster
            if (null != e.NewValue && e.NewValue.GetType() == typeof(bool))
            {
                // Turning the behavior off resets MaxHeight, since a cap set by earlier size
                // changes would otherwise remain.
                if ((bool)e.NewValue)
                {
                    // The cap is recalculated only when the control's size changes, not when
                    // MaxRows changes.
                    itemsControl.SizeChanged += itemsControl_SizeChanged;
                }
                else
                {
                    itemsControl.MaxHeight = double.PositiveInfinity;
                }
            }
        }

        private static void itemsControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var itemsControl = (ItemsControl)sender;
            if (null == itemsControl)
                return;

            // Only the first container is measured, so every row is assumed to share that height.
            var container = itemsControl.ItemContainerGenerator.ContainerFromIndex(0) as FrameworkElement;

            // use the first items height to determine the height of the control
            if (null != container && container.ActualHeight > 0)
            {
                // For example, a 22-pixel first row with MaxRows 5 gives a MaxHeight of 110, while
                // MaxRows 0 gives 0.
                itemsControl.MaxHeight = container.ActualHeight * GetMaxRows(itemsControl);
            }
        }
    }
}
