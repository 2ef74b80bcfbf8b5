namespace Bentley.UI.Vendor.Wpf.App
{
    using System.Collections.Generic;
    using System.Windows;
    using Bentley.UI.Drawing;
    using Telerik.Windows.Controls;

    /// <summary>
    /// Utility class allowing theme application by color scheme
    /// to a BentleyApplication instance
    /// </summary>
    public static class WpfThemeManager
    {
        /// <summary>
        /// To allow access to Themes using the ColorScheme enums
        /// they are instantiated lazily
        /// </summary>
        private static Dictionary<ColorScheme, WpfTheme> m_themes = new Dictionary<ColorScheme, WpfTheme>();

        /// <summary>
        /// Retrieve a theme based on color scheme. Notice configuration for white on black, the color scheme is
        /// clearly the right choice of mapping but maintains a reference to the original white because some controls
        /// don't have proper xaml support for switching black on white.
        /// </summary>
        /// <param name="scheme"></param>
        /// <returns></returns>
        public static WpfTheme GetTheme(ColorScheme scheme)
        {
            // Themes are cached per scheme, so repeated calls share one instance and its palette
            // subscription.
            if (m_themes.ContainsKey(scheme)) return m_themes[scheme];

            WpfTheme theme;

            switch (scheme)
            {
                // White on black maps to the dark gray theme.
                case ColorScheme.WhiteOnBlack:
                    theme = new DarkGrayTheme();
                    break;
                case ColorScheme.BlackOnGray:
                    theme = new LightGrayTheme();
                    break;
                case ColorScheme.System:
                    theme = new SystemTheme();
                    break;
                // Any scheme without its own case falls back to the white theme.
                default:
                    theme = new WhiteTheme();
                    break;
            }

            // The scheme is set after construction; a theme's ThemeChanged handler compares
            // against it, so it has to be set before that theme is applied.
            theme.ColorScheme = scheme;
            m_themes[scheme] = theme;
            return theme;
        }

        public static void LoadExternalStyles(string packString)
        {
            BentleyApplication currentApp = BentleyApplication.CurrentBentleyApp;

            // Loading the same pack URI twice is a no-op.
            foreach (ResourceDictionary dict in currentApp.Resources.MergedDictionaries) 
            {
                if (dict.Source != null  && dict.Source.AbsoluteUri == packString) 
                {
                    return;
                }
            }

            // packString has to be an absolute URI, since the Uri constructor rejects relative
            // ones.
            ResourceDictionary overrideDict = new ResourceDictionary { Source = new System.Uri(packString) };
            currentApp.Resources.MergedDictionaries.Add(overrideDict);           
        }

        public static void UnloadExternalStyles(string packString)
        {
            BentleyApplication currentApp = BentleyApplication.CurrentBentleyApp;

            var resourceDicts = currentApp.Resources.MergedDictionaries;

            // Every dictionary with a matching Source is removed, and dictionaries without a
            // Source are skipped.
            resourceDicts.RemoveAll(resourceDict => resourceDict.Source != null && resourceDict.Source.AbsoluteUri == packString);
        }
    }
}
