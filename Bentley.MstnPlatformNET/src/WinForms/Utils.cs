using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;

using Bentley.MstnPlatformNET;
using Bentley.Interop.MicroStationDGN;

namespace Bentley.MstnPlatformNET.WinForms
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Supplies the main window handle of the current process as an IWin32Window, so dialogs can be
    /// parented to the host window.
    /// </summary>
    public class MicroStationWin32 : IWin32Window
    {
        /// <summary>
        /// Captured once at construction; the handle is read from this Process object on every
        /// access.
        /// </summary>
        Process currentProcess;

        public MicroStationWin32()
        {
            currentProcess = Process.GetCurrentProcess();
        }

        #region IWin32Window Members

        public virtual IntPtr Handle
        {
            get
            {
                // The initial zero value is always replaced by MainWindowHandle on the next line.
                IntPtr rVal = new IntPtr();
                // MainWindowHandle is IntPtr.Zero when the process has no visible main window, and
                // the Process object may cache the value it read first.
                rVal = currentProcess.MainWindowHandle;

                return rVal;
            }
        }

        #endregion
    }
}

namespace Bentley.MstnPlatformNET.WinForms
{
    /// <summary>
    /// Provides access to various utilities.
    /// </summary>
    public class Utils
    {
        #region Static fields

        /// <summary>
        /// Incremented by every single-string TraceString call, so each trace line carries a number
        /// one higher than the previous one.
        /// </summary>
        static private int s_traceNumber = 0;
        /// <summary>
        /// Filled in lazily by ComApp and then kept for the rest of the process; it is never reset.
        /// </summary>
        static Bentley.Interop.MicroStationDGN.Application s_pApp = null;
        static MdlLibrary s_pMdlLib = null;

        #endregion

        #region PInvokes
        /// <summary>
        /// Cdecl with ANSI marshalling: the string is passed as a single format argument, so any %
        /// sequences in it would be read as format directives.
        /// </summary>
        [DllImport("RmgrSubs3.dll", EntryPoint = "toolSubsystem_printf", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int toolSubsystem_printf(string Format);
        #endregion

        #region Properties
        /// <summary>
        /// Gets the MicroStation MDL library (MicroStationDGN.MdlLibrary).
        /// </summary>
        public static Bentley.Interop.MicroStationDGN.MdlLibrary MdlLib
        {
            get
            {
                // Lazy load: the first access goes through ComApp, which itself loads the COM
                // application if needed.
                if (null == s_pMdlLib)
                {
                    s_pMdlLib = ComApp.MdlLib;
                }

                return s_pMdlLib;
            }
        }

        /// <summary>
        /// Gets out a MicroStation Com Application (MicroStationDGN.Application)
        /// </summary>
        public static Bentley.Interop.MicroStationDGN.Application ComApp
        {
            get
            {
                // Cached after the first non-null result; if the platform returns null, the lookup
                // is simply retried on the next access.
                if (null == s_pApp)
                {
                    s_pApp = MstnPlatformNET.InteropServices.Utilities.ComApp;
                }

                return s_pApp;
            }
        }

        /// <summary>
        /// Exposes DPIHeightFactor to get the system dots per inch scaling changes outside of WinformsLibrary.
        /// </summary>
        public static double DPIHeightFactor
        {
            get
            {
                // Read from the host on every access rather than cached, so a change in DPI
                // scaling is reflected immediately.
                return NativeMethods.mdlNativeWindow_getDPIHeightFactor();
            }
        }
        #endregion

        #region public static helper methods

        /// <summary>
        /// Gets the MicroStation window handle will be the window handle of MicroStation adapter
        /// assuming the control belongs to this application
        /// </summary>
        /// <param name="control">This control for which we are requesting the MicroStation main window handle.</param>
        /// <returns>Requested window handle.</returns>
        public static IntPtr GetMicroStationPeerOfForm(Control control)
        {
            // Walks from the control up through its parents and returns the handle of the nearest
            // Adapter whose MSWinIntPtr is set.
            Adapter form = null;
            while (control != null)
            {
                form = control as Adapter;
                // An Adapter with a zero handle is skipped and the search continues with its
                // parent instead of stopping there.
                if (form != null && IntPtr.Zero.Equals(form.MSWinIntPtr) == false)
                {
                    return form.MSWinIntPtr;
                }
                control = control.Parent;
            }
            // Reached when no ancestor is an Adapter with a handle, or when control is null to
            // begin with.
            return IntPtr.Zero;
        }

        #endregion public static helper methods

        #region debug string methods

        public static int TraceNumber
        {
            get
            {
                return s_traceNumber;
            }
        }

        /// <summary>
        /// Each overload joins its extra strings with single spaces and delegates downwards; for
        /// example, "a","b","c" ends up as the message "a b c".
        /// </summary>
        public static void TraceString(object caller, string s1, string s2, string s3, string s4, string s5, string s6)
        {
            string s = s5 + " " + s6;
            string s34 = s4 + " " + s;
            Utils.TraceString(caller, s1, s2, s3 + " " + s34);
            return;
        }

        public static void TraceString(Object caller, string s1, string s2, string s3, string s4, string s5)
        {
            string s34 = s4 + " " + s5;
            Utils.TraceString(caller, s1, s2, s3 + " " + s34);
            return;
        }

        public static void TraceString(Object caller, string s1, string s2, string s3, string s4)
        {
            Utils.TraceString(caller, s1, s2, s3 + " " + s4);
            return;
        }

        public static void TraceString(Object caller, string s1, string s2, string s3)
        {
            string s23 = s2 + " " + s3;
            Utils.TraceString(caller, s1 + " " + s23);
            return;
        }

        public static void TraceString(Object caller, string s1, string s2)
        {
            Utils.TraceString(caller, s1 + " " + s2);
            return;
        }

        /// <summary>
        /// Output format: "&lt;number&gt; &lt;caller name&gt; &lt;message&gt;", for example "7
        /// button1 clicked". The caller part is omitted when caller is null.
        /// </summary>
        public static void TraceString(Object caller, string s1)
        {
            // The number is read before the increment, so the first trace is numbered 0. The
            // increment is not thread-safe.
            string s = Utils.TraceNumber.ToString();
            ++s_traceNumber;
            if (null != caller)
            {
                // Controls are identified by their Name, which may be empty; any other object uses
                // ToString.
                Control ctrl = caller as Control;
                if (null != ctrl)
                {
                    s = s + " " + ctrl.Name;
                }
                else
                {
                    s = s + " " + caller.ToString();
                }
            }
            s = s + " " + s1;
            System.Console.WriteLine(s);
            return;
        }

        /// <summary>
        /// Indented so that it lines up under the preceding trace line in console output.
        /// </summary>
        public static void TraceResult(bool val)
        {
            System.Console.WriteLine("     result is " + val.ToString());
            return;
        }
        #endregion

    }

    /// <summary>
    /// Native window functions of the host application.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("ustation.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern double mdlNativeWindow_getDPIHeightFactor();

        [DllImport("ustation.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int mdlNativeWindow_setSize(IntPtr window, int width, int height);
    }
}

namespace Bentley.MstnPlatformNET.WinForms
{
    /// <summary>
    /// Icon encapsulates an icon that was loaded from a resource file, the system icons, or from a DLLs resources.
    /// </summary>
    public partial class Icon : Bentley.MstnPlatformNET.GUI.IconBase, IDisposable
    {
        private System.Drawing.Bitmap m_pBitmap;
        private System.Drawing.Icon m_pIcon;
        private bool m_disposed;  // Have we been disposed

        /// <summary>
        /// Allows cleanup to run even after corrupted-state exceptions such as access violations
        /// from native code.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // Only the disposing path passes true to FreeResources, so the Bitmap and Icon are
            // disposed only then; from a finalizer they are left alone.
            if (disposing)
            {
                try
                {
                    DisposeUnmanagedResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    DisposeManagedResources();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        private void DisposeManagedResources()
        {
            FreeResources(false);
        }

        private void DisposeUnmanagedResources()
        {
            FreeResources(true);
        }

        /// <summary>
        /// Deallocates the icon and bitmap held by this object.
        /// </summary>
        /// <param name="fromDestructor">Whether the icon and bitmap are disposed too.</param>
        /// <remarks>You should't need to mess with this directly because it is called automatically</remarks>
        protected override void FreeResources(bool fromDestructor)
        {
            // m_disposed guards the local objects against a second dispose, but the base
            // FreeResources call below runs every time.
            if (!m_disposed)
            {
                if (fromDestructor)
                {
                    System.Drawing.Icon pIcon = m_pIcon;
                    if (null != pIcon)
                    {
                        pIcon.Dispose();
                    }
                    System.Drawing.Bitmap pBitmap = m_pBitmap;
                    if (null != pBitmap)
                    {
                        pBitmap.Dispose();
                    }
                }
                m_disposed = true;
            }
            base.FreeResources(fromDestructor);
        }

        /// <summary>
        /// Creates a Bitmap from a handle to a MicroStation IconCmd bitmap
        /// </summary>
        /// <param name="hBitmap">Handle to a MicroStation IconCmd bitmap</param>
        protected override void _CreateBitmapFromHandle(System.IntPtr hBitmap)
        {
            // A zero handle leaves the icon without a bitmap instead of throwing from FromHbitmap.
            if (IntPtr.Zero != hBitmap)
            {
                // FromHbitmap copies the bitmap, so the native handle stays owned by the caller.
                m_pBitmap = System.Drawing.Bitmap.FromHbitmap(hBitmap);
            }
            else
            {
                m_pBitmap = null;
            }
            // Each _Create method fills exactly one of m_pBitmap and m_pIcon and clears the other,
            // and re-arms disposal for the new object.
            m_pIcon = null;
            m_disposed = false;
        }

        /// <summary>
        /// Creates a Bitmap from the filename passed in where the file is a BMP where BMP has
        /// to be specified in the filename
        /// </summary>
        /// <param name="fileName">BMP file which has the Icon image</param>
        protected override void _CreateBitmapFromFileName(string fileName)
        {
            // Copying into a new Bitmap detaches the result from the image returned by FromFile;
            // that intermediate image is disposed once copied.
            using (System.Drawing.Image image = System.Drawing.Image.FromFile(fileName))
            {
                m_pBitmap = new System.Drawing.Bitmap(image);
            }
            m_pIcon = null;
            m_disposed = false;
        }

        /// <summary>
        /// Creates an Icon from a handle to a MicroStation IconCmd bitmap
        /// </summary>
        /// <param name="hBitmap">Handle to a MicroStation IconCmd bitmap</param>
        protected override void _CreateIconFromHandle(System.IntPtr hBitmap)
        {
            if (IntPtr.Zero != hBitmap)
            {
                // Icon.FromHandle does not take ownership of the handle, so disposing m_pIcon does
                // not destroy it.
                m_pIcon = System.Drawing.Icon.FromHandle(hBitmap);
            }
            else
            {
                m_pIcon = null;
            }
            m_pBitmap = null;
            m_disposed = false;
        }

        /// <summary>
        /// Gets a Bitmap object from Icon object.
        /// </summary>
        /// <returns>Requested System.Drawing.Bitmap.</returns>
        public System.Drawing.Bitmap GetBitmap() { return m_pBitmap; }

        /// <summary>
        /// Gets an Icon object from Icon object.
        /// </summary>
        /// <returns>Requested System.Drawing.Icon.</returns>
        public System.Drawing.Icon GetIcon() { return m_pIcon; }

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="iconName">Name of the icon resource in MDL file.</param>
        /// <param name="resourceFileHandle">Resource file handle.</param>
        /// <param name="iconType">Type of the icon.</param>
        /// <param name="iconStyle">The style of icon. Possibilities include the background being transparent or not.</param>
        /// <param name="bgColorIndex">Index of the background color.</param>
        /// <param name="size">The size of the icon.</param>
        public Icon(string iconName, uint resourceFileHandle, Bentley.MstnPlatformNET.GUI.IconType iconType, Bentley.MstnPlatformNET.GUI.IconStyle iconStyle, Bentley.MstnPlatformNET.GUI.ColorIndex bgColorIndex, ref System.Drawing.Size size)
            : base(iconName, resourceFileHandle, iconType, iconStyle, bgColorIndex, ref size)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="iconName">Name of the icon resource in MDL file.</param>
        /// <param name="iconType">Type of the icon.</param>
        /// <param name="iconStyle">The style of icon. Possibilities include the background being transparent or not.</param>
        /// <param name="bgColorIndex">Index of the background color.</param>
        /// <param name="size">The size of the icon.</param>
        public Icon(string iconName, Bentley.MstnPlatformNET.GUI.IconType iconType, Bentley.MstnPlatformNET.GUI.IconStyle iconStyle, Bentley.MstnPlatformNET.GUI.ColorIndex bgColorIndex, ref System.Drawing.Size size)
            : base(iconName, iconType, iconStyle, bgColorIndex, ref size)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="iconName">Name of the icon resource in MDL file.</param>
        /// <param name="iconType">Type of the icon.</param>
        /// <param name="iconStyle">The style of icon. Possibilities include the background being transparent or not.</param>
        /// <param name="bgColorIndex">Index of the background color.</param>
        public Icon(string iconName, Bentley.MstnPlatformNET.GUI.IconType iconType, Bentley.MstnPlatformNET.GUI.IconStyle iconStyle, Bentley.MstnPlatformNET.GUI.ColorIndex bgColorIndex)
            : base(iconName, iconType, iconStyle, bgColorIndex)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="iconName">Name of the icon resource in MDL file.</param>
        /// <param name="iconType">Type of the icon.</param>
        /// <param name="iconStyle">The style of icon. Possibilities include the background being transparent or not.</param>
        public Icon(string iconName, Bentley.MstnPlatformNET.GUI.IconType iconType, Bentley.MstnPlatformNET.GUI.IconStyle iconStyle)
            : base(iconName, iconType, iconStyle)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="iconName">Name of the icon resource in MDL file.</param>
        /// <param name="iconStyle">The style of icon. Possibilities include the background being transparent or not.</param>
        /// <param name="bgColorIndex">Index of the background color.</param>
        public Icon(string iconName, Bentley.MstnPlatformNET.GUI.IconStyle iconStyle, Bentley.MstnPlatformNET.GUI.ColorIndex bgColorIndex)
            : base(iconName, iconStyle, bgColorIndex)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="iconName">Name of the icon resource in MDL file.</param>
        /// <param name="iconStyle">The style of icon. Possibilities include the background being transparent or not.</param>
        public Icon(string iconName, Bentley.MstnPlatformNET.GUI.IconStyle iconStyle)
            : base(iconName, iconStyle)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="iconType">Type of the icon.</param>
        /// <param name="iconId">A data block through which you can pass an ID.</param>
        /// <param name="taskId">A string that corresponds to the task id of this application.</param>
        /// <param name="iconStyle">The style of icon. Possibilities include the background being transparent or not.</param>
        /// <param name="fgColorIndex">Index of the foreground color.</param>
        /// <param name="bgColorIndex">Index of the background color.</param>
        public Icon(Bentley.MstnPlatformNET.GUI.IconType iconType, Bentley.MstnPlatformNET.GUI.IconId iconId, string taskId, Bentley.MstnPlatformNET.GUI.IconStyle iconStyle, Bentley.MstnPlatformNET.GUI.ColorIndex fgColorIndex, Bentley.MstnPlatformNET.GUI.ColorIndex bgColorIndex)
            : base(iconType, iconId, taskId, iconStyle, fgColorIndex, bgColorIndex)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="iconType">Type of the icon.</param>
        /// <param name="iconId">A data block through which you can pass an ID.</param>
        /// <param name="taskId">A string that corresponds to the task id of this application.</param>
        /// <param name="iconStyle">The style of icon. Possibilities include the background being transparent or not.</param>
        public Icon(Bentley.MstnPlatformNET.GUI.IconType iconType, Bentley.MstnPlatformNET.GUI.IconId iconId, string taskId, Bentley.MstnPlatformNET.GUI.IconStyle iconStyle)
            : base(iconType, iconId, taskId, iconStyle)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="iconType">Type of the icon.</param>
        /// <param name="iconId">A data block through which you can pass an ID.</param>
        /// <param name="taskId">A string that corresponds to the task id of this application.</param>
        /// <param name="iconStyle">The style of icon. Possibilities include the background being transparent or not.</param>
        /// <param name="fgColorIndex">Index of the foreground color.</param>
        /// <param name="bgColorIndex">Index of the background color.</param>
        /// <param name="size">The size of the icon.</param>
        public Icon(Bentley.MstnPlatformNET.GUI.IconType iconType, int iconId, string taskId, Bentley.MstnPlatformNET.GUI.IconStyle iconStyle, Bentley.MstnPlatformNET.GUI.ColorIndex fgColorIndex, Bentley.MstnPlatformNET.GUI.ColorIndex bgColorIndex, ref System.Drawing.Size size)
            : base(iconType, iconId, taskId, iconStyle, fgColorIndex, bgColorIndex, ref size)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="iconType">Type of the icon.</param>
        /// <param name="iconId">A data block through which you can pass an ID.</param>
        /// <param name="taskId">A string that corresponds to the task id of this application.</param>
        /// <param name="iconStyle">The style of icon. Possibilities include the background being transparent or not.</param>
        /// <param name="fgColorIndex">Index of the foreground color.</param>
        /// <param name="bgColorIndex">Index of the background color.</param>
        public Icon(Bentley.MstnPlatformNET.GUI.IconType iconType, int iconId, string taskId, Bentley.MstnPlatformNET.GUI.IconStyle iconStyle, Bentley.MstnPlatformNET.GUI.ColorIndex fgColorIndex, Bentley.MstnPlatformNET.GUI.ColorIndex bgColorIndex)
            : base(iconType, iconId, taskId, iconStyle, fgColorIndex, bgColorIndex)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="iconType">Type of the icon.</param>
        /// <param name="iconId">A data block through which you can pass an ID. </param>
        /// <param name="taskId">A string that corresponds to the task id of this application.</param>
        /// <param name="iconStyle">The style of icon. Possibilities include the background being transparent or not.</param>
        /// <param name="size">The size of the icon.</param>
        public Icon(Bentley.MstnPlatformNET.GUI.IconType iconType, int iconId, string taskId, Bentley.MstnPlatformNET.GUI.IconStyle iconStyle, ref System.Drawing.Size size)
            : base(iconType, iconId, taskId, iconStyle, ref size)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="iconType">Type of the icon.</param>
        /// <param name="iconId">A data block through which you can pass an ID. </param>
        /// <param name="taskId">A string that corresponds to the task id of this application.</param>
        /// <param name="iconStyle">The style of icon. Possibilities include the background being transparent or not.</param>
        public Icon(Bentley.MstnPlatformNET.GUI.IconType iconType, int iconId, string taskId, Bentley.MstnPlatformNET.GUI.IconStyle iconStyle)
            : base(iconType, iconId, taskId, iconStyle)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="libraryName">Name of the library.</param>
        /// <param name="iconName">Name of the icon resource in MDL file.</param>
        /// <param name="rscIntValue">A value that was defined as a RSC define and ends with a different number for each icon.</param>
        public Icon(string libraryName, string iconName, int rscIntValue)
            : base(libraryName, iconName, rscIntValue)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="libraryName">Name of the library.</param>
        /// <param name="iconName">Name of the icon resource in MDL file.</param>
        /// <param name="rscIntValue">A value that was defined as a RSC define and ends with a different number for each icon.</param>
        /// <param name="size">The size of the icon.</param>
        public Icon(string libraryName, string iconName, int rscIntValue, ref System.Drawing.Size size)
            : base(libraryName, iconName, rscIntValue, ref size)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="dgnLibName">Name of the DGN library which has the icon resources.</param>
        /// <param name="iconName">Name of the icon resource in MDL file.</param>
        /// <param name="size">The size of the icon.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <param name="id">The resource id.</param>
        public Icon(string dgnLibName, string iconName, ref System.Drawing.Size size, Bentley.MstnPlatformNET.GUI.IcoSourceType sourceType, short id)
            : base(dgnLibName, iconName, ref size, sourceType, id)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="dgnLibName">Name of the DGN library which has the icon resources.</param>
        /// <param name="iconName">Name of the icon resource in MDL file.</param>
        /// <param name="size">The size of the icon.</param>
        public Icon(string dgnLibName, string iconName, ref System.Drawing.Size size)
            : base(dgnLibName, iconName, ref size)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="iconFileName">Name of the icon file.</param>
        /// <param name="size">The size of the icon.</param>
        public Icon(string iconFileName, ref System.Drawing.Size size)
            : base(iconFileName, ref size)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="bmpFile">The BMP file.</param>
        public Icon(string bmpFile)
            : base(bmpFile)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Icon"/> class.
        /// </summary>
        /// <param name="sourceName">Name of the source.</param>
        /// <param name="iconName">Name of the icon.</param>
        /// <param name="size">The size.</param>
        /// <param name="icoSource">The ico source.</param>
        public Icon(string sourceName, string iconName, ref System.Drawing.Size size, Bentley.MstnPlatformNET.GUI.IcoSourceType icoSource)
            : base(sourceName, iconName, ref size, icoSource)
        {}
        #endregion
    }
}

namespace Bentley.MstnPlatformNET.WinForms
{
    /// <summary>
    /// IconHelper has static helper functions for Icon users.
    /// </summary>
    public partial class IconHelper
    {
        /// <summary>
        /// Creates or updates a DGN Icon cell in a DGN file from a list of images.
        /// </summary>
        /// <param name="name">The name of the icon to store as in the target file.</param>
        /// <param name="image">The image from which to create an icon.</param>
        /// <param name="dgnFilePtr">The ustation.Core.File pointer of the file in which to store the icon.</param>
        /// <returns>A status of either 0, for success, or 32768, if at least one of the images passed in cannot be displayed as an icon.</returns>
        public static int ImportImageAsDgnIcon(string name, Image image, IntPtr dgnFilePtr)
        {
            // A null image yields the error status 32768 without a call into the native import.
            if (image == null)
            {
                return 32768;
            }

            List<Image> images = new List<Image>(1);
            images.Add(image);
            return ImportImagesAsDgnIcon(name, images, dgnFilePtr);
        }

        /// <summary>
        /// Creates a supported size MicroStation icon bitmap from a .NET image.
        /// </summary>
        /// <param name="image">The .NET image to turn into a MicroStation icon compatible image.</param>
        /// <returns>A .NET bitmap compatible with MicroStation icon generation.</returns>
        private static Bitmap CreateIconCompatibleBitmap(Bitmap image)
        {
            // Snaps the width down to one of the supported sizes: 32 or more becomes 32, 24 to 31
            // becomes 24, 1 to 23 becomes 16. For example, 48 gives 32, 30 gives 24 and 20 gives
            // 16. A width of 0 or less keeps the default of 32.
            int iconSize = 32;

            if (image.Width >= 32)
            {
                iconSize = 32;
            }
            else if (image.Width >= 24)
            {
                iconSize = 24;
            }
            else
            {
                iconSize = (image.Width > 0) ? 16 : iconSize;
            }

            // Clone image if width and height matches resizer standard sizes.
            if (image.Width == iconSize && image.Height == iconSize)
            {
                Rectangle rec = new Rectangle(0, 0, iconSize, iconSize);
                return image.Clone(rec, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            }

            // If not try to resize to icon next standard size.
            return ResizeIconImage(image, iconSize, iconSize);
        }

        /// <summary>
        /// Resize an image to the passed in width and height.
        /// </summary>
        /// <param name="image">The image to resize.</param>
        /// <param name="width">The desired width.</param>
        /// <param name="height">The desired height.</param>
        /// <returns>A reference to a resized bitmap.</returns>
        private static Bitmap ResizeIconImage(Image image, int width, int height)
        {
            Graphics graphics = null;
            Bitmap result;

            try
            {
                int srcWidth = image.Width;
                int srcHeight = image.Height;
                // Uses the default Bitmap pixel format, which is 32bpp ARGB, so transparent areas
                // stay transparent.
                result = new Bitmap(width, height);

                // Resize and try to get a picture with good quality from the source image.
                graphics = Graphics.FromImage(result);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;

                Rectangle destRectangle = new Rectangle(0, 0, width, height);
                // Draws the whole source image in pixel units into the whole destination square.
                graphics.DrawImage(image, destRectangle, 0, 0, srcWidth, srcHeight, GraphicsUnit.Pixel);
                return result;
            }
            finally
            {
                // Only the Graphics object is disposed; the returned bitmap belongs to the caller.
                if (graphics != null)
                    graphics.Dispose();
            }
        }
    }
}
