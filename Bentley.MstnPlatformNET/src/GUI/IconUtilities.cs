namespace Bentley.MstnPlatformNET.GUI
{
    using System.Runtime.InteropServices;
    using Bentley.DgnPlatformNET;

    /// <summary>
    /// Class utilities for working with icons and resources.
    /// </summary>
    public class IconUtilities
    {
        /// <summary>
        /// Get the image height adjusted for DPI and proper icon validity.
        /// </summary>
        /// <param name="size">The original image size.</param>
        /// <returns>The adjusted icon size for the current DPI.</returns>
        public static int GetDpiAdjustedImageHeight(int size)
        {
            int ribbonSize = Module1.mdlUserPrefs_getRibbonSize();
            // A ribbon size preference of 1 or 2 returns the requested size unchanged.
            if (1 != ribbonSize &&
                2 != ribbonSize)
            {
                double heightFactor = Module1.mdlWindow_getDPIHeightFactor();
                // A factor that is zero, negative or exactly 1 also returns the size unchanged.
                if (heightFactor > 0.0 && heightFactor != 1.0)
                {
                    // Snaps to one of six icon sizes, with cut-offs between neighbours at 20, 28,
                    // 40, 56 and 80. For example, 16 at 1.5 gives 24, so 24 is returned; 32 at
                    // 1.25 gives 40, so 48 is returned.
                    double adjustedSize = size * heightFactor;
                    if (adjustedSize < 20)
                        return 16;
                    else if (adjustedSize < 28)
                        return 24;
                    else if (adjustedSize < 40)
                        return 32;
                    else if (adjustedSize < 56)
                        return 48;
                    else if (adjustedSize < 80)
                        return 64;
                    else
                        return 96;
                }
                else
                {
                    return size;
                }
            }
            else
            {
                return size;
            }
        }

        /// <summary>
        /// Get the IconId for the specified model type.
        /// </summary>
        /// <param name="modelType">The model type.</param>
        /// <param name="is3d">True for 3d model, false for 2d model.</param>
        /// <returns>The IconId for the model type.</returns>
        public static IconId GetIconIdFromModelType(DgnModelType modelType, [MarshalAs(UnmanagedType.U1)] bool is3d)
        {
            return (IconId)Module1.mdlResource_iconIdFromModelType(modelType, is3d);
        }
    }
}
