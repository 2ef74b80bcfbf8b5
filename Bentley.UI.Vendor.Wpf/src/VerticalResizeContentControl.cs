/*
 * Offers a content control whose template provides a GridSplitter named PART_Resizer. Dragging it
 * changes the height of the enclosing RadDropDownButton's drop-down or, failing that, of an
 * enclosing Popup. Only the drop-down branch is bounded by MinimumHeight and the button's
 * DropDownMaxHeight.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Controls;

namespace Bentley.UI.Vendor.Wpf
{
    public class VerticalResizeContentControl : ContentControl
    {
        /// <summary>
        /// No default metadata is given, so the value starts at 0.0 and places no lower bound until
        /// set.
        /// </summary>
        public static readonly DependencyProperty MinimumHeightProperty = DependencyProperty.Register("MinimumHeight", typeof(double), typeof(VerticalResizeContentControl));

        static VerticalResizeContentControl()
        {
            // The control takes its template from a theme style keyed on its own type, and that
            // template must supply PART_Resizer.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VerticalResizeContentControl), new FrameworkPropertyMetadata(typeof(VerticalResizeContentControl)));
        }

        public double MinimumHeight
        { 
            get { return (double)GetValue(MinimumHeightProperty); }
            set { SetValue(MinimumHeightProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // If the part is missing, there is no resizing; if it exists but is not a
            // GridSplitter, the cast throws.
            GridSplitter resizer = (GridSplitter)GetTemplateChild("PART_Resizer");
            if (null != resizer)
            {
                resizer.DragDelta += resizer_DragDelta;
            }
        }

        private void resizer_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            var gridSplitter = sender as GridSplitter;
            if (null == gridSplitter) return;

            var dropDownButton = gridSplitter.ParentOfType<RadDropDownButton>();
            if (null != dropDownButton)
            {
                double maxHeight = dropDownButton.DropDownMaxHeight;                
                // The new height is the content's ActualHeight plus the drag, clamped between
                // MinimumHeight and DropDownMaxHeight; DropDownContent must be a FrameworkElement.
                // For example, with content 200, minimum 100 and maximum 220, a drag of +50 gives
                // 220 and a drag of −150 gives 100.
                dropDownButton.DropDownHeight = System.Math.Min(maxHeight, System.Math.Max((dropDownButton.DropDownContent as FrameworkElement).ActualHeight + e.VerticalChange, this.MinimumHeight));                
                return;
            }

            var popup = gridSplitter.ParentOfType<Popup>();
            if (null != popup)
            {
                // A bare popup is resized without limits; an unset height starts from the rendered child height.
                double currentHeight = double.IsNaN(popup.Height) ? popup.Child.RenderSize.Height : popup.Height;
                popup.Height = currentHeight + e.VerticalChange;
                return;
            }
        }
    }
}
