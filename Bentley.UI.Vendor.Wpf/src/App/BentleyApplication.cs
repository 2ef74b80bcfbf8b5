namespace Bentley.UI.Vendor.Wpf.App
{
    using System;
    using System.Reflection;
    using System.Threading;
    using System.Windows;
    using Telerik.Windows.Controls;

    /// <summary>
    /// The BentleyApplication provides a means to apply a global application theme
    /// that instantiates and wraps/hosts all of the applications UI
    /// </summary>
    public partial class BentleyApplication : Application
    {
        /// <summary>
        /// Instance of the theme we are using
        /// </summary>
        private WpfTheme m_theme;

        /// <summary>
        /// Static helper to retrieve the BentleyApplication from
        /// the singleton Application.Current property
        /// </summary>
        public static BentleyApplication CurrentBentleyApp
        {
            get { return Current as BentleyApplication; }
        }

        /// <summary>
        /// BentleApplication constructor without theme application. The main
        /// reason for this is to facilitate VS designer functionality which instantiates
        /// an occurrence without knowledge of a specific theme. If themes need to be changed
        /// at runtime it is preferrable to apply XAML resources to the application's ResourceDictionary.
        /// Instead of setting the Theme property this may be used
        /// </summary>
        public BentleyApplication()
        {
            Resources.Add("Telerik.Windows.Controls.Key",
                           "Telerik RadControls for WPF Support. Example Company, Incorporated.");
            // This runs once here at startup; HandleSystemChange repeats it after settings change.
            SetMenuDropAlignment();
        }

        /// <summary>
        /// Property accessor to set or get global application theme
        /// </summary>
        public WpfTheme Theme
        {
            get { return m_theme; }
            set
            {
                // Reassigning the same theme neither reloads its dictionaries nor raises
                // ThemeChanged.
                if (m_theme == value) return;

                WpfTheme oldTheme = m_theme;
                WpfTheme newTheme = value;

                // The old dictionaries are removed before the new ones are added, so keys from the
                // outgoing theme cannot shadow the incoming one.
                RemoveThemeFromResources(Resources, m_theme);
                m_theme = value;
                AddThemeToResources(Resources, m_theme);

                // The event fires only after the dictionaries are swapped, so handlers such as
                // Office2013Theme see the new resources.
                if (null != ThemeChanged)
                {
                    var evt = new ThemeChangedEventArgs
                    {
                        OldScheme = (null == oldTheme) ? Drawing.ColorScheme.System : oldTheme.ColorScheme,
                        NewScheme = (null == newTheme) ? Drawing.ColorScheme.System : newTheme.ColorScheme
                    };

                    // Fire theme change event
                    ThemeChanged(this, evt);
                }
            }
        }

        public event EventHandler<ThemeChangedEventArgs> ThemeChanged;

        private static void RemoveThemeFromResources(ResourceDictionary dict, WpfTheme theme)
        {
            if (null == theme || null == dict) return;

            foreach (var path in theme.XamlPaths)
            {
                // A merged dictionary without a Source would throw on AbsoluteUri in this
                // comparison.
                dict.MergedDictionaries.RemoveAll(d => d.Source.AbsoluteUri == path.Value);
            }
        }

        private static void AddThemeToResources(ResourceDictionary dict, WpfTheme theme)
        {
            if (null == theme || null == dict) return;

            foreach (var path in theme.XamlPaths)
            {
                // Each path must be an absolute URI string, because new Uri without a UriKind
                // rejects relative ones.
                var overrideDict = new ResourceDictionary { Source = new Uri(path.Value) };
                dict.MergedDictionaries.Add(overrideDict);
            }
        }

        private static void SetMenuDropAlignment()
        {
            // When the system is set to right-handed menu drop alignment, the cached private field
            // is forced to false so menus open left-aligned.
            if (SystemParameters.MenuDropAlignment)
            {
                var t = typeof(SystemParameters);
                var field = t.GetField("_menuDropAlignment", BindingFlags.NonPublic | BindingFlags.Static);
                field.SetValue(null, false);

                // The read is kept only for its side effect, evaluating the property again after
                // the field was changed.
                var trigger = SystemParameters.MenuDropAlignment;
            }
        }

        public static void HandleSystemChange()
        {
            System.Threading.Timer timer = null;
            // The realignment runs once after 2 ms on a thread-pool thread; a period of -1
            // disables repeats, and the timer disposes itself.
            timer = new System.Threading.Timer(
                (x) => { SetMenuDropAlignment(); timer.Dispose(); },
                null,
                TimeSpan.FromMilliseconds(-1),
                TimeSpan.FromMilliseconds(-1));
            timer.Change(TimeSpan.FromMilliseconds(2), TimeSpan.FromMilliseconds(-1));
        }
    }
}
