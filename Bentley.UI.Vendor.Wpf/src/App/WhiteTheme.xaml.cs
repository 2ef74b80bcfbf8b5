namespace Bentley.UI.Vendor.Wpf.App
{
    using Bentley.UI.Drawing;
    using static Telerik.Windows.Controls.Office2013Palette;

    /// <summary>
    /// Wpf theme for Telerik white Rad controls
    /// </summary>
    public partial class WhiteTheme : Office2013Theme
    {
        /// <summary>
        /// The White variation is loaded into the shared Office2013 palette only when this theme
        /// becomes current.
        /// </summary>
        public WhiteTheme() : 
            base(ColorVariation.White)
        {
            InitializeComponent();
          }
    }
}
