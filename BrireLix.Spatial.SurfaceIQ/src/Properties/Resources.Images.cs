// Images of 045's resource file, which is not in the sources: each is a blank placeholder of its size.
using System.Drawing;

namespace BrireLix.Spatial.SurfaceIQ.Properties
{
    internal partial class Resources
    {
        /// <summary>A named image of the suite's icon set (e.g. "SurfIQ/Surface16x16"); 24x24 when the name says so, else 16x16.</summary>
        internal static Bitmap GetBitmap(string name) => name != null && name.Contains("24x24") ? new Bitmap(24, 24) : new Bitmap(16, 16);

        internal static Bitmap PastePoint => new Bitmap(16, 16);
        internal static Bitmap DeletePoint => new Bitmap(16, 16);
        internal static Bitmap Assets___SurfacePrelude___Icons___16x16___paste_16x16 => new Bitmap(16, 16);
        internal static Bitmap Assets___SurfacePrelude___Icons___16x16___delete_16x16 => new Bitmap(16, 16);
    }
}
