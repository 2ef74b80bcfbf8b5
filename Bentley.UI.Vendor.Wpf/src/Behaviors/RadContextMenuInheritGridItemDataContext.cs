/*
 * Behavior for a RadMenuItem in a RadContextMenu. Each time the item loads, it takes the
 * DataContext of the GridViewRow the menu was opened on, so its bindings act on that row's item.
 */
using System.Windows;
using System.Windows.Interactivity;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace Bentley.UI.Vendor.Wpf.Behaviors
{
    public class RadContextMenuInheritGridItemDataContext : Behavior<RadMenuItem>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += this.OnMenuItemLoaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Unhooking here stops later Loaded events from reaching a detached behavior.
            AssociatedObject.Loaded -= this.OnMenuItemLoaded;
        }

        private void OnMenuItemLoaded(object sender, RoutedEventArgs e)
        {
            var ctxMenu = AssociatedObject.Menu as RadContextMenu;
            if (null == ctxMenu)
                return;

            var gridRow = ctxMenu.GetClickedElement<GridViewRow>();
            if (null != gridRow)
            {
                AssociatedObject.DataContext = gridRow.DataContext;
            }
            else
            {
                // When the menu is opened outside a row, such as on a header or an empty area, it
                // closes at once.
                ctxMenu.IsOpen = false;
            }
        }
    }
}
