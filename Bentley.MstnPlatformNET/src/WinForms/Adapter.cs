#region usings
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using System.Drawing;
using Bentley.MicroStation;
using Bentley.MicroStation.InteropServices;
using Bentley.MstnPlatformNET.GUI;
using Bentley.ResourceManagement;
using Bentley.UI;
using Bentley.UI.Attributes;
using Bentley.UI.Mixins;
using Bentley.MstnPlatformNET.Diagnostics;
#endregion

namespace Bentley.MstnPlatformNET.WinForms
{
    public partial class Adapter : TraceForm
    {
        #region members

        /// <summary>
        /// Shorthand for the host COM application object supplied by Utils.
        /// </summary>
        public static Bentley.Interop.MicroStationDGN.Application Mstn
        {
            get { return Utils.ComApp; }
        }

        #region IsFirstLoad
        // This function is necessary as Address(Adapter::SecondaryDialogHook) returns different values when called repeatedly in the main or related dlls.
        public static bool IsFirstLoad(string attachName)
        {
            return IsFirstLoad(attachName, typeof(Adapter), (string)null);
        }
        #endregion

        #region SaveCurrentPosition

        /// <summary>
        /// Does nothing unless the form was attached with host positioning enabled and is still
        /// attached.
        /// </summary>
        public unsafe void SaveCurrentPosition()
        {
            if (m_useMicroStationPositioning)
            {
                IntPtr hwnd = MSWinIntPtr;
                if (IntPtr.Zero != hwnd)
                {
                    Module1.mdlNativeWindow_savePosition(MSWindowPtr);
                }
            }
            // make sure framework keeps us around
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Zero whenever the form is not attached. Most native calls below check it first.
        /// </summary>
        IntPtr m_msWindowPtr = IntPtr.Zero;
        bool m_useMicroStationPositioning = false;

        //Property to point MSWindow Structure
        public IntPtr MSWinIntPtr
        {
            get { return m_msWindowPtr; }
        }

        #endregion

        #region AttachingToHost Event Stuff

        public event AttachingToHostEventHandler AttachingToHost;

        /// <summary>
        /// raises the AttachingToHost event
        /// </summary>
        protected void raise_AttachingToHost(Object sender, AttachingToHostEventArgs e)
        {
            // Copy to a temporary variable to be thread-safe.
            AttachingToHostEventHandler tempRef = AttachingToHost;
            if (tempRef != null)
                tempRef(sender, e);
        }
        #endregion

        #region DetachingFromHost Event Stuff

        public event EventHandler DetachingFromHost;


        /// <summary>
        /// raises the DetachingFromHost event
        /// </summary>
        protected void raise_DetachingFromHost(Object sender, EventArgs e)
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler tempRef = DetachingFromHost;
            if (tempRef != null)
                tempRef(sender, e);
        }
        #endregion

        #region HostDestroyed Event Stuff

        public event EventHandler HostDestroyed;


        /// <summary>
        /// raises the HostDestroyed event
        /// </summary>
        protected void raise_HostDestroyed(Object sender, EventArgs e)
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler tempRef = HostDestroyed;
            if (tempRef != null)
                tempRef(sender, e);
        }
        #endregion

        #region WindowStateChanging Event Stuff

        public event WindowStateChangingEventHandler WindowStateChanging;


        /// <summary>
        /// raises the WindowStateChanging event
        /// </summary>
        protected void raise_WindowStateChanging(Object sender, WindowStateChangingEventArgs e)
        {
            // Copy to a temporary variable to be thread-safe.
            WindowStateChangingEventHandler tempRef = WindowStateChanging;
            if (tempRef != null)
                tempRef(sender, e);
        }
        #endregion

        #endregion

        #region constructor / destructor

        /// <summary>
        /// If any step fails, the form is disposed in the finally block so that a partly built form
        /// does not linger. The native callback block is allocated with Module1.@new and released
        /// there again if wrapping it fails, so its memory is never left unowned.
        /// </summary>
        public Adapter()
            :
            base()
        {
            bool initialized = false;
            try
            {
                // The weak reference is created first, so that Collected() can later tell whether
                // this instance is still alive.
                SetWeakReference();

                // The hook delegate is kept in a field so the garbage collector cannot reclaim it
                // while native code still holds a function pointer built from it.
                m_hookProc = this.SecondaryDialogHook;

                // gotta set the default title here, because TraceForm puts it's own default up
                this.Text = ADAPTER_FORM_TEXT;

                // initialize defaults here
                m_addInLifetime = null;
                m_bModal = false;       // default to modeless window
                m_bAbsolutePosition = false;    // default to NOT absolute position
                m_bAllowTransparency = true;
                m_bForwardFunctionKeys = true;
                m_bForwardF1Key = true;
                m_bWindowIconFromIconName = true;
                m_bUseHostSize = true;

                // prevent forms from appearing in WinXP taskbar
                ShowInTaskbar = false;

                unsafe
                {
                    AdapterCallbacks* pCallbacks = (AdapterCallbacks*)Module1.@new((ulong)sizeof(AdapterCallbacks));
                    bool constructed = false;
                    AdapterCallbacks* callbacks;
                    try
                    {
                        // If the allocation returns null, callbacks stays null and m_nwCallbacks
                        // ends up null without raising an exception.
                        callbacks = (pCallbacks != null) ? Module1.wv(pCallbacks, this) : null;
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed) Module1.delete(pCallbacks, (ulong)sizeof(AdapterCallbacks));
                    }
                    m_nwCallbacks = callbacks;
                }

                GC.KeepAlive(this);
                initialized = true;
            }
            finally
            {
                if (!initialized)
                    base.Dispose(true);
            }
        }

        public bool Finalizing
        {
            // True only when Dispose(false) runs from the finalizer. m_disposing is set only on
            // the Dispose(true) path, and m_inDisposeMethod must be set somewhere else for this to
            // ever be true.
            get { return m_inDisposeMethod && !m_disposing; }
        }

        #endregion

        #region addin lifetime

        internal IMatchLifetime OwnerAddIn
        {
            get { return m_addInLifetime; }
        }

        #endregion

        #region weak reference stuff

        /// <summary>
        /// The GCHandle pins this form as a root while it is attached to the host, which holds it
        /// only by native pointer. LetDie must be called on every detach path, or the form is never
        /// collected.
        /// </summary>
        void KeepAlive()
        {
            if (!m_handle.IsAllocated)
                m_handle = GCHandle.Alloc(this);
        }

        void LetDie()
        {
            if (m_handle.IsAllocated)
                m_handle.Free();
        }

        void SetWeakReference()
        {
            if (null == m_weakReference)
                m_weakReference = new WeakReference(this);
        }

        bool Collected()
        {
            // False when no weak reference exists, so a form without one is never reported as
            // collected.
            return m_weakReference != null && !m_weakReference.IsAlive;
        }

        GCHandle m_handle;
        WeakReference m_weakReference;
        #endregion

        #region attach / detach

        #region AttachAsTopLevelForm

        /// <summary>
        /// Attaches to MicroStation as a top-level tool window.
        /// Subclass(s) should override this method to get the callbacks.
        /// </summary>
        public virtual void AttachAsTopLevelForm(IMatchLifetime addIn, bool useMicroStationPositioning, string name)
        {
            AttachLifetimeToAddIn(addIn);

            // m_attaching marks the attach in progress. It is not reset if DoAttach throws.
            m_attaching = true;
            DoAttach(useMicroStationPositioning, AttachmentType.Peer, name);
            m_attaching = false;
        }

        /// <summary>
        /// Picks a window name in priority order: the help tag, then Name, then Text. Name and Text
        /// are used only if they differ from ADAPTER_FORM_TEXT. If none qualifies, the empty string
        /// is passed.
        /// </summary>
        public virtual void AttachAsTopLevelForm(IMatchLifetime addIn, bool useMicroStationPositioning)
        {
            string windowName = "";
            if (m_helpTag != null && m_helpTag.Length > 0)
                windowName = m_helpTag;
            else if (!string.IsNullOrEmpty(this.Name) && this.Name != ADAPTER_FORM_TEXT)
                windowName = this.Name;
            else if (this.Text != ADAPTER_FORM_TEXT)
                windowName = this.Text;

            AttachAsTopLevelForm(addIn, useMicroStationPositioning, windowName);
        }
        #endregion

        #region DetachFromMicroStation

        /// <summary>
        /// m_detaching is a counter rather than a flag, because DetachTopLevelForm increments it
        /// again inside this call. It must return to zero on every path, which the finally block
        /// guarantees. Each of the three detach steps returns without effect unless
        /// m_attachmentType matches its kind, so calling this on an unattached form does nothing.
        /// </summary>
        public virtual void DetachFromMicroStation()
        {
            m_detaching++;

            try
            {
                DetachFromToolSettings();
                DetachTopLevelForm();
                DetachFromPopupWindow();
            }
            finally
            {
                m_detaching--;
            }
        }

        #endregion

        #region Minimize

        public virtual void Minimize()
        {
            unsafe
            {
                if (MSWinIntPtr != IntPtr.Zero)
                {
                    Module1.mdlNativeWindow_minimize(MSWindowPtr);
                }
            }
            // make sure framework keeps us around
            GC.KeepAlive(this);
        }

        #endregion

        #region Maximize

        public virtual void Maximize()
        {
            unsafe
            {
                if (MSWinIntPtr != IntPtr.Zero)
                {
                    Module1.mdlNativeWindow_maximize(MSWindowPtr);
                }
            }
            // make sure framework keeps us around
            GC.KeepAlive(this);
        }

        #endregion

        #region Restore

        public virtual void Restore()
        {
            unsafe
            {
                if (MSWinIntPtr != IntPtr.Zero)
                {
                    Module1.mdlNativeWindow_restore(MSWindowPtr);
                }
            }
            // make sure framework keeps us around
            GC.KeepAlive(this);
        }

        #endregion

        #region AttachmentType

        AttachmentType m_attachmentType = AttachmentType.None;

        public AttachmentType AttachmentType
        {
            get { return m_attachmentType; }
        }
        #endregion

        #region GetLongName

        public string GetLongName()
        {
            string strRet = this.GetType().ToString();
            string subString = this.Name;
            if (null != subString && subString.Length > 0)
            {
                strRet += ("." + subString);
            }
            return strRet;
        }
        #endregion

        #endregion

        #region key/value properties

        #region Modal

        public virtual bool Modal
        {
            // Also true when WinForms shows the form through ShowDialog, even if the Modal setter
            // was never used.
            get { return (m_bModal || base.Modal); }
            set { m_bModal = value; }
        }
        #endregion

        #region AbsolutePosition

        public virtual bool AbsolutePosition
        {
            get { return m_bAbsolutePosition; }
            set { m_bAbsolutePosition = value; }
        }
        #endregion

        #region AutoOpen

        /// <summary>
        /// Reads from the native window when attached and otherwise returns the last value set. The
        /// setter caches the value first, so a value set before attach is kept. Setting it while
        /// unattached also trips a debug assertion.
        /// </summary>
        public virtual bool AutoOpen
        {
            get
            {
                unsafe
                {
                    if (m_msWindowPtr != IntPtr.Zero)
                        m_bAutoOpen = Module1.mdlNativeWindow_isAutoOpen(MSWindowPtr);
                }
                // make sure framework keeps us around
                GC.KeepAlive(this);
                return m_bAutoOpen;
            }
            set
            {
                m_bAutoOpen = value;
                unsafe
                {
                    if (m_msWindowPtr != IntPtr.Zero)
                        Module1.mdlNativeWindow_setAutoOpen(MSWindowPtr, value);
                    else
                        Debug.Assert(false, "AutoOpen::set - null m_msWindowPtr");
                }

                // make sure framework keeps us around
                GC.KeepAlive(this);
            }
        }
        #endregion

        #region AutoOpenDeferred

        public virtual bool AutoOpenDeferred
        {
            set
            {
                unsafe
                {
                    if (m_msWindowPtr != IntPtr.Zero)
                        Module1.mdlNativeWindow_setAutoOpenDeferred(MSWindowPtr, value);
                    else
                        Debug.Assert(false, "AutoOpenDeferred::set - null m_msWindowPtr");
                }

                // make sure framework keeps us around
                GC.KeepAlive(this);
            }
        }
        #endregion

        #region NETDockable

        public virtual bool NETDockable
        {
            set
            {
                unsafe
                {
                    if (m_msWindowPtr != IntPtr.Zero)
                        Module1.mdlNativeWindow_setNETDockable(MSWindowPtr, value);
                }
                // make sure framework keeps us around
                GC.KeepAlive(this);
            }
        }
        #endregion

        #region NETDocked

        public virtual bool NETDocked
        {
            set
            {
                unsafe
                {
                    if (m_msWindowPtr != IntPtr.Zero)
                        Module1.mdlNativeWindow_setNETDocked(MSWindowPtr, value);
                }
                // make sure framework keeps us around
                GC.KeepAlive(this);
            }
        }
        #endregion

        #region AllowTransparency

        /// <summary>
        /// Like AutoOpen: the host's value replaces the cached one whenever a native window exists.
        /// The constructor default is true.
        /// </summary>
        public virtual bool AllowTransparency
        {
            get
            {
                unsafe
                {
                    if (m_msWindowPtr != IntPtr.Zero)
                        m_bAllowTransparency = Module1.mdlNativeWindow_getAllowTransparency(MSWindowPtr);
                }

                // make sure framework keeps us around
                GC.KeepAlive(this);
                return m_bAllowTransparency;
            }
            set
            {
                m_bAllowTransparency = value;
                unsafe
                {
                    if (m_msWindowPtr != IntPtr.Zero)
                    {
                        Module1.mdlNativeWindow_setAllowTransparency(MSWindowPtr, value);
                    }
                }
                // make sure framework keeps us around
                GC.KeepAlive(this);
            }
        }

        #endregion

        #region ForwardFunctionKeys

        public virtual bool ForwardFunctionKeys
        {
            get { return m_bForwardFunctionKeys; }
            set { m_bForwardFunctionKeys = value; }
        }
        #endregion

        #region ForwardF1Key

        public virtual bool ForwardF1Key
        {
            get { return m_bForwardF1Key; }
            set { m_bForwardF1Key = value; }
        }
        #endregion

        #region WindowIconFromIconName

        public virtual bool WindowIconFromIconName
        {
            get { return m_bWindowIconFromIconName; }
            set { m_bWindowIconFromIconName = value; }
        }
        #endregion

        #region HostClientSize

        public virtual Size HostClientSize
        {
            get
            {
                return m_hostClientSize;
            }
        }

        #endregion

        #region IconName

        /// <summary>
        /// Returns "Blank" whenever the host reports no system menus, whatever m_iconName holds.
        /// </summary>
        public virtual string IconName
        {
            get
            {
                unsafe
                {
                    if (Module1.mdlNativeWindow_noSystemMenus())
                    {
                        GC.KeepAlive(this);
                        return "Blank";
                    }
                }
                GC.KeepAlive(this);
                return m_iconName;
            }
        }
        #endregion

        #region StopUndock

        public virtual bool StopUndock
        {
            get { return m_bStopUndock; }
            set { m_bStopUndock = value; }
        }

        #endregion

        #region StopGradientBackground

        public virtual bool StopGradientBackground
        {
            get { return m_bStopGradientBackground; }
            set { m_bStopGradientBackground = value; }
        }

        #endregion

        #region ForceDockTop

        public virtual bool ForceDockTop
        {
            get { return m_bForceDockTop; }
            set { m_bForceDockTop = value; }
        }

        #endregion

        #region UseHostSize

        public virtual bool UseHostSize
        {
            get { return m_bUseHostSize; }
            set { m_bUseHostSize = value; }
        }

        #endregion


        #region SetHelpInfo

        public void SetHelpInfo(int helpInfo)
        {
            unsafe
            {
                if (MSWinIntPtr != IntPtr.Zero)
                {
                    Module1.mdlNativeWindow_setHelpInfo(MSWindowPtr, (UInt32)helpInfo);
                }
            }
            // make sure framework keeps us around
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Also sets ForwardF1Key to false, so F1 reaches ShowHelp_Click instead of the host. Any
        /// earlier handler is removed first, so help is shown once however often this is called.
        /// </summary>
        public void SetHelpInfo(string chmFile, string helpTag)
        {
            m_chmFile = chmFile;
            m_helpTag = helpTag;
            HelpRequested -= new HelpEventHandler(ShowHelp_Click);
            HelpRequested += new HelpEventHandler(ShowHelp_Click);
            ForwardF1Key = false;
        }
        #endregion

        #region CloseModeless

        /// <summary>
        /// Closes the modeless dialog box.  This is called by MicroStation when the user closes a dialog.
        /// </summary>
        /// <returns>true if form could be closed.</returns>
        public bool CloseModeless()
        {
            this.Close();
            return true;
        }
        #endregion

        #region CloseModal

        /// <summary>
        /// Returns false without closing when the form is not modal. Any host button not listed in
        /// the switch maps to Cancel, and YESTOALL maps to Yes.
        /// </summary>
        public bool CloseModal(int actionButtonValue)
        {
            // This is called by MicroStation when the user closes a modal dialog such as by clicking the X box
            // or pressing the Escape key.  The actionButtonValue might have informtion but the dialog result
            // can always be set to cancel.  We don't have the informtion about the default button here.
            // I believe we need to be prepared to act upon these values but this won't always work.
            // Typically it is best to use the base adapter and manage your dialogs using AddinDialog calls.
            if (Modal)
            {
                switch (actionButtonValue)
                {
                    case ((int)MicroStation.DialogButton.DIALOGBUTTON_OK):
                        this.DialogResult = DialogResult.OK;
                        break;
                    case ((int)MicroStation.DialogButton.DIALOGBUTTON_CANCEL):
                        this.DialogResult = DialogResult.Cancel;
                        break;
                    case ((int)MicroStation.DialogButton.DIALOGBUTTON_YES):
                    case ((int)MicroStation.DialogButton.DIALOGBUTTON_YESTOALL):
                        this.DialogResult = DialogResult.Yes;
                        break;
                    case ((int)MicroStation.DialogButton.DIALOGBUTTON_NO):
                        this.DialogResult = DialogResult.No;
                        break;
                    case ((int)MicroStation.DialogButton.DIALOGBUTTON_RETRY):
                        this.DialogResult = DialogResult.Retry;
                        break;
                    default:
                        this.DialogResult = DialogResult.Cancel;
                        break;
                }
                // assume that we can't be refused
                this.Close();
                return true;
            }
            return false;
        }

        #endregion

        #region WindowStateChanging

        /// <summary>
        /// The host is told to change state before subscribers hear about it. The native pointer is
        /// used without a null check, so this is meant for attached forms only.
        /// </summary>
        public virtual void OnWindowStateChanging(WindowStateChangingEventArgs e)
        {
            unsafe
            {
                if (FormWindowState.Minimized == e.NewState)
                {
                    Module1.mdlNativeWindow_minimize(this.MSWindowPtr);
                }
                else if (FormWindowState.Maximized == e.NewState)
                {
                    Module1.mdlNativeWindow_maximize(this.MSWindowPtr);
                }
                else if (FormWindowState.Normal == e.NewState)
                {
                    Module1.mdlNativeWindow_restore(this.MSWindowPtr);
                }
            }
            raise_WindowStateChanging(this, e);

            // make sure framework keeps us around
            GC.KeepAlive(this);
        }
        #endregion

        #endregion

        #region destructor behaviors

        bool m_disposing;
        bool m_inDisposeMethod;

        /// <summary>
        /// Lets the finally blocks below still run base.Dispose when freeing native resources
        /// raises a corrupted-state exception such as an access violation.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool bDisposing)
        {
            // The managed path sets m_disposing before freeing native resources, so Finalizing
            // reads false during an explicit Dispose.
            if (bDisposing)
            {
                try
                {
                    Finalize_Managed_Resources();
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
                    Finalize_Unmanaged_Resources();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        void Finalize_Managed_Resources()
        {
            m_disposing = true;
            FreeNativeResources();
        }

        void Finalize_Unmanaged_Resources()
        {
            FreeNativeResources();
        }

        #endregion

        #region supporting methods used by / accessed by MSWindow

        /// <summary>
        /// accessor for m_inMicroStationProcess member
        /// </summary>
        protected bool InMicroStationProcess
        {
            get
            {
                // The result is cached as a tri-state: 0 means not yet checked, 1 means inside the
                // host, -1 means outside.
                if (0 == m_inMicroStationProcess)
                {
                    int value = 1;
                    if (!ProcessInformation.IsMicroStation)
                        value = -value;
                    m_inMicroStationProcess = value;
                }
                return m_inMicroStationProcess > 0 ? true : false;
            }
        }

        #region DetachTopLevelForm

        protected virtual void DetachTopLevelForm()
        {
            if (m_attachmentType == AttachmentType.Peer)       // verify that this window is top-level form
            {
                // While the finalizer is running, the add-in's weak list is left untouched. The
                // add-in object may already be collected at that point.
                if (!Finalizing)
                    DetachLifetimeFromAddIn();

                m_detaching++;
                try
                {
                    this.DoDetach();
                }
                finally
                {
                    m_detaching--;
                }
            }
        }
        #endregion

        #region DetachFromPopupWindow

        protected virtual void DetachFromPopupWindow()
        {
            if (m_attachmentType == AttachmentType.Popup)       // verify that this is a popup 
            {
                if (!Finalizing)
                    DetachLifetimeFromAddIn();
                // Order matters: hide, put the border back, detach native content, then unparent,
                // and only after that clear the pointer. detachContent needs the pointer to still
                // be set.
                this.Hide();                        // hide form
                RestoreBorder();

                unsafe
                {
                    Module1.mdlNativeWindow_detachContent(this.MSWindowPtr);
                }
                this.Parent = null;                 // detach from peer
                m_attachmentType = AttachmentType.None;                        // set to not attached
                this.SetMSWinIntPtr(System.IntPtr.Zero);           // clear the pointer
                LetDie();

                GC.KeepAlive(this);
            }
        }
        #endregion

        #region DetachGuiDockable

        protected virtual void DetachGuiDockable()
        {
            if (m_attachmentType == AttachmentType.GuiDockable)       // verify that this is a GUI dockable
            {
                if (!Finalizing)
                    DetachLifetimeFromAddIn();
                this.Hide();                        // hide form
                RestoreBorder();
                unsafe
                {
                    // The pointer is copied to a local before it is cleared, because closeMSWindow
                    // is called after SetMSWinIntPtr(Zero) and still needs the window.
                    MSWindow* pMsWindow = MSWindowPtr;                       // get MS window ptr
                    Module1.mdlNativeWindow_detachContent(pMsWindow);

                    this.Parent = null;                 // detach from peer
                    m_attachmentType = AttachmentType.None;                        // set to not attached

                    SetMSWinIntPtr(System.IntPtr.Zero);           // clear the pointer
                    Module1.mdlNativeWindow_closeMSWindow(pMsWindow, true, HideReasonCode.REASON_CLOSE, false);
                    // After the dock closes, the host lays out its application area again to fill
                    // the gap.
                    Module1.mdlNativeWindow_organizeApplicationArea();
                }

                LetDie();

                GC.KeepAlive(this);
            }
        }
        #endregion

        #region SetActivated

        protected virtual void SetActivated()
        {
            unsafe
            {
                if (MSWinIntPtr != IntPtr.Zero)
                {
                    Module1.mdlNativeWindow_onMouseActivate(MSWindowPtr, 0, 0);
                }
            }
            // make sure framework keeps us around
            GC.KeepAlive(this);
        }

        #endregion

        #region IsResizeable

        /// <summary>
        /// returns true iff this window should consider itself resizeable
        /// </summary>
        protected virtual bool IsResizeable()
        {
            return (this.FormBorderStyle == FormBorderStyle.Sizable ||
                this.FormBorderStyle == FormBorderStyle.SizableToolWindow);
        }

        #endregion

        #region ComputeInitialPopupLocationOverride

        /// <summary>
        /// allows subclasses with customized docking and positioning behavior to override
        /// the default positioning of the window when it is first created by the host
        /// </summary>
        protected virtual Point ComputeInitialPopupLocationOverride(Point proposedLocation)
        {
            return Point.Empty;
        }


        #endregion

        #region OnXXXX and Event Handlers
        /// <summary>
        /// Fires the Activated event. We need to do this to let
        /// MicroStation know that we are active.
        /// </summary>
        protected override void OnActivated(EventArgs v)
        {
            base.OnActivated(v);
            SetActivated();
        }

        protected override void OnGotFocus(EventArgs v)
        {
            base.OnGotFocus(v);
            unsafe
            {
                if (MSWinIntPtr != IntPtr.Zero)
                {
                    Module1.mdlNativeWindow_onSetFocus(MSWindowPtr, 0);
                }
            }
            // make sure framework keeps us around
            GC.KeepAlive(this);
        }

        protected override void OnHandleCreated(EventArgs args)
        {
            // Registers with the host window list only once per attachment; m_inWindowsList
            // prevents a second add when the handle is recreated. The native handle is re-sent
            // every time, because a recreated form has a new HWND.
            if (m_attachmentType == AttachmentType.Peer && IntPtr.Zero != MSWinIntPtr)
            {
                if (!m_inWindowsList)
                {
                    unsafe
                    {
                        Module1.mdlNativeWindow_addToWindowList(MSWindowPtr);
                    }
                    m_inWindowsList = true;
                }
                IntPtr handle = Handle;
                unsafe
                {
                    // The HWND is passed as a 64-bit integer cast to void*, which assumes a 64-bit
                    // process.
                    Module1.mdlNativeWindow_nativeWindowHandleSet(MSWindowPtr, 0, (void*)handle.ToInt64());
                }
            }
            base.OnHandleCreated(args);
            // make sure framework keeps us around
            GC.KeepAlive(this);
        }

        protected override void OnHandleDestroyed(EventArgs args)
        {
            // m_detaching is above zero while DetachFromMicroStation or DetachTopLevelForm is
            // running. In that case DoDetach already removes the window from the list and saves
            // its position, so this block runs only when the handle goes away outside a detach,
            // for example when a handle is recreated.
            if (m_detaching <= 0 && m_attachmentType == AttachmentType.Peer)
            {
                m_inWindowsList = false;
                unsafe
                {
                    Module1.mdlNativeWindow_removeFromWindowList(MSWindowPtr);
                }
                // Position is saved before the native handle is cleared, while the host can still
                // read it.
                SaveCurrentPosition();
                unsafe
                {
                    Module1.mdlNativeWindow_nativeWindowHandleSet(MSWindowPtr, 0, null);
                }
            }

            base.OnHandleDestroyed(args);

            // make sure framework keeps us around
            GC.KeepAlive(this);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            unsafe
            {
                // A suspended tool-settings pane is not synced, because while suspended the host
                // pane can report a zero size and would hide the form.
                if (AttachmentType.ToolSettings == m_attachmentType && Module1.mdlNativeWindow_isToolSuspended())
                {
                    // make sure framework keeps us around
                    GC.KeepAlive(this);
                    return;
                }

                // Visibility is pushed to the host only for top-level attachments. Hosted kinds
                // follow their container.
                if (m_msWindowPtr != IntPtr.Zero && AttachmentType.Peer == m_attachmentType)
                {
                    Module1.mdlNativeWindow_setVisible(MSWindowPtr, Visible);
                }
            }
            // make sure framework keeps us around
            GC.KeepAlive(this);
        }

        /// <summary>
        /// This notification is fired whenever the hosted window's
        /// size changes. This is caused by a call to SetPos. Note
        /// that we support resizing the window even if it is not resizable by the user.
        /// This is because we will get this call if the window is hosted in a controlbar.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            // Only tool-settings attachments push their size to the host. The other kinds take
            // their size from the host in OnHostResize.
            if (m_attachmentType == AttachmentType.ToolSettings)
            {
                unsafe
                {
                    Module1.mdlNativeWindow_setSize(MSWindowPtr, this.Width, this.Height);
                }
            }

            base.OnSizeChanged(e);
            // make sure framework keeps us around
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Closing always detaches from the host, so a closed form never keeps a native window or
        /// an add-in registration.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            this.DetachFromMicroStation();
            base.OnFormClosed(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Saves the five chrome settings before stripping them. RestoreBorder puts back exactly
        /// these five, so a call to it without an earlier RemoveBorder restores the field defaults:
        /// no border, no boxes, grip hidden.
        /// </summary>
        protected void RemoveBorder()
        {
            m_saveMaximizeBox = MaximizeBox;
            m_saveMinimizeBox = MinimizeBox;
            m_saveFormBorderStyle = FormBorderStyle;
            m_saveShowInTaskbar = ShowInTaskbar;
            m_saveSizeGripStyle = SizeGripStyle;

            MaximizeBox = false;
            MinimizeBox = false;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
        }

        protected void RestoreBorder()
        {
            MaximizeBox = m_saveMaximizeBox;
            MinimizeBox = m_saveMinimizeBox;
            FormBorderStyle = m_saveFormBorderStyle;
            ShowInTaskbar = m_saveShowInTaskbar;
            SizeGripStyle = m_saveSizeGripStyle;
        }

        protected virtual void OnHostUpdate()
        {
            unsafe
            { // Apparently when pane it has 0 origin and height 0 in such case we got no updates, but it was 'invisible'
                if (AttachmentType.ToolSettings == m_attachmentType && Module1.mdlNativeWindow_isToolSuspended())
                {
                    // make sure framework keeps us around
                    GC.KeepAlive(this);
                    return;
                }

                Invalidate();
                Update();
                // Dont know why we need this, so this HACK blocks propagation of WMs (horizontal sroll)
                if (AttachmentType.GuiDockable == m_attachmentType)
                {
                    IntPtr hWnd = Handle;
                    // Posts the private message 0x564 to this form's own window. Only dockable
                    // attachments do this.
                    Module1.PostMessageA((HWND__*)hWnd.ToPointer(), (uint)0x564/*WM_TBN_HACK*/, 0, 0);
                }
            }
            // make sure framework keeps us around
            GC.KeepAlive(this);
        }

        protected virtual void OnHostResize()
        {
            unsafe
            {   // Apparently when pane it has 0 origin and height 0 in such case we got no updates, but it was 'invisible'
                if (AttachmentType.ToolSettings == m_attachmentType && Module1.mdlNativeWindow_isToolSuspended())
                {
                    // make sure framework keeps us around
                    GC.KeepAlive(this);
                    return;
                }

                if ((AttachmentType.GuiDockable == m_attachmentType) || (AttachmentType.ToolSettings == m_attachmentType))
                {
                    // With UseHostSize on (the default), dockable and tool-settings forms take the
                    // host's client size as their own ClientSize.
                    if (UseHostSize)
                    {
                        Size sz = HostClientSize;
                        this.ClientSize = sz;
                    }
                }
            }
            // make sure framework keeps us around
            GC.KeepAlive(this);
        }

        protected virtual void OnHostMoving()
        {
            OnLocationChanged(new EventArgs());
        }

        protected virtual void OnHostDestroyed()
        {
            EventArgs args = new EventArgs();
            raise_HostDestroyed(this, args);

            // Subscribers hear about the destroyed host while the form is still attached, and only
            // after that is it detached.
            DetachFromMicroStation();
        }

        protected virtual bool OnAttachingToHost(AttachingToHostEventArgs e)
        {
            this.raise_AttachingToHost(this, e);
            // Returns whether a subscriber set Handled on the event arguments.
            return e.Handled;
        }

        protected virtual void OnDetachingFromHost()
        {
            EventArgs args = new EventArgs();
            this.raise_DetachingFromHost(this, args);
        }

        protected virtual bool OnHostFocusIn()
        {
            // Returns false and leaves focus where it is while a tool-settings pane is suspended.
            if (AttachmentType.ToolSettings == m_attachmentType && Module1.mdlNativeWindow_isToolSuspended())
            {
                // make sure framework keeps us around
                GC.KeepAlive(this);
                return false;
            }

            this.Focus();
            // make sure framework keeps us around
            GC.KeepAlive(this);
            return true;
        }

        #endregion

        #region lifetime management private methods

        void AttachLifetimeToAddIn(IMatchLifetime addIn)
        {
            if (null != addIn)
            {
                m_addInLifetime = addIn;
                // Registered as a weak entry, so the add-in disposes this form with itself without
                // keeping it alive. When addIn is null, only feature tracking runs.
                addIn.Disposables.AddWeak(this);
            }
            GUI.DialogInformation.FeatureTrackOpen(this);
        }

        void DetachLifetimeFromAddIn()
        {
            IMatchLifetime addIn = m_addInLifetime;
            if (null != addIn)
            {
                addIn.Disposables.RemoveWeak(this);
                m_addInLifetime = null;
            }
        }
        #endregion

        #region data members

        IMatchLifetime m_addInLifetime = null;

        static uint s_nextResourceID;

        int m_inMicroStationProcess = 0;
        bool m_inWindowsList = false;
        Control m_lastFocus = null;
        bool m_attaching = false;
        int m_detaching = 0;
        bool m_saveMaximizeBox = false;
        bool m_saveMinimizeBox = false;
        FormBorderStyle m_saveFormBorderStyle = FormBorderStyle.None;
        bool m_saveShowInTaskbar = false;
        SizeGripStyle m_saveSizeGripStyle = SizeGripStyle.Hide;

        /// <summary>
        /// Also used as the sentinel for an unchanged Name or Text.
        /// </summary>
        static string ADAPTER_FORM_TEXT = "MicroStation Form";
        bool m_bModal;
        bool m_bAbsolutePosition;
        bool m_bAutoOpen;
        bool m_bAllowTransparency;
        bool m_bForwardFunctionKeys;
        bool m_bForwardF1Key;
        bool m_bWindowIconFromIconName;
        bool m_bStopUndock;
        bool m_bStopGradientBackground;
        bool m_bForceDockTop;
        bool m_bUseHostSize;

        string m_chmFile;
        string m_helpTag;
        string m_iconName;
        Size m_hostClientSize;

        #endregion

        #region Native window callbacks

        #region native callback prototype



        unsafe AdapterCallbacks* m_nwCallbacks = null;  // pointer to native callbacks structure
        #endregion

        #region callback event handlers

        private void ShownEventHandler(object sender, System.EventArgs args)
        {
            unsafe
            {
                if (MSWinIntPtr != IntPtr.Zero)
                {
                    // For modal forms, the host is told that a modal dialog has opened, so its
                    // modal handling begins once the form is shown.
                    if (m_bModal)
                    {
                        // Add-ins may wish to use the internal MessageLoop in the event loop for Modal Dialogs.
                        // e.g it DOESN'T call base.Dialog() then we wouldnt need to call onModalOpened()
                        // provided that the callRouter.Run method calls mdlNativeWindow_beginModalLoop instead.
                        // However to support legacy add-ins and other dialog conventions add the following call.
                        Module1.mdlNativeWindow_onModalOpened(MSWindowPtr);
                    }
                }
            }
            // make sure framework keeps us around
            GC.KeepAlive(this);
        }
        #endregion

        #region opaque hooks

        /// <summary>
        /// MSWindow will call this hook 
        /// we need to finish the work that 
        /// .Net started in PreTranslateMessage
        /// complete MicroStation keyin 
        /// ("dialogbox framework key <keyname>") processing
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        unsafe delegate void DialogHookProc(void* pMessage);

        [MethodImpl(MethodImplOptions.NoInlining)]
        [DllImport("nativewindow.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        unsafe extern static int mdlNativeWindow_setSecondaryDialogHook(
            MSWindow* pMSWindow,
            DialogHookProc lpfn,
            void* pInterests);

        [MethodImpl(MethodImplOptions.NoInlining)]
        [DllImport("nativewindow.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        unsafe extern static int mdlNativeWindow_removeSecondaryDialogHook(
            MSWindow* pMSWindow,
            DialogHookProc lpfn);

        DialogHookProc m_hookProc = null;

        internal bool HostedAttachment()
        {
            return (this.m_attachmentType == AttachmentType.ToolSettings ||
                this.m_attachmentType == AttachmentType.Popup ||
                this.m_attachmentType == AttachmentType.GuiDockable);
        }

        /// <summary>
        /// Returns false as soon as this control or any descendant accepts drops. The search is
        /// depth-first and stops at the first such control.
        /// </summary>
        internal bool AllowDefaultDropAction(Control child)
        {
            if (child.AllowDrop)
                return false;
            else
            {
                bool allowDefaultDropAction = true;
                foreach (Control grandChild in child.Controls)
                {
                    allowDefaultDropAction = AllowDefaultDropAction(grandChild);
                    if (!allowDefaultDropAction)
                        return false;
                }
                return allowDefaultDropAction;
            }
        }
        #endregion

        #region do-detachs
        /// <summary>
        /// Tears down a top-level attachment: drops the window from the host window list, saves its
        /// position, then destroys the native window. The stored pointer is cleared before the
        /// destroy call and again in the finally block, so a failing native call never leaves a
        /// pointer to a destroyed window behind.
        /// </summary>
        private unsafe void DoDetach()
        {
            if (AttachmentType.Peer == m_attachmentType)        // verify that this window is top-level form
            {
                if (MSWinIntPtr != IntPtr.Zero)
                {
                    try
                    {
                        if (this.m_inWindowsList)
                        {
                            Module1.mdlNativeWindow_removeFromWindowList(MSWindowPtr);
                            m_inWindowsList = false;
                        }

                        // Must run while the native pointer is still set, because
                        // SaveCurrentPosition does nothing once MSWinIntPtr is zero.
                        SaveCurrentPosition();

                        IntPtr hWnd = this.MSWinIntPtr;
                        // The pointer is cleared before destroyMSWindow so that callbacks raised
                        // during destruction see the form as already unattached.
                        this.SetMSWinIntPtr(System.IntPtr.Zero);           // clear the pointer
                        Module1.mdlNativeWindow_destroyMSWindow((MSWindow*)hWnd.ToPointer(), false);
                    }
                    finally
                    {
                        SetMSWinIntPtr(System.IntPtr.Zero);
                    }
                }

                m_attachmentType = AttachmentType.None;
                // Releases the GCHandle from KeepAlive, so the form becomes collectable once no
                // other references remain.
                LetDie();

                GC.KeepAlive(this);
            }
        }
        #endregion

        #region ShowHelp_Click
        private void ShowHelp_Click(object sender, System.Windows.Forms.HelpEventArgs e)
        {
            // Help is shown only for a plain F1. With any modifier key held, the event is left
            // unhandled.
            if (Control.ModifierKeys == 0)
            {
                Bentley.MstnPlatformNET.GUI.HHInterop.HtmlHelp_DisplayTopic(this.Handle, m_chmFile, m_helpTag);

                // Help is handled
                e.Handled = true;
            }	// (Control.ModifierKeys == 0) 
        }	// ShowHelp_Click

        #endregion
        #endregion
        #endregion
    }
}
