/*
 * Supplies WPF brushes for dialog and ribbon colors that switch between a dark and a light
 * palette. Most properties ask the host for the user's dark-theme preference each time they are
 * read, so a binding picks up the current preference whenever it re-reads the property. The ribbon
 * and dialog-launcher brushes instead look up named resources in the running application and fall
 * back to a transparent brush. Callers reach the brushes through a single lazily created instance,
 * while the preference check itself is static.
 */
using System.Windows;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Input;
using System.Runtime.InteropServices;

namespace Bentley.UI.Vendor.Wpf.App
{
    public class DarkThemeHelper
    {
        /// <summary>
        /// Stays null until Instance is first read.
        /// </summary>
        private static DarkThemeHelper _Instance;

        /// <summary>
        /// Cdecl import from the host library that reports the user's dark-theme preference; every
        /// palette switch below except the search-box arrow goes through it.
        /// </summary>
        [DllImport("ustation.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool mdlUserPrefs_getUseDarkTheme();

        /// <summary>
        /// The private constructor makes this getter the only way to obtain an instance, and the
        /// first read creates it.
        /// </summary>
        public static DarkThemeHelper Instance
        {
            get
            {
                if (_Instance == null) _Instance = new DarkThemeHelper();
                return _Instance;
            }
        }

        private DarkThemeHelper()
        {
        }

        /// <summary>
        /// Not cached: each read calls into native code, so a preference change shows up on the
        /// next brush read.
        /// </summary>
        public static bool IsDarkThemeEnabled
        {
            get
            {
                return mdlUserPrefs_getUseDarkTheme();

            }
        }

        public SolidColorBrush WindowBackgroundColor
        {
            get
            {
                if (IsDarkThemeEnabled)
                    return Brushes.DimGray;
                else
                    return Brushes.Transparent;
            }
        }

        /// <summary>
        /// Black in both themes, unlike ForegroundColor, which turns white in dark theme.
        /// </summary>
        public SolidColorBrush RadDropButtonForegroundColor
        {
            get
            {
                return Brushes.Black;
            }
        }

        public SolidColorBrush ForegroundColor
        {
            get
            {
                if (DarkThemeHelper.IsDarkThemeEnabled)
                    return Brushes.White;
                else
                    return Brushes.Black;
            }
        }

        /// <summary>
        /// In dark theme a new brush is built on every read, so each caller gets its own instance;
        /// light theme returns the shared Transparent brush.
        /// </summary>
        public SolidColorBrush RadDropButtonBackgroundColor
        {
            get
            {
                if (DarkThemeHelper.IsDarkThemeEnabled)
                    return new SolidColorBrush(Color.FromRgb(162, 166, 164));
                else
                    return Brushes.Transparent;
            }
        }

        public SolidColorBrush HyperlinkColor
        {
            get
            {
                if (IsDarkThemeEnabled)
                    return Brushes.White;
                else
                    return Brushes.Blue;
            }
        }


        public SolidColorBrush GridBackgroundColor
        {
            get
            {
                if (IsDarkThemeEnabled)
                    return new SolidColorBrush(Color.FromRgb(61, 61, 61));
                else
                    return Brushes.White;
            }
        }

        public SolidColorBrush RadMaskedNumericForegroundColor
        {
            get
            {
                if (IsDarkThemeEnabled)
                    return Brushes.White;
                else
                    return Brushes.Black;
            }
        }

        /// <summary>
        /// In dark theme the selection brush is fully transparent; light theme gets a new RGB brush
        /// on every read.
        /// </summary>
        public SolidColorBrush TextBoxSelectionColor
        {
            get
            {
                if (IsDarkThemeEnabled)
                    return Brushes.Transparent;
                else
                    return new SolidColorBrush(Color.FromRgb(207, 238, 252));
            }
        }

        public SolidColorBrush RibbonGroupChromeTrayBackgroundColor
        {
            get
            {

                // TryFindResource returns null when the key is missing, and the pattern also fails
                // when the resource is not a SolidColorBrush; both cases fall back to transparent.
                if (!(BentleyApplication.CurrentBentleyApp.TryFindResource("GroupChrome_TrayBackground") is SolidColorBrush brush))
                    brush = new SolidColorBrush(Colors.Transparent);
                return brush;
            }
        }

        public SolidColorBrush DialogLauncher_Fill1
        {
            get
            {

                // Three-step fallback: the named resource, then the Telerik VisualStudio2013
                // StrongBrush, then transparent when neither is a SolidColorBrush.
                if (!(BentleyApplication.CurrentBentleyApp.TryFindResource("DialogLauncher_Fill1") is SolidColorBrush brush))
                    brush = (BentleyApplication.CurrentBentleyApp.TryFindResource(VisualStudio2013ResourceKey.StrongBrush) as SolidColorBrush);
                if (brush == null)
                    brush = new SolidColorBrush(Colors.Transparent);
                return brush;
            }
        }

        public SolidColorBrush DialogLauncher_Fill2
        {
            get
            {

                if (!(BentleyApplication.CurrentBentleyApp.TryFindResource("DialogLauncher_Fill2") is SolidColorBrush brush))
                    brush = new SolidColorBrush(Colors.Transparent);
                return brush;
            }
        }


        public SolidColorBrush BorderBackgroundColor
        {
            get
            {
                if (IsDarkThemeEnabled)
                    return Brushes.DimGray;
                else
                    return Brushes.White;
            }
        }


        public SolidColorBrush RibbonSearchBoxDropDownArrowBrush
        {
            get
            {
                SolidColorBrush brush;

                // Decided by the application's applied-theme flag rather than the native
                // preference that the other properties read.
                if (BentleyApplication.IsDarkThemeApplied)
                    brush = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                else
                    brush = new SolidColorBrush(Color.FromArgb(144, 0, 0, 0));
                return brush;
            }
        }
    }
}
