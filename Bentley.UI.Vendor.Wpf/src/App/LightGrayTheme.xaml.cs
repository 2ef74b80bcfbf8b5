namespace Bentley.UI.Vendor.Wpf.App
{
    using Bentley.UI.Drawing;
    using static Telerik.Windows.Controls.Office2013Palette;

    /// <summary>
    /// Wpf theme for Telerik light gray Rad controls
    /// </summary>
    public partial class LightGrayTheme : Office2013Theme
    {
        /// <summary>
        /// The LightGray variation is loaded into the shared Office2013 palette only when this
        /// theme becomes current.
        /// </summary>
        public LightGrayTheme() : 
            base(ColorVariation.LightGray)
        {
            InitializeComponent();
        }
    }
}
