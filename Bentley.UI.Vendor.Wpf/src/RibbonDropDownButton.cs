/*
 * Gives a RadDropDownButton its own default style key. Each new instance gets a Style for its
 * runtime type based on that keyed resource.
 */
using System.Windows;
using Telerik.Windows.Controls;

namespace Bentley.UI.Vendor.Wpf {
    public class RibbonDropDownButton : RadDropDownButton {

        static RibbonDropDownButton() {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata( typeof( RibbonDropDownButton ),
                new FrameworkPropertyMetadata( typeof( RibbonDropDownButton ) ) );
        }

        public RibbonDropDownButton() {
            // Using GetType() lets a subclass get a Style that targets the subclass itself.
            Style = new Style( GetType() , FindResource( typeof( RibbonDropDownButton ) ) as Style );
        }
    }
}
