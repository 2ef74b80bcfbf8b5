/*
 * Pairs a Rotation value with a display name and image, all plainly settable.
 */
using System.Windows.Media;

namespace Bentley.UI.Vendor.Wpf
{
    public class RotationItem
    {
        public Rotation Rotation { get; set; }
        public string Name { get; set; }
        public ImageSource Image { get; set; }
    }
}
