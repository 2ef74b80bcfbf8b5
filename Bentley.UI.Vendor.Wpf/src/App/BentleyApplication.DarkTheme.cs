// Missing member of BentleyApplication (the dock windows and DarkThemeHelper read it): whether the theme applied to the running
// application is the dark one (WhiteOnBlack, which WpfThemeManager maps to DarkGrayTheme).
namespace Bentley.UI.Vendor.Wpf.App
{
    public partial class BentleyApplication
    {
        public static bool IsDarkThemeApplied => Drawing.ColorScheme.WhiteOnBlack == CurrentBentleyApp?.Theme?.ColorScheme;
    }
}
