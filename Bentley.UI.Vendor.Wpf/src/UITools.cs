using System.Windows;
using System.Windows.Media;

namespace Bentley.UI.Vendor.Wpf
{
    public static class UITools
    {
        /// <summary>
        /// Finds the first visual ancestor that can be converted to <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The type the visual parent needs to be</typeparam>
        /// <param name="obj">The visual</param>
        /// <returns>First visual ancestor in visual that can be cast as <typeparamref name="T"/>, otherwise null</returns>
        public static T FindAncestor<T>(DependencyObject obj) where T : DependencyObject
        {
            // The start object itself is tested first, so a match returns obj rather than an
            // ancestor.
            while ( null != obj )
            {
                T objAsT = obj as T;
                if ( null != objAsT )
                {
                    return objAsT;
                }

                obj = VisualTreeHelper.GetParent(obj);
            }

            return null;
        }

        /// <summary>
        /// Finds the first logical ancestor that can be converted to <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The type the visual parent needs to be</typeparam>
        /// <param name="obj">The visual</param>
        /// <returns>First logical ancestor in visual that can be cast as <typeparamref name="T"/>, otherwise null</returns>
        public static T FindLogicalAncestor<T>(DependencyObject obj) where T : DependencyObject
        {
            while ( null != obj )
            {
                T objAsT = obj as T;
                if ( null != objAsT )
                {
                    return objAsT;
                }

                // Follows the logical tree, which reaches elements a popup hosts where the visual
                // tree stops at the popup root.
                obj = LogicalTreeHelper.GetParent(obj);
            }

            return null;
        }

        /// <summary>
        /// Finds the first visual ancestor that can be converted to <typeparamref name="T"/>.  This is based off of the DependencyObject with which this method is being called.
        /// </summary>
        /// <typeparam name="T">The type the visual parent needs to be</typeparam>
        /// <param name="obj">The visual</param>
        /// <returns>First visual ancestor in visual that can be cast as <typeparamref name="T"/>, otherwise null</returns>
        public static T FindAncestor<T>(this UIElement obj) where T : UIElement
        {
            // Extension form for UIElements; it forwards to the DependencyObject overload.
            return UITools.FindAncestor<T>((DependencyObject)obj);
        }

        /// <summary>Finds the visual child of a DependencyObject.</summary>
        /// <typeparam name="T"> The type of paretent visual child (required only to simplify the search).</typeparam>
        /// <param name="obj">The parent DependencyObject.</param>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            // Depth-first: each child's subtree is searched fully before the next sibling, so the
            // first match in that order wins, not the shallowest one.
            for ( int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++ )
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if ( null != child && child is T )
                {
                    return (T)child;
                }

                T childItem = FindVisualChild<T>(child);
                if ( null != childItem )
                {
                    return childItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the visual child based upon its name.
        /// </summary>
        /// <typeparam name="T">The type of parent visual child (required only to simplify the search).</typeparam>
        /// <param name="parent">The parent DependencyObject.</param>
        /// <param name="name">The name of the child element.</param>
        /// <returns>The visual child of the specified name.</returns>
        public static T FindVisualChildByName<T>(DependencyObject parent, string name)
        where T : DependencyObject
        {
            for ( int count = 0; count < VisualTreeHelper.GetChildrenCount(parent); count++ )
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, count);
                // Elements without a Name return null, so a null name matches unnamed children.
                string controlName = child.GetValue(FrameworkElement.NameProperty) as string;

                if ( controlName == name )
                {
                    // Returns null when the named child is not a T, and the search stops there
                    // without looking further.
                    return child as T;
                }

                T result = FindVisualChildByName<T>(child, name);
                if ( null != result )
                {
                    return result;
                }
            }
            return null;
        }
    }
}
