// Stand-in for outside code: Telerik UI for WPF (Telerik.Windows.Controls), not served. Plain WPF controls carrying the members
// that 015 calls: drop-down buttons with their drop-down content and size, a slider, a watermark text box, an auto-complete box,
// a list box, and the visual-tree helper ParentOfType.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

// The XAML namespace 015's views use for these controls.
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]

namespace Telerik.Windows.Controls
{
    public class RadDropDownButton : Button
    {
        public object DropDownContent { get; set; }
        public double DropDownWidth { get; set; } = double.NaN;
        public double DropDownHeight { get; set; } = double.NaN;
        public double DropDownMaxWidth { get; set; } = double.PositiveInfinity;
        public double DropDownMaxHeight { get; set; } = double.PositiveInfinity;

        private bool isOpen;
        public bool IsOpen
        {
            get { return isOpen; }
            set
            {
                if (isOpen == value) return;
                isOpen = value;
                (value ? DropDownOpened : DropDownClosed)?.Invoke(this, new RoutedEventArgs());
            }
        }

        public event RoutedEventHandler DropDownOpened;
        public event RoutedEventHandler DropDownClosed;

        protected override void OnClick()
        {
            base.OnClick();
            IsOpen = !IsOpen;
        }
    }

    public class RadSplitButton : RadDropDownButton
    {
    }

    public class RadRibbonGallery : ItemsControl
    {
        public double PopupViewportWidth { get; set; } = double.NaN;
        public double PopupViewportHeight { get; set; } = double.NaN;
    }

    public class RadSlider : Slider
    {
    }

    public class RadWatermarkTextBox : TextBox
    {
        public object WatermarkContent { get; set; }
    }

    public class RadListBox : ListBox
    {
    }

    public class RadAutoCompleteBox : ItemsControl
    {
        private string searchText;
        public string SearchText
        {
            get { return searchText; }
            set
            {
                if (searchText == value) return;
                searchText = value;
                SearchTextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsDropDownOpen { get; set; }

        public event EventHandler SearchTextChanged;
    }

    public static class ParentOfTypeExtensions
    {
        /// <summary>The nearest ancestor of the given type in the visual tree, or null.</summary>
        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var parent = element == null ? null : VisualTreeHelper.GetParent(element); parent != null; parent = VisualTreeHelper.GetParent(parent))
                if (parent is T found) return found;
            return null;
        }
    }
}
