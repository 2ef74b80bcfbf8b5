namespace Bentley.UI.Vendor.Wpf.App
{
    using Bentley.UI.Drawing;
    using Telerik.Windows.Controls;

    /// <summary>
    /// Wpf theme for Telerik dark gray Rad controls
    /// </summary>
    public partial class DarkGrayTheme : Office2013Theme
    {
        /// <summary>
        /// The DarkGray variation is loaded into the shared Office2013 palette only when this theme
        /// becomes current.
        /// </summary>
        public DarkGrayTheme() : 
            base(Office2013Palette.ColorVariation.DarkGray)
        {
            InitializeComponent();
        }
    }
}
