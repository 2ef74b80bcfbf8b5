/*
 * Hosts WPF content as a dockable panel and turns docking and form notifications into WPF-style
 * events. A private DockableAdapter receives callbacks from the docking framework, records the
 * current dock position, and calls the window's protected On* methods, which raise the public
 * Docking, Docked, Undocking and Undocked events. Activate, Show, Hide and Close all go through
 * that adapter, with the window content preferred for Close, and they do nothing when it is
 * absent. SetHelpInfo stores a help file and topic and binds the Help, Undo and Redo commands.
 * SetAsOwner makes WPF child windows owned by, and optionally centred on, the adapter's native
 * window.
 */
using System;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Controls;

using MSWF = System.Windows.Forms;
using WindowsInterop = System.Windows.Interop;
using Bentley.MstnPlatformNET.WinForms;
using Bentley.MstnPlatformNET.GUI;
using Bentley.Windowing.Docking;
using System.Windows.Controls.Primitives;

namespace Bentley.MstnPlatformNET.WPF
    {
    /// <summary>
    /// Carries the dock position of a Docking or Docked notification. The value is fixed at
    /// construction and read-only afterwards.
    /// </summary>
    public class DockEventArgs : System.EventArgs
        {
        // members
        GuiDockPosition m_dockPosition;

        // operations
        public DockEventArgs (GuiDockPosition dockPosition)
            {
            m_dockPosition = dockPosition;
            }

        // properties
        public GuiDockPosition DockPosition
            {
            get
                {
                return m_dockPosition;
                }
            }
        }

    public partial class DockableWindow : HostedControl, IDisposable
        {
        #region member fields
        MSWF.Integration.ElementHost            m_elementHost;
        /// <summary>
        /// The adapter the docking framework notifies. Activate, Hide, Show, AutoOpen and
        /// SetAsOwner all check it for null and do nothing without it.
        /// </summary>
        DockableAdapter                         m_dockableAdapter;
        WinForms.Adapter                        m_adapter;
        /// <summary>
        /// When present, Close goes through this content instead of the adapter.
        /// </summary>
        Windowing.WindowContent                 m_windowContent;
        /// <summary>
        /// Help file and topic read by HelpExecuted. SetHelpInfo sets them, and so do the ChmFile
        /// and HelpTag properties.
        /// </summary>
        string                                  m_chmFile;
        string                                  m_helpTag;
        unsafe DockableWindowHolder*            m_holder;
        #endregion

        #region constructors 
        public DockableWindow()
            {
            // PreviewKeyDown tunnels from the root downward, so KeyEventHandler sees a key press
            // before the focused child element handles it.
            this.PreviewKeyDown += KeyEventHandler;

            // Under the dark theme the panel background is set to DimGray when the window is
            // constructed.
            if (Bentley.UI.Vendor.Wpf.App.BentleyApplication.IsDarkThemeApplied)
                Background = System.Windows.Media.Brushes.DimGray;
            }
        #endregion constructors

        #region virtual methods
        /// <summary>
        /// Does nothing when there is no adapter; otherwise it detaches the adapter from the host
        /// application.
        /// </summary>
        public override void Detach()
            {
            if (null != this.Adapter)
                this.Adapter.DetachFromMicroStation();
            }
        /// <summary>
        /// Each call appends three new CommandBindings and removes none, so calling it twice leaves
        /// two bindings per command. Help, Undo and Redo report CanExecute as true without any
        /// condition, so their default gestures such as F1 and Ctrl+Z reach these handlers whenever
        /// focus is inside the panel.
        /// </summary>
        public virtual void SetHelpInfo (string chmFile, string helpTag)
            {
            m_chmFile = chmFile;
            m_helpTag = helpTag;

            CommandBinding helpBinding = new CommandBinding(ApplicationCommands.Help);
            helpBinding.CanExecute += CanHelpExecute;
            helpBinding.Executed += HelpExecuted;
            CommandBindings.Add(helpBinding);

            CommandBinding undoBinding = new CommandBinding(ApplicationCommands.Undo);
            undoBinding.CanExecute += CanUndoExecute;
            undoBinding.Executed += UndoExecuted;
            CommandBindings.Add(undoBinding);

            CommandBinding redoBinding = new CommandBinding(ApplicationCommands.Redo);
            redoBinding.CanExecute += CanRedoExecute;
            redoBinding.Executed += RedoExecuted;
            CommandBindings.Add(redoBinding);
            }
        #endregion virtual methods

        #region overrides
        /// <summary>
        /// Returns true only when an adapter existed to activate; false tells the caller that
        /// nothing happened.
        /// </summary>
        public override bool Activate()
            {
            if (null != m_dockableAdapter)
                {
                m_dockableAdapter.Activate();
                return true;
                }

            return false;
            }

        /// <summary>
        /// The content is closed in preference to the adapter; the adapter is closed only when no
        /// content is attached, and with neither present the call does nothing.
        /// </summary>
        public override void Close()
            {
            if (null != m_windowContent)
                m_windowContent.Close();
            else if (null != m_dockableAdapter)
                m_dockableAdapter.Close();
            }

        public override void Hide()
            {
            if (null != m_dockableAdapter)
                m_dockableAdapter.Hide();
            }
        /// <summary>
        /// Showing alone leaves a minimized adapter minimized, so it is restored afterwards to make
        /// the panel actually visible.
        /// </summary>
        public override void Show()
            {
            if (null != m_dockableAdapter)
                {
                m_dockableAdapter.Show();

                if (MSWF.FormWindowState.Minimized == m_dockableAdapter.WindowState)
                    m_dockableAdapter.Restore();
                }
            }
            #endregion overrides

        #region events
        /// <summary>
        /// ContentCloseQuery is raised by ContentCloseForwarder. The docking events are raised by
        /// the On* methods below, with this window as sender; Docking and Docked carry a position,
        /// while the others carry plain EventArgs.
        /// </summary>
        public event Windowing.ContentCloseEventHandler ContentCloseQuery;
        public event DockEventHandler Docking;
        public event DockEventHandler Docked;
        public event System.EventHandler Undocking;
        public event System.EventHandler Undocked;
        public event System.EventHandler AutoHideChanging;
        public event System.EventHandler AutoHideChanged;
        #endregion events

        #region event handlers
        void ContentCloseForwarder (object sender, Windowing.ContentCloseEventArgs e)
            {
            // The same args object is passed on with this window as sender, so anything a
            // subscriber sets on it is seen by whoever raised the query.
            if (null != ContentCloseQuery)
                ContentCloseQuery (this, e);
            }
        /// <summary>
        /// This and the other converters turn Windows Forms form events into this control's
        /// OnActivated, OnClosed, OnClosing and OnDeactivated, replacing the Forms args with plain
        /// EventArgs.
        /// </summary>
        void ActivatedEventConverter (object sender, EventArgs args)
            {
            this.OnActivated(new EventArgs());
            }
        void ClosedEventConverter (object sender, MSWF.FormClosedEventArgs args)
            {
            this.OnClosed(new EventArgs());
            }
        void ClosingEventConverter (object sender, MSWF.FormClosingEventArgs formClosingEventArgs)
            {
            CancelEventArgs args = new CancelEventArgs (formClosingEventArgs.Cancel);
            this.OnClosing (args);
            formClosingEventArgs.Cancel = args.Cancel;
            }
        void DeactivateEventConverter (object sender, EventArgs args)
            {
            this.OnDeactivated (new EventArgs());
            }
        void CanHelpExecute(object sender, CanExecuteRoutedEventArgs args)
            {
            args.CanExecute = true;
            }
        void HelpExecuted(object sender, ExecutedRoutedEventArgs args)
            {
            // call application specific Help 
            string tag      = HelpTag;
            string chmFile  = ChmFile;
            // Opens HelpTag in ChmFile with the adapter's native handle as parent of the help
            // window. The values are read at each call, so later changes to ChmFile or HelpTag
            // take effect immediately.
            Bentley.MstnPlatformNET.GUI.HHInterop.HtmlHelp_DisplayTopic (this.m_dockableAdapter.Handle, chmFile, tag);
            // Marking the command handled stops it from routing on to outer elements.
            args.Handled = true;
            }
        /// <summary>
        /// Undo and Redo are always reported as available; what happens when they run is left to
        /// UndoExecuted and RedoExecuted.
        /// </summary>
        void CanUndoExecute(object sender, CanExecuteRoutedEventArgs args)
            {
            args.CanExecute = true;
            }
        void CanRedoExecute(object sender, CanExecuteRoutedEventArgs args)
            {
            args.CanExecute = true;
            }
        #endregion event handlers

        #region virtual properties
        /// <summary>
        /// Without an adapter the getter reports false and the setter is ignored, so a value
        /// assigned before the adapter exists is lost.
        /// </summary>
        protected override bool AutoOpen
            {
            get
                {
                bool autoOpen = false;
                if (null != m_dockableAdapter)
                    autoOpen = m_dockableAdapter.AutoOpen;

                return autoOpen;
                }
            set
                {
                if (null != m_dockableAdapter)
                    m_dockableAdapter.AutoOpen = value;
                }
            }
        /// <summary>
        /// Write-only, and ignored when there is no adapter.
        /// </summary>
        protected override string AutoOpenKeyin
            {
            set
                {
                if (null != m_dockableAdapter)
                    m_dockableAdapter.AutoOpenKeyin = value;
                }
            }
        #endregion virtual properties

        #region properties
        public Bentley.MstnPlatformNET.WinForms.Adapter Adapter
            {
            get
                {
                return (null != this.m_adapter) ? this.m_adapter : this.m_dockableAdapter;
                }
            set
                {
                this.m_adapter = value;
                }
            }
        /// <summary>
        /// Returns the position the adapter recorded at the last OnDocked, or None after
        /// OnUndocked. While Docking handlers run, it still shows the previous position.
        /// </summary>
        public Bentley.MstnPlatformNET.GUI.GuiDockPosition DockPosition
            {
            get
                {
                Bentley.MstnPlatformNET.GUI.GuiDockPosition dockPosition = m_dockableAdapter.DockPosition;
                return dockPosition;
                }
            }
        public System.Windows.Forms.Integration.ElementHost ElementHost
            {
            get
                {
                return m_elementHost;
                }
            }
        public Bentley.Windowing.WindowContent WindowContent
            {
            get
                {
                return m_windowContent;
                }
            }
        /// <summary>
        /// Setting this after SetHelpInfo changes the file opened by the next Help command, since
        /// SetHelpInfo only stores the value.
        /// </summary>
        public string ChmFile
            {
            get
                {
                return m_chmFile;
                }
            set
                {
                m_chmFile = value;
                }
            }
        /// <summary>
        /// Topic passed to the help viewer along with ChmFile, read fresh on every Help command.
        /// </summary>
        public string HelpTag
            {
            get
                {
                return m_helpTag;
                }
            set
                {
                m_helpTag = value;
                }
            }
        #endregion properties

        #region OnDocking, OnDocked, OnUndocking, OnUndocked, OnAutoHideChanging, OnAutoHideChanged
        /// <summary>
        /// Each On* method raises its event only if it has subscribers, with this window as sender.
        /// DockableAdapter calls the docking ones from its listener callbacks; as a nested class it
        /// can reach these protected members. Overrides can act before or instead of the
        /// subscribers.
        /// </summary>
        protected virtual void OnDocking( DockEventArgs e ) 
            { 
            if (null != Docking) 
                Docking(this, e); 
            } 
 
        protected virtual void OnDocked( DockEventArgs e ) 
            { 
            if (null != Docked) 
                Docked(this, e); 
            } 
 
        protected virtual void OnUndocking( EventArgs e ) 
            { 
            if (null != Undocking) 
                Undocking(this, e); 
            } 
 
        protected virtual void OnUndocked( EventArgs e ) 
            { 
            if (null != Undocked) 
                Undocked(this, e); 
            } 
 
        protected virtual void OnAutoHideChanging( EventArgs e ) 
            { 
            if (null != AutoHideChanging) 
                AutoHideChanging(this, e); 
            } 
 
        protected virtual void OnAutoHideChanged( EventArgs e ) 
            { 
            if (null != AutoHideChanged) 
                AutoHideChanged(this, e); 
            } 
        #endregion 

        #region miscellaneous
        /// <summary>
        /// Does nothing if child is null or no adapter exists. Ownership is set at the Win32 level
        /// through WindowInteropHelper because the owner is a native window rather than a WPF
        /// Window. This keeps the child above the panel and minimizes it together with the panel.
        /// </summary>
        public void SetAsOwner (Window child, bool centerChild)
            {
            if (null != child && null != this.Adapter)
                {
                //  To set the owner, get the IntPtr hwnd of the MSWindow
                IntPtr hwndOwner = this.Adapter.Handle;
                WindowsInterop.WindowInteropHelper interopOwner = new WindowsInterop.WindowInteropHelper(child);
                interopOwner.Owner = hwndOwner;
                if (centerChild)
                    {
                    // Manual placement stops WPF from positioning the child itself.
                    // CenterChildWindow is then hooked to SourceInitialized, which fires once the
                    // child's native window exists and before it is shown.
                    child.WindowStartupLocation = WindowStartupLocation.Manual;
                    child.SourceInitialized += new EventHandler(CenterChildWindow);
                    }
                }
            }
        #endregion miscellaneous

        #region IDisposable members
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
            }

        /// <summary>
        /// Explicit disposal runs Dispose(true), then suppresses finalization so the object is not
        /// finalized afterwards.
        /// </summary>
        public void Dispose() 
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }
        #endregion IDisposable members

        /// <summary>
        /// Receives docking, auto-hide and focus callbacks through its three listener interfaces.
        /// Dock changes update m_dockPosition and are forwarded to the window's On* methods, focus
        /// requests activate the adapter, and auto-hide expand and collapse are always allowed.
        /// </summary>
        [Bentley.UI.Attributes.DialogInformationAttribute (
            EnglishTitle="WPF DockableAdapter", 
            Status=Bentley.UI.Attributes.DialogInformationStatus.Undocumented, 
            SourceFile="$Source: mstn/mscore/clr/MicroStation/WPF/DockableWindow.h $")]
        private class DockableAdapter : WinForms.Adapter, IDockChangeListener, IAutoHideListener, IFocusListener
            {
            // members
            DockableWindow                          m_dockableWindow;
            /// <summary>
            /// Last position reported through OnDocked. It is reset to None by OnUndocked and is
            /// not touched by OnDocking.
            /// </summary>
            Bentley.MstnPlatformNET.GUI.GuiDockPosition    m_dockPosition;

            // operations
            public DockableAdapter (DockableWindow window)
                {
                try   
                    {
                    m_dockableWindow = window;
                    }
                catch
                    {
                    this.Dispose (true);
                    }
                }

            // properties
            public Bentley.MstnPlatformNET.GUI.GuiDockPosition DockPosition
                {
                get
                    {
                    return m_dockPosition;
                    }
                }

            #region IDockChangeListener Members
            public void OnDocking (System.Windows.Forms.Control newParent, System.Windows.Forms.DockStyle where)
                {
                // Announces the coming position without storing it, so DockPosition still returns
                // the old value while Docking handlers run.
                Bentley.MstnPlatformNET.GUI.GuiDockPosition dockPosition = DockStyleToDockPosition (where);
                m_dockableWindow.OnDocking (new DockEventArgs (dockPosition));
                }
            public void OnDocked (System.Windows.Forms.Control newParent, System.Windows.Forms.DockStyle where)
                {
                Bentley.MstnPlatformNET.GUI.GuiDockPosition dockPosition = DockStyleToDockPosition (where);
                // Stored before Docked is raised, so handlers already read the new position.
                // Example: DockStyle.Left stores Left, and Docked then reports Left.
                m_dockPosition = dockPosition;
                m_dockableWindow.OnDocked (new DockEventArgs (dockPosition));
                }
            public void OnUndocking (System.Windows.Forms.Control newParent)
                {
                m_dockableWindow.OnUndocking (new System.EventArgs());
                }
            public void OnUndocked (System.Windows.Forms.Control newParent)
                {
                // Reset before Undocked is raised, so handlers see None.
                m_dockPosition = Bentley.MstnPlatformNET.GUI.GuiDockPosition.None;
                m_dockableWindow.OnUndocked (new System.EventArgs());
                }
            public void OnParentClosing (System.ComponentModel.CancelEventArgs e)
                {
                }
            #endregion

            #region IAutoHideListener Members
            public void OnAutoHideChanging (Bentley.Windowing.Docking.AutoHideState autoHideState)
                {
                }
            public void OnAutoHideChanged(Bentley.Windowing.Docking.AutoHideState autoHideState)
                {
                }
            /// <summary>
            /// Both checks return true unconditionally, so the panel may always expand from and
            /// collapse into auto-hide.
            /// </summary>
            public virtual bool IsAutoHideAllowedToExpand()
                {
                return true;
                }
            public virtual bool IsAutoHideAllowedToCollapse()
                {
                return true;
                }
            #endregion

            #region IFocusListener Members
            public virtual void SetFocus()
                {
                // base.Activate is the Forms Adapter's own activation, not the window's Activate
                // override, so a focus request brings this adapter forward directly.
                base.Activate();
                }
            public virtual void RemoveFocus()
                {
                }
            #endregion
               
            #region private methods
            /// <summary>
            /// Maps the four edge styles one to one; any other style, such as Fill or None, falls
            /// through to GuiDockPosition.None. Example: DockStyle.Fill gives None, so a panel that
            /// fills its parent reports as not docked to an edge.
            /// </summary>
            GuiDockPosition DockStyleToDockPosition (System.Windows.Forms.DockStyle where)
                {
                Bentley.MstnPlatformNET.GUI.GuiDockPosition dockPosition = GuiDockPosition.None;
                switch (where)
                    {
                    case System.Windows.Forms.DockStyle.Top:
                        dockPosition = GuiDockPosition.Top;
                        break;
                    case System.Windows.Forms.DockStyle.Bottom:
                        dockPosition = GuiDockPosition.Bottom;
                        break;
                    case System.Windows.Forms.DockStyle.Left:
                        dockPosition = GuiDockPosition.Left;
                        break;
                    case System.Windows.Forms.DockStyle.Right:
                        dockPosition = GuiDockPosition.Right;
                        break;
                    }

                return dockPosition;
                }
            #endregion
            }
        }
    }
