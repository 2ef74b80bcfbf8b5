/*
 * Builds the theme that WpfThemeManager returns for the System color scheme. After its XAML is
 * loaded, it overwrites the colors of the Telerik VisualStudio2013 palette with fixed ARGB values:
 * a white and light gray base with blue accents. Palette is the static VisualStudio2013Palette
 * instance, so these values apply to every control using that palette and are set again on each
 * construction.
 */
namespace Bentley.UI.Vendor.Wpf.App
{
    using System.Windows.Controls;
    using Bentley.UI.Drawing;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.ColorEditor;
    using static Telerik.Windows.Controls.VisualStudio2013Palette;

    /// <summary>
    /// Wpf theme for Microsoft VS2013 GUI
    /// </summary>
    public partial class SystemTheme : WpfTheme
    {
        public SystemTheme()
            : base()
        {
            InitializeComponent();

            // Each string is #AARRGGBB, and most colors here are fully opaque with alpha FF.
            Palette.AccentColor = ColorConverter.ColorFromString("#FF0066CC");
            Palette.AccentMainColor = ColorConverter.ColorFromString("#FF3399FF");
            Palette.MainColor = ColorConverter.ColorFromString("#FFFFFFFF");
            Palette.BasicColor = ColorConverter.ColorFromString("#FFBFCDDB");
            Palette.StrongColor = ColorConverter.ColorFromString("#FF6D6D6D");
            Palette.MarkerColor = ColorConverter.ColorFromString("#FF000000");
            // This is BasicColor with alpha 0x64, about 39% opaque, so it tints whatever lies
            // beneath.
            Palette.SemiBasicColor = ColorConverter.ColorFromString("#64BFCDDB");
            Palette.AccentDarkColor = ColorConverter.ColorFromString("#FF0066CC");
            Palette.PrimaryColor = ColorConverter.ColorFromString("#FFF0F0F0");
            Palette.SelectedColor = ColorConverter.ColorFromString("#FFFFFFFF");
            Palette.MouseOverColor = ColorConverter.ColorFromString("#FFD7E4F2");
            Palette.ComplementaryColor = ColorConverter.ColorFromString("#FFE3E3E3");
            Palette.HeaderColor = ColorConverter.ColorFromString("#FF0066CC");
            Palette.AlternativeColor = ColorConverter.ColorFromString("#FFF4F7FC");

          }
    }
}
