/*
 * Gives an IconBase icon a WPF bitmap in one of two ways: it converts a native HBITMAP through WPF
 * interop, or it loads an image file by URI. All of IconBase's constructors are exposed unchanged.
 * The only state added here is the bitmap and a flag that records whether it has already been
 * freed. The two _CreateBitmap overrides set the bitmap and clear the flag, and the two Get
 * methods hand out that same object typed for WPF use. Dispose runs FreeResources, which releases
 * this class's bitmap first and then always defers to IconBase.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows.Resources;
using MSWF = System.Windows.Forms;
using WindowsInterop = System.Windows.Interop;
using WindowsMedia = System.Windows.Media;
using Bentley.MstnPlatformNET.GUI;

namespace Bentley.MstnPlatformNET.WPF
    {
    /// <summary>
    /// Adds only the WPF bitmap on top of IconBase. m_pBitmap is assigned only in the two
    /// _CreateBitmap overrides, so until one of them has run, both Get methods return null.
    /// </summary>
    public class Icon : IconBase, IDisposable
        {
        // members
        private BitmapSource        m_pBitmap;
        /// <summary>
        /// True once FreeResources has run for the current bitmap. Both _CreateBitmap overrides
        /// reset it to false, so a bitmap created later can be freed again.
        /// </summary>
        private bool                m_disposed = false;

        // operations
        protected override void FreeResources(bool fromDestructor)
            {
            // The guard makes repeated calls harmless: a second call skips the bitmap step but
            // still reaches base.FreeResources.
            if (false == m_disposed)
                {
                // Only the true path touches the bitmap. Dispose passes true for explicit disposal
                // and false for the finalizer path, where other managed objects may already have
                // been collected.
                if (true == fromDestructor)
                    {
                    // The bitmap is released only if the object held implements IDisposable;
                    // otherwise the reference is simply left for the garbage collector.
                    IDisposable d = m_pBitmap as IDisposable;
                    if (null != d)
                        d.Dispose();
                    }
                // Set on both paths, so once the false path has run, a later call will not attempt
                // the bitmap step for the same bitmap.
                m_disposed = true;
                }
            // Always runs, even when this class's part was already freed, so IconBase can release
            // its own resources on every call.
            base.FreeResources(fromDestructor);
            }

        protected override void _CreateBitmapFromHandle(IntPtr hBitmap)
            {
            // A zero handle leaves m_pBitmap null instead of throwing. Otherwise the HBITMAP is
            // converted with no palette (IntPtr.Zero), Int32Rect.Empty to take the whole image,
            // and default size options, so the result keeps the bitmap's own pixel size.
            if (IntPtr.Zero != hBitmap)
                m_pBitmap = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            else
                m_pBitmap = null;

            // Clearing the flag lets the next FreeResources act on this new bitmap.
            m_disposed = false;
            }
        protected override void _CreateBitmapFromFileName(string fileName)
            {
            // Uri(string) needs an absolute form: a bare relative name such as icon.bmp throws
            // UriFormatException, a rooted path becomes a file URI, and a null name throws
            // ArgumentNullException.
            m_pBitmap = new BitmapImage(new Uri(fileName));
            m_disposed = false;
            }

        /// <summary>
        /// Returns the same reference as GetImageSource, or null when nothing was created or the
        /// handle was zero.
        /// </summary>
        public BitmapSource GetBitmapSource()
            {
            return m_pBitmap;
            }

        /// <summary>
        /// BitmapSource derives from ImageSource, so this is the same object, typed for direct
        /// assignment to WPF image properties.
        /// </summary>
        public ImageSource GetImageSource()
            {
            return m_pBitmap;
            }

        #region constructors
        /// <summary>
        /// Create an Icon object referring to an icon which is resource from a resource file loaded in the process
        /// </summary>
        /// <param name="resourceFileHandle">Specifies the handle of the resource file containing the icon. The file must be loaded.</param>
        ///  <param name="iconName">Specifies the dialog icon based on the unique name or resource id</param>
        ///  <param name="iconType">Specifies the type of icon to retrieve</param> 
        /// <param name="iconStyle">Specifies the IconStyle</param>
        /// <param name="bgColorIndex">Specifies the background color index of the icon</param> 
        /// <param name="size">specifies the size</param>
        public Icon(string iconName, uint resourceFileHandle, IconType iconType, IconStyle iconStyle, ColorIndex bgColorIndex, ref System.Drawing.Size size) :
            base(iconName, resourceFileHandle, iconType, iconStyle, bgColorIndex, ref size)
            {}
        /// <summary>
        /// Each overload that omits trailing arguments forwards directly to the IconBase
        /// constructor with the same parameters; this class supplies no defaults of its own.
        /// </summary>
        public Icon(string iconName, IconType iconType, IconStyle iconStyle, ColorIndex bgColorIndex, ref System.Drawing.Size size) : 
            base(iconName, iconType, iconStyle, bgColorIndex, ref size)
            {}
        public Icon(string iconName, IconType iconType, IconStyle iconStyle, ColorIndex bgColorIndex) : 
            base(iconName, iconType, iconStyle, bgColorIndex)
            {}
        public Icon(string iconName, IconType iconType, IconStyle iconStyle) : 
            base(iconName, iconType, iconStyle)
            {}

        /// <summary>
        /// Create a custom icon based on an icon from the MicroStation dialog icon collection
        /// </summary>
        /// <param name="iconName">Specifies the name of the icon</param>
        /// <param name="iconStyle">Specifies the IconStyle</param>
        /// <param name="bgColorIndex">Specifies the background color index of the icon</param>
        public Icon(string iconName, IconStyle iconStyle, ColorIndex bgColorIndex) : 
            base(iconName, iconStyle, bgColorIndex)
            {}
        /// <summary>
        /// Forwards the name and style only; background colour and size are left to IconBase.
        /// </summary>
        public Icon(string iconName, IconStyle iconStyle) : 
            base(iconName, iconStyle)
            {}
    /// <summary>
    /// Create an Icon object referring to one of the built-in icons - use to provide a system icon for a command
    /// </summary>
    /// <param name="iconType">Specifies the type of icon to retrieve</param>
        /// <param name="iconId">Specifies the ID of an icon to retrieve</param>
        /// <param name="taskId">Specifies the tool name to retrieve</param>
        /// <param name="iconStyle">Specifies the IconStyle</param>
        /// <param name="fgColorIndex">Specifies the foreground color index of the icon</param>
        /// <param name="bgColorIndex">Specifies the background color index of the icon</param>
    public Icon(IconType iconType, IconId iconId, string taskId, IconStyle iconStyle, ColorIndex fgColorIndex, ColorIndex bgColorIndex) : 
            base (iconType, iconId, taskId, iconStyle, fgColorIndex, bgColorIndex) 
            {}
        /// <summary>
        /// Same as the six-argument form but without colour indices, forwarded as is.
        /// </summary>
        public Icon(IconType iconType, IconId iconId, string taskId, IconStyle iconStyle) :
            base(iconType, iconId, taskId, iconStyle)
            {}
    /// <summary>
    /// Create an Icon object referring to one of the built-in icons - use to provide a system icon for a command
    /// </summary>
    /// <param name="iconType">Specifies the type of icon to retrieve</param>
    /// <param name="iconId">Specifies the primary resource ID of an icon to retrieve</param>
    /// <param name="taskId">Specifies the tool name to retrieve</param>
    /// <param name="iconStyle">Specifies the IconStyle</param>
    /// <param name="fgColorIndex">Specifies the foreground color index of the icon</param>
    /// <param name="bgColorIndex">specifies the background color index of the icon</param>
    /// <param name="size">Specifies the reference for optimal size. If this is NULL, 16x16 will be assumed</param>
    public Icon(IconType iconType, int iconId, string taskId, IconStyle iconStyle, ColorIndex fgColorIndex, ColorIndex bgColorIndex, ref System.Drawing.Size size) : 
            base(iconType, iconId, taskId, iconStyle, fgColorIndex, bgColorIndex, ref size)
            {}
    /// <summary>
    /// The int iconId overloads differ from the IconId ones only in the type of the identifier
    /// handed to IconBase.
    /// </summary>
    public Icon(IconType iconType, int iconId, string taskId, IconStyle iconStyle, ColorIndex fgColorIndex, ColorIndex bgColorIndex) : 
            base(iconType, iconId, taskId, iconStyle, fgColorIndex, bgColorIndex)
            {}
    public Icon(IconType iconType, int iconId, string taskId, IconStyle iconStyle, ref System.Drawing.Size size) : 
            base(iconType, iconId, taskId, iconStyle, ref size)
            {}
    /// <summary>
    /// The shortest int-id form passes neither colours nor a size reference.
    /// </summary>
    public Icon(IconType iconType, int iconId, string taskId, IconStyle iconStyle) : 
            base(iconType, iconId, taskId, iconStyle)
            {}

    /// <summary>
    /// Create an Icon object referring to an icon which is resource from a resource file loaded in the process
    /// </summary>
    /// <param name="libraryName">Specifies the name or handle of the resource file containing the icon. The file must be loaded.</param>
    /// <param name="iconName">Specifies the dialog icon based on the unique name or resource id</param>
    /// <param name="rscIntValue">specifies the ICON rsc ordinal (last 3 bytes in ICON_short_id macro)</param>
    public Icon(string libraryName, string iconName, int rscIntValue) : 
            base(libraryName, iconName, rscIntValue)
            {}
    /// <summary>
    /// Adds a size reference to the library-resource form above; the size is passed by ref to
    /// IconBase.
    /// </summary>
    public Icon(string libraryName, string iconName, int rscIntValue, ref System.Drawing.Size size) : 
            base(libraryName, iconName, rscIntValue, ref size)
            {}

    /// <summary>
    /// create an Icon object referring to an icon from a dgnlib
    /// </summary>
    /// <param name="dgnLibName">specifies the file name and path of the dgnlib to retrieve the icon from</param>
    /// <param name="iconName">specifies the name of the icon within the dgnlib</param>
    /// <param name="size">specifies the reference for optimal size</param>
    /// <param name="sourceType">specifies the data type of the source</param>
    /// <param name="id">specifies the id within the DLL/EXE</param> 
    public Icon(string dgnLibName, string iconName, ref System.Drawing.Size size, IcoSourceType sourceType, short id) : 
            base(dgnLibName, iconName, ref size, sourceType, id)
            {}
    /// <summary>
    /// The dgnlib form without a source type or id, forwarded unchanged.
    /// </summary>
    public Icon(string dgnLibName, string iconName, ref System.Drawing.Size size) : 
            base(dgnLibName, iconName, ref size)
            {}

    /// <summary>
    /// create an Icon object referring to a file
    /// </summary>
    /// <param name="iconFileName">specifies the name or fully qualified name of the file containing the data for this icon</param>
    /// <param name="size">specifies the reference for optimal size</param>
    public Icon(string iconFileName, ref System.Drawing.Size size) : 
            base(iconFileName, ref size)
            {}
    /// <summary>
    /// Passes the single file name straight to IconBase without a size reference.
    /// </summary>
    public Icon(string bmpFile) :
            base(bmpFile)
            {}

    /// <summary>
    /// create an Icon object referring to an icon collection from a dgnlib, resource, or file
    /// </summary>
    /// <param name="sourceName">specifies the file name and path of the dgnlib, resource, or file specified by icoSource, specifying a file name is not necessary for Icon_Dialog</param>
    /// <param name="iconName">specifies the name of the icon within the source</param>
    /// <param name="size">specifies the reference for optimal size</param>
    /// <param name="icoSource">specifies source type of the icon collection specified in sourceName</param>
    public Icon(string sourceName, string iconName, ref System.Drawing.Size size, IcoSourceType icoSource) : 
            base(sourceName, iconName, ref size, icoSource)
            {}
        #endregion constructors

        #region IDisposable Members
        /// <summary>
        /// Both branches end in base.Dispose inside finally, so IconBase is disposed even if
        /// FreeResources throws. The attribute lets this method also see corrupted-state exceptions
        /// raised from native code.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
            // Explicit disposal passes true, and that is the only argument that makes
            // FreeResources release the bitmap.
            if (true == disposing)
                {
                try
                    {
                    FreeResources (true);
                    }
                finally
                    {
                    base.Dispose(disposing); 
                    }
                }
            else 
                {
                try
                    {
                    // The finalizer path only marks the bitmap as freed and leaves the rest to
                    // IconBase.
                    FreeResources (false);
                    }
                finally
                    {
                    base.Dispose(disposing);
                    }
                }
            }
        #endregion
        }
    }
