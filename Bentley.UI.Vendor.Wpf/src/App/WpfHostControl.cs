/*
 * Base for Windows Forms controls that host WPF content; it makes sure a themed BentleyApplication
 * exists before any WPF elements are built.
 */
namespace Bentley.UI.Vendor.Wpf.App
{
    using System.Windows.Forms;
    using System.Windows;
    using System.Windows.Interop;
    using Bentley.UI.Drawing;

    public abstract class WpfHostControl : Control
    {
        protected WpfHostControl()
            : this(ColorScheme.BlackOnGray)
        {
            // default to light theme
        }

        protected WpfHostControl(ColorScheme scheme)
        {
             // Create the Telerik based application as needed
            if (null == System.Windows.Application.Current)
            {
                // Only the first host creates the application, which becomes Application.Current;
                // later hosts ignore their scheme argument.
                var app = new BentleyApplication();
                app.Theme = WpfThemeManager.GetTheme(scheme);
            }
        }
    }
}
