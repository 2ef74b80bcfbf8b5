namespace Bentley.UI.Vendor.Wpf.App
{
    using Bentley.UI.Drawing;

    /// <summary>
    /// A theme consists of a preferred color scheme as well as a Wpf ResourceDictionary
    /// in the form of a xaml file path that will be lazy loaded when the Theme is applied.
    /// </summary>
    public class WpfTheme
    {
        /// <summary>
        /// Internal to the control compilation process only
        /// </summary>
        internal WpfTheme()
        {
        }

        /// <summary>
        /// The color scheme that these custom xaml dictionaries are supposed to reflect
        /// Nothing is enforced if you create differently
        /// </summary>
        public ColorScheme ColorScheme { get; set; }

        /// <summary>
        /// This has to be set for derived class
        /// </summary>
        public ThemeDictionary XamlPaths { get; internal set; }
    }
}
