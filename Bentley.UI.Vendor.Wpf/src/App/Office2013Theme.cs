/*
 * Ties a Telerik Office2013 color variation to a theme and loads that palette preset whenever the
 * application switches to this theme's color scheme. The constructor subscribes to the current
 * BentleyApplication's ThemeChanged event, so a BentleyApplication must already be
 * Application.Current when any subclass is created.
 */
namespace Bentley.UI.Vendor.Wpf.App
{
    using Telerik.Windows.Controls;
    using static Telerik.Windows.Controls.Office2013Palette;

    /// <summary>
    /// Presentation of the new Ribbon style for office 2013 GUI
    /// </summary>
    /// 
    /// http://www.telerik.com/support/kb/wpf/controls/ribbon/2013/q1/how-to-apply-the-office2013-theme-and-its-color-variations-in-v2013-1.aspx
    public class Office2013Theme : WpfTheme
    {
        private ColorVariation m_variation = ColorVariation.DarkGray;

        internal Office2013Theme(ColorVariation variation) : base()
        {
            m_variation = variation;

            var app = BentleyApplication.CurrentBentleyApp;
            app.ThemeChanged += OnRibbonThemeChanged;
        }

        private void OnRibbonThemeChanged(object sender, ThemeChangedEventArgs e)
        {
            // The match is on scheme, not on instance: GetTheme(WhiteOnBlack) builds a
            // DarkGrayTheme tagged WhiteOnBlack, so switching to WhiteOnBlack loads the DarkGray
            // preset.
            if (e.NewScheme == ColorScheme)
            {
                Office2013Palette.LoadPreset(m_variation);
            }
        }

        public ColorVariation ColorVariation
        {
            get
            {
                return m_variation;
            }
        }
    }
}
