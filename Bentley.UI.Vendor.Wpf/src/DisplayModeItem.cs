/*
 * Pairs a DisplayMode value with a display name and image, all plainly settable.
 */
using System.Windows.Media;

namespace Bentley.UI.Vendor.Wpf
{
    public class DisplayModeItem
    {
        public DisplayMode DisplayMode { get; set; }
        public string Name { get; set; }
        public ImageSource Image { get; set; }
    }
}
