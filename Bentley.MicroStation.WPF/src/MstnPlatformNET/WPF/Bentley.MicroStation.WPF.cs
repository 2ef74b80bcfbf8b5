/*
 * Hosts WPF windows inside the CAD host by adapting a Window to the shared GUI interop base: it
 * sets owner and hooks, saves and restores the border style, and converts position and size
 * between host pixels and WPF units with the display height factor. WPFInteropHelper keeps the
 * Window and its WindowInteropHelper, subscribes to the window's lifecycle events once SetHook
 * runs, and returns modal results by setting DialogResult. OverlayInteropHelper extends it for
 * windows attached as view overlays and keeps two maps between WPF elements and their raster
 * widgets, which it disposes when it is disposed. NativeMethods exposes the few host entry points
 * used for DPI, native sizing and overlay refresh.
 */
namespace Bentley.MstnPlatformNET.WPF
{
    using global::Bentley.MstnPlatformNET;
    using global::Bentley.MstnPlatformNET.GUI;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Runtime.InteropServices;
    using global::System.Windows;
    using global::System.Windows.Input;
    using global::System.Windows.Interop;
    using global::System.Windows.Media;

    using Point = global::System.Drawing.Point;
    using Size = global::System.Drawing.Size;


    /// <summary>
    /// Wraps one WPF Window for the base interop class, which calls the protected overrides to
    /// position, size, hook and name the window.
    /// </summary>
    public class WPFInteropHelper : GuiInteropHelper
    {
        /// <summary>
        /// The wrapped window, set once in the constructor and used by every member.
        /// </summary>
        private Window  m_window;
        /// <summary>
        /// Gives access to the HWND and owner handle that the WPF Window does not expose directly.
        /// </summary>
        private WindowInteropHelper  m_windowInteropHelper;
        /// <summary>
        /// Border style saved by RemoveBorder so that RestoreBorder can put it back.
        /// </summary>
        private WindowStyle  m_windowStyle;
        /// <summary>
        /// Set to true by the constructor and exposed only through ForwardEscapeKey.
        /// </summary>
        private bool  m_forwardEscapeKey;

        /// <summary>
        /// If anything in the body throws, the finally block sees constructed still false and runs
        /// base.Dispose(true), so a half-built helper does not stay registered with the base class.
        /// </summary>
        public WPFInteropHelper (Window window)
        {
            bool  constructed;
            
            constructed = false;
            try
            {
                this.m_window = window;
                this.m_windowInteropHelper = new WindowInteropHelper(window);
                this.m_forwardEscapeKey = true;
                
                // Under the dark theme the window background becomes DimGray before any content is
                // shown.
                if ( Bentley.UI.Vendor.Wpf.App.DarkThemeHelper.IsDarkThemeEnabled )
                    {
                        this.m_window.Background = Brushes.DimGray;
                    }
                
                // GC.KeepAlive(this) keeps the helper reachable until this point, so no finalizer
                // can run while the call is still using its fields; the same pattern ends most
                // members below.
                GC.KeepAlive (this);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    base.Dispose (true);
                }
            }
        }

        /// <summary>
        /// Lets the base attach the window first, then calls FeatureTrackOpen with the window.
        /// </summary>
        public override void  Attach (Bentley.ResourceManagement.IMatchLifetime addIn, bool usePlatformPositioning, string name)
        {
            base.Attach (addIn, usePlatformPositioning, name);
            Bentley.UI.Attributes.DialogInformation.FeatureTrackOpen (this.m_window);
            GC.KeepAlive (this);
        }

        /// <summary>
        /// Stores the help file and tag in the base, then binds the standard Help command (usually
        /// F1) on this window so HelpExecuted can open that topic.
        /// </summary>
        public override void  SetHelpInfo (string chmFile, string helpTag)
        {
            CommandBinding  helpBinding;
            
            base.SetHelpInfo (chmFile, helpTag);
            helpBinding = new CommandBinding( ApplicationCommands.Help);
            helpBinding.CanExecute += new CanExecuteRoutedEventHandler(this.CanHelpExecute);
            helpBinding.Executed += new ExecutedRoutedEventHandler(this.HelpExecuted);
            this.m_window.CommandBindings.Add (helpBinding);
            GC.KeepAlive (this);
        }
       

        /// <summary>
        /// Builds a 32 by 32 host icon from the named resource and, when one is returned, assigns
        /// its image source to the window and disposes the icon; the result is always 0.
        /// </summary>
        public override int  SetIcon (string iconName)
        {
            Icon  icon;
            Size  sz;
            
            sz = new Size(32, 32);
           
            icon = new Icon (iconName,   (IconType)0x5749636E,   0,   (ColorIndex)(-1), ref  sz);
            if (null != icon)
            {
                this.m_window.Icon = icon.GetImageSource ();
                ((IDisposable)icon).Dispose ();
            }
            
            GC.KeepAlive (this);
            return 0;
        }

        public Window  Window
        {
            get
            {
                return this.m_window;
            }
        }

        public WindowInteropHelper  WindowInteropHelper
        {
            get
            {
                return this.m_windowInteropHelper;
            }
        }

        /// <summary>
        /// Only read and written here; the constructor sets it to true.
        /// </summary>
        public bool ForwardEscapeKey
        {
            get
            {
                return this.m_forwardEscapeKey;
            }
            set
            {
                this.m_forwardEscapeKey = value;
            }
        }

        /// <summary>
        /// Returns zero until WPF has created the window's HWND; AddHook calls EnsureHandle to
        /// force creation.
        /// </summary>
        public override IntPtr Handle
        {
            get
            {
                IntPtr  handle;
                handle = this.m_windowInteropHelper.Handle;
                GC.KeepAlive (this);
                return handle;
            }
        }

        public override IntPtr Owner
        {
            get
            {
                IntPtr  owner;
                owner = this.m_windowInteropHelper.Owner;
                GC.KeepAlive (this);
                return owner;
            }
        }

        public bool Close ()
        {
            this.m_window.Close ();
            GC.KeepAlive (this);
            return true;
        }

        /// <summary>
        /// Works only for modal windows and returns false otherwise; values 0x1, 0x3, 0x6, 0xb and
        /// 0xd set DialogResult to true and any other value sets it to false, so 0x6 accepts and
        /// 0x2 rejects; in WPF, setting DialogResult closes a window shown with ShowDialog.
        /// </summary>
        public bool CloseModal (int actionButtonValue)
        {
            bool  accepted;
            
            accepted = false;
            if (base.Modal)
            {
                switch (actionButtonValue)
                {
                    case 0x1:
                    case 0x3:
                    case 0x6:
                    case 0xb:
                    case 0xd:
                    {
                        accepted = true;
                        break;
                    }
                }
                this.m_window.DialogResult = accepted;
                GC.KeepAlive (this);
                return true;
            }
            return false;
        }

        /// <summary>
        /// CanResize and CanResizeWithGrip count as resizable, while NoResize and CanMinimize do
        /// not.
        /// </summary>
        protected override bool IsResizable ()
        {
            bool  resizable;
            
            if (ResizeMode.CanResize != this.m_window.ResizeMode)
            {
                resizable = ResizeMode.CanResizeWithGrip == this.m_window.ResizeMode;
            }
            else
            {
                resizable = true;
            }
            GC.KeepAlive (this);
            return resizable;
        }

        /// <summary>
        /// The owner is set before hooks and event handlers are added. The window procedure hook is
        /// added for modeless windows, and for modal ones only under the dark theme. Modal windows
        /// also get Loaded, Closing and ContentRendered handlers.
        /// </summary>
        protected override void SetHook ()
        {
            this.SetOwner ();
            if (!base.Modal || Bentley.UI.Vendor.Wpf.App.DarkThemeHelper.IsDarkThemeEnabled)
            {
                this.AddHook ();
            }
          
            this.m_window.Activated += new EventHandler(this.ActivatedEventHandler);
            this.m_window.Closed += new EventHandler(this.ClosedEventHandler);
            this.m_window.LayoutUpdated += new EventHandler(this.LayoutUpdatedEventHandler);
            this.m_window.IsVisibleChanged += new DependencyPropertyChangedEventHandler(this.IsVisibleChangedEventHandler);
            if (base.Modal)
            {
                this.m_window.Loaded += new RoutedEventHandler(this.LoadedEventHandler);
                this.m_window.Closing += new CancelEventHandler(this.ClosingEventHandler);
                this.m_window.ContentRendered += new EventHandler(this.ContentRenderedEventHandler);
            }
            GC.KeepAlive (this);
        }

        /// <summary>
        /// Must run before RestoreBorder; until then m_windowStyle holds default(WindowStyle),
        /// which is None, so restoring first would leave the window borderless.
        /// </summary>
        protected override void RemoveBorder ()
        {
            this.m_windowStyle = this.m_window.WindowStyle;
            this.m_window.WindowStyle = WindowStyle.None;
            GC.KeepAlive (this);
        }

        protected override void RestoreBorder ()
        {
            this.m_window.WindowStyle = this.m_windowStyle;
            GC.KeepAlive (this);
        }

        /// <summary>
        /// Joins the window's full type name with its Name when Name is not empty, for example
        /// "MyApp.SettingsWindow" and "settings" give "MyApp.SettingsWindow.settings".
        /// </summary>
        protected override string GetLongName ()
        {
            string  longName;
            string  name;
            
            longName = this.m_window.GetType ().ToString ();
            name = this.m_window.Name;
            
            if (null != name && 0 < name.Length)
            {
                longName = longName + "." + name;
            }
            
            GC.KeepAlive (this);
            return longName;
        }

        /// <summary>
        /// Converts host pixels to WPF units by dividing by the DPI height factor. A factor of 0 or
        /// 1 leaves values unchanged, which also avoids dividing by zero. With a factor of 1.5,
        /// origin (300,150) becomes (200,100) and size 900x600 becomes 600x400. The int casts drop
        /// the fractions.
        /// </summary>
        protected override void SetInitialPositionAndSize (ref Point pointOrigin, ref Size windowSize)
        {
            double  scale;
            double  dPIHeightFactor;
            
            dPIHeightFactor = NativeMethods.mdlNativeWindow_getDPIHeightFactor ();
            if (1.0 != dPIHeightFactor && 0.0 != dPIHeightFactor)
            {
                scale = 1.0 / dPIHeightFactor;
            }
            else
            {
                scale = 1.0;
            }
            if (1.0 != scale)
            {
                pointOrigin.X = (int) (pointOrigin.X * scale);
                pointOrigin.Y = (int) (pointOrigin.Y * scale);
            }
            this.m_window.Left = pointOrigin.X;
            this.m_window.Top = pointOrigin.Y;
            // Only resizable windows take the stored size; fixed-size windows keep the size their
            // own layout gives them.
            if (this.IsResizable ())
            {
                if (1.0 != scale)
                {
                    windowSize.Width =  (int) (windowSize.Width * scale);
                    windowSize.Height =  (int) (windowSize.Height * scale);
                }
                this.m_window.Width = Convert.ToDouble (windowSize.Width);
                this.m_window.Height = Convert.ToDouble (windowSize.Height);
            }
            GC.KeepAlive (this);
        }

        /// <summary>
        /// Reports the window's outer rectangle as inclusive corner points, for example Left 100,
        /// Top 50, Width 400, Height 300 gives (100,50) and (499,349).
        /// </summary>
        protected override void GetClientPoints (ref Point clientOrigin, ref Point clientCorner)
        {
            int  top;
            int  left;
            int  bottom;
            int  right;
            
            // Convert.ToInt32 throws OverflowException for NaN or out-of-range values, such as a
            // Left or Top that was never set, so the window is moved to (200,200) and that point
            // is used instead.
            try
            {
                top = Convert.ToInt32 (this.m_window.Top);
                left = Convert.ToInt32 (this.m_window.Left);
                clientOrigin = new Point (left, top);
            }
            catch (OverflowException) 
            {
                this.m_window.Left = 200.0;
                this.m_window.Top = 200.0;
                top = Convert.ToInt32 (this.m_window.Top);
                left = Convert.ToInt32 (this.m_window.Left);
                clientOrigin = new Point (left, top);
            }
            // A NaN Width or Height (size left to layout) falls back to a corner 50 to the right
            // of and 30 below the origin.
            try
            {
                bottom = Convert.ToInt32 (this.m_window.Height - 1.0) + Convert.ToInt32 (this.m_window.Top);
                right = Convert.ToInt32 (this.m_window.Width - 1.0) + Convert.ToInt32 (this.m_window.Left);
                clientCorner = new Point (right, bottom);
            }
            catch (OverflowException) 
            {
                bottom = Convert.ToInt32 (this.m_window.Top) + 30;
                right = Convert.ToInt32 (this.m_window.Left) + 50;
                clientCorner = new Point (right, bottom);
            }
            GC.KeepAlive (this);
        }

        private bool  SetOwner ()
        {
            return this.SetOwner (0);
        }

        /// <summary>
        /// EnsureHandle creates the HWND if it does not exist yet, so the hook can be added before
        /// the window is shown; the result is false only if the handle is still zero.
        /// </summary>
        private bool  AddHook ()
        {
            bool  hooked;
            IntPtr  handle;
            
            hooked = false;
            handle = this.EnsureHandle ();
            
            if (IntPtr.Zero != handle)
            {
                this.m_hwndSource = HwndSource.FromHwnd (handle);
                this.m_hwndSourceHook  = new HwndSourceHook (this.WpfWndProc);
                this.m_hwndSource.AddHook (this.m_hwndSourceHook);
                // When the HwndSource is disposed, HwndSourceDisposedCallback removes the same
                // hook delegate that was added here.
                this.m_hwndSource.Disposed += new EventHandler (this.HwndSourceDisposedCallback);
                
                hooked = true;
            }
            
            GC.KeepAlive (this);
            return hooked;
        }

        private IntPtr EnsureHandle ()
        {
            IntPtr  handle;
            handle = this.m_windowInteropHelper.EnsureHandle ();
            GC.KeepAlive (this);
            return handle;
        }

        private void  HwndSourceDisposedCallback(object sender, EventArgs args)
        {
            this.m_hwndSource.RemoveHook (this.m_hwndSourceHook);
            GC.KeepAlive (this);
        }

        /// <summary>
        /// Closing the window detaches the helper from the host, so there is no separate call for
        /// that.
        /// </summary>
        private void  ClosedEventHandler(object sender, EventArgs args)
        {
            this.Detach ();
        }

        /// <summary>
        /// LayoutUpdated fires many times, but the m_layoutUpdated flag lets the initial position
        /// and size be set only on the first pass.
        /// </summary>
        private void  LayoutUpdatedEventHandler(object sender, EventArgs args)
        {
            {
                if (!this.m_layoutUpdated)
                {
                    this.DetermineInitialPositionAndSize ();
                    this.m_layoutUpdated = true;
                }
            }
        }

        /// <summary>
        /// For embedded modal windows, sends WPF's rounded ActualWidth and ActualHeight to the
        /// host's native window so both sizes stay the same.
        /// </summary>
        private unsafe void  SizeChangedEventHandler(object sender, SizeChangedEventArgs args)
        {
            if (AttachmentType.EmbeddedModal == base.AttachmentType)
            {
                int  width;
                int  height;
                
                height = Convert.ToInt32(this.m_window.ActualHeight);
                width = Convert.ToInt32(this.m_window.ActualWidth);
                NativeMethods.mdlNativeWindow_setSize ((IntPtr)base.MSWindowPtr, width, height);
            }
            GC.KeepAlive (this);
        }

        /// <summary>
        /// Help can always run from this window once SetHelpInfo has added the binding.
        /// </summary>
        private void  CanHelpExecute(object sender, CanExecuteRoutedEventArgs args)
        {
            args.CanExecute = true;
            GC.KeepAlive (this);
        }

        /// <summary>
        /// Opens the stored topic with this window as owner and marks the command handled, so it
        /// does not reach parent bindings.
        /// </summary>
        private void  HelpExecuted(object sender, ExecutedRoutedEventArgs args)
        {
            string  helpTag;
            string  chmFile;
            
            helpTag = base.HelpTag;
            chmFile = base.ChmFile;
            HHInterop.HtmlHelp_DisplayTopic (this.Handle, chmFile, helpTag);
            args.Handled = true;
            GC.KeepAlive (this);
        }

        /// <summary>
        /// The disposing path runs DisposeManaged and the finalizer path runs DisposeUnmanaged; in
        /// both, finally makes sure the base Dispose still runs if the local cleanup throws.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose (bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.DisposeManaged ();
                }
                finally
                {
                    base.Dispose (true);
                }
                return;
            }
            try
            {
                this.DisposeUnmanaged ();
            }
            finally
            {
                base.Dispose (false);
            }
            return;
        }

        private void DisposeUnmanaged ()
        {
        }

        private void DisposeManaged ()
        {
        }
    }

    
    /// <summary>
    /// Adds to the window helper the handling of widgets drawn on a drawing view when the window is
    /// attached as an overlay.
    /// </summary>
    public class OverlayInteropHelper : WPFInteropHelper
        {
            /// <summary>
            /// Both maps are created by ViewOverlayAttached and hold each element and widget pair
            /// in both directions, so either side can be found from the other.
            /// </summary>
            private Dictionary<FrameworkElement, WPFRasterViewWidget>  m_elementToWidgetMap;
            private Dictionary<WPFRasterViewWidget, FrameworkElement>  m_widgetToElementMap;

            public OverlayInteropHelper (Window window)
                : base (window)
            {

            }

            /// <summary>
            /// Detaches from the host first, then from the view overlay.
            /// </summary>
            public override void  Detach ()
            {
                base.Detach ();
                this.DetachViewOverlay ();
            }

            public Dictionary<FrameworkElement, WPFRasterViewWidget> ElementToWidgetMap 
            {
                get
                {
                    return this.m_elementToWidgetMap;
                }
            }

            public  Dictionary<WPFRasterViewWidget, FrameworkElement> WidgetToElementMap 
            {
                get
                {
                    return this.m_widgetToElementMap;
                }
            }

            public IViewOverlay ViewOverlay
            {
                get
                {
                    return this.m_managedOverlay;
                }
            }

            public int OverlayViewIndex
            {
                get
                {
                 return m_overlayViewIndex;
                }
            }

            /// <summary>
            /// Wraps the element in a raster widget on the current overlay and records the pair in
            /// both maps, returning 0. If the window is not attached as an overlay or has no
            /// overlay, it returns 32768 and adds nothing. Adding the same element twice makes
            /// Dictionary.Add throw ArgumentException.
            /// </summary>
            public int AddViewWidget(FrameworkElement element)
            {
                if (AttachmentType.Overlay == base.AttachmentType && null != this.ViewOverlay)
                {
                    WPFRasterViewWidget  widget = new WPFRasterViewWidget(element, this.ViewOverlay, this.Window);
                    
                    this.m_elementToWidgetMap.Add (element, widget);
                    this.m_widgetToElementMap.Add (widget, element);
                    GC.KeepAlive (this);
                    return 0;
                }
                return 32768;
            }

            /// <summary>
            /// Asks the host to redraw the overlay of the view index stored for this helper and
            /// passes back the host's return code.
            /// </summary>
            public  int UpdateViewOverlay()
            {
                int result = NativeMethods.mdlView_updateOverlay (this.OverlayViewIndex);
                GC.KeepAlive (this);
                return result;
            }

            [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected  override void Dispose (bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        this.DisposeManaged ();
                    }
                    finally
                    {
                        base.Dispose (true);
                    }
                    return;
                }
                try
                {
                    this.DisposeUnmanaged ();
                }
                finally
                {
                    base.Dispose (false);
                }
                return;
            }

            private void DisposeUnmanaged ()
            {
            }

            /// <summary>
            /// Disposes every widget, then clears both maps; the null checks cover a helper whose
            /// overlay was never attached, so its maps were never created.
            /// </summary>
            private void DisposeManaged ()
            {
                if (null != this.m_elementToWidgetMap)
                {
                    foreach (WPFRasterViewWidget widget in this.m_elementToWidgetMap.Values)
                    {
                        if (null != widget)
                        {
                            ((IDisposable)widget).Dispose ();
                        }
                    }
                    
                    this.m_elementToWidgetMap.Clear ();
                }
                if (null != this.m_widgetToElementMap)
                {
                   this.m_widgetToElementMap.Clear ();
                }
                GC.KeepAlive (this);
            }

            /// <summary>
            /// Creates fresh, empty maps; derived classes that override this should call it so
            /// AddViewWidget has maps to fill.
            /// </summary>
            protected virtual  void ViewOverlayAttached()
            {
               this.m_elementToWidgetMap = new Dictionary<FrameworkElement, WPFRasterViewWidget>();
                this.m_widgetToElementMap = new Dictionary<WPFRasterViewWidget, FrameworkElement>();
            }        
    }

    /// <summary>
    /// Cdecl entry points exported by the host's ustation.dll; their signatures must match the
    /// native exports exactly.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Returns the display height factor that SetInitialPositionAndSize divides by; 0 and 1 are
        /// treated as no scaling.
        /// </summary>
        [DllImport ("ustation.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern double mdlNativeWindow_getDPIHeightFactor ();

        [DllImport ("ustation.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int mdlNativeWindow_setSize (IntPtr window, int width, int height);

        [DllImport ("ustation.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int mdlView_updateOverlay (int viewIndex);
    }
          
} // namespace Bentley.MstnPlatformNET.WPF
