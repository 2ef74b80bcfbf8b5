// Stand-in for the host's native side of 005 (the C++/CLI half that did not ship): MicroStation's native window manager
// (mdlNativeWindow_*, MSWindow), its icon lookup and the native callback block of the window adapter. The host program is not
// here: windows are not docked into a native frame, no resource icons are found.
using System;
using System.Drawing;

namespace Bentley.MstnPlatformNET.GUI
{
    public enum IconType { WindowsIcon, SmallOrLargeBitmap, Rda }
    public enum IconStyle { Default, Normal }
    public enum ColorIndex { None = -1, Default = 0 }
    public enum IconId { None = 0 }
    public enum IcoSourceType { File, Resource }
    public enum GuiDockPosition { None, Top, Bottom, Left, Right }
    public delegate void AttachingToHostEventHandler(object sender, AttachingToHostEventArgs e);

    public abstract partial class IconBase
    {
        // The host's resource files are not here: no icon or bitmap is found, the handles stay zero.
        private void ConstructWithNameAndType(string iconName, IconType iconType, IconStyle iconStyle, ColorIndex bgColorIndex) { }
        private void ConstructIconWithName(string iconName, uint rscFileHandle, IconStyle iconStyle, ColorIndex bgColorIndex, ref Size size) { }
        private void ConstructIconWithName(string iconName, IconStyle iconStyle, ColorIndex bgColorIndex, ref Size size) { }
        private void ConstructBitmapWithName(string iconName, IconStyle iconStyle, ColorIndex bgColorIndex) { }
        private void ConstructWithTypeAndId(IconType iconType, int iconId, string taskId, IconStyle iconStyle, ColorIndex fgColorIndex, ColorIndex bgColorIndex) { }
        private void ConstructIconWithTypeIdAndSize(IconType iconType, int iconId, string taskId, IconStyle iconStyle, ref Size size) { }
        protected IconBase(string libraryName, string iconName, int rscIntValue) { Initialize(); }
        protected IconBase(string libraryName, string iconName, int rscIntValue, ref Size size) { Initialize(); }
        protected IconBase(string dgnLibName, string iconName, ref Size size, IcoSourceType sourceType, short id) { Initialize(); }
        protected IconBase(string dgnLibName, string iconName, ref Size size) { Initialize(); }
        protected IconBase(string iconFileName, ref Size size) { Initialize(); _CreateBitmapFromFileName(iconFileName); }
        protected IconBase(string sourceName, string iconName, ref Size size, IcoSourceType icoSource) { Initialize(); }
    }

    public partial class HHInterop
    {
        /// <summary>Opens a topic of a compiled help file over the given window.</summary>
        public static void HtmlHelp_DisplayTopic(IntPtr hwnd, string chmFile, string helpTag)
        {
            if (!string.IsNullOrEmpty(chmFile))
                System.Windows.Forms.Help.ShowHelp(System.Windows.Forms.Control.FromHandle(hwnd), chmFile, System.Windows.Forms.HelpNavigator.Topic, helpTag);
        }
    }
}

namespace Bentley.MstnPlatformNET.WinForms
{
    public delegate void WindowStateChangingEventHandler(object sender, WindowStateChangingEventArgs e);
    public enum AttachmentType { None, Peer, ToolSettings, Popup, GuiDockable, EmbeddedModal, Overlay }

    public partial class IconHelper
    {
        // Icons are written into a design file by the host's native import: there is no design file behind this host.
        private static int ImportImagesAsDgnIcon(string name, System.Collections.Generic.List<Image> images, IntPtr dgnFilePtr) => 32768;
    }

    public partial class Adapter
    {
        static readonly System.Collections.Generic.HashSet<string> s_attachedNames = new System.Collections.Generic.HashSet<string>();

        /// <summary>True the first time a window name is attached in this session.</summary>
        public static bool IsFirstLoad(string attachName, Type adapterType, string taskId) => s_attachedNames.Add(adapterType.FullName + "|" + taskId + "|" + attachName);

        internal unsafe MSWindow* MSWindowPtr => (MSWindow*)m_msWindowPtr;

        internal void SetMSWinIntPtr(IntPtr value) { m_msWindowPtr = value; }

        /// <summary>The key-in the host runs to reopen the window at start-up when AutoOpen is set.</summary>
        public string AutoOpenKeyin { get; set; }

        /// <summary>Attaches the form to the host: the host has no native frame here, so the form stays a plain top-level form.</summary>
        void DoAttach(bool useMicroStationPositioning, AttachmentType attachmentType, string name)
        {
            m_useMicroStationPositioning = useMicroStationPositioning;
            m_attachmentType = attachmentType;
            if (string.IsNullOrEmpty(Name)) Name = name;
            KeepAlive();
        }

        void DetachFromToolSettings()
        {
            if (AttachmentType.ToolSettings == m_attachmentType) { m_attachmentType = AttachmentType.None; LetDie(); }
        }

        // The host hands its dialog messages back here to finish key-in processing; this host sends none.
        unsafe DialogHookProc SecondaryDialogHook => pMessage => { };

        unsafe void FreeNativeResources()
        {
            if (m_nwCallbacks != null) { Module1.delete(m_nwCallbacks, (ulong)sizeof(AdapterCallbacks)); m_nwCallbacks = null; }
        }
    }
}

internal struct MSWindow { }
internal struct HWND__ { }
internal struct AdapterCallbacks { }
internal enum HideReasonCode { REASON_CLOSE = 1 }

internal static unsafe partial class Module1
{
    internal static void* @new(ulong size) => (void*)System.Runtime.InteropServices.Marshal.AllocHGlobal((IntPtr)(long)size);
    internal static void delete(void* p, ulong size) => System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)p);
    internal static AdapterCallbacks* wv(AdapterCallbacks* p, Bentley.MstnPlatformNET.WinForms.Adapter adapter) => p;
    internal static int PostMessageA(HWND__* hWnd, uint msg, ulong wParam, long lParam) => 0;
    internal static void mdlNativeWindow_savePosition(MSWindow* w) { }
    internal static void mdlNativeWindow_minimize(MSWindow* w) { }
    internal static void mdlNativeWindow_maximize(MSWindow* w) { }
    internal static void mdlNativeWindow_restore(MSWindow* w) { }
    internal static void mdlNativeWindow_removeFromWindowList(MSWindow* w) { }
    internal static void mdlNativeWindow_addToWindowList(MSWindow* w) { }
    internal static void mdlNativeWindow_detachContent(MSWindow* w) { }
    internal static void mdlNativeWindow_onModalOpened(MSWindow* w) { }
    internal static void mdlNativeWindow_destroyMSWindow(MSWindow* w, bool flag) { }
    internal static void mdlNativeWindow_closeMSWindow(MSWindow* w, bool flag, HideReasonCode reason, bool flag2) { }
    internal static void mdlNativeWindow_nativeWindowHandleSet(MSWindow* w, int index, void* handle) { }
    internal static bool mdlNativeWindow_isAutoOpen(MSWindow* w) => false;
    internal static void mdlNativeWindow_setAutoOpen(MSWindow* w, bool value) { }
    internal static void mdlNativeWindow_setAutoOpenDeferred(MSWindow* w, bool value) { }
    internal static void mdlNativeWindow_setNETDockable(MSWindow* w, bool value) { }
    internal static void mdlNativeWindow_setNETDocked(MSWindow* w, bool value) { }
    internal static bool mdlNativeWindow_getAllowTransparency(MSWindow* w) => true;
    internal static void mdlNativeWindow_setAllowTransparency(MSWindow* w, bool value) { }
    internal static void mdlNativeWindow_setHelpInfo(MSWindow* w, uint helpInfo) { }
    internal static void mdlNativeWindow_setVisible(MSWindow* w, bool visible) { }
    internal static void mdlNativeWindow_setSize(MSWindow* w, int width, int height) { }
    internal static void mdlNativeWindow_onMouseActivate(MSWindow* w, int a, int b) { }
    internal static void mdlNativeWindow_onSetFocus(MSWindow* w, int a) { }
    internal static bool mdlNativeWindow_noSystemMenus() => false;
    internal static bool mdlNativeWindow_isToolSuspended() => false;
    internal static void mdlNativeWindow_organizeApplicationArea() { }
    internal static bool mdlWindow_useLargeIcons() => false;
    internal static void mdlWindow_destroyIcon(void* hIcon) { }
}

namespace Bentley.MstnPlatformNET.WinForms
{
    public partial class Icon
    {
        /// <summary>Creates a Bitmap from 32-bit BGRA pixel data (what the host's icon lookup hands over).</summary>
        protected override unsafe void _CreateBitmapFromImageData(byte* data, int width, int height)
        {
            m_pBitmap = new System.Drawing.Bitmap(width, height, width * 4, System.Drawing.Imaging.PixelFormat.Format32bppArgb, (IntPtr)data).Clone() as System.Drawing.Bitmap;
            m_pIcon = null;
            m_disposed = false;
        }
    }
}

// The host namespaces that 005's files import; nothing of them is named.
namespace Bentley.MicroStation.InteropServices { }
namespace Bentley.MicroStation.GUI { }
namespace Bentley.UI.Mixins { }
