// SurfaceIQ's own icons by name (the add-in's ribbon buttons); the image files are not in the sources, so each is a blank
// placeholder.
using System.Drawing;

namespace BrireLix.Spatial.SurfaceIQ
{
    internal static class SurfaceIQResources
    {
        internal static Bitmap GetBitmap(string name) => Properties.Resources.GetBitmap(name);
    }
}
