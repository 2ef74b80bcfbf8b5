/*
 * Carries the schemes before and after a theme change; a null theme reports System.
 */
namespace Bentley.UI.Vendor.Wpf.App
{
    using System;
    using Bentley.UI.Drawing;

    public class ThemeChangedEventArgs : EventArgs
    {
        public ColorScheme OldScheme { get; set; }
        public ColorScheme NewScheme { get; set; }
    }
}
