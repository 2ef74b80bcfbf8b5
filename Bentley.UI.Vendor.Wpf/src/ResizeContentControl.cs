/*
 * Lets the user resize the drop-down or popup that hosts this control by dragging a template Thumb
 * named PART_Resizer. On each drag step it looks up the enclosing ribbon gallery, drop-down
 * button, split button or popup. It adds the drag change to that host's current size, clamped
 * between MinimumWidth/MinimumHeight and the host's maximum. Setting MinimumWidth also widens an
 * enclosing RadDropDownButton's drop-down straight away.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace Bentley.UI.Vendor.Wpf {
    public class ResizeContentControl : ContentControl {

        static ResizeContentControl() {
            // Only MinimumWidth has a change callback, so a new minimum height takes effect only
            // at the next drag.
            MinimumWidthProperty = DependencyProperty.Register("MinimumWidth", typeof( double ), typeof( ResizeContentControl ), new FrameworkPropertyMetadata(OnMinimumWidthPropertyChanged) );
            MinimumHeightProperty = DependencyProperty.Register( "MinimumHeight", typeof( double ), typeof( ResizeContentControl ) );
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ResizeContentControl),
                new FrameworkPropertyMetadata(typeof(ResizeContentControl)));
        }

        public static readonly DependencyProperty MinimumWidthProperty;
        public double MinimumWidth {
            get { return (double)GetValue( MinimumWidthProperty ); }
            set { SetValue( MinimumWidthProperty, value ); }
        }
        public static readonly DependencyProperty MinimumHeightProperty;
        public double MinimumHeight {
            get { return (double)GetValue( MinimumHeightProperty ); }
            set { SetValue( MinimumHeightProperty, value ); }
        }

        /// <summary>
        /// The drop-down becomes as wide as the larger of the new minimum and the content's current
        /// ActualWidth. For example, a minimum of 200 with content 150 wide gives 200.
        /// </summary>
        private static void OnMinimumWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var content = d as ResizeContentControl;
            var minW = (double)e.NewValue;

            var dropDown = content.ParentOfType<Telerik.Windows.Controls.RadDropDownButton>();

            if (dropDown != null) dropDown.DropDownWidth = System.Math.Max(minW, (dropDown.DropDownContent as FrameworkElement).ActualWidth);
        }


        public override void OnApplyTemplate() {
            base.OnApplyTemplate();

            // If the template has no PART_Resizer thumb, no drag handler is attached and the
            // control cannot be resized.
            var thumb = (Thumb)GetTemplateChild("PART_Resizer");
            if (thumb != null) thumb.DragDelta += new DragDeltaEventHandler(resizer_DragDelta);
        }

        private void resizer_DragDelta(object sender, DragDeltaEventArgs e) {
            var thumb = sender as Thumb;
            if (thumb == null) return;
            // Each host type is looked up separately. The branches below choose the gallery first,
            // then the drop-down button, then the split button, then the popup, whichever is
            // nearest.
            var popup = thumb.ParentOfType<Popup>();
            var dropDownButton = thumb.ParentOfType<Telerik.Windows.Controls.RadDropDownButton>();
            var splitButton = thumb.ParentOfType<Telerik.Windows.Controls.RadSplitButton>();
            var ribbonGallery = thumb.ParentOfType<Telerik.Windows.Controls.RadRibbonGallery>();

            if (splitButton == null && dropDownButton == null && popup == null && ribbonGallery == null) return;

            var minW = MinimumWidth;
            var minH = MinimumHeight;
            // Every branch computes Min(max, Max(current + change, min)). For example, width 300,
            // drag +50, min 200 and max 320 give Min(320, Max(350, 200)) = 320.
            if (ribbonGallery != null) {
                var maxW = ribbonGallery.MaxWidth;
                var maxH = ribbonGallery.MaxHeight;

                // Both axes change only while the thumb's cursor is SizeNWSE.
                if (thumb.Cursor == Cursors.SizeNWSE) {
                    ribbonGallery.PopupViewportWidth = System.Math.Min(maxW, System.Math.Max(ribbonGallery.PopupViewportWidth + e.HorizontalChange, minW));
                }

                if (thumb.Cursor == Cursors.SizeNWSE) ribbonGallery.PopupViewportHeight = System.Math.Min(maxH, System.Math.Max(ribbonGallery.PopupViewportHeight + e.VerticalChange, minH));
            } else if (dropDownButton != null) {
                var maxW = dropDownButton.DropDownMaxWidth;
                var maxH = dropDownButton.DropDownMaxHeight;

                // The content's rendered ActualWidth is the starting point, not the last
                // DropDownWidth that was set.
                if (thumb.Cursor == Cursors.SizeNWSE) dropDownButton.DropDownWidth = System.Math.Min(maxW, System.Math.Max((dropDownButton.DropDownContent as FrameworkElement).ActualWidth + e.HorizontalChange, minW));
                if (thumb.Cursor == Cursors.SizeNWSE) dropDownButton.DropDownHeight = System.Math.Min(maxH, System.Math.Max((dropDownButton.DropDownContent as FrameworkElement).ActualHeight + e.VerticalChange, minH));
            } else if (splitButton != null) {
                var maxW = splitButton.DropDownMaxWidth;
                var maxH = splitButton.DropDownMaxHeight;

                if (thumb.Cursor == Cursors.SizeNWSE) splitButton.DropDownWidth = System.Math.Min(maxW, System.Math.Max((splitButton.DropDownContent as FrameworkElement).ActualWidth + e.HorizontalChange, minW));
                if (thumb.Cursor == Cursors.SizeNWSE) splitButton.DropDownHeight = System.Math.Min(maxH, System.Math.Max((splitButton.DropDownContent as FrameworkElement).ActualHeight + e.VerticalChange, minH));
            } else {
                var maxW = popup.MaxWidth;
                var maxH = popup.MaxHeight;

                // Popup.Width is NaN until it is first set, so the child's rendered size is used
                // instead. For example, a child 240 wide dragged +10 gives 250.
                if (thumb.Cursor == Cursors.SizeNWSE) popup.Width = System.Math.Min(maxW, System.Math.Max((double.IsNaN(popup.Width) ? popup.Child.RenderSize.Width : popup.Width) + e.HorizontalChange, minW));
                if (thumb.Cursor == Cursors.SizeNWSE) popup.Height = System.Math.Min(maxH, System.Math.Max((double.IsNaN(popup.Height) ? popup.Child.RenderSize.Height : popup.Height) + e.VerticalChange, minH));
            }
        }

    }
}
