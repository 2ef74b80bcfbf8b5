/*
 * Describes resource icons and wraps native icon and bitmap handles. RscIconSpec is a plain holder
 * for an icon type, id and task id. Every IconBase constructor first resets the handle state with
 * Initialize. It then builds an icon or bitmap from a name, a type and id, a size or a bitmap
 * file. Where a size is given with a type and id, a sized icon is tried first, and the code falls
 * back to the type-and-id path when no icon handle results. Disposal and finalization both end in
 * FreeResources, which destroys the icon handle at most once.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Bentley.MicroStation.GUI;

namespace Bentley.MstnPlatformNET.GUI
{
    /// <summary>
    /// Mutable triple naming an icon resource by type, numeric id and owning task id; it does no
    /// lookup or validation itself.
    /// </summary>
    public class RscIconSpec
    {
        private IconType m_iconType;

        private int m_iconId;

        private string m_taskId;

        public RscIconSpec(IconType iconType, int iconId, string taskId)
        {
            this.m_iconType = iconType;
            this.m_iconId = iconId;
            this.m_taskId = taskId;
        }

        public string TaskId
        {
            get
            {
                return this.m_taskId;
            }
            set
            {
                this.m_taskId = value;
            }
        }

        public int IconId
        {
            get
            {
                return this.m_iconId;
            }
            set
            {
                this.m_iconId = value;
            }
        }

        public IconType Type
        {
            get
            {
                return this.m_iconType;
            }
            set
            {
                this.m_iconType = value;
            }
        }
    }
    public abstract partial class IconBase : IDisposable
    {
        /// <summary>
        /// Native icon handle, where IntPtr.Zero means no icon was produced. The sized type-and-id
        /// paths test this to decide whether to fall back.
        /// </summary>
        private IntPtr m_hIcon;
        private IntPtr m_hBitmap;
        /// <summary>
        /// Guards FreeResources so the icon handle is destroyed at most once.
        /// </summary>
        private bool m_disposed;
        /// <summary>
        /// When false, FreeResources leaves the icon handle alone; Initialize sets it to true.
        /// </summary>
        private bool m_destroyHIcon;

        /// <summary>
        /// Derived classes turn raw image data, a bitmap handle, a file name or an icon handle into
        /// their own image. Of these, only the file-name form is called from this class.
        /// </summary>
        protected abstract unsafe void _CreateBitmapFromImageData(byte* data, int width, int height);
        protected abstract void _CreateBitmapFromHandle(IntPtr hBitmap);
        protected abstract void _CreateBitmapFromFileName(string fileName);
        protected abstract void _CreateIconFromHandle(IntPtr hBitmap);

        /// <summary>
        /// Tries to build an icon at the requested size first. If that leaves m_hIcon zero, it
        /// falls back to building from type and id with the given colors, the same sequence the
        /// sized type-and-id constructors write inline.
        /// </summary>
        private void ConstructWithTypeIdAndSize(IconType iconType, int iconId, string taskId, IconStyle iconStyle, ColorIndex fgColorIndex, ColorIndex bgColorIndex, ref Size size)
        {
            this.ConstructIconWithTypeIdAndSize(iconType, iconId, taskId, iconStyle, ref size);
            if (IntPtr.Zero == this.m_hIcon)
            {
                this.ConstructWithTypeAndId(iconType, iconId, taskId, iconStyle, fgColorIndex, bgColorIndex);
            }
        }

        /// <summary>
        /// For SmallOrLargeBitmap the name gets a size suffix chosen by the large-icon setting:
        /// with large icons on, "Open" becomes "Open_31x31", otherwise "Open_23x23". Other types
        /// keep the name unchanged.
        /// </summary>
        private void ConstructWithNameAndType(string iconName, uint rscFileHandle, IconType iconType, IconStyle iconStyle, ColorIndex bgColorIndex, ref Size size)
        {
            string text = iconName;
            if (IconType.SmallOrLargeBitmap == iconType)
            {
                if (true == Module1.mdlWindow_useLargeIcons())
                {
                    text = string.Format("{0}_31x31", iconName);
                }
                else
                {
                    text = string.Format("{0}_23x23", iconName);
                }
            }
            // Only the Windows icon type is built as an icon here; other types build a bitmap
            // from the computed name.
            if (IconType.WindowsIcon == iconType)
            {
                this.ConstructIconWithName(text, rscFileHandle, iconStyle, bgColorIndex, ref size);
            }
            else
            {
                this.ConstructBitmapWithName(text, iconStyle, bgColorIndex);
            }
            // Keeps this object reachable until the native construction calls above have returned,
            // so the finalizer cannot run during them.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Non-icon types get the size in the name, and the size itself is not passed on; for
        /// example "Open" at 16 by 24 becomes "Open_16x24". Windows icons keep the bare name and
        /// receive the size instead.
        /// </summary>
        private void ConstructWithNameTypeAndSize(string iconName, IconType iconType, IconStyle iconStyle, ColorIndex bgColorIndex, ref Size size)
        {
            string text;
            if (IconType.WindowsIcon != iconType)
            {
                text = string.Format("{0}_{1}x{2}", iconName, size.Width, size.Height);
                this.ConstructBitmapWithName(text, iconStyle, bgColorIndex);
                return;
            }
            this.ConstructIconWithName(iconName, iconStyle, bgColorIndex, ref size);
        }

        ~IconBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called first by every constructor so the disposed flag, the icon handle and the destroy
        /// flag start in a known state.
        /// </summary>
        private void Initialize()
        {
            this.m_hIcon = IntPtr.Zero;
            this.m_disposed = false;
            this.m_destroyHIcon = true;
        }

        /// <summary>
        /// The dispose and finalizer paths do the same work here. A non-zero icon handle is
        /// destroyed if m_destroyHIcon is set, and the object is then marked disposed so later
        /// calls do nothing.
        /// </summary>
        protected virtual unsafe void FreeResources([MarshalAs(UnmanagedType.U1)] bool fromDestructor)
        {
            if (!this.m_disposed)
            {
                if (IntPtr.Zero != this.m_hIcon && this.m_destroyHIcon)
                {
                    Module1.mdlWindow_destroyIcon((void*)this.m_hIcon);
                }
                this.m_disposed = true;
            }
            GC.KeepAlive(this);
        }

        public IntPtr GetHIcon()
        {
            return this.m_hIcon;
        }

        public IntPtr GetHBitmap()
        {
            return this.m_hBitmap;
        }

        /// <summary>
        /// Copies the caller's size into a local, so any change the construction helpers make
        /// through ref stays inside the constructor; the next overload does the same.
        /// </summary>
        public IconBase(string iconName, uint resourceFileHandle, IconType iconType, IconStyle iconStyle, ColorIndex bgColorIndex, ref Size size)
        {
            Size size2 = size;
            this.Initialize();
            this.ConstructWithNameAndType(iconName, resourceFileHandle, iconType, iconStyle, bgColorIndex, ref size2);
        }

        public IconBase(string iconName, IconType iconType, IconStyle iconStyle, ColorIndex bgColorIndex, ref Size size)
        {
            Size size2 = size;
            this.Initialize();
            this.ConstructWithNameTypeAndSize(iconName, iconType, iconStyle, bgColorIndex, ref size2);
        }

        public IconBase(string iconName, IconType iconType, IconStyle iconStyle, ColorIndex bgColorIndex)
        {
            this.Initialize();
            this.ConstructWithNameAndType(iconName, iconType, iconStyle, bgColorIndex);
        }

        public IconBase(string iconName, IconType iconType, IconStyle iconStyle)
        {
            this.Initialize();
            this.ConstructWithNameAndType(iconName, iconType, iconStyle, ColorIndex.Default);
        }

        /// <summary>
        /// This overload and the next build a bitmap from the name directly, without the type-based
        /// suffix logic.
        /// </summary>
        public IconBase(string iconName, IconStyle iconStyle, ColorIndex bgColorIndex)
        {
            this.Initialize();
            this.ConstructBitmapWithName(iconName, iconStyle, bgColorIndex);
        }

        public IconBase(string iconName, IconStyle iconStyle)
        {
            this.Initialize();
            this.ConstructBitmapWithName(iconName, iconStyle, ColorIndex.Default);
        }

        public IconBase(IconType iconType, IconId iconId, string taskId, IconStyle iconStyle, ColorIndex fgColorIndex, ColorIndex bgColorIndex)
        {
            this.Initialize();
            this.ConstructWithTypeAndId(iconType, (int)iconId, taskId, iconStyle, fgColorIndex, bgColorIndex);
        }

        public IconBase(IconType iconType, IconId iconId, string taskId, IconStyle iconStyle)
        {
            this.Initialize();
            this.ConstructWithTypeAndId(iconType, (int)iconId, taskId, iconStyle, ColorIndex.Default, ColorIndex.Default);
        }

        /// <summary>
        /// Passes the caller's size by reference straight through, so the caller's variable sees
        /// any change the icon helper makes. The fallback runs only when no icon handle was
        /// produced.
        /// </summary>
        public IconBase(IconType iconType, int iconId, string taskId, IconStyle iconStyle, ColorIndex fgColorIndex, ColorIndex bgColorIndex, ref Size size)
        {
            this.Initialize();
            this.ConstructIconWithTypeIdAndSize(iconType, iconId, taskId, iconStyle, ref size);
            if (IntPtr.Zero == this.m_hIcon)
            {
                this.ConstructWithTypeAndId(iconType, iconId, taskId, iconStyle, fgColorIndex, bgColorIndex);
            }
        }

        public IconBase(IconType iconType, int iconId, string taskId, IconStyle iconStyle, ColorIndex fgColorIndex, ColorIndex bgColorIndex)
        {
            this.Initialize();
            this.ConstructWithTypeAndId(iconType, iconId, taskId, iconStyle, fgColorIndex, bgColorIndex);
        }

        public IconBase(IconType iconType, int iconId, string taskId, IconStyle iconStyle, ref Size size)
        {
            this.Initialize();
            this.ConstructIconWithTypeIdAndSize(iconType, iconId, taskId, iconStyle, ref size);
            if (IntPtr.Zero == this.m_hIcon)
            {
                this.ConstructWithTypeAndId(iconType, iconId, taskId, iconStyle, ColorIndex.Default, ColorIndex.Default);
            }
        }

        public IconBase(IconType iconType, int iconId, string taskId, IconStyle iconStyle)
        {
            this.Initialize();
            this.ConstructWithTypeAndId(iconType, iconId, taskId, iconStyle, ColorIndex.Default, ColorIndex.Default);
        }

        /// <summary>
        /// The abstract file loader runs from the base constructor, before the derived
        /// constructor's body has run. Afterward the disposed flag and icon handle are reset, so
        /// this object holds no icon handle to destroy.
        /// </summary>
        public IconBase(string bmpFile)
        {
            this.Initialize();
            this._CreateBitmapFromFileName(bmpFile);
            this.m_disposed = false;
            this.m_hIcon = IntPtr.Zero;
        }

        /// <summary>
        /// Explicit disposal and finalization reach FreeResources through separate helpers, which
        /// pass true and false respectively.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseFromDispose();
                return;
            }
            this.ReleaseFromFinalizer();
        }

        private void ReleaseFromFinalizer()
        {
            this.FreeResources(false);
        }

        private void ReleaseFromDispose()
        {
            this.FreeResources(true);
        }
    }
}
